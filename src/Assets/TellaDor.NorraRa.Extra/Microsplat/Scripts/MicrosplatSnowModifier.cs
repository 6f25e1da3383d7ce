/*
 * Sends the snow start and end heights to the global shader vector _Global_SnowMinMaxHeight;
 * converting the Vector2 to Vector4 sets z and w to zero.
 */
using UnityEngine;

public class MicrosplatSnowModifier
{
    public Vector2 DefaultMinMaxHeight = Vector2.zero;

    [System.Serializable]
	public struct MicrosplatSnowProperties
	{
       [SerializeField]
        [Tooltip("Begin and end height of snow in scene in meters.")]
		public Vector2 snow_minmax_height;                                
	}

    public void Update(
        Vector2 snowMinMaxHeight)
    {
        Shader.SetGlobalVector("_Global_SnowMinMaxHeight", (Vector4)snowMinMaxHeight);
    }
}
