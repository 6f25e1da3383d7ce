using System;
using TellaDor.Services.SceneryService;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService.Shadow
{
    /// <summary>
    /// Scenery preset of the shadows of a scenario and country, read through the SceneryService.
    /// </summary>
    [Serializable]
    [CreateAssetMenu(menuName = "Shadow Setting", order = 2000, fileName = "ShadowSetting.asset")]
    public class ShadowSetting : ScenerySetting
    {
    }
}
