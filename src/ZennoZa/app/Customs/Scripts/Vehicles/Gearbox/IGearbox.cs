namespace VehicleDynamics
{
    public interface IGearbox
    {
        bool IsBlocked { get; }

        int ForwardGearCount { get; }

        int ReverseGearCount { get; }

        void SetBlocked(bool isBlocked);

        bool SetManualGear(int gear);

        void ShiftManualGear(int shift);

        void SetAutomaticMode(int mode);

        void ShiftAutomaticMode(int shift);

        bool IsManual();

        bool IsAutomatic();

        int Gear();

        bool IsShifting();

        GearboxType Type();

        GearboxAutomaticGear GetAutomaticMode();
    }
}
