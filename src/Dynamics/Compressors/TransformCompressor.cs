/*
 * Packs transform positions and rotations into small per-object records for sending, and rebuilds
 * them on the receiving side. The sending path is GetCompressedData: it ages every slot of
 * processedData, updates the slots named by the raw Ids, then splits the input into byte-quantized
 * deltas plus a sliding window of full-precision correctors. The receiving path is
 * ProcessTransformsData, which decodes both lists back into raw records and runs the same slot
 * update in client mode. Both paths share processedData, indexed by Id, and the timing fields
 * lastTimeStamp and normalicer, which set the scale of encoded deltas.
 */
using UnityEngine;

/// <summary>
/// Actualiza y comprime la posición y rotación de un Transform.
/// </summary>
public partial class TransformDataCompressor {

    /// <summary>
    /// Lifecycle of a slot: each update first demotes Alive to Schrodinger and Schrodinger to Dead,
    /// then any Id present in the input returns to Alive, so a transform missing from one update is
    /// Schrodinger and missing from two is Dead.
    /// </summary>
    public enum transformState : byte { Dead, Schrodinger,  Alive,}

    /// <summary>
    /// Three components, each quantized to 0..254 by ConvertToByte; 255 is never produced.
    /// </summary>
    public struct ByteVector3 { public byte x, y, z; }

    /// <summary>
    /// Per-transform record for Ids outside the corrector window: position as a delta scaled by
    /// MaxMetersPerIteration, and rotation as the quaternion's x, y and z with w dropped.
    /// </summary>
    public struct CompressedTransformsData
    {
        public ByteVector3 deltaPosition;
        public ByteVector3 rotation;
        public short Id;
    }

    /// <summary>
    /// Ids of the most recent input, in input order; replaced with a new array on every update.
    /// </summary>
    private short[] activeParticlesID;

    #region Process Raw Data
    public TransformDataCompressor(float _maxMetersPerSecond, int maxTransforms, float _timesPerSecond) {
        maxMetersPerSecond = 5; //Meters per second per axis in float
        evenByte = 254;         //Divisions per byte data(255 for best precision but no absolute zero)
        maxMetersPerSecond = _maxMetersPerSecond;
        // One slot per Id, so every Id fed in must lie in 0..maxTransforms-1.
        processedData = new ProcessedTransformData[maxTransforms];
        // timesPerSecond is both the divisor and the minimum size of the corrector window in
        // GetCompressedData.
        timesPerSecond = _timesPerSecond;
    }

    public void GetCompressedData(RawTransformData[] rawData, out CompressedTransformsData[] compressed, out PositionTransformDataCorrector[] correctors, out float timeStamp) {
        // Restarts the corrector window at 0 once the previous call ended at or past the end of
        // the input, or when the input shrank.
        minArrayposition = minArrayposition < rawData.Length ? minArrayposition : 0;
        timeStamp = Time.realtimeSinceStartup;
        // Seconds since the previous call; deltas are encoded against MaxMetersPerIteration, the
        // distance the configured speed covers in that time, e.g. 5 m/s over 0.1 s gives ±0.5 m
        // per axis.
        normalicer = timeStamp - lastTimeStamp;
        MaxMetersPerIteration = maxMetersPerSecond * normalicer;
        lastTimeStamp = timeStamp;

        // The slot update must run before recording, because both record methods read the freshly
        // updated processedData.
        UpdateProcessedDataList(rawData, true);
        // Window size is max(floor(length / timesPerSecond), (int)timesPerSecond): with 100 Ids at
        // 10 per second it is 10, and with 25 Ids it is also 10, the minimum.
        int a = Mathf.FloorToInt(rawData.Length / timesPerSecond) < (int)timesPerSecond ? (int)timesPerSecond : Mathf.FloorToInt(rawData.Length / timesPerSecond); ;
        // The window end clamps to the input length; with 25 Ids and size 10 the windows go 0–10,
        // 10–20, 20–25, and then the reset above restarts at 0.
        int b = a + minArrayposition > rawData.Length ? rawData.Length: a + minArrayposition;
        compressed = RecordCompressedData(rawData, minArrayposition, b);
        correctors = RecordCorrectorsData(rawData, minArrayposition, b);
        minArrayposition = b;
    }

