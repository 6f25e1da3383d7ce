namespace VehicleDynamics
{
    public interface IKickstand
    {
        bool IsMounted { get; }

        void Mount(bool isMounted);
    }
}
