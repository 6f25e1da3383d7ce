namespace VehicleDynamics
{
    public interface IInchingPedal
    {
        float InchingPedalValue { get; set; }
    }
}
