/*
 * Passes five hydraulic inputs (swing, boom, stick, bucket and sideshift) to an ExcavatorControl
 * only while the engine reports working and Enabled is set; otherwise each input is written as 0.
 * The factory only checks that the control exists, and the references are filled later by
 * SetVehicle, which must run before any input setter or property. The position and joint-transform
 * properties read the control's state straight back.
 */
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class Excavator : IVehicleReliant, IExcavator
    {
        private ExcavatorControl excavatorControl;
        private IEngine engine;
        /// <summary>
        /// BackhoeLoader clears this while the driver sits at the front, which zeroes every input
        /// without touching the engine.
        /// </summary>
        private bool enabled = true;

        /// <summary>
        /// Returns an instance with no references set, so SetVehicle must still be called with the
        /// same vehicle.
        /// </summary>
        public static Excavator CreateIfExcavator(Vehicle vehicle)
        {
            if(vehicle.VehicleBase.GetComponent<ExcavatorControl>() != null)
            {
                return new Excavator();
            }

            return null;
        }

        public void SetVehicle(Vehicle vehicle)
        {
            excavatorControl = vehicle.VehicleBase.GetComponent<ExcavatorControl>();
            engine = vehicle.GetInteriorComponent<IEngine>();
        }

        public void SetSwingInput(float input)
        {
            // Zero is written rather than the write being skipped, so a disabled or stopped
            // machine replaces any earlier nonzero input.
            excavatorControl.swingInput = IsOn() && enabled ? input : 0f;
        }

        public void SetBoomInput(float input)
        {
            excavatorControl.boomInput = IsOn() && enabled ? input : 0f;
        }

        public void SetStickInput(float input)
        {
            excavatorControl.stickInput = IsOn() && enabled ? input : 0f;
        }

        public void SetBucketInput(float input)
        {
            excavatorControl.bucketInput = IsOn() && enabled ? input : 0f;
        }

        public void SetSideshiftInput(float input)
        {
            excavatorControl.sideshiftInput = IsOn() && enabled ? input : 0f;
        }

        /// <summary>
        /// Checked on every input call, so inputs drop to 0 as soon as the engine stops working,
        /// without needing an event.
        /// </summary>
        private bool IsOn()
        {
            return engine.IsWorking();
        }


        /******** Properties ********/
        public float BoomPosition
        {
            get
            {
                return excavatorControl.boomPosition;
            }
        }

        public float StickPosition
        {
            get
            {
                return excavatorControl.stickPosition;
            }
        }

        public float BucketPosition
        {
            get
            {
                return excavatorControl.bucketPosition;
            }
        }

        public float SideshiftPosition
        {
            get
            {
                return excavatorControl.sideshiftPosition;
            }
        }

        public float SwingPosition
        {
            get
            {
                return excavatorControl.swingPosition;
            }
        }

        public Quaternion SwingLocalRotation
        {
            get
            {
                return excavatorControl.swingJoint.transform.localRotation;
            }
        }

        public Quaternion BoomLocalRotation
        {
            get
            {
                return excavatorControl.boomJoint.transform.localRotation;
            }
        }

        public Quaternion StickLocalRotation
        {
            get
            {
                return excavatorControl.stickJoint.transform.localRotation;
            }
        }

        public Quaternion BucketLocalRotation
        {
            get
            {
                return excavatorControl.bucketJoint.transform.localRotation;
            }
        }

        public Quaternion SideshiftLocalRotation
        {
            get
            {
                return excavatorControl.sideshiftJoint.transform.localRotation;
            }
        }

        public Vector3 SideshiftLocalPosition
        {
            get
            {
                return excavatorControl.sideshiftJoint.transform.localPosition;
            }
        }

        /// <summary>
        /// World-space, unlike the local position above, so it also changes as the whole vehicle
        /// moves.
        /// </summary>
        public Vector3 SideshiftWorldPosition
        {
            get
            {
                return excavatorControl.sideshiftJoint.transform.position;
            }
        }

        public bool Enabled { get => enabled; set => enabled = value; }
    }
}
