/*
 * Scriptable object that wraps a single ExerciseInfoResponse reference.
 */
using UnityEngine;

using TellaDor.Services;

namespace TellaDor.HUD
{
    public class HUDExerciseInfoScreenData: ScriptableObject
    {
        public ExerciseInfoResponse ExerciseInfoResponse;
    }
}
