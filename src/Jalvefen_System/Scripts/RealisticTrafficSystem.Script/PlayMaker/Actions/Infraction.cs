/*
 * Passes isInfraction to the InfractionFSM component on the FSM's owner, once on entry or every
 * frame when everyFrame is set. Awake caches the component, so it must already be on the owner
 * when the action wakes.
 */
using HutongGames.PlayMaker;

namespace TellaDor.PlayMaker.Actions {
    [ActionCategory("Infraction")]
    public class Infraction : FsmStateAction {

        InfractionFSM infractionFsm;
        public FsmBool isInfraction;
        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void Awake() {
            infractionFsm = Owner.GetComponent<InfractionFSM>();
        }

        public override void OnEnter() {
            DoSetInfraction();
            if (!everyFrame) {
                Finish();
            }
        }

        public override void OnUpdate() {
            DoSetInfraction();
        }

        void DoSetInfraction() {
            infractionFsm.SetInfraction(isInfraction.Value);
        }
    }
}
