namespace TellaDor.Services
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Grip of one ground material in each weather, as a factor of its dry grip.
    /// </summary>
    [Serializable]
    public class WeatherGroundMaterialData
    {
        public enum Weather
        {
            Dry,
            Wet,
            Icy
        }

        [Range(0f, 1f)]
        public float dryGrip = 1f;

        [Range(0f, 1f)]
        public float wetGrip = 0.7f;

        [Range(0f, 1f)]
        public float icyGrip = 0.2f;

        /// <summary>
        /// The grip of the ground in a weather of the given intensity (0 = dry, 1 = full weather).
        /// </summary>
        public float GetGrip(Weather weather, float intensity)
        {
            float target;
            switch (weather)
            {
                case Weather.Wet:
                    target = wetGrip;
                    break;
                case Weather.Icy:
                    target = icyGrip;
                    break;
                default:
                    target = dryGrip;
                    break;
            }

            return Mathf.Lerp(dryGrip, target, Mathf.Clamp01(intensity));
        }
    }
}