    public void ProcessTransformsData(CompressedTransformsData[] _recordData, PositionTransformDataCorrector[] _correctorData, float _timeStamp) {
        // The sender's timestamp, not local time, sets the interval, so the decode scale matches
        // the one the sender used as long as packets are processed in order. This must run before
        // DecompressData, which reads MaxMetersPerIteration.
        normalicer = _timeStamp - lastTimeStamp;
        MaxMetersPerIteration = maxMetersPerSecond * normalicer;
        lastTimeStamp = _timeStamp;
        UpdateProcessedDataList(DecompressData(_recordData, _correctorData), false);
    }

    public ProcessedTransformData[] GetProcessedDataData
    {
        get { return processedData; }
    }
    public short[] GetActiveParticlesIDs
    {
        get { return activeParticlesID; }
    }

    /// <summary>
    /// Fraction of the last update interval elapsed at _timeStamp: with updates 0.1 s apart, a time
    /// 0.05 s after the last one gives 0.5.
    /// </summary>
    public float NormalizedTimeBetweenDatas(float _timeStamp) {
        return (_timeStamp - lastTimeStamp) / normalicer;
    }

    /// <summary>
    /// Posición en metros por iteración y rotación en quaternion
    /// </summary>
    private void UpdateProcessedDataList(RawTransformData[] rawData, bool _server) {
        activeParticlesID = new short[rawData.Length];
        ProcessedTransformData newProcessedData = new ProcessedTransformData();
        // Ages every slot before any is refreshed, so after this call no slot is Alive and the two
        // update methods only need Schrodinger and Dead cases.
        PreProcessData(newProcessedData);
        for (int i = 0; i < rawData.Length; i++) {
            activeParticlesID[i] = rawData[i].Id;
            if (_server) {
                processedData[rawData[i].Id] = ServerUpdatePositionAndRotation(processedData[rawData[i].Id], rawData[i], newProcessedData);
            }
            else {
                processedData[rawData[i].Id] = ClientUpdatePositionAndRotation(processedData[rawData[i].Id], rawData[i], newProcessedData);
            }
        }
        // Subscribers receive the whole slot array, including Schrodinger and Dead slots, not only
        // the slots just updated.
        OnDataUpdated?.Invoke(processedData, lastTimeStamp);
    }

    /// <summary>
    /// _newProcessedData serves only as a scratch copy; each slot is read, its state demoted, and
    /// written back.
    /// </summary>
    private void PreProcessData(ProcessedTransformData _newProcessedData) {
        for (int i = 0; i < processedData.Length; i++) {
            _newProcessedData = processedData[i];
            switch (processedData[i].state) {
                case transformState.Schrodinger:
                    _newProcessedData.state = transformState.Dead;
                    break;
                case transformState.Alive:
                    _newProcessedData.state = transformState.Schrodinger;
                    break;
            }
            processedData[i] = _newProcessedData;
        }
    }

    private ProcessedTransformData ServerUpdatePositionAndRotation(ProcessedTransformData processedData, RawTransformData rawData, ProcessedTransformData _newProcessedData) {
        _newProcessedData = processedData;
        switch (processedData.state) {
            case transformState.Schrodinger:
                // Advances lastPosition to the previous newPosition, then makes the new delta
                // reach the raw position. For example, last (0,0,0) with delta (1,0,0) and raw
                // (1.5,0,0) gives last (1,0,0), delta (0.5,0,0) and new (1.5,0,0).
                _newProcessedData.lastPosition = _newProcessedData.lastPosition + _newProcessedData.deltaPosition;
                _newProcessedData.deltaPosition = rawData.position - _newProcessedData.lastPosition;
                _newProcessedData.newPosition = _newProcessedData.lastPosition + _newProcessedData.deltaPosition;

                _newProcessedData.lastRotation = _newProcessedData.newRotation;
                _newProcessedData.newRotation = rawData.rotation;
                _newProcessedData.state = transformState.Alive;
                break;

            case transformState.Dead:
                _newProcessedData.lastPosition = Vector3.zero;
                // A new or revived slot encodes its whole position as a delta from zero;
                // ConvertToByte clamps that to ±MaxMetersPerIteration per axis, so such a position
                // reaches receivers exactly only through the corrector window.
                _newProcessedData.deltaPosition = rawData.position;
                _newProcessedData.newPosition = _newProcessedData.deltaPosition;
                _newProcessedData.lastRotation = rawData.rotation;
                _newProcessedData.newRotation = rawData.rotation;
                _newProcessedData.state = transformState.Alive;
                break;
        }
        return _newProcessedData;
    }

