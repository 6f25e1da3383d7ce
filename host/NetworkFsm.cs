using HutongGames.PlayMaker;
using TellaDor;
using TellaDor.PlayMaker.Actions;

namespace Host
{
    /// <summary>
    /// The network states of the simulator FSM (a Unity asset, in its plainest working form). The simulator announces
    /// itself on the LAN (discovery): waiting in its main menu, in simulation while its exercise runs; once the exercise
    /// has been finalized (the instructor has left) its network node stops. The instructor station lists the
    /// simulators that announce themselves, joins the one chosen (its session button sends CONNECT), loads the
    /// simulator's exercise and follows it (on its in-game screen, with its camera buttons) until it ends or the
    /// simulator goes ("gDisconnected"), then leaves the session and lists the simulators again.
    /// </summary>
    public static class NetworkFsm
    {
        /// <summary>The event of the instructor's session button (HFsmPISessionButton.fsmEvent).</summary>
        public const string Connect = "CONNECT";

        /// <summary>The event that SimNetworkManager sends when this client has lost its server.</summary>
        public const string Disconnected = "gDisconnected";

        public const string InstructorExercise = "PIExercise";

        public static void Add(Fsm fsm)
        {
            var finished = FsmEvent.Finished.Name;
            fsm.GetState(SimulatorFsm.MainMenu).AddAction(new StartDiscovery { simStatus = SimulatorStatus.Waiting });
            fsm.GetState(SimulatorFsm.Exercise).AddAction(new StartDiscovery { simStatus = SimulatorStatus.Simulation });
            fsm.AddState("StopNetwork", new StopNetAction());
            fsm.AddTransition("FinalizeExercise", finished, "StopNetwork");
            fsm.AddTransition("StopNetwork", finished, "ConsolidateResult");

            fsm.GetState(SimulatorFsm.Instructor).AddAction(new StartDiscovery());
            fsm.AddTransition(SimulatorFsm.Instructor, Connect, "PIStartNetwork");
            fsm.AddState("PIStartNetwork", new StartNetAction());
            fsm.AddTransition("PIStartNetwork", finished, "PILoadExercise");
            fsm.AddState("PILoadExercise", new OrchestratorLoadExerciseAction { StartExerciseEvent = FsmEvent.GetFsmEvent("LOADED") });
            fsm.AddTransition("PILoadExercise", "LOADED", "PIStartExercise");
            fsm.AddState("PIStartExercise", new StartExerciseAction { startExerciseEvent = FsmEvent.GetFsmEvent("STARTED") });
            fsm.AddTransition("PIStartExercise", "STARTED", InstructorExercise);
            fsm.AddState(InstructorExercise, new ChangeScreenAction { screenName = "InGamePIScreen" });
            fsm.AddTransition(InstructorExercise, SimulatorFsm.ExerciseEnd, "PIFinalizeExercise");
            fsm.AddTransition(InstructorExercise, Disconnected, "PIFinalizeExercise");
            fsm.AddState("PIFinalizeExercise", new OrchestratorFinalizeExerciseAction());
            fsm.AddTransition("PIFinalizeExercise", finished, "PIStopNetwork");
            fsm.AddState("PIStopNetwork", new StopNetAction());
            fsm.AddTransition("PIStopNetwork", finished, SimulatorFsm.Instructor);
        }
    }
}
