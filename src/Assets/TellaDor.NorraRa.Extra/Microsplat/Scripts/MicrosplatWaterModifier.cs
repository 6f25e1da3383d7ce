/*
 * Sends puddle, stream and rain-intensity values to global shader floats read by every shader
 * using those names. The nested struct offers the same three values as 0–1 inspector sliders, but
 * Update takes plain floats and does not clamp them.
 */
using UnityEngine;

public class MicrosplatWaterModifier
{
    public float DefaultPuddleParams = 0;
    public float DefaultStreamMax = 0;
    public float DefaultRainIntensity = 0;

    [System.Serializable]
	public struct MicrosplatWaterProperties
	{
        [SerializeField]
        [Tooltip("Maximum puddles in the scene. Zero to one values expected.")]
		[Range(0, 1)]
		public float puddle_params;
        [Range(0, 1)]
        [Tooltip("Maximum height of streams. Zero to one values expected.")]
		[SerializeField]
		public float stream_max;
        [Range(0, 1)]
        [Tooltip("Rain drop intensity. Zero to one values expected.")]
		[SerializeField]
		public float rain_intensity;             
	}

    public void Update(
        float puddleParams,
        float streamMax,
        float rainIntensity)
    {
        Shader.SetGlobalFloat("_Global_PuddleParams", puddleParams);
        Shader.SetGlobalFloat("_Global_StreamMax", streamMax);
        Shader.SetGlobalFloat("_Global_RainIntensity", rainIntensity);
    }
}
