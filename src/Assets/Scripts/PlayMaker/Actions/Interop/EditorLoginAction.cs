/*
 * Stands in for the login round-trip without sending any interop request. It stores a
 * FreePracticeScreenData holding the first product exercise's configuration in LoginResponse, and
 * SuccessEvent fires on the first update.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using TellaDor.Services;
using TellaDor.Log;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("JALTALOR Interop")]
    public class EditorLoginAction : InteropFsmStateAction
    {
        private readonly string logTag = StringUtils.RemoveNamespaceFromClassName(typeof(EditorLoginAction).ToString());
    
        public FsmEvent SuccessEvent;
        public FsmObject LoginResponse;

        public override void ExecuteInteropOperation()
        {
            logger.Log(logTag, "Executing Interop Operation: LoginAction");

            var freePracticeScreenData = ScriptableObject.CreateInstance<FreePracticeScreenData>();
            var eConfiguration = new ExerciseConfiguration(Configuration.ExerciseTemplatesDB[Configuration.ProductExercises[0]]);
            freePracticeScreenData.ExerciseConfiguration = eConfiguration;
                

            LoginResponse.Value = freePracticeScreenData;

            // This is set inside OnEnter after the base has cleared nextEvent, so base.OnUpdate
            // fires it on the action's first update.
            nextEvent = SuccessEvent;
        }
    }
}
