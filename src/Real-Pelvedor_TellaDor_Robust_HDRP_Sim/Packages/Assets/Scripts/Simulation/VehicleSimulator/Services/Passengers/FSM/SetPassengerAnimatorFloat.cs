/*
 * PlayMaker action that writes a float into the passenger animation controller. SetParameter casts
 * the parameter's value to PassengerParameter and passes value.Value to SetFloat, and Reset clears
 * value after the base reset.
 */
using HutongGames.PlayMaker;

namespace TellaDor.Services.Passengers.FSM
{
    public class SetPassengerAnimatorFloat : SetPassengerAnimatorBase
    {
        [Tooltip("The float value to assign to the animator parameter")]
        public FsmFloat value;

        public override void Reset()
        {
            base.Reset();

            value = null;
        }

        protected override void SetParameter()
        {
            var parameterValue = (PassengerAnimationController.PassengerParameter) parameter.Value;
            controller.SetFloat(parameterValue, value.Value);
        }
    }
}
