using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Preset of the fog: the fog density added to the weather's by the fog itself and by the vehicle's lights,
    /// indexed by DensityModifier.
    /// </summary>
    [Serializable]
    public class FogModifier : ModifierEnvironment
    {
        [SerializeField]
        private List<float> _densityGlobalList = new List<float>(new float[Enum.GetValues(typeof(DensityModifier)).Length]);

        public FogModifier()
        {
            _modifierType = EnvironmentParams.TModifiers.FOG;
        }

        public List<float> DensityGlobalList
        {
            get { return _densityGlobalList; }
        }
    }
}
