/*
 * Plays back networked particle snapshots with a time delay and draws them as GPU instances. Init
 * must run first: it builds the queues and matrix batches and subscribes to the compressor. Each
 * received snapshot becomes one array of position, rotation and alive flags, queued together with
 * its timestamp. Update moves a playback clock forward, steps a From/To pair of packages through
 * the queue, and blends each alive particle between them. It then draws the results in batches of
 * at most 1023.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class ParticleDataRenderer : MonoBehaviour
{
    public TransformDataCompressor compressor;
    public Mesh particleMesh;
    public Material particleMaterial;
    public Vector3 particleSize = new Vector3(1,1,1);
    public float delay = 1f;
    public float maxDelay = 1f;
    private Matrix4x4[][] matrices;

    private float time;
    private float syncTime;
    private float realTime;
    private float deltaSyncTime;     
    /// <summary>
    /// This matches the largest instance count that Graphics.DrawMeshInstanced accepts in one call.
    /// </summary>
    private const int RENDERER_LIMIT_SIZE = 1023;
    private Queue<float> TimeStampsQueue;
    private bool firstMessageReceived = false;

    public void Init(TransformDataCompressor _dataCompressor, int particlesSize)
    {
        compressor = _dataCompressor;
        dataQueue = new Queue<InterpolationData[]>();
        TimeStampsQueue = new Queue<float>();
        // Batches are rounded up. For example, 2500 particles gives ceil(2500/1023) = 3 arrays of
        // 1023 matrices each.
        matrices = new Matrix4x4[Mathf.CeilToInt(particlesSize / (float)RENDERER_LIMIT_SIZE)][];
        for (int i = 0; i < matrices.Length; i++)
        {
            matrices[i] = new Matrix4x4[RENDERER_LIMIT_SIZE];
        }
        compressor.OnDataUpdated += OnDataUpdated;
    }

    void OnDataUpdated(TransformDataCompressor.ProcessedTransformData[] _processedData, float _timeStamp)
    {
        if (!firstMessageReceived)
        {
            firstMessageReceived = true;
        }
       
        // Every message resets the playback clock to its timestamp minus delay, so playback trails
        // the newest snapshot by delay seconds.
        syncTime = _timeStamp-delay;
        realTime = _timeStamp;
        dataQueue.Enqueue(GetInterpolationData(_processedData));
        TimeStampsQueue.Enqueue(_timeStamp); 
    }

    private InterpolationData[] GetInterpolationData(TransformDataCompressor.ProcessedTransformData[] _transformDatas)
    {
        InterpolationData[] interpolationData = new InterpolationData[_transformDatas.Length];
        for (int i = 0; i < interpolationData.Length; i++)
        {
            interpolationData[i].position = _transformDatas[i].newPosition;
            interpolationData[i].rotation = _transformDatas[i].newRotation;
            interpolationData[i].isAlive = _transformDatas[i].state == TransformDataCompressor.transformState.Alive;
        }

        return interpolationData;
    }

    void Update()
    {  
        if (firstMessageReceived)
        {
           
            syncTime += Time.unscaledDeltaTime;
            deltaSyncTime += Time.unscaledDeltaTime;

            // While the clock is at or behind the latest timestamp minus maxDelay, one queued
            // package is dropped each frame.
            if (syncTime <= realTime - maxDelay && TimeStampsQueue.Count > 0)
            {
                Dequeue();
            }

            if (TimeStampsQueue.Count > 0)
            {
                // With no pair loaded yet, it waits for two queued packages and for the clock to
                // reach the oldest timestamp, then loads both.
                if (syncTime >= TimeStampsQueue.Peek() && (FromPackage.InterpolationData == null || ToPackage.InterpolationData == null) && TimeStampsQueue.Count >= 2)
                {
                    deltaSyncTime = 0f;
                    FromPackage = Dequeue();
                    ToPackage = Dequeue();
                }
                else if (syncTime >= FromPackage.TimeStamp)
                {
                    // Once the clock passes From's timestamp, the window slides: To becomes From,
                    // and the next queued package becomes To.
                    deltaSyncTime = 0f;
                    FromPackage = ToPackage;
                    ToPackage = Dequeue();
                }
            }
          

            if (FromPackage.InterpolationData == null)
            {
                return;
            }

            // The blend factor is the time since the last slide divided by the gap between the
            // packages. For example, 0.05 s into a 0.1 s gap gives 0.5.
            time =  deltaSyncTime/ (ToPackage.TimeStamp - FromPackage.TimeStamp);
            time = time == 0 ? 0.1f : time;
            var index = 0;
            var matrixIndex = 0;
            // index counts only alive particles, so dead ones leave no gap in the matrices. For
            // example, index 1500 lands in batch 1 at slot 1500 - 1023 = 477.
            for (int i = 0; i < ToPackage.InterpolationData.Length; i++)
            {
                matrixIndex = index / RENDERER_LIMIT_SIZE;

                if (FromPackage.InterpolationData[i].isAlive)
                {
                    Vector3 position = Vector3.Lerp(FromPackage.InterpolationData[i].position, ToPackage.InterpolationData[i].position, time);
                    Quaternion rotation = Quaternion.Slerp(FromPackage.InterpolationData[i].rotation, ToPackage.InterpolationData[i].rotation, time);
                    matrices[matrixIndex][index-matrixIndex*RENDERER_LIMIT_SIZE] = Matrix4x4.TRS(position, rotation, particleSize);
                    index++;

                }

            }

            // Each batch draws up to 1023 instances from whatever is left. With 1500 alive
            // particles the first call draws 1023, and after subtracting 1023 the second draws the
            // remaining 477.
            for (int i = 0; i <= matrixIndex; i++)
            {
                Graphics.DrawMeshInstanced(particleMesh, 0, particleMaterial, matrices[i], Math.Min(RENDERER_LIMIT_SIZE, index));
                index-= RENDERER_LIMIT_SIZE;

            }
        }
    }
        
    private InterpolationPackage Dequeue()
    {
        // Both queues are filled together in OnDataUpdated, so taking one item from each keeps
        // every snapshot paired with its own timestamp.
        return new InterpolationPackage(dataQueue.Dequeue(), TimeStampsQueue.Dequeue());
    }

    void OnDestroy()
    {
        if (compressor != null)
        {
            compressor.OnDataUpdated -= OnDataUpdated;
        }
    }
    
}
