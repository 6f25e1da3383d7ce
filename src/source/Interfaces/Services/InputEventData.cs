namespace TellaDor.Services
{
	/// <summary>
	/// What the input service tells a subscriber of an action: the action and its state when the event was raised.
	/// </summary>
	public struct InputEventData
	{
		private readonly int actionId;
		private readonly bool button;
		private readonly float axis;

		public InputEventData(int actionId, bool button, float axis)
		{
			this.actionId = actionId;
			this.button = button;
			this.axis = axis;
		}

		public int GetActionId()
		{
			return actionId;
		}

		public bool GetButton()
		{
			return button;
		}

		public float GetAxis()
		{
			return axis;
		}
	}
}
