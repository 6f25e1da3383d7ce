// Stand-in for the SteamVR plugin's SteamVR_Controller: the legacy access to the VR hand controllers. No OpenVR
// runtime is present, so no controller is ever tracked: GetDeviceIndex gives -1 and Input gives no device.
using Valve.VR;

public class SteamVR_Controller
{
    public enum DeviceRelation
    {
        First,
        Leftmost,
        Rightmost,
        FarthestLeft,
        FarthestRight
    }

    public class Device
    {
        public Device(uint index)
        {
            this.index = index;
        }

        public uint index { get; private set; }

        public bool connected { get { return false; } }

        public bool GetPress(EVRButtonId buttonId)
        {
            return false;
        }
    }

    public static Device Input(int deviceIndex)
    {
        return null;
    }

    public static int GetDeviceIndex(DeviceRelation relation)
    {
        return -1;
    }
}
