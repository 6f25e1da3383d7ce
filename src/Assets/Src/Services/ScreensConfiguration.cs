using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The screens of a product (asset loaded by the global camera service).
    /// </summary>
    public class ScreensConfiguration : ScriptableObject
    {
        public List<ScreenConfiguration> screens = new List<ScreenConfiguration>();
    }
}
