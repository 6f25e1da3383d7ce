using System;
using TellaDor.Services.SceneryService;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService.PostProcessing
{
    /// <summary>
    /// Scenery preset of the post-processing of a scenario and country, read through the SceneryService.
    /// </summary>
    [Serializable]
    [CreateAssetMenu(menuName = "PostProcessing Setting", order = 2000, fileName = "PostProcessingSetting.asset")]
    public class PostProcessingSetting : ScenerySetting
    {
    }
}
