using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Host;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Two stations of this machine: the trainee's simulator runs in the test's process (the engine is one per
    /// process), the instructor station is a second start of the program, a child process, joined over a socket.
    /// Each station has a port of its own, so that other runs on this machine are not joined.
    /// </summary>
    public class NetworkTests
    {
        [Fact]
        public void TheInstructorJoinsTheSimulatorGetsItsExerciseAndItsLeavingClosesTheSession()
        {
            int port = FreePort();
            var simulator = BehindTheChecks.LoadExercise(null, Mode.Simulation, Overrides(port));
            var network = (SimNetworkManager)simulator.Container.Resolve<INetworkService>();
            var joined = new List<string>();
            network.OnServerConnected += conn => joined.Add(conn.address);
            bool instructorClosed = false;
            simulator.Container.Resolve<PIClosedNetSessionSignal>().Listen(() => instructorClosed = true);

            using (var instructor = Station.Start(port, "-SimMode", "Instructor", "-Configuration_ProductModel", "SIMULATORPI"))
            {
                Assert.True(RunUntil(() => instructor.Output.Contains("Exercise ready")), instructor.Output);
                Assert.Contains("Exercise received [FreePractice] with 3 parameters", instructor.Output);
                Assert.Equal(new[] { "127.0.0.1" }, joined);
            }

            Assert.True(RunUntil(() => instructorClosed));
        }

        [Fact]
        public void AnInstructorWhoseSimulatorIsNotThereGetsTheConnectionErrorAndWaits()
        {
            var errors = new List<string>();
            Application.LogCallback onLog = (condition, stackTrace, type) =>
            {
                if (condition.Contains("OnClientError"))
                {
                    errors.Add(condition);
                }
            };
            Application.logMessageReceived += onLog;
            try
            {
                var instructor = new Player(Mode.Instructor, null, Overrides(FreePort(), new Param("Configuration_ProductModel", "SIMULATORPI")));
                instructor.Boot();

                Assert.True(RunUntil(() => errors.Count > 0, 10));
                Assert.EndsWith("OnClientError -> Conx [127.0.0.1] ErrorCode [6]", errors[0]);
                Assert.False(instructor.Run(60));
                Assert.Null(instructor.FailReason);
                Assert.False(instructor.Container.Resolve<INetworkService>().IsConnected());
            }
            finally
            {
                Application.logMessageReceived -= onLog;
            }
        }

        private static Action<Zenject.DiContainer> Overrides(int port, params Param[] more)
        {
            var overrides = new List<Param>(more) { new Param("Configuration_NetPort", port.ToString()) };
            return c => c.Bind<List<Param>>().WithId("overrideParams").FromInstance(overrides);
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Runs this station's frames, at most one a millisecond, while the other station does its part.</summary>
        private static bool RunUntil(Func<bool> condition, int seconds = 30)
        {
            var clock = Stopwatch.StartNew();
            return Engine.RunUntil(() =>
            {
                Thread.Sleep(1);
                return condition() || clock.Elapsed.TotalSeconds > seconds;
            }, int.MaxValue) && clock.Elapsed.TotalSeconds <= seconds;
        }

        /// <summary>The other station: the program started again, on the given port of this machine.</summary>
        private sealed class Station : IDisposable
        {
            private readonly Process process;
            private readonly StringBuilder output = new StringBuilder();

            private Station(Process process)
            {
                this.process = process;
            }

            public bool Exited => process.HasExited;

            public int ExitCode
            {
                get
                {
                    process.WaitForExit();
                    return process.ExitCode;
                }
            }

            public string Output
            {
                get
                {
                    lock (output)
                    {
                        return output.ToString();
                    }
                }
            }

            public static Station Start(int port, params string[] arguments)
            {
                var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false, WorkingDirectory = Player.FindRoot() };
                start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Simulator.dll"));
                foreach (var argument in arguments)
                {
                    start.ArgumentList.Add(argument);
                }

                start.ArgumentList.Add("-Configuration_NetPort");
                start.ArgumentList.Add(port.ToString());
                start.ArgumentList.Add("-Frames");
                start.ArgumentList.Add("200000");
                var station = new Station(Process.Start(start));
                station.process.OutputDataReceived += (sender, line) =>
                {
                    lock (station.output)
                    {
                        station.output.AppendLine(line.Data);
                    }
                };
                station.process.BeginOutputReadLine();
                return station;
            }

            public void Dispose()
            {
                if (!process.HasExited)
                {
                    process.Kill();
                }

                process.Dispose();
            }
        }
    }
}
