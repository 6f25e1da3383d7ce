namespace VehicleDynamics
{
    public interface ISaltSpreaderHandler
    {
        void Init(ISnowPlow snowPlow);
    }
}
