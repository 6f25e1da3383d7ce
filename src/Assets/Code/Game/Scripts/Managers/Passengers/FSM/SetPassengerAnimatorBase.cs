/*
 * A base PlayMaker action for passenger animator parameters. OnEnter resolves the
 * PassengerAnimationController and calls the subclass's SetParameter. With everyFrame set, the
 * action stays running and OnUpdate calls SetParameter every frame.
 */
using HutongGames.PlayMaker;
using TellaDor.Services.Passengers;

namespace TellaDor.Services.Passengers.FSM
{
	public abstract class SetPassengerAnimatorBase : FsmStateAction
	{
		/// <summary>
		/// Assigned in OnEnter before the first SetParameter call, so subclasses can rely on it
		/// being set there.
		/// </summary>
		protected PassengerAnimationController controller;

		[RequiredField]
		[ObjectType(typeof(PassengerAnimationController))]
		public FsmObject animatorController;
		
		[ObjectType(typeof(PassengerAnimationController.PassengerParameter))]
		[UIHint(UIHint.FsmEnum)]
		[RequiredField]
		[Tooltip("The animator parameter")]
		public FsmEnum parameter;

		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

		protected abstract void SetParameter();

		public override void Reset()
		{
			everyFrame = false;
			animatorController = null;
			// The default parameter is the first enum value.
			parameter = PassengerAnimationController.PassengerParameter.AscendingStairs;
		}

		public override void OnEnter()
		{
			if (animatorController == null)
			{
				// With no controller the action finishes without calling SetParameter.
				Finish();
				return;
			}

			controller = animatorController.Value as PassengerAnimationController;
			if (controller == null)
			{
				Finish();
				return;
			}
			SetParameter();

			// Finish is left out only when everyFrame is set, so that OnUpdate keeps applying the
			// parameter.
			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			SetParameter();
		}
	}
}
