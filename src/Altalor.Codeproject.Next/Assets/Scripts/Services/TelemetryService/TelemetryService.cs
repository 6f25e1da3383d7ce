/*
 * Records the vehicle's telemetry for a scene in three ways: a semicolon-separated row per
 * interval in a file under Temp, values pushed to the output service, and network sending through
 * NetTelemetryManager. InitializeInScene loads, from the vehicle's static info, the filtered
 * telemetry set and the set meant for the output service. It starts the output loop at once, opens
 * the file, and waits for the orchestrator's OnLoadComplete before starting file rows and network
 * sending. Both loops run while _canWrite is true. FinalizeInScene clears that flag, closes the
 * network manager and drops the telemetry set, so each loop ends at its next check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Zenject;
using VehicleDynamics;
using TellaDor.Utils;
using TMPro;

namespace TellaDor.Services.Telemetry
{
    public class TelemetryService : MonoService, ITelemetryService
    {
        [Inject]
        private IContextService context;
        [Inject]
        private IDataBusService busService;
        [Inject]
        private INetworkService netService;
        [Inject]
        private IOrchestrator orchestrator;
        [Inject]
        private IOutputService outputService;
        [Inject]
        private IVehicleService vehicleService;
        [Inject]
        private ICoroutineService coroutineService;
        [Inject]
        private INetworkMessageService netMesssageService;
        [Inject]
        private IGlobalTelemetryService _globalTelemetryService;
        [Inject]
        private IRecordService recordService;

        /// <summary>
        /// The period in seconds of both loops and the step added to each row's timestamp; with 1,
        /// rows are stamped 0, 1, 2 and so on. Each loop builds its WaitForSeconds once, when it
        /// starts.
        /// </summary>
        public float deltaTime = 1f;
        private IEnumerable<TelemetryData> telemetryData;
        private IEnumerable<TelemetryData> babelTelemetryData;
        private NetTelemetryManager netTelemetry;
        private StreamWriter writer;
        /// <summary>
        /// Stop flag shared by both coroutines. It is set before they start and cleared only by
        /// FinalizeInScene.
        /// </summary>
        private bool _canWrite;

        TelemetryToBabel telemetryToBabelData;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;


        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // A second initialization reports ServiceCalledTwice and returns before subscribing,
            // loading or opening a file.
            if (CheckInstance())
            {
                if (OnServiceFailed != null)
                {
                    OnServiceFailed(this, SampleServiceException.ErrorCode.ServiceCalledTwice, (int)SampleServiceException.ErrorCritic.Error, string.Format("Service {0} has been instanced twice", ServiceName));
                }
                return;
            }

            _globalTelemetryService.SubscribeTelemetryService(this);

            // The order matters here. The output loop iterates babelTelemetryData, so LoadData
            // must run first, and _canWrite must be true before the loop's first check or the loop
            // ends at once.
            LoadData();
            _canWrite = true;
            StartCoroutine(TelemetryToBabel());
            OpenReplayFile();
            netTelemetry = new NetTelemetryManager();
            // File rows and network sending wait for loading to finish; StartTelemetry
            // unsubscribes itself, so they start only once.
            orchestrator.OnLoadComplete += StartTelemetry;

            IsServiceReady = true;
            if (ObjectUtil.IsNotNull(OnServiceReady))
            {
                OnServiceReady(this);
            }
        }


        private void OpenReplayFile()
        {
            // Temp is relative to the process working directory.
            if (!Directory.Exists("Temp"))
            {
                Directory.CreateDirectory("Temp");
            }

            string path = BuildFileName();
            // StreamWriter opened with a path replaces any existing file of that name, and
            // AutoFlush puts each row on disk as soon as it is written.
            writer = new StreamWriter(path);
            writer.AutoFlush = true;
        }

        private void StartTelemetry()
        {
            orchestrator.OnLoadComplete -= StartTelemetry;
            StartCoroutine(WriteInfo(telemetryData));
            netTelemetry.InitSendMode(netService, netMesssageService, coroutineService, telemetryData);
        }

        public void FinalizeInScene()
        {
            _globalTelemetryService.UnsubscribeTelemetryService();
            _canWrite = false;
            if (ObjectUtil.IsNotNull(netTelemetry))
            {
                netTelemetry.Close();
            }
            telemetryData = null;
            IsServiceReady = false;
        }

        public void OnExerciseEndInScene() { }

        public float GetValue(TelemetryId id)
        {
            return TelemetryConfig.GetDataForId(id).ToValueFloat();
        }

        /// <summary>
        /// Success is judged by the value alone: a reading of exactly -1 gives false.
        /// </summary>
        public bool TryGetValue(TelemetryId id, out float value)
        {
            value = TelemetryConfig.GetDataForId(id).ToValueFloat();
            return (value != -1f);
        }

        /// <summary>
        /// Checks against the set loaded in LoadData. FinalizeInScene sets telemetryData to null,
        /// and Enumerable.Contains then throws ArgumentNullException.
        /// </summary>
        public bool ContainsId(TelemetryId id)
        {
            return telemetryData.Contains(TelemetryConfig.GetDataForId(id));
        }

        private void LoadData()
        {
            telemetryToBabelData = vehicleService.StaticInfo.TelemetryToBabel;
            // A missing output mapping is reported as Fatal, but loading continues and GetConfig
            // still receives the null mapping.
            if (ObjectUtil.IsNull(telemetryToBabelData))
            {
                logger.LogError(typeof(TelemetryService).Name, "Default Babel Telemetry File not found.");
                if (OnServiceFailed != null)
                {
                    OnServiceFailed(this, SampleServiceException.ErrorCode.BabelDefault, (int)SampleServiceException.ErrorCritic.Fatal, "Default Babel Telemetry File not found.");
                }
            }
            TelemetryConfig.GetConfig(busService, vehicleService.StaticInfo.TelemetryFilter,
                telemetryToBabelData, out telemetryData, out babelTelemetryData);
        }

        private IEnumerator WriteInfo(IEnumerable<TelemetryData> dataToWrite)
        {
            float elapsedTime = 0f;
            WaitForSeconds wait = new WaitForSeconds(deltaTime);

            // The using block disposes the writer once the loop ends, which happens at the first
            // check after FinalizeInScene clears _canWrite.
            using (writer)
            {
                writer.WriteLine(BuildHeaderLine(dataToWrite));
                // After the header, one frame passes before the first row, stamped 0.
                yield return null; // Extra frame

                while (_canWrite)
                {
                    // Rows read the telemetryData field rather than the argument. FinalizeInScene
                    // clears _canWrite before setting the field to null, so the loop stops before
                    // it could read null.
                    writer.WriteLine(BuildTelemetryLine(telemetryData, elapsedTime));
                    elapsedTime += deltaTime;
                    yield return wait;
                }
            }
            writer.Close();
        }

        private IEnumerator TelemetryToBabel()
        {
            WaitForSeconds deltatime = new WaitForSeconds(deltaTime);
            while (_canWrite)
            {
                TelemetryLineForBabel(babelTelemetryData);
                yield return deltatime;
            }
        }

        /// <summary>
        /// With two items the header is Timestamp;h1;h2;Replay, which matches the four columns of
        /// each row from BuildTelemetryLine.
        /// </summary>
        private string BuildHeaderLine(IEnumerable<TelemetryData> data)
        {
            string line = "Timestamp";
            foreach (var item in data)
            {
                line += (";" + item.ToHeaderString());
            }
            line += ";Replay";

            return line;
        }

        private void TelemetryLineForBabel(IEnumerable<TelemetryData> data)
        {
            foreach (var item in data)
            {
                outputService.WriteValue(item.ToBabelSignal(), item.ToValueFloat());
            }
        }

        /// <summary>
        /// Each row holds the elapsed time, then each value in header order, then the record
        /// service's current index under the Replay column.
        /// </summary>
        private string BuildTelemetryLine(IEnumerable<TelemetryData> data, float elapsedTime)
        {
            StringBuilder line = new StringBuilder();
            line.Append(elapsedTime.ToString());
            foreach (var item in data)
            {
                line.Append(";");
                line.Append(item.ToValueString());
            }
            line.Append(";");
            line.Append(recordService.CurrentIndex);
            return line.ToString();
        }

        private string BuildFileName()
        {
            // The file name comes from the SessionID context variable, with AddExtension applying
            // smkt.
            return "Temp/telemetry_" + context.GetVariableValue<string>("SessionID").AddExtension("smkt");
        }
    }
}
