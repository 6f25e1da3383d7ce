/*
 * Base for wrappers that drive a WheelLoaderControl's boom and bucket. The setters forward lift
 * and tilt inputs to the control only while the engine is working, and send zero otherwise.
 * Positions and joint rotations are read straight from the control and its joint transforms.
 */
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics {
    public abstract class WheelLoaderWrapperBase : IWheelLoaderWrapperBase {
        public float LiftInput { get; private set; }
        public float TiltInput { get; private set; }

        WheelLoaderControl wheelLoaderControl;
        IEngine engine;

        protected WheelLoaderWrapperBase(WheelLoaderControl wheelLoaderControl, IEngine engine) {
            this.engine = engine;
            this.wheelLoaderControl = wheelLoaderControl;
        }

        public Quaternion LiftLocalRotation => wheelLoaderControl.boomJoint.transform.localRotation;
        public Quaternion TiltLocalRotation => wheelLoaderControl.bucketJoint.transform.localRotation;

        public void SetLiftInput(float input) {
            // The engine check happens only when the setter is called. An input already written
            // stays on the control until the next call.
            LiftInput = engine.IsWorking() ? input : 0;
            wheelLoaderControl.boomInput = LiftInput;
        }

        public void SetTiltInput(float input) {
            TiltInput = engine.IsWorking() ? input : 0;
            wheelLoaderControl.bucketInput = TiltInput;
        }

        public float LiftPosition => wheelLoaderControl.boomPosition;
        public float TiltPosition => wheelLoaderControl.bucketPosition;

    }
}
