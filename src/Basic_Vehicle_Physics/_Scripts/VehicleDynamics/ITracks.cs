namespace VehicleDynamics
{
    public interface ITracks
    {
        float LeftTrack { get; }

        float RightTrack { get; }

        void SetLeftTrackInput(int input);

        void SetRightTrackInput(int input);
    }
}
