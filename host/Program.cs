using System;
using TellaDor.SimulatorModes;

namespace Host
{
    /// <summary>
    /// Starts the simulator: Simulator [-SimMode Simulation|Instructor|Replay|TrainingManager|TestScene] [-Exercise id] [-Frames n]
    /// (in Replay mode -Exercise is the replay file)
    /// and any "-key value" configuration override (read by DefaultConfiguration).
    /// Exit code 0 when the exercise is loaded and ready, 1 when it failed or did not finish in time.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var mode = (Mode)Enum.Parse(typeof(Mode), Argument(args, "-SimMode") ?? Mode.Simulation.ToString(), true);
            var frames = int.Parse(Argument(args, "-Frames") ?? "1800");
            var player = new Player(mode, Argument(args, "-Exercise"));
            new KeyboardLines(Console.In);
            player.Boot();
            if (player.Run(frames))
            {
                Console.WriteLine("Exercise ready");
                return 0;
            }

            Console.WriteLine(player.FailReason != null ? "Exercise load failed: " + player.FailReason : "Exercise not loaded after " + frames + " frames");
            return 1;
        }

        private static string Argument(string[] args, string key)
        {
            int i = Array.FindIndex(args, a => string.Equals(a, key, StringComparison.OrdinalIgnoreCase));
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
        }
    }
}
