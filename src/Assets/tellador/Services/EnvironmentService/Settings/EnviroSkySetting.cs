using System;
using TellaDor.Services.SceneryService;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Scenery preset of the sky (EnviroSky) of a scenario and country, read through the SceneryService.
    /// </summary>
    [Serializable]
    [CreateAssetMenu(menuName = "EnviroSky Setting", order = 2000, fileName = "EnviroSkySetting.asset")]
    public class EnviroSkySetting : ScenerySetting
    {
    }
}
