using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace TellaDor.Services
{
	public static class NetUtils
	{
		/// <summary>
		/// This machine's IPv4 address on the LAN: the first one of a network interface that is up, 127.0.0.1 when
		/// there is none. Read from the interfaces, without asking any server.
		/// </summary>
		public static string GetLocalIPAddress()
		{
			try
			{
				IPAddress address = NetworkInterface.GetAllNetworkInterfaces()
					.Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
					.SelectMany(n => n.GetIPProperties().UnicastAddresses)
					.Select(u => u.Address)
					.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a));
				return address != null ? address.ToString() : IPAddress.Loopback.ToString();
			}
			catch (NetworkInformationException)
			{
				return IPAddress.Loopback.ToString();
			}
		}
	}
}
