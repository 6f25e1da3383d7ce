using UnityEngine;

/// <summary>
/// The data the compressor keeps and exchanges: raw transforms in, processed state per transform, corrections out.
/// </summary>
public partial class TransformDataCompressor {

    public delegate void DataUpdatedHandler(ProcessedTransformData[] processedData, float timeStamp);

    /// <summary>Raised after a batch of transforms was processed (server side or received on a client).</summary>
    public event DataUpdatedHandler OnDataUpdated;

    /// <summary>One transform as read from (or rebuilt for) the scene.</summary>
    public struct RawTransformData
    {
        public short Id;
        public Vector3 position;
        public Quaternion rotation;
        public bool isPositionCorrection;
    }

    /// <summary>What the compressor tracks of a transform between batches.</summary>
    public struct ProcessedTransformData
    {
        public transformState state;
        public Vector3 lastPosition;
        public Vector3 deltaPosition;
        public Vector3 newPosition;
        public Quaternion lastRotation;
        public Quaternion newRotation;
    }

    /// <summary>Absolute position of a transform, sent now and then to correct the accumulated deltas.</summary>
    public struct PositionTransformDataCorrector
    {
        public short Id;
        public Vector3 position;
        public ByteVector3 rotation;
    }

    private ProcessedTransformData[] processedData;
}
