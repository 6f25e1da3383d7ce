using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The screens the HUD spreads over, left to right: one HUD monitor is made for each.
    /// </summary>
    public class HudScreenConfiguration : ScriptableObject
    {
        public List<ScreenConfiguration.ScreenPosition> hudPositions = new List<ScreenConfiguration.ScreenPosition>();
    }
}
