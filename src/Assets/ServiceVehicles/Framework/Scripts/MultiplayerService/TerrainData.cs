/*
 * Simple data holders for particle snapshots and compressed terrain vertices. Their finalizers
 * only reset their fields.
 */
using UnityEngine;

public partial class ParticlesData
{
	public TransformDataCompressor.CompressedTransformsData[] transformsData;
    public float timeStamp;

	~ParticlesData() 
	{
		transformsData = null;
        positionCorrector = null;
		timeStamp = 0;
	}
}

public class DeformableTerrainStatusData
{
	public int[] VertexesCompressed;

	~DeformableTerrainStatusData() 
	{
		VertexesCompressed=null;
	}
}
