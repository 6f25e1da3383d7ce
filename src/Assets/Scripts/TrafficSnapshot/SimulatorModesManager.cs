/*
 * Wraps the current simulator Mode and offers one boolean check per mode. Each check compares
 * against the Mode property, which any caller can set.
 */
using UnityEngine;

namespace TellaDor.SimulatorModes
{
    /// <summary>
    /// Simulation, Intructor, Replay methods
    /// </summary>
    public class SimulatorModes : ISimulatorModes
    {
        public Mode Mode { get; set; }

        public bool IsSimulationMode() { return Mode == Mode.Simulation; }

        public bool IsInstructorMode() { return Mode == Mode.Instructor; }

        public bool IsReplayMode() { return Mode == Mode.Replay; }

        public bool IsTestSceneMode() { return Mode == Mode.TestScene; }

        public bool IsTrainingManagerMode() { return Mode == Mode.TrainingManager; }
    }
}
