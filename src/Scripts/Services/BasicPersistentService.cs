/*
 * Writes telemetry records to a text file, one line per record. Zenject calls the injected
 * Initialize after field injection, so the configuration is available when it opens a timestamped
 * file under the configured telemetry directory. WriteTrace appends each record's persistent
 * representation to that writer. Dispose flushes and closes it. The scene lifecycle hooks have
 * empty bodies, so the file stays open across scenes until Dispose runs.
 */
using System;
using System.IO;
using UnityEngine;
using Sirenix.Utilities;
using Zenject;
using Sirenix.OdinInspector;
using TellaDor.HUD;
using TellaDor.Log;
using TellaDor.Configuration;

namespace TellaDor.Services
{
    public class BasicPersistentService : IPersistentService
    {
        private IExtendedLogger logger = Singleton<LogManager>.Instance.GetLogger();
        private readonly string logTag = typeof(BasicPersistentService).ToString();

        public const string SERVICE_NAME = "BasicPersistentService";

        /// <summary>
        /// Set only after the writer opens, so a repeated Initialize call does not open a second
        /// file.
        /// </summary>
        private bool                    m_IsServiceReady;
        [Inject] private IConfiguration configuration;

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        private string m_ServiceName = BasicPersistentService.SERVICE_NAME;
        public string ServiceName
        {
            get
            {
                // The field starts as SERVICE_NAME, so the fallback to the runtime type name
                // applies only if the field is cleared.
                if (string.IsNullOrEmpty(m_ServiceName))
                {
                    m_ServiceName = this.GetType().ToString();
                }

                return m_ServiceName;
            }
        }

        public bool IsServiceReady => m_IsServiceReady;

        StreamWriter file;

        /// <summary>
        /// Depends on the writer opened by Initialize; each call writes one line. The StreamWriter
        /// buffers output, so lines may not reach disk until Dispose flushes.
        /// </summary>
        public void WriteTrace(IPersistent data)
        {
          
            logger.Log(logTag, "writting line: " + data.PersistentRepresentation);
            file.WriteLine(data.PersistentRepresentation);
        }

        public void Dispose()
        {
            logger.Log("Dispose " + ServiceName);
            // The null check covers the case where Initialize never ran or failed before the
            // writer was created.
            if (file != null)
            {
                file.Flush();
                file.Close();
            }
        }

        [Inject]
        public void Initialize()
        {
            logger.Log("Initialize " + ServiceName);

            try
            {
                if (!m_IsServiceReady)
                {
                    DateTime now = System.DateTime.Now  ;
                    // The timestamp has year, month, day, hour, minute, second and four
                    // fractional-second digits, so each run gets its own file name.
                    var logPath = configuration.GetStrValue("Configuration_TelemetryPath") + "/Telemetry_" + string.Format("{0:yyyyMMddHHmmssffff}",now) + ".txt";
                    logger.Log("Try to open persistent file in " + logPath);
                    // The append flag creates the file when it is missing and appends when a file
                    // of the same name already exists.
                    file = new StreamWriter(logPath, true);
                    
                    logger.Log("Service Ready: " + ServiceName);
                    m_IsServiceReady = true;
                    OnServiceReady?.Invoke(this);
                }
            }
            catch (Exception e)
            {
                logger.LogException(e);
                logger.LogError(logTag, "Error initializing service " + ServiceName);
            }
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
        }

        public void OnExerciseEndInScene()
        {
        }

        public void FinalizeInScene()
        {
        }

    }
}
