/*
 * Pushes wind and snow particulate values to global shader properties, so every shader reading
 * those names sees the same values. The nested struct holds the same three settings in inspector
 * form with tooltips and 0–1 sliders.
 */
using UnityEngine;

public class MicrosplatParticulateModifier
{
    public float DefaultWindParticulateRotation = 0;
    public float DefaultWindParticulateStrength = 0;
    public float DefaultSnowParticulateStrength = 0;

    [System.Serializable]
	public struct MicrosplatParticulateProperties
	{
        [Tooltip("Direction of wind particulate flow in radians. Should not be animated at runtime.")]
        [SerializeField]
        public float wind_particulate_rotation;
        [Tooltip("Strength of wind particulate effect.Zero to one values expected.")]
        [Range(0, 1)]
        [SerializeField]
        public float wind_particulate_strength;
        [Tooltip("Strength of snow particulate effect. Zero to one values expected.")]
        [Range(0, 1)]
        [SerializeField]
		public float snow_particulate_strength;                                
	}

    /// <summary>
    /// Values are passed through unchanged; nothing here clamps strengths to the 0–1 range the
    /// struct's sliders suggest.
    /// </summary>
    public void Update(
        float windParticulateRotation,
        float windParticulateStrength,
        float snowParticulateStrength)
    {
        Shader.SetGlobalFloat("_Global_WindParticulateRotation", windParticulateRotation);
        Shader.SetGlobalFloat("_Global_WindParticulateStrength", windParticulateStrength);
        Shader.SetGlobalFloat("_Global_SnowParticulateStrength", snowParticulateStrength);
    }
}
