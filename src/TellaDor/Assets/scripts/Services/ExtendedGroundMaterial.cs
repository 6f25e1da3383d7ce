namespace TellaDor.Services
{
    using System;
    using UnityEngine;

    /// <summary>
    /// A ground of the scenery (asphalt, gravel, snow...) with its physic material and its grip by weather.
    /// </summary>
    [Serializable]
    public class ExtendedGroundMaterial
    {
        public string name;

        public PhysicMaterial physicMaterial;

        /// <summary>Whether snow lies on this ground when the exercise has snow.</summary>
        public bool takesSnow = true;

        public WeatherGroundMaterialData weatherData = new WeatherGroundMaterialData();

        /// <summary>The grip factor of the ground now (1 = dry ground).</summary>
        public float CurrentGrip { get; set; } = 1f;
    }
}