    private ProcessedTransformData ClientUpdatePositionAndRotation(ProcessedTransformData processedData, RawTransformData rawData, ProcessedTransformData _newProcessedData) {
        // Correction entries carry absolute positions, so both states reset to that position with
        // a zero delta.
        if (rawData.isPositionCorrection) {
            switch (processedData.state) {
                case transformState.Schrodinger:
                    _newProcessedData.lastPosition = rawData.position;
                    _newProcessedData.deltaPosition = Vector3.zero;
                    _newProcessedData.newPosition = rawData.position;

                    _newProcessedData.lastRotation = processedData.newRotation;
                    _newProcessedData.newRotation = rawData.rotation;
                    _newProcessedData.state = transformState.Alive;

                    break;

                case transformState.Dead:
                    _newProcessedData.lastPosition = rawData.position;
                    _newProcessedData.deltaPosition = Vector3.zero;
                    _newProcessedData.newPosition = _newProcessedData.lastPosition;
                    _newProcessedData.lastRotation = rawData.rotation;
                    _newProcessedData.newRotation = rawData.rotation;
                    _newProcessedData.state = transformState.Alive;
                    break;
            }
            rawData.isPositionCorrection = false;
        }
        else {
            // Ordinary entries carry a decoded delta in position; a Schrodinger slot adds it to
            // its previous newPosition.
            switch (processedData.state) {
                case transformState.Schrodinger:
                    _newProcessedData.lastPosition = processedData.newPosition;
                    _newProcessedData.deltaPosition = rawData.position;
                    _newProcessedData.newPosition = _newProcessedData.lastPosition + _newProcessedData.deltaPosition;
                    _newProcessedData.lastRotation = processedData.newRotation;
                    _newProcessedData.newRotation = rawData.rotation;
                    _newProcessedData.state = transformState.Alive;
                    break;

                case transformState.Dead:
                    _newProcessedData.lastPosition = rawData.position;
                    _newProcessedData.deltaPosition = Vector3.zero;
                    _newProcessedData.newPosition = _newProcessedData.lastPosition;
                    _newProcessedData.lastRotation = rawData.rotation;
                    _newProcessedData.newRotation = rawData.rotation;
                    _newProcessedData.state = transformState.Alive;
                    break;
            }
        }
        return _newProcessedData;

    }

    #endregion
    /// <summary>
    /// Genera la lista de datos de posición comprimidos en términos de deltas de posición y de nueva rotación
    /// </summary>
    private CompressedTransformsData[] RecordCompressedData(RawTransformData[] rawdata, int min, int max) {
        // Size is the count of Ids outside [min, max); entries keep input order and skip the
        // window.
        CompressedTransformsData[] data = new CompressedTransformsData[rawdata.Length - (max - min)];
        int a = 0;
        for (short i = 0; i < rawdata.Length; i++) {
            if (i < min || i >= max) {
                data[a].Id = rawdata[i].Id;
                data[a].deltaPosition = ConvertToByteVector3(processedData[rawdata[i].Id].deltaPosition, MaxMetersPerIteration);
                data[a].rotation = ConvertToByteVector3(processedData[rawdata[i].Id].newRotation);
                a++;
            }
        }
        return data;
    }

    private PositionTransformDataCorrector[] RecordCorrectorsData(RawTransformData[] rawdata, int min, int max) {
        // The complement: Ids inside [min, max) get their full float newPosition, and successive
        // calls cycle the window through every Id.
        PositionTransformDataCorrector[] data = new PositionTransformDataCorrector[(max - min)];
        int a = 0;
        for (short i = 0; i < rawdata.Length; i++) {
            if (i >= min && i < max) {
                data[a].Id = rawdata[i].Id;
                data[a].position = processedData[rawdata[i].Id].newPosition;
                data[a].rotation = ConvertToByteVector3(processedData[rawdata[i].Id].newRotation);
                a++;
            }
        }
        return data;
    }

