/*
 * Relays boom and bucket inputs to a wheel loader's WheelLoaderControl and exposes its joint
 * rotations and positions. An input passes through only while the engine works and the matching
 * enable flags are set; otherwise 0 is written, so disabling a part stops it at the next input
 * call.
 */
using VehiclePhysics.Specialized;
using UnityEngine;

namespace VehicleDynamics {
	public class WheelLoader : IWheelLoader {

		private WheelLoaderControl wheelLoaderControl;
		private IEngine engine;

		/// <summary>
		/// Returns null when the vehicle base has no WheelLoaderControl; the engine is fetched only
		/// for a real loader.
		/// </summary>
		public static WheelLoader CreateIfWheelLoader(Vehicle vehicle) {
			WheelLoaderControl wheelLoaderControl =
				vehicle.VehicleBase.GetComponent<WheelLoaderControl> ();

			if (wheelLoaderControl != null) {
				IEngine engine =
					vehicle.GetInteriorComponent<IEngine> ();

				return new WheelLoader (wheelLoaderControl, engine);
			}

			return null;
		}

		private WheelLoader(WheelLoaderControl wheelLoaderControl, IEngine engine) {
			this.engine = engine;
			this.wheelLoaderControl = wheelLoaderControl;
		}

		public Quaternion BoomLocalRotation {
			get {
				return wheelLoaderControl.boomJoint.transform.localRotation;
			}
		}

		public Quaternion BucketLocalRotation {
			get {
				return wheelLoaderControl.bucketJoint.transform.localRotation;
			}
		}

		public Quaternion SteeringLocalRotation {
			get {
				return wheelLoaderControl.steeringJoint.transform.localRotation;
			}
		}

		public void SetBoomInput(float input) {
			wheelLoaderControl.boomInput = (engine.IsWorking () && armEnabled ? input : 0);
		}

		public void SetBucketInput(float input) {
			// The bucket needs both flags: with ArmEnabled false the bucket gets 0 even if
			// BucketEnabled is true.
			wheelLoaderControl.bucketInput = (engine.IsWorking () && armEnabled && bucketEnabled ? input : 0);
		}

		public float BoomPosition {
			get {
				return wheelLoaderControl.boomPosition;
			}
		}
		public float BucketPosition {
			get {
				return wheelLoaderControl.bucketPosition;
			}
		}

		/// <summary>
		/// Both flags start true, so a new loader accepts input as soon as the engine works.
		/// </summary>
		bool armEnabled = true;

		public bool ArmEnabled {
			get {
				return armEnabled;
			}

			set { armEnabled = value; }
		}

		bool bucketEnabled = true;

		public bool BucketEnabled {
			get {
				return bucketEnabled;
			}

			set { bucketEnabled = value; }
		}
	}
}
