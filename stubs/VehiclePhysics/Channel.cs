// Stand-in for Vehicle Physics Pro's data bus channel ids: the first index of VehicleBase.data (Get/Set(channel, id)).
namespace VehiclePhysics
{
    public static class Channel
    {
        /// <summary>Inputs to the vehicle (InputData ids), written by input components.</summary>
        public const int Input = 0;
        /// <summary>State of the vehicle (VehicleData ids), written by the vehicle each physics step.</summary>
        public const int Vehicle = 1;
        /// <summary>Settings overrides.</summary>
        public const int Settings = 2;
        /// <summary>Free for the user.</summary>
        public const int Custom = 3;

        public const int Count = 4;
    }
}
