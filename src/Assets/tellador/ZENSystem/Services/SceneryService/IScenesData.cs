using System.Collections.Generic;

namespace TellaDor.Services.SceneryService
{
    /// <summary>
    /// The scenery presets of every scenario and country.
    /// </summary>
    public interface IScenesData
    {
        List<string> ScenariesList { get; }

        List<string> LocalizationsList { get; }

        bool ScenaryContains(string scenary);

        bool LocalizationContains(string localization);

        T GetSetting<T>(string scenary, string localization) where T : UnityEngine.ScriptableObject;
    }
}
