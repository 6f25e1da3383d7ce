namespace VehicleDynamics
{
    /// <summary>
    /// Gearbox whose automatic mode is chosen by value (GenericGearBox, driven by GearComponentInput).
    /// </summary>
    public interface IGearboxExtended
    {
        bool IsBlocked { get; }

        int ForwardGearCount { get; }

        int ReverseGearCount { get; }

        void SetBlocked(bool isBlocked);

        bool SetManualGear(int gear);

        void ShiftManualGear(int shift);

        void SetAutomaticMode(GearboxAutomaticGear mode);

        void ShiftAutomaticMode(int shift);

        bool IsManual();

        bool IsAutomatic();

        int Gear();

        bool IsShifting();

        GearboxType Type();

        GearboxAutomaticGear GetAutomaticMode();
    }
}
