using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
	/// <summary>
	/// Base asset of a camera behaviour's settings. The logic camera hands it to its FSM (variable BehaviourData)
	/// with the target and pivot of the moment, and sends the event named as the behaviour.
	/// </summary>
	public abstract class AbstractCameraBehaviourData : ScriptableObject, ICameraBehaviourData
	{
		[SerializeField]
		private CAMERA_BEHAVIOUR behaviour = CAMERA_BEHAVIOUR.PARENT;

		public CAMERA_BEHAVIOUR Behaviour
		{
			get { return behaviour; }
			set { behaviour = value; }
		}

		public GameObject Target { get; set; }

		public Pivot Pivot { get; set; }

		public override string ToString()
		{
			return string.Format("[{0}: Behaviour={1}, Target={2}, Pivot={3}]", GetType().Name, behaviour,
				Target != null ? Target.name : "none", Pivot != null ? Pivot.name : "none");
		}
	}
}
