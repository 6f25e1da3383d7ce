/*
 * Maps cargo buttons to load and position commands on the vehicle's ICargo component. Init builds
 * a dictionary from each configured action id to a lambda. Each Update polls all sixteen ids in a
 * fixed order and runs the lambda of every id whose button went down this frame. Presets set the
 * load share, two buttons step it by a quarter, and the rest place the load front/back, left/right
 * and up/down.
 */
using System.Collections.Generic;
using TellaDor.Services;
using Zenject;
using Rewired;

namespace VehicleDynamics.Input
{
    [System.Serializable]
    public class CargoInput : BaseInputModule
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int weight0 = 154;

        [ActionIdProperty(typeof(RewiredActions))]
        public int weight25 = 155;

        [ActionIdProperty(typeof(RewiredActions))]
        public int weight50 = 156;

        [ActionIdProperty(typeof(RewiredActions))]
        public int weight75 = 157;

        [ActionIdProperty(typeof(RewiredActions))]
        public int weight100 = 158;

        [ActionIdProperty(typeof(RewiredActions))]
        public int increaseWeight = 351;

        [ActionIdProperty(typeof(RewiredActions))]
        public int decreaseWeight = 352;

        [ActionIdProperty(typeof(RewiredActions))]
        public int cargoLongitudinalFront = 159;

        [ActionIdProperty(typeof(RewiredActions))]
        public int cargoLongitudinalCenter = 161;

        [ActionIdProperty(typeof(RewiredActions))]
        public int cargoLongitudinalBack = 160;

        [ActionIdProperty(typeof(RewiredActions))]
        public int cargoLateralLeft = 162;

        [ActionIdProperty(typeof(RewiredActions))]
        public int cargoLateralRight = 163;

        [ActionIdProperty(typeof(RewiredActions))]
        public int cargoLateralCenter = 164;

        [ActionIdProperty(typeof(RewiredActions))]
        public int cargoVerticalUp = 165;

        [ActionIdProperty(typeof(RewiredActions))]
        public int cargoVerticalDown = 166;

        [ActionIdProperty(typeof(RewiredActions))]
        public int cargoVerticalCenter = 167;

        [ActionIdProperty(typeof(RewiredActions))]
        public int viscosityLow = 168;

        [ActionIdProperty(typeof(RewiredActions))]
        public int viscosityMid = 170;

        [ActionIdProperty(typeof(RewiredActions))]
        public int viscosityHigh = 169;

        private ICargo cargo;

        /// <summary>
        /// Keyed by action id, so every configured id must be distinct: Dictionary.Add throws
        /// ArgumentException on a duplicate. A second Init on the same instance fails the same way,
        /// because the dictionary is never cleared.
        /// </summary>
        private Dictionary<int, System.Action> onPressedActions = new Dictionary<int, System.Action>();

        public override void Init(IVehicle v, IInputService inputService)
        {
            // Cargo and the dictionary are prepared before the base Init stores the input service;
            // the lambdas read the cargo field when they run, not when they are built.
            cargo = v.GetInteriorComponent<ICargo>();
            InitDict();
            base.Init(v, inputService);
        }

        private void InitDict()
        {
            // Load shares are fractions: the presets run from 0 to 1 in quarters, and the step
            // buttons add or subtract 0.25.
            onPressedActions.Add(weight0, () => cargo.SetLoadPercentage(0));
            onPressedActions.Add(weight25, () => cargo.SetLoadPercentage(0.25f));
            onPressedActions.Add(weight50, () => cargo.SetLoadPercentage(0.5f));
            onPressedActions.Add(weight75, () => cargo.SetLoadPercentage(0.75f));
            onPressedActions.Add(weight100, () => cargo.SetLoadPercentage(1));
            onPressedActions.Add(increaseWeight, () => cargo.IncreaseLoadPercentage(0.25f));
            onPressedActions.Add(decreaseWeight, () => cargo.IncreaseLoadPercentage(-0.25f));

            // Front, right and up map to Superior; back, left and down map to Inferior; each
            // center button maps to Middle.
            onPressedActions.Add(cargoLongitudinalFront, () => cargo.SetLongitudinalPosition(Cargo.LoadPosition.Superior));
            onPressedActions.Add(cargoLongitudinalCenter, () => cargo.SetLongitudinalPosition(Cargo.LoadPosition.Middle));
            onPressedActions.Add(cargoLongitudinalBack, () => cargo.SetLongitudinalPosition(Cargo.LoadPosition.Inferior));

            onPressedActions.Add(cargoLateralLeft, () => cargo.SetLateralPosition(Cargo.LoadPosition.Inferior));
            onPressedActions.Add(cargoLateralRight, () => cargo.SetLateralPosition(Cargo.LoadPosition.Superior));
            onPressedActions.Add(cargoLateralCenter, () => cargo.SetLateralPosition(Cargo.LoadPosition.Middle));

            onPressedActions.Add(cargoVerticalUp, () => cargo.SetVerticalPosition(Cargo.LoadPosition.Superior));
            onPressedActions.Add(cargoVerticalDown, () => cargo.SetVerticalPosition(Cargo.LoadPosition.Inferior));
            onPressedActions.Add(cargoVerticalCenter, () => cargo.SetVerticalPosition(Cargo.LoadPosition.Middle));
        }

        public override void Update()
        {
            // Skips all polling when the vehicle has no ICargo, which also keeps CheckWeightInput
            // from running lambdas on a null cargo.
            if (cargo != null)
            {
                SetWeight();
            }
        }

        private void SetWeight()
        {
            // Every pressed id runs in this order, e.g. weight50 and increaseWeight in the same
            // frame call SetLoadPercentage(0.5) and then IncreaseLoadPercentage(0.25).
            CheckWeightInput(weight0);
            CheckWeightInput(weight25);
            CheckWeightInput(weight50);
            CheckWeightInput(weight75);
            CheckWeightInput(weight100);

            CheckWeightInput(increaseWeight);
            CheckWeightInput(decreaseWeight);

            CheckWeightInput(cargoLongitudinalFront);
            CheckWeightInput(cargoLongitudinalCenter);
            CheckWeightInput(cargoLongitudinalBack);

            CheckWeightInput(cargoLateralLeft);
            CheckWeightInput(cargoLateralRight);
            CheckWeightInput(cargoLateralCenter);

            CheckWeightInput(cargoVerticalUp);
            CheckWeightInput(cargoVerticalDown);
            CheckWeightInput(cargoVerticalCenter);
        }

        private void CheckWeightInput(int actionId)
        {
            if (IsButtonDown(actionId))
            {
                // The ids come from the same fields used to fill the dictionary, so the lookup
                // finds its key unless a field changed after Init.
                onPressedActions[actionId]();
            }
        }

        public override bool IsReady()
        {
            if (isReady == false)
            {
                // Latches once cargo exists; unlike the base class, this check does not include
                // the input service.
                isReady = ObjectUtil.IsNotNull(cargo) && ObjectUtil.IsNotNull(cargo);
            }
            return isReady;
        }
    }
}
