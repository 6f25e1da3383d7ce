// Stand-in for Unity's SystemInfo: facts about the machine, taken from .NET where it knows them; there is no GPU,
// so the graphics device is named as none and render-texture support is reported as in any desktop player.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceName => Environment.MachineName;
        public static string deviceUniqueIdentifier => Environment.MachineName;
        public static string deviceModel => Environment.MachineName;
        public static string operatingSystem => Environment.OSVersion.VersionString;
        public static int processorCount => Environment.ProcessorCount;
        public static string processorType => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();
        public static int processorFrequency => 0;
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static string graphicsDeviceName => "None";
        public static string graphicsDeviceVendor => "None";
        public static string graphicsDeviceVersion => "None";
        public static int graphicsMemorySize => 0;
        public static int graphicsShaderLevel => 50;
        public static bool supportsRenderTextures => true;
        public static bool supportsImageEffects => true;
        public static bool supportsInstancing => true;
        public static bool supportsComputeShaders => false;

        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => true;
    }
}
