using System;
using UnityEngine;

namespace VehicleDynamics {
    /// <summary>
    /// This class is an example of how a user input controller should be done, in order to provide
    /// interface to the user. 
    /// 
    /// It is using its own inputs on this class, but if you're implementing this system
    /// into your game, maybe you will have to map certain input into certain parameter. DON'T PUT
    /// THIS CLASS INTO THE VEHICLE DYNAMICS ASSEMBLY! IT WILL BE USING INPUTS THAT VARY DEPENDING ON 
    /// YOUR GAME! HOWEVER, YOU CAN USE IT FOR CHECKING IF EVERYTHING IS WORKING PROPERLY.
    /// </summary>
    public partial class SnowInputController : MonoBehaviour
    {
        public float snowHeight;

        [Range(-1, 1)]
        public float liftInput;

        [Range(-1, 1)]
        public float leftJostick;

        [Range(-1, 1)]
        public float rightJostick;

        public bool saltSpreadOn;
        [Range(0, 1)]
        public float saltSpreadInput;

        /// <summary>
        /// The fields below are overwritten every frame from the plow and blades, so edits in the
        /// inspector don't stick.
        /// </summary>
        [Header("Debug")]
        public float saltSpreadRate;
        public float saltSpreadAccumulated;

        public float lift;
        public float liftSpeed;
        public float liftPercentage;
        public float liftRange;
        public float liftFromMinimum;
        public bool isInFloatingMode;

        public BladeDebug leftBlade;
        public BladeDebug rightBlade;

        [Serializable]
        public partial class BladeDebug
        {
            /// <summary>
            /// Not serialized, so SetBlade must run before Update reads it; Start does that.
            /// </summary>
            IBlade blade;
            public float turnInput;
            public float turn;
            public float affectedHeight;
            public float affectedArea;
            public float removingRate;
            public float snowRemovedAccumulated;
            public float throwingDistance;
            public float turnPercentage;
            public float range;
            public float turnFromMinimun;

            public void SetBlade(IBlade blade)
            {
                this.blade = blade;
            }

            public void Update()
            {
                turnInput = blade.TurnInput;
                turn = blade.Turn;
                affectedHeight = blade.AffectedHeight;
                affectedArea = blade.AffectedArea;
                removingRate = blade.RemovingRate;
                snowRemovedAccumulated = blade.SnowRemovedAccumulated;
                throwingDistance = blade.ThrowingDistance;
                turnPercentage = blade.TurnPercentage;
                range = blade.Range;
                turnFromMinimun = blade.TurnFromMinimum;
                position = blade.LimitPosition;
            }
        }

        ISnowPlow snowPlow;
        ISaltSpreader saltSpreader;

        /// <summary>
        /// Requires a SnowPlow on the same GameObject, and the salt spreader is taken from it.
        /// </summary>
        void Awake()
        {
            snowPlow = GetComponent<SnowPlow>();
            saltSpreader = snowPlow.SaltSpreader;
        }

        /// <summary>
        /// Start always runs before this object's first Update, so the blades are set before
        /// BladeDebug.Update dereferences them.
        /// </summary>
        void Start()
        {
            leftBlade.SetBlade(snowPlow.LeftBlade);
            rightBlade.SetBlade(snowPlow.RightBlade);
        }

        void Update()
        {
            // Inputs are sent before values are read, every frame, so these inspector fields
            // override any other input source.
            SetInput();
            GetValues();

            leftBlade.Update();
            rightBlade.Update();
        }

        void SetInput()
        {
            snowPlow.SetLiftInput(liftInput);
            saltSpreader.SetOn(saltSpreadOn);
            saltSpreader.SetSaltSpreaderInput(saltSpreadInput);
            snowPlow.SetTurnInput(leftJostick, rightJostick);
            snowPlow.SetSnowHeight(snowHeight);
        }

        void GetValues()
        {
            saltSpreadRate = saltSpreader.SpreadRate;
            saltSpreadAccumulated = saltSpreader.SpreadAccumulated;

            lift = snowPlow.Lift;
            liftSpeed = snowPlow.LiftSpeed;
            liftPercentage = snowPlow.LiftPercentage;
            liftRange = snowPlow.Range;
            liftFromMinimum = snowPlow.LiftFromMinimum;

            isInFloatingMode = snowPlow.IsInFloatingMode;
        }

        /// <summary>
        /// Run from the component's context menu; nothing in this class clears the failure again.
        /// </summary>
        [ContextMenu("Hydraulic Failure")]
        void HydaulicFailure()
        {
            snowPlow.SetHydraulicFailure(true);
        }

        [ContextMenu("Toggle Floating Mode")]
        void FloatingMode()
        {
            // Flips whatever floating mode the plow currently reports.
            snowPlow.SetFloatingMode(!snowPlow.IsInFloatingMode);
        }
    }
}
