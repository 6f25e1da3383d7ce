using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Leaves the simulator: either starting it again (a restart) or launching another program (path and argument,
    /// relative to the application's root folder) before it quits. The quit is delayed a moment so the caller's FSM
    /// events and logs go out first.
    /// </summary>
    public static class AppQuit
    {
        private const float QuitDelay = 0.5f;

        /// <summary>The folder the application runs from (the parent of its data folder).</summary>
        public static string AppRoot()
        {
            DirectoryInfo parent = Directory.GetParent(Application.dataPath);
            return parent != null ? parent.FullName : Directory.GetCurrentDirectory();
        }

        /// <summary>Starts a new instance of the simulator with the same arguments and quits this one.</summary>
        public static void RestartApp(ICoroutineService coroutineService)
        {
            string executable = Environment.ProcessPath;
            string arguments = string.Join(" ", Environment.GetCommandLineArgs().Skip(1).Select(Quote));
            StartProcess(executable, arguments, AppRoot());
            Quit(coroutineService);
        }

        /// <summary>Runs the program at path (relative to root unless absolute) with argument, and quits the simulator.</summary>
        public static void CloseApp(ICoroutineService coroutineService, string root, string path, string argument)
        {
            if (!string.IsNullOrEmpty(path))
            {
                string program = Path.IsPathRooted(path) ? path : Path.Combine(root ?? AppRoot(), path);
                StartProcess(program, argument ?? string.Empty, Path.GetDirectoryName(program));
            }
            Quit(coroutineService);
        }

        private static void Quit(ICoroutineService coroutineService)
        {
            if (coroutineService != null)
            {
                coroutineService.CallDelayed(QuitDelay, Application.Quit);
            }
            else
            {
                Application.Quit();
            }
        }

        private static void StartProcess(string program, string arguments, string workingDirectory)
        {
            if (string.IsNullOrEmpty(program) || !File.Exists(program))
            {
                UnityEngine.Debug.LogWarning("AppQuit: program not found: " + program);
                return;
            }
            try
            {
                ProcessStartInfo info = new ProcessStartInfo(program, arguments)
                {
                    UseShellExecute = false,
                    WorkingDirectory = string.IsNullOrEmpty(workingDirectory) ? AppRoot() : workingDirectory
                };
                Process.Start(info);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("AppQuit: could not start " + program + ": " + e.Message);
            }
        }

        private static string Quote(string argument)
        {
            return argument.Contains(" ") ? "\"" + argument + "\"" : argument;
        }
    }
}
