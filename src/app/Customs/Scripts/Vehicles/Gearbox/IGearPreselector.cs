namespace VehicleDynamics
{
    public interface IGearPreselector
    {
        bool HasPreselectedGear { get; }

        void PreselectGear(int delta);

        void PreselectNeutral();

        int PreselectedGear { get; }

        void ResetPreseletedGear();
    }
}
