using System;
using Host;
using TellaDor.SimulatorModes;
using Xunit;
using Zenject;

namespace Program.Tests
{
    /// <summary>
    /// How a test begins: it boots the start as the host does and goes behind the licence checks to a loaded
    /// exercise, then drives its job through what the start created.
    /// </summary>
    internal static class BehindTheChecks
    {
        /// <summary>Boots the start and loads the exercise of the given template (the product's first when null).</summary>
        public static Player LoadExercise(string exerciseId = null, Mode mode = Mode.Simulation, Action<DiContainer> extraBindings = null)
        {
            var player = new Player(mode, exerciseId, extraBindings);
            player.Boot();
            Assert.True(player.Run(1800), player.FailReason);
            return player;
        }
    }
}