    private RawTransformData[] DecompressData(CompressedTransformsData[] compressedData, PositionTransformDataCorrector[] correctorData) {
        // Deltas come first and correctors after, and the correctors are flagged
        // isPositionCorrection so the client update takes the absolute-position branch.
        RawTransformData[] rawdata = new RawTransformData[compressedData.Length + correctorData.Length];
        for (int i = 0; i < compressedData.Length; i++) {
            rawdata[i].Id = compressedData[i].Id;
            rawdata[i].position = ConvertByteVector3ToVector3(compressedData[i].deltaPosition, MaxMetersPerIteration);
            rawdata[i].rotation = ConvertByteVector3ToQuaternion(compressedData[i].rotation);
        }
        int a = 0;
        for (int i = compressedData.Length; i < rawdata.Length; i++) {
            rawdata[i].Id = correctorData[a].Id;
            rawdata[i].position = correctorData[a].position;
            rawdata[i].rotation = ConvertByteVector3ToQuaternion(correctorData[a].rotation);
            rawdata[i].isPositionCorrection = true;
            a++;
        }

        return rawdata;
    }

    #region Float conversions
    private byte ConvertToByte(float value, float maxValue = 1) {
        // Maps [-maxValue, maxValue] onto 0..1 and then onto 0..254; anything above the range
        // clamps to 1 and anything below clamps to 0. With maxValue 1, 0 gives 127, 0.3 gives
        // 0.65*254 = 165.1, rounded to 165, and -1 gives 0.
        float newValue = value > maxValue ? 1 : value / maxValue / 2 + 0.5f;
        newValue = newValue < 0 ? 0 : newValue;
        return (byte)(Mathf.RoundToInt(newValue * evenByte));
    }

    private ByteVector3 ConvertToByteVector3(Vector3 vector, float maxValue) {
        ByteVector3 v = new ByteVector3();
        v.x = ConvertToByte(vector.x, maxValue);
        v.y = ConvertToByte(vector.y, maxValue);
        v.z = ConvertToByte(vector.z, maxValue);
        return v;
    }

    private ByteVector3 ConvertToByteVector3(Quaternion quaternion) {
        ByteVector3 v;
        // q and -q give the same rotation, so flipping to w >= 0 lets w be dropped and rebuilt as
        // a positive root on decode.
        if (quaternion.w >= 0) {
            v.x = ConvertToByte(quaternion.x);
            v.y = ConvertToByte(quaternion.y);
            v.z = ConvertToByte(quaternion.z);
        }
        else {
            v.x = ConvertToByte(-quaternion.x);
            v.y = ConvertToByte(-quaternion.y);
            v.z = ConvertToByte(-quaternion.z);
        }

        return v;
    }

    private float ConvertByteToFloat(byte value, float maxvalue = 1) {
        // Inverse of ConvertToByte up to rounding: 165 gives (165/254 - 0.5)*2 ≈ 0.299 for
        // maxvalue 1. A byte divided by a float divides in floating point.
        return ((value / evenByte) - 0.5f) * maxvalue * 2;
    }

    private Vector3 ConvertByteVector3ToVector3(ByteVector3 byteVector, float maxvalue) {
        Vector3 vector;
        vector.x = ConvertByteToFloat(byteVector.x, maxvalue);
        vector.y = ConvertByteToFloat(byteVector.y, maxvalue);
        vector.z = ConvertByteToFloat(byteVector.z, maxvalue);
        return vector;
    }

    private Quaternion ConvertByteVector3ToQuaternion(ByteVector3 byteVector) {
        Quaternion q;
        q.x = ConvertByteToFloat(byteVector.x);
        q.y = ConvertByteToFloat(byteVector.y);
        q.z = ConvertByteToFloat(byteVector.z);
        // Quantization can push x²+y²+z² over 1; z is then zeroed so the root for w stays defined,
        // and Abs covers any small negative remainder before normalizing.
        q.z = q.x * q.x + q.y * q.y + q.z * q.z > 1 ? 0 : q.z;
        float d = 1 - (q.x * q.x + q.y * q.y + q.z * q.z);
        q.w = Mathf.Sqrt(Mathf.Abs(d));
        return q.normalized;
    }
    #endregion

    /// <summary>
    /// Top speed per axis in meters per second; multiplied by the last interval, it gives
    /// MaxMetersPerIteration.
    /// </summary>
    private float maxMetersPerSecond;
    private float MaxMetersPerIteration;
    /// <summary>
    /// Largest quantized value, set to 254 by the constructor.
    /// </summary>
    private float evenByte;
    private float timesPerSecond;
    /// <summary>
    /// Seconds between the last two updates, and the divisor in NormalizedTimeBetweenDatas.
    /// </summary>
    private float normalicer;
    private float lastTimeStamp;
    /// <summary>
    /// Start of the next corrector window; GetCompressedData advances it on each call.
    /// </summary>
    private int minArrayposition;

}   //TransformDataCompressor
