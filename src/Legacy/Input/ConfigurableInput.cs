/*
 * Lets the module list be set in the inspector, and GetInputModules returns that serialized array
 * instead of gathering fields. Unity's serialize and deserialize callbacks hand the object to
 * Odin's serializer, which stores and restores its data through serializationData.
 */
namespace VehicleDynamics.Input
{
    using Sirenix.OdinInspector;
    using Sirenix.Serialization;
    using UnityEngine;
    
    [ShowOdinSerializedPropertiesInInspector]
    public class ConfigurableInput : BaseInput, ISerializationCallbackReceiver, ISupportsPrefabSerialization
    {
        [SerializeField]
        private BaseInputModule[] inputModules;

        /// <summary>
        /// Returns the array exactly as set, without the enabled filter that the base reflection
        /// path applies.
        /// </summary>
        protected override BaseInputModule[] GetInputModules()
        {
            return inputModules;
        }

        #region serialization

        [SerializeField, HideInInspector, ExcludeDataFromInspector]
        private SerializationData serializationData;

        SerializationData ISupportsPrefabSerialization.SerializationData
        {
            get => serializationData;
            set => serializationData = value;
        }

        public void OnBeforeSerialize()
        {
            UnitySerializationUtility.SerializeUnityObject(this, ref serializationData);
        }

        public void OnAfterDeserialize()
        {
            UnitySerializationUtility.DeserializeUnityObject(this, ref serializationData);
        }

        #endregion
    }
}
