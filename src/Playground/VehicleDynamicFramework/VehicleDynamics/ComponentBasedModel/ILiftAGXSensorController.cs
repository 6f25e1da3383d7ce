namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// Interior component measuring a lifter (AGX physics model): how far the lift has travelled in total
    /// and how far the directive wheel has turned in total, both written to the data bus for the statistics.
    /// </summary>
    public interface ILiftAGXSensorController
    {
        float LifterTotalDisplacement();

        float WheelTotalEuler();
    }
}
