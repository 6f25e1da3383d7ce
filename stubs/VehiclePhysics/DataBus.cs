// Stand-in for Vehicle Physics Pro's DataBus: the integer arrays through which a vehicle exchanges inputs and state
// (VehicleBase.data). bus[channel][id] holds the values; Get/Set read and write them.
namespace VehiclePhysics
{
    public class DataBus
    {
        public const int ChannelSize = 64;

        public readonly int[][] bus;

        public DataBus()
        {
            bus = new int[Channel.Count][];
            for (int i = 0; i < bus.Length; i++) bus[i] = new int[ChannelSize];
        }

        public int Get(int channel, int id)
        {
            return bus[channel][id];
        }

        public void Set(int channel, int id, int value)
        {
            bus[channel][id] = value;
        }

        public void Clear(int channel)
        {
            System.Array.Clear(bus[channel], 0, bus[channel].Length);
        }
    }
}
