/*
 * PlayMaker action that writes a bool into the passenger animation controller. SetParameter casts
 * the parameter's value to PassengerParameter and passes value.Value to SetBool, and Reset clears
 * value after the base reset.
 */
using HutongGames.PlayMaker;

namespace TellaDor.Services.Passengers.FSM
{
    public class SetPassengerAnimatorBool : SetPassengerAnimatorBase
    {
        [Tooltip("The Bool value to assign to the animator parameter")]
        public FsmBool value;

        public override void Reset()
        {
            base.Reset();

            value = null;
        }

        protected override void SetParameter()
        {
            var parameterValue = (PassengerAnimationController.PassengerParameter) parameter.Value;
            controller.SetBool(parameterValue, value.Value);
        }
    }
}
