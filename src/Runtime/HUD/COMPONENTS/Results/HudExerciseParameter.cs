/*
 * Pairs an inspector-visible image with a parameter value hidden from the inspector.
 */
using TellaDor.Configuration;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    [Serializable]
    public class HudExerciseParameter
    {
        public Image parameterImage;
        [HideInInspector]
        public ExerciseParamValue parameterValue;
    }
}
