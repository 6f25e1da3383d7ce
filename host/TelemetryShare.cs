using System;
using System.IO;
using TellaDor.Common.ScenarioCommon;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.RemoteFile;

namespace Host
{
    /// <summary>
    /// The station's Windows file share "Telemetry" (its replay folder, which another station reads as \\address\Telemetry),
    /// in its plainest working form: on this system a UNC path is a name in the working directory, so the start publishes
    /// the local replay folder under the share's name for the address the station announces on the network
    /// (Configuration_NetAddress, else its LAN address), as a symbolic link.
    /// </summary>
    public static class TelemetryShare
    {
        public static void Publish(IConfiguration configuration, RemoteFileManager files)
        {
            if (OperatingSystem.IsWindows())
            {
                return;
            }

            var address = configuration.GetStrValue(ConfigurationParamKeys.CONFIG_KEY_NET_ADDRESS);
            var share = new DirectoryInfo(files.GetDirectoryPath(string.IsNullOrEmpty(address) ? NetUtils.GetLocalIPAddress() : address));
            var folder = Directory.CreateDirectory(files.GetDirectoryPath(RemoteFileConstants.LOCAL_DIRECTORY)).FullName;
            if (share.LinkTarget != folder)
            {
                if (share.LinkTarget != null)
                {
                    share.Delete();
                }

                Directory.CreateSymbolicLink(share.FullName, folder);
            }
        }
    }
}
