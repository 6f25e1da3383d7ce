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
    /// simulator goes ("gDisconnected"), then leaves the session and ends the start
    /// (closes the log, the session batch, the quit: one exercise a start). A session's replay
    /// button ("Replay") lists the replays on that simulator's share (HCOM_SimulatorReplays): its update button reloads
    /// them ("Update", then "Continue" once they are indexed), its back button and a share that can't be read
    /// (PIError: "gPIError") go back to the simulators. Its local replay button ("LocalReplay") plays the replay file
    /// chosen: the instructor product's replay, in Replay mode (Player loads the station's scene again in that mode).
    /// </summary>
    public static class NetworkFsm
    {
        /// <summary>The event of the instructor's session button (HFsmPISessionButton.fsmEvent).</summary>
        public const string Connect = "CONNECT";

        /// <summary>The event that SimNetworkManager sends when this client has lost its server.</summary>
        public const string Disconnected = "gDisconnected";

        public const string InstructorExercise = "PIExercise";

        public const string SimulatorReplays = "SimulatorReplays";

        /// <summary>The instructor chose a replay file of its own (HCOM_SimulatorSessions.SelectReplayFile): the host plays it in Replay mode.</summary>
        public const string LocalReplay = "PILocalReplay";

        public static void Add(Fsm fsm)
        {
            var finished = FsmEvent.Finished.Name;
            fsm.GetState(SimulatorFsm.MainMenu).AddAction(new StartDiscovery { simStatus = SimulatorStatus.Waiting });
            fsm.GetState(SimulatorFsm.Exercise).AddAction(new StartDiscovery { simStatus = SimulatorStatus.Simulation });
            fsm.AddState("StopNetwork", new StopNetAction());
            fsm.AddTransition("FinalizeExercise", finished, "StopNetwork");
            fsm.AddTransition("StopNetwork", finished, "EndExercise");

            fsm.GetState(SimulatorFsm.Instructor).AddAction(new StartDiscovery());
            fsm.AddTransition(SimulatorFsm.Instructor, Connect, "PIStartNetwork");
            fsm.AddState("PIStartNetwork", new StartNetAction());
            fsm.AddTransition("PIStartNetwork", finished, "PILoadExercise");
            fsm.AddState("PILoadExercise", new OrchestratorLoadExerciseAction { StartExerciseEvent = FsmEvent.GetFsmEvent("LOADED") });
            fsm.AddTransition("PILoadExercise", "LOADED", "PIStartExercise");
            fsm.AddState("PIStartExercise", new StartExerciseAction { startExerciseEvent = FsmEvent.GetFsmEvent("STARTED") });
            fsm.AddTransition("PIStartExercise", "STARTED", InstructorExercise);
            // The exercise FSM shows the in-game PI screen (a second show would add its handlers again).
            fsm.AddState(InstructorExercise);
            fsm.AddTransition(InstructorExercise, SimulatorFsm.ExerciseEnd, "PIFinalizeExercise");
            fsm.AddTransition(InstructorExercise, Disconnected, "PIFinalizeExercise");
            fsm.AddState("PIFinalizeExercise", new OrchestratorFinalizeExerciseAction());
            fsm.AddTransition("PIFinalizeExercise", finished, "PIStopNetwork");
            fsm.AddState("PIStopNetwork", new StopNetAction());
            fsm.AddTransition("PIStopNetwork", finished, "CloseLog");

            fsm.AddTransition(SimulatorFsm.Instructor, "LocalReplay", LocalReplay);
            fsm.AddState(LocalReplay);
            fsm.AddTransition(SimulatorFsm.Instructor, "Replay", "ShowSimulatorReplays");
            fsm.AddState("ShowSimulatorReplays", new ChangeScreenAction { screenName = "SimulatorReplaysScreen" });
            fsm.AddTransition("ShowSimulatorReplays", finished, SimulatorReplays);
            fsm.AddState(SimulatorReplays);
            fsm.AddTransition(SimulatorReplays, "Update", "UpdateReplays");
            fsm.AddState("UpdateReplays");
            fsm.AddTransition("UpdateReplays", "Continue", SimulatorReplays);
            foreach (var state in new[] { "ShowSimulatorReplays", SimulatorReplays, "UpdateReplays" })
            {
                fsm.AddTransition(state, "Back", SimulatorFsm.Instructor);
                fsm.AddTransition(state, "gPIError", SimulatorFsm.Instructor);
            }
        }
    }
}
