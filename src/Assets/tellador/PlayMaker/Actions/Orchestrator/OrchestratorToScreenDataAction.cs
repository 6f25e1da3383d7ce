/*
 * Wraps the injected orchestrator in a new SceneOrchestratorScreenData and stores it in the
 * ScreenData FSM variable, then finishes.
 */
using HutongGames.PlayMaker;
using TellaDor.UI.ScreenData;
using System;
using UnityEngine;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK Orchestrator")]
    public class OrchestratorToScreenDataAction : OrchestratorFsmStateAction
    {
        private readonly string logTag = typeof(OrchestratorToScreenDataAction).ToString();

        public FsmObject ScreenData;

        public override void OnEnter()
        {
            base.OnEnter();
            try
            {
                SceneOrchestratorScreenData sosd = ScriptableObject.CreateInstance<SceneOrchestratorScreenData>();
                sosd.SceneOrchestrator = orchestrator;
                ScreenData.Value = sosd;
            }
            catch (System.Exception ex)
            {
                logger.LogException(ex);
                logger.LogError(logTag, ex.Message);
            }
            // Outside the try block, so the action finishes even when creating or assigning the
            // data fails.
            Finish();
        }

    }
}
