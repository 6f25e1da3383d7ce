/*
 * Diagnostic FSM action that logs on Awake, on entering the state and on each update. It never
 * finishes, so OnUpdate logs every frame while the state is active.
 */
using HutongGames.PlayMaker;
using TellaDor.PlayMaker;
using UnityEngine;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK Test")]
    public class TestPMAction : FsmStateAction
    {
   
        public override void Awake()
        {
            base.Awake();
            Debug.Log("Awake");
        }

        public override void OnEnter()
        {
            base.OnEnter();
            Debug.Log("OnEnter");
        }

        public override void OnUpdate()
        {
            Debug.Log("OnUpdate");
        }

    }
}
