// Stand-in for PlayMaker's built-in actions (namespace HutongGames.PlayMaker.Actions, which src imports): the small
// working ones a host puts in an FSM: Wait (sends an event after some seconds), NextFrameEvent, SendEvent,
// ApplicationQuit, MoveTowards, FindGameObject and GetSpeed.
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Time")]
    [Tooltip("Waits some seconds, then sends an event (and finishes).")]
    public class Wait : FsmStateAction
    {
        [RequiredField]
        public FsmFloat time = 1f;
        public FsmEvent finishEvent;
        public bool realTime;

        float startTime;

        public override void Reset()
        {
            time = 1f;
            finishEvent = null;
            realTime = false;
        }

        public override void OnEnter()
        {
            if (time.Value <= 0f)
            {
                Fsm.Event(finishEvent);
                Finish();
                return;
            }

            startTime = Now();
        }

        public override void OnUpdate()
        {
            if (Now() - startTime < time.Value) return;
            Finish();
            Fsm.Event(finishEvent);
        }

        float Now() => realTime ? Time.realtimeSinceStartup : Time.time;
    }

    [ActionCategory("Time")]
    [Tooltip("Sends an event in the next frame.")]
    public class NextFrameEvent : FsmStateAction
    {
        [RequiredField]
        public FsmEvent sendEvent;

        public override void OnUpdate()
        {
            Finish();
            Fsm.Event(sendEvent);
        }
    }

    [ActionCategory("Application")]
    [Tooltip("Quits the application.")]
    public class ApplicationQuit : FsmStateAction
    {
        public override void OnEnter()
        {
            Application.Quit();
            Finish();
        }
    }

    [ActionCategory("State Machine")]
    [Tooltip("Sends an event to the target (this FSM by default).")]
    public class SendEvent : FsmStateAction
    {
        public FsmEventTarget eventTarget;
        [RequiredField]
        public FsmEvent sendEvent;

        public override void Reset()
        {
            eventTarget = null;
            sendEvent = null;
        }

        public override void OnEnter()
        {
            Fsm.Event(eventTarget, sendEvent);
            Finish();
        }
    }

    [ActionCategory("Transform")]
    [Tooltip("Moves a GameObject towards a target position at a top speed; sends the finish event once it is within the finish distance.")]
    public class MoveTowards : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault gameObject;
        public FsmVector3 targetPosition;
        public FsmFloat maxSpeed = 10f;
        public FsmFloat finishDistance = 1f;
        public FsmEvent finishEvent;

        public override void Reset()
        {
            gameObject = null;
            targetPosition = null;
            maxSpeed = 10f;
            finishDistance = 1f;
            finishEvent = null;
        }

        public override void OnUpdate()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null) return;
            var target = targetPosition.Value;
            var toTarget = target - go.transform.position;
            float step = maxSpeed.Value * Time.deltaTime;
            go.transform.position = toTarget.magnitude <= step ? target : go.transform.position + toTarget.normalized * step;
            if (Vector3.Distance(go.transform.position, target) > finishDistance.Value) return;
            Finish();
            Fsm.Event(finishEvent);
        }
    }
}

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("GameObject")]
    [Tooltip("Finds a Game Object by name and/or tag and stores it.")]
    public class FindGameObject : FsmStateAction
    {
        public FsmString objectName;
        public FsmString withTag = "Untagged";
        [RequiredField]
        public FsmGameObject store;

        public override void OnEnter()
        {
            string name = objectName == null ? "" : objectName.Value;
            string tag = withTag == null ? "Untagged" : withTag.Value;
            if (tag != "Untagged")
            {
                store.Value = System.Linq.Enumerable.FirstOrDefault(GameObject.FindGameObjectsWithTag(tag), go => string.IsNullOrEmpty(name) || go.name == name);
            }
            else
            {
                store.Value = GameObject.Find(name);
            }

            Finish();
        }
    }

    [ActionCategory("Physics")]
    [Tooltip("Gets the speed (m/s) of a Game Object's rigidbody and stores it in a Float Variable.")]
    public class GetSpeed : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault gameObject;
        [RequiredField]
        public FsmFloat storeResult;
        public bool everyFrame;

        public override void OnEnter()
        {
            DoGetSpeed();
            if (!everyFrame) Finish();
        }

        public override void OnUpdate()
        {
            DoGetSpeed();
        }

        void DoGetSpeed()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            var body = go == null ? null : go.GetComponent<Rigidbody>();
            if (body != null) storeResult.Value = body.velocity.magnitude;
        }
    }
}

namespace PlayMakerHelpers
{
    // Stand-in for the PlayMakerHelpers namespace that src imports (it uses nothing from it): one helper.
    public static class PlayMakerFsmHelpers
    {
        /// <summary>The FSM named fsmName on the GameObject, or the first one when fsmName is empty.</summary>
        public static PlayMakerFSM GetFsm(GameObject go, string fsmName)
        {
            if (go == null) return null;
            return string.IsNullOrEmpty(fsmName) ? go.GetComponent<PlayMakerFSM>() : PlayMakerFSM.FindFsmOnGameObject(go, fsmName);
        }
    }
}
