/*
 * Drives a vehicle's left and right stabilizers through its StabilizersControl, passing inputs on
 * only while the engine runs, and reports each side's position as a ratio and as a world point.
 */
using VehiclePhysics.Specialized;
using UnityEngine;

namespace VehicleDynamics {
	public class Stabilizers : IStabilizers {

		private StabilizersControl stabilizersControl;
		private IEngine engine;

		public float LefttInput {
			get; private set;
		}

		public float RightInput {
			get; private set;
		}

		/// <summary>
		/// Returns null when the vehicle base has no StabilizersControl, so callers must treat
		/// stabilizers as optional; the engine is looked up only when one exists.
		/// </summary>
		public static Stabilizers CreateIfVehicleHasStabilizers(Vehicle vehicle) {
			StabilizersControl stabilizersControl =
				vehicle.VehicleBase.GetComponent<StabilizersControl> ();

			if (stabilizersControl != null) {
				IEngine engine =
					vehicle.GetInteriorComponent<IEngine> ();

				return new Stabilizers (stabilizersControl, engine);
			}

			return null;
		}

		private Stabilizers(StabilizersControl stabilizersControl, IEngine engine) {
			this.stabilizersControl = stabilizersControl;
			this.engine = engine;
		}

		public void SetLeftInput(float input) {
			// With the engine off, both the stored input and the control input are forced to 0,
			// which also makes IsMoving report false for this side.
			LefttInput = engine.IsWorking() ? input : 0;
			stabilizersControl.leftInput = LefttInput;
		}

		public void SetRightInput(float input) {
			RightInput = engine.IsWorking() ? input : 0;
			stabilizersControl.rightInput = RightInput;
		}

		public float LeftPositionRatio {
			get {
				return stabilizersControl.leftPosition;
			}
		}

		public float RightPositionRatio {
			get {
				return stabilizersControl.rightPosition;
			}
		}

		public Vector3 LeftPosition {
			get {
				return stabilizersControl.leftStabilizer.joint.transform.position;
			}
		}

		public Vector3 RightPosition {
			get {
				return stabilizersControl.rightStabilizer.joint.transform.position;
			}
		}

		/// <summary>
		/// A side counts as moving while its input pushes toward a limit it has not reached: input
		/// 0.5 with ratio 0.4 is moving, input 0.5 with ratio 1 is not, and a zero input never
		/// moves.
		/// </summary>
		public bool IsMoving() {
			bool leftIsMoving =
				(LefttInput > 0 && LeftPositionRatio < 1) ||
				(LefttInput < 0 && LeftPositionRatio > 0);

			bool rightIsMoving =
				(RightInput > 0 && RightPositionRatio < 1) ||
				(RightInput < 0 && RightPositionRatio > 0);

			return leftIsMoving || rightIsMoving;
		}
	}
}
