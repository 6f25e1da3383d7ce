/*
 * Starts FinalBatch.bat from the application path in a hidden window and does not wait for it to
 * finish. On Unix the script path is quoted and given to sh as its argument. Any exception is
 * logged rather than rethrown.
 */
using System;
using UnityEngine;
using System.Diagnostics;
using TellaDor.Log;

public class ExecuteFinalBatchProcess : MonoBehaviour {

	/// <summary>
	/// Static, so it is fetched from the LogManager singleton once, when the type is first used.
	/// </summary>
	private static IExtendedLogger logger = Singleton<LogManager>.Instance.GetLogger();

	public static void Run()
	{
		try
		{
			ProcessStartInfo infoFinalBatch = new ProcessStartInfo();
			infoFinalBatch.WindowStyle = ProcessWindowStyle.Hidden;
			infoFinalBatch.WorkingDirectory = FileNames.GetApplicationPath();
			infoFinalBatch.FileName = FileNames.GetApplicationPath() + "FinalBatch.bat";
			infoFinalBatch.Arguments = "";
			// The quotes keep an application path that contains spaces as one argument to sh.
			if (System.Environment.OSVersion.Platform == PlatformID.Unix) { infoFinalBatch.Arguments = "\"" + infoFinalBatch.FileName + "\""; infoFinalBatch.FileName = "sh"; } // a batch file runs through the shell here
			
			// Process.Start returns once the process has launched, so the log line that follows
			// does not mean the batch has finished.
			System.Diagnostics.Process.Start(infoFinalBatch);
			logger.Log(">>Proceso final batch");
		}
		catch (Exception ex)
		{
			logger.LogException(ex);
			logger.LogError("ExecuteFinalBatchProcess", "ERROR: Proceso final batch no finalizadas no ejecutado\n");	
		}	
	}
}
