/*
 * Declares two cdecl entry points of the native WebServices/ProSimuladorCOM library: one sends a
 * SOAP request and returns a native pointer, and the other sends a log entry made of six strings.
 */
using System;
using System.Runtime.InteropServices;

//	ProSimulador.dll
public class ProSimulador {
	[DllImport ("WebServices/ProSimuladorCOM", EntryPoint = "sendSOAPMessage", CallingConvention = CallingConvention.Cdecl)]
	public static extern IntPtr sendSOAPMessage(string request);

	[DllImport ("WebServices/ProSimuladorCOM", EntryPoint = "sendLog", CallingConvention = CallingConvention.Cdecl)]
	public static extern void sendLog(string serialNumber, string hwid, string title, string message, string timeStamp, string tag);
}
