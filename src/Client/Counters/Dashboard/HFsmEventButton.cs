using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
	/// <summary>
	/// A HUD button that drives the simulator FSM: a click lets the button hand its data over (SendData,
	/// e.g. the chosen course or exercise) and then sends its FSM event to the product's simulator FSM.
	/// </summary>
	public abstract class HFsmEventButton : HButton
	{
		/// <summary>Event sent to the simulator FSM on click (none when empty).</summary>
		public string fsmEvent;

		[Inject]
		protected ProductFsmFactory productFsmFactory;

		protected virtual void Start()
		{
			SetValues();
		}

		public override void ProcessOnClick()
		{
			PlayMakerFSM playMakerFsm = GetSimulatorFsm();

			SendData(playMakerFsm);

			if (ObjectUtil.IsNotNull(playMakerFsm) && !string.IsNullOrEmpty(fsmEvent))
			{
				playMakerFsm.SendEvent(fsmEvent);
			}
		}

		/// <summary>Hands the button's data over before the event is sent.</summary>
		protected virtual void SendData(PlayMakerFSM playMakerFsm)
		{
		}

		/// <summary>Fills the button's labels from its data.</summary>
		protected abstract void SetValues();

		public override void ApplyData(object data)
		{
			DataObject = data;
		}

		public override void RefreshData(object data)
		{
			ApplyData(data);
			SetValues();
		}

		private PlayMakerFSM GetSimulatorFsm()
		{
			if (productFsmFactory == null)
			{
				return null;
			}
			GameObject simulatorFsm = productFsmFactory.CreateSimulatorFsm();
			return ObjectUtil.IsNotNull(simulatorFsm) ? simulatorFsm.GetComponent<PlayMakerFSM>() : null;
		}
	}
}
