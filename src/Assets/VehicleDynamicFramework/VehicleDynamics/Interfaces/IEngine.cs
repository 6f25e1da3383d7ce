namespace VehicleDynamics
{
    public interface IEngine
    {
        float MinRpm { get; }

        float MaxRpm { get; }

        /// <summary>Whether the engine stalls when it is dragged below its idle rpm (manual gearboxes).</summary>
        bool CanStall { get; set; }

        bool IsWorking();

        bool IsStalled();

        float Rpm();

        float Torque();

        float Power();

        /// <summary>Fuel the engine burns now.</summary>
        float GetEngineFuelRate();

        /// <summary>How much of the demanded fuel reaches the engine (0 = none, 1 = all).</summary>
        void SetFuelRatio(float ratio);

        void BlockFuelFlow(bool isBlocked);
    }
}
