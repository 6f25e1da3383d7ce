using System;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// A modifier preset asset of the EnvironmentSetting. The kinds with values of their own derive from it
    /// (FogModifier...); the others are plain presets of their kind.
    /// </summary>
    [Serializable]
    public class ModifierEnvironment : ScriptableObject, IModifierEnvironment
    {
        [SerializeField]
        protected string _configurationId;

        [SerializeField]
        protected EnvironmentParams.TModifiers _modifierType = EnvironmentParams.TModifiers.NONE;

        public string ConfigurationId
        {
            get { return string.IsNullOrEmpty(_configurationId) ? _modifierType.ToString() : _configurationId; }
        }

        public EnvironmentParams.TModifiers ModifierType
        {
            get { return _modifierType; }
        }

        /// <summary>
        /// Makes the preset of a kind of modifier.
        /// </summary>
        public static ModifierEnvironment Create(EnvironmentParams.TModifiers modifierType)
        {
            ModifierEnvironment modifier = CreateInstance<ModifierEnvironment>();
            modifier._modifierType = modifierType;
            modifier.name = modifierType.ToString();
            return modifier;
        }
    }
}
