/*
 * Controls a front-and-rear hydraulic machine through ExcavatorLoaderControl. Each input setter
 * passes its value on only while the engine is working and Enabled is set, and writes 0 otherwise.
 * In AguilonMode the rear bucket also cannot be driven with zero or negative input while the
 * shovel's RampCollider reports a collision. Getters read inputs and positions back, the pedal
 * helpers split the front bucket input by sign, and the Is...Moving methods compare each position
 * with the value seen on their previous call. SetVehicle must run first, since it fills every
 * reference and seeds those last-seen positions.
 */
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class ExcavatorLoader : IExcavatorLoader, IVehicleReliant
    {
        private ExcavatorLoaderControl excavatorControl;
        private IEngine engine;
        private bool enabled = true;

        private float _minDisplacement = 0.01f;
        /// <summary>
        /// Last-seen positions used by the Is...Moving methods; each one is updated only by its own
        /// method.
        /// </summary>
        private float _lastBoom;
        private float _lastArm;
        private float _lastSwing;
        private float _lastRearBucket;
        private float _lastFrontBucket;
        private RampCollider shovelCollider;
        public bool AguilonMode { get; private set; }

        public void SetVehicle(Vehicle vehicle)
        {
            excavatorControl = vehicle.VehicleBase.GetComponent<ExcavatorLoaderControl>();
            engine = vehicle.GetInteriorComponent<IEngine>();
            // Searched with includeInactive set to true, so the collider is found even when its
            // object is inactive.
            shovelCollider = vehicle.VehicleBase.GetComponentInChildren<RampCollider>(true);
            // Seeding with the current positions makes the first Is...Moving call return false
            // unless the joint has moved since SetVehicle.
            _lastBoom = excavatorControl.boomPosition;
            _lastArm = excavatorControl.armPosition;
            _lastSwing = excavatorControl.swingPosition;
            _lastRearBucket = excavatorControl.rearBucketPosition;
            _lastFrontBucket = excavatorControl.frontBucketPosition;
        }

        public void SetSwingInput(float input)
        {
            excavatorControl.swingInput = IsOn() && enabled ? input : 0f;
        }

        public void SetBoomInput(float input)
        {
            excavatorControl.boomInput = IsOn() && enabled ? input : 0f;
        }

        public void SetArmInput(float input)
        {
            excavatorControl.armInput = IsOn() && enabled ? input : 0f;
        }

        public void SetFrontBucketInput(float input)
        {
            excavatorControl.frontBucketInput = IsOn() && enabled ? input : 0f;
 
        }

        public void SetRearBucketInput(float input)
        {
            // Positive input always goes on to the normal engine and Enabled check. Zero or
            // negative input is blocked only when AguilonMode is on and the shovel is colliding.
            // With AguilonMode on and a collision, -0.5 writes 0, while 0.5 writes 0.5 if the
            // engine is working and Enabled is set.
            if (input > 0f || !AguilonMode || !shovelCollider.IsColliding)
            {
                excavatorControl.rearBucketInput = (IsOn() && enabled ? input : 0f);
            }
            else
            {
                excavatorControl.rearBucketInput = 0f;
            }

        }

        public void SetAguilonMode(bool _enable)
        {
            AguilonMode = _enable;
        }

        public float GetSwingInput()
        {
            return excavatorControl.swingInput;
        }

        public float GetBoomInput()
        {
            return excavatorControl.boomInput;
        }

        public float GetArmInput()
        {
            return excavatorControl.armInput;
        }

        public float GetRearBucketInput()
        {
            return excavatorControl.rearBucketInput;
        }

        public float GetFrontBucketInput()
        {
            return excavatorControl.frontBucketInput;
        }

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

        public float ArmPosition
        {
            get
            {
                return excavatorControl.armPosition;
            }
        }

        public float FrontBucketPosition
        {
            get
            {
                return excavatorControl.frontBucketPosition;
            }
        }

        public float RearBucketPosition
        {
            get
            {
                return excavatorControl.rearBucketPosition;
            }
        }

        public float SwingPosition
        {
            get
            {
                return excavatorControl.swingPosition;
            }
        }

        /// <summary>
        /// Positive front bucket input is read as the open pedal, and zero or negative input gives
        /// 0; for example, 0.7 returns 0.7.
        /// </summary>
        public float GetOpenBucketPedal()
        {
            float openBucketPedal = 0f;
            if (excavatorControl.frontBucketInput > 0f)
            {
                openBucketPedal = excavatorControl.frontBucketInput;
            }
            return openBucketPedal;
        }

        /// <summary>
        /// Negative front bucket input is returned as a positive close amount, so -0.4 returns 0.4;
        /// positive input returns 0.
        /// </summary>
        public float GetCloseBucketPedal()
        {
            float closeBucketPedal = 0f;
            if (excavatorControl.frontBucketInput < 0f)
            {
                closeBucketPedal = Mathf.Abs(excavatorControl.frontBucketInput);
            }
            return closeBucketPedal;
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

        public Quaternion ArmLocalRotation
        {
            get
            {
                return excavatorControl.armJoint.transform.localRotation;
            }
        }

        public Quaternion FrontBucketLocalRotation
        {
            get
            {
                return excavatorControl.frontBucketJoint.transform.localRotation;
            }
        }

        public Quaternion RearBucketLocalRotation
        {
            get
            {
                return excavatorControl.rearBucketJoint.transform.localRotation;
            }
        }

        /// <summary>
        /// Returns true when the position differs from the last value seen and stores the new one,
        /// so each call uses up the change: polling twice with no movement in between gives true,
        /// then false. Exact float inequality is used, so any tiny change counts.
        /// </summary>
        public bool IsBoomMoving()
        {
            if (excavatorControl.boomPosition != _lastBoom)
            {
                _lastBoom = excavatorControl.boomPosition;
                return true;
            }
            return false;
        }

        public bool IsArmMoving()
        {
            if (excavatorControl.armPosition != _lastArm)
            {
                _lastArm = excavatorControl.armPosition;
                return true;
            }
            return false;
        }

        public bool IsSwingMoving()
        {
            if (excavatorControl.swingPosition != _lastSwing)
            {
                _lastSwing = excavatorControl.swingPosition;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares the rear bucket position.
        /// </summary>
        public bool IsBucketMoving()
        {
            if (excavatorControl.rearBucketPosition != _lastRearBucket)
            {
                _lastRearBucket = excavatorControl.rearBucketPosition;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same change test on the front bucket position and reports a change in either
        /// direction as true.
        /// </summary>
        public bool IsBucketOpening()
        {
            if (excavatorControl.frontBucketPosition != _lastFrontBucket)
            {
                _lastFrontBucket = excavatorControl.frontBucketPosition;
                return true;
            }
            return false;
        }

        public bool Enabled { get => enabled; set => enabled = value; }
    }
}
