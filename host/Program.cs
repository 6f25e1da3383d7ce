using System;
using TellaDor.SimulatorModes;

namespace Host
{
    /// <summary>
    /// Starts the simulator: Simulator [-SimMode Simulation|Instructor|Replay|TrainingManager|TestScene] [-Exercise id] [-Frames n]
    /// (-Exercise is the exercise template of a TestScene) and any "-key value" configuration override (read by
    /// DefaultConfiguration). The simulator's flow runs until it quits (exit code 0), the licence checks refuse the
    /// start or the exercise fails to load (exit code 1), or the frames run out (exit code 1).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var mode = (Mode)Enum.Parse(typeof(Mode), Argument(args, "-SimMode") ?? Mode.Simulation.ToString(), true);
            var frames = int.Parse(Argument(args, "-Frames") ?? "18000");
            var player = new Player(mode, Argument(args, "-Exercise"));
            new KeyboardLines(Console.In);
            player.Boot();
            if (player.Run(frames))
            {
                Console.WriteLine("Simulator closed");
                return UnityEngine.Application.ExitCode;
            }

            if (player.Refused)
            {
                Console.WriteLine("Simulator not validated: " + player.PopupText);
            }
            else
            {
                Console.WriteLine(player.FailReason != null ? "Exercise load failed: " + player.FailReason : "Simulator still running after " + frames + " frames");
            }

            return 1;
        }

        private static string Argument(string[] args, string key)
        {
            int i = Array.FindIndex(args, a => string.Equals(a, key, StringComparison.OrdinalIgnoreCase));
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
        }
    }
}
