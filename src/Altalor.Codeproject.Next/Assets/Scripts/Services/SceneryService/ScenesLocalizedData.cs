/*
 * Serializable record that ties one scenario/localization pair to one asset of each of the six
 * scenery setting kinds. Equality depends only on the two names, compared case-sensitively, and
 * GetSetting returns the field whose asset matches the requested type.
 */
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.EnvironmentService.PostProcessing;
using TellaDor.Services.EnvironmentService.Shadow;
using System;
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    [Serializable]
    public class ScenesLocalizedData 
    {

        [SerializeField]
        public string scenary;
        [SerializeField]
        public string localization;
        [SerializeField]
        private EnvironmentSetting _envSetting;
        [SerializeField]
        private TrafficSetting _trafficSetting;
        [SerializeField]
        private EnviroSkySetting _enviroSkySettings;
        [SerializeField]
        private PostProcessingSetting _postProcessingSetting;
        [SerializeField]
        private ShadowSetting _shadowSetting;
        [SerializeField]
        private VegetationSetting _vegetationSetting;

        public ScenesLocalizedData(string scenary, string localization)
        {
            this.scenary = scenary;
            this.localization = localization;        
        }

        public override bool Equals(object obj)
        {
            ScenesLocalizedData sco = obj as ScenesLocalizedData;

            // Gives false for null or for another type before the names are compared.
            return sco != null && scenary.Equals(sco.scenary) && localization.Equals(sco.localization);
                
        }

        /// <summary>
        /// Tests the fields in a fixed order and returns the first non-null one that is a T. A null
        /// field fails the is test, so a pair without that kind yields null. If T is a shared base
        /// such as ScriptableObject, the environment setting wins when it is present.
        /// </summary>
        public T GetSetting<T>() where T : ScriptableObject
        {
            if (_envSetting is T)
                return _envSetting as T;
            else if (_enviroSkySettings is T)
                return _enviroSkySettings as T;
            else if (_trafficSetting is T)
                return _trafficSetting as T;
            else if (_postProcessingSetting is T)
                return _postProcessingSetting as T;
            else if (_shadowSetting is T)
                return _shadowSetting as T;
            else if (_vegetationSetting is T)
                return _vegetationSetting as T;
            else
                return default;
        }
    }

}
