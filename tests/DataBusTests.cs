using Host;
using TellaDor.Services;
using Xunit;

namespace Program.Tests
{
    public class DataBusTests
    {
        [Fact]
        public void TheExercisesDataBusCallsWriteListenersOnEveryWriteAndChangeListenersOnlyOnChanges()
        {
            var player = BehindTheChecks.LoadExercise();
            var bus = player.Container.Resolve<IDataBusService>();
            int writes = 0, changes = 0;
            bus.SubscribeOnWriteValue(DataBusKey.HandBrake, data => writes++);
            bus.SubscribeOnChangeValue(DataBusKey.HandBrake, data => changes++);

            bus.Write(DataBusKey.HandBrake, true);
            bus.Write(DataBusKey.HandBrake, true);
            bus.Write(DataBusKey.HandBrake, false);

            Assert.Equal(3, writes);
            Assert.Equal(2, changes);
            Assert.False(bus.Read<bool>(DataBusKey.HandBrake));
            Assert.Null(bus.Read(DataBusKey.Abs));
        }
    }
}
