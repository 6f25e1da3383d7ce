/*
 * Holds whether the vehicle is under a ceiling (In or Out), toggled by tunnel notifications and
 * reported through onCeilingChanged.
 */
using System;
// using Domain.Util; -- no such namespace in the project, and nothing here uses it
using UnityEngine;
using Object = System.Object;

namespace Perception.Sensor
{
    [Serializable]
    public class CeilingSensor : SensorBase
    {
        public event Action<bool> onCeilingChanged;

        public bool IsIn {
            get { return state == State.In; }
        }

        public bool IsOut {
            get { return state == State.Out; }
        }
		public enum State
		{
			In,
			Out
		}

		private State state = State.Out;

        /// <summary>
        /// Each call flips the state unless force is set, which always yields Out. The event fires
        /// on every call, even when forcing from Out to Out. Example: Out, then a call gives In,
        /// then a call with force gives Out.
        /// </summary>
        public void OnTunnel(bool force = false) {
            if (force)
            {
                state = State.Out;
            }
            else if (state == State.In)
            {
                state = State.Out;
            }
            else if (state == State.Out)
            {
                state = State.In;
            }
            
            onCeilingChanged?.Invoke(IsIn);
        }

        public override void Update()
        {

        }

        public override void FinalizeInScene()
        {

        }
    }
}
