/*
 * A serializable UnityEvent carrying an ExerciseParamValue and a bool, so listeners can be set in
 * the inspector.
 */
using System;
using TellaDor.Configuration;
using UnityEngine.Events;

namespace TrainingManager.UI
{
    [Serializable]
    public class ExerciseParameterEvent : UnityEvent<ExerciseParamValue, bool>
    { }
}
