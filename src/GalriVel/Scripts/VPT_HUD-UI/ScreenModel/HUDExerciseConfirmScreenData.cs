/*
 * Scriptable object pairing parameter strings with an exercise configuration; the dictionary is
 * not Unity-serialized.
 */
using System.Collections.Generic;

using UnityEngine;

namespace TellaDor.HUD
{
    public class HUDExerciseConfirmScreenData : ScriptableObject
    {
        public Dictionary<string, string> Params;
        
        
        public IExerciseConfiguration ExerciseConfiguration;
    }
}
