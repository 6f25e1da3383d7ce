/*
 * Replays recorded telemetry from a semicolon-separated file. The header row names the channels,
 * each later row holds values plus an integer timestamp in its last column, and timeLine maps each
 * channel to a value per timestamp index. After loading, FinishTelemetryTimeLine fills every index
 * from 0 to the replay's last index. GetValue, TryGetValue and ContainsId then read at the replay
 * service's current index. InitializeInScene reports ready even when the file is missing or cannot
 * be read, which leaves timeLine empty or partial.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using TellaDor;
using UnityEngine;
using System.Linq;
using TellaDor.Services.Telemetry;
using TellaDor.Services;
using TellaDor.Log;

using TellaDor.Exceptions;
using Zenject;
using System.IO.Compression;
using System.Globalization;

public class ReplayTelemetryService : ITelemetryService
{
    [Inject] private ISceneReplayService replayService;
    [Inject] private IErrorHandler errorHandler;
    [Inject] private IContextService context;
    [Inject]
    private IGlobalTelemetryService _globalTelemetryService;

    public string ServiceName
    {
        get { return this.GetType().ToString(); }
    }

    private readonly IExtendedLogger logger = LogManager.Instance.GetLogger();

    private readonly string logTag = "ReplayTelemetryService";

    public bool IsServiceReady { get; private set; }

    public event ServiceReady OnServiceReady;

    public event ServiceInitializationFailed OnServiceFailed;

    /// <summary>
    /// Outer key is the channel header; inner key is the replay index.
    /// </summary>
    private Dictionary<string, Dictionary<int, float>> timeLine = new Dictionary<string, Dictionary<int, float>>();

    private StreamReader reader;
    private FileStream stream;

    public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        // If reading the path throws, OnServiceFailed is raised but the method carries on with a
        // null path. File.Exists(null) returns false, so that case ends in the "not found" branch.
        string OutputFileDirectory = null;
        try
        {
            OutputFileDirectory = context.GetVariableValue<string>("TelemetryFilePath");
        }
        catch(System.Exception ex)
        {
            logger.Log(logTag, ex.Message);
            if (OnServiceFailed != null)
                OnServiceFailed(this, InstrumentalSimulationException.ExceptionCode.FW_CONFIGURATION,(int)ServicesCatalog.DataBusService, ex.Message);
        }
        // Registration happens before the file is checked, so the service is registered even when
        // no data loads.
        _globalTelemetryService.SubscribeTelemetryService(this);
        if (!File.Exists(OutputFileDirectory))
        {
                
                string message = string.Format("File [{0}] not found", OutputFileDirectory);
                logger.LogError(logTag, message);
            
        }
        else
        {
            try
            {
                OpenTelemetryFile(OutputFileDirectory);
                ReadTelemetryFile();

            }
            catch (Exception e)
            {
                string message = string.Format("File [{0}] not found after decompress operation\n {1}", OutputFileDirectory, e.Message);
                logger.LogError(logTag, message);
            }
        }


        //Invoke callbacks

        IsServiceReady = true;

        if (ObjectUtil.IsNotNull(OnServiceReady))
            OnServiceReady(this);
    }

    /// <summary>
    /// With the es-ES culture the comma is the decimal separator, so "12,5" parses as 12.5.
    /// </summary>
    private static CultureInfo cultureInfo = new CultureInfo("es-ES");

    public void FinalizeInScene()
    {
        _globalTelemetryService.UnsubscribeTelemetryService();
        timeLine.Clear();
        // Once timeLine is null, GetValue, TryGetValue and ContainsId throw if they are called
        // later.
        timeLine = null;
        if (ObjectUtil.IsNotNull(stream))
            stream.Close();
        if (ObjectUtil.IsNotNull(reader))
            reader.Close();
    }

    public void OnExerciseEndInScene()
    {
    }

    private void OpenTelemetryFile(string path)
    {
        // FileMode.Open throws when the file cannot be opened; InitializeInScene catches that.
        stream = new FileStream(path, FileMode.Open);
        reader = new StreamReader(stream);
    }

    private void ReadTelemetryFile()
    {
        timeLine = new Dictionary<string, Dictionary<int, float>>();

        // The first row is the header. An empty file makes ReadLine return null, and Split then
        // throws, which the caller catches.
        string[] split = reader.ReadLine().Split(';');

        BuildFirstLine(split);

        // BuildLine maps data columns to channels by position in this list, which is taken from
        // timeLine.Keys.
        List<string> keys = timeLine.Keys.ToList();

        List<int> currentTimeStamps = new List<int>();

        while (!reader.EndOfStream)
        {
            split = reader.ReadLine().Split(';');

            // Int32.Parse throws on a non-integer timestamp, which abandons the remaining rows;
            // the caller catches the exception.
            var timestamp = Int32.Parse(split[split.Length - 1]);

            currentTimeStamps.Add(timestamp);

            BuildLine(split, keys, timestamp);
        }

        FinishTelemetryTimeLine(keys, currentTimeStamps);

        keys.Clear();
        currentTimeStamps.Clear();
    }

    private void BuildFirstLine(string[] split)
    {
        // Only columns from index 4 up to the second-to-last are channels; the first four columns
        // and the timestamp column are skipped. A repeated header name reuses the same dictionary.
        for (int i = 4; i < split.Length - 1; i++)
        {
            timeLine[split[i]] = new Dictionary<int, float>();
        }
    }

    private void BuildLine(string[] split, List<string> keys, int index)
    {
        int j = 0;
        float value;
        for (int i = 4; i < split.Length - 1; i++)
        {
            // When TryParse fails it sets value to 0, so an unreadable cell is stored as 0.
            // Leaving out AllowThousands also makes "12.5" fail under es-ES.
            float.TryParse(split[i], NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, cultureInfo, out value);
            // If two rows share a timestamp, the later row overwrites the earlier one.
            timeLine[keys[j++]][index] = value;
        }
    }


    /// <summary>
    /// Rellena los instantes intermedios de la grabación para que todos los valores estén disponibles
    /// </summary>
    /// <param name="keys"></param>
    /// <param name="timeStamps"></param>
    private void FinishTelemetryTimeLine(List<string> keys, List<int> timeStamps)
    {
        // timeStamps[0] throws when the file had no data rows; the exception is caught in
        // InitializeInScene.
        int index = timeStamps[0];

        //Todo a 0
        for (int index2 = 0; index2 < timeStamps[0]; index2++)
        {
            foreach (string key in keys)
                timeLine[key][index2] = 0.0f;
        }

        //Replica valor hasta llegar al siguiente timestamp e interpola entre el actual y el siguiente
        for (int i = 1; i < timeStamps.Count; i++)
        {
            // The loop walks every integer index up to and including the next timestamp. A
            // timestamp lower than the current index is skipped. Mathf.Lerp clamps t to 0..1, so
            // for old 2 and new 6 a t of 0.5 gives 4, and the timestamp itself gets the new value.
            while (index < timeStamps[i])
            {
                index++;

                foreach (string key in keys)
                {
                    float oldValue = timeLine[key][timeStamps[i - 1]];
                    float newValue = timeLine[key][timeStamps[i]];
                    float t = MathUtils.Scale(index, timeStamps[i - 1], timeStamps[i], 0.0f, 1.0f);

                    // The gear channel steps straight to the next recorded value instead of
                    // blending, so in-between indices hold the upcoming gear.
                    if (key.Equals(TelemetryId.GearShift.Header))
                    {
                        timeLine[key][index] = newValue;
                    }
                    else
                    {
                        timeLine[key][index] = Mathf.Lerp(oldValue, newValue, t);
                    }
                }
            }
        }

        // After the last timestamp, the final values are held until the replay's last index.
        while (index < replayService.LastReplayIndex)
        {
            index++;

            foreach (string key in keys)
            {
                timeLine[key][index] = timeLine[key][index - 1];
            }
        }
    }

    public float GetValue(TelemetryId id)
    {
        if (ObjectUtil.IsNotNull(replayService))
        {
            // The dictionary indexer throws KeyNotFoundException when the header is unknown or the
            // index is outside the filled range; TryGetValue avoids that.
            return timeLine[id.Header][replayService.CurrentReplayIndex];
        }
        return 0.0f;
    }

    public bool TryGetValue(TelemetryId id, out float value)
    {
        Dictionary<int, float> timeValue;
        if (timeLine.TryGetValue(id.Header, out timeValue))
        {
            if (timeValue.TryGetValue(replayService.CurrentReplayIndex, out value))
            {
                return true;
            }
        }
        // -1 marks a miss, with a false return.
        value = -1;
        return false;
    }

    public bool ContainsId(TelemetryId id)
    {
        // Checks only that the channel exists, not that the current index has a value.
        return ObjectUtil.IsNotNull(replayService) && timeLine.ContainsKey(id.Header);
    }
}
