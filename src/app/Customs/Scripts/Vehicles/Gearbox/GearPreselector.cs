/*
 * Lets a driver queue a gear that is applied only once the clutch input reaches clucthAcceptInput.
 * An unapplied choice is dropped after timeOut seconds. Update must be called each frame and does
 * nothing until SetVehiclePhysics has set the vehicle. PreselectGear turns an input step into a
 * target within maximumDifference of the current gear, with special cases for entering and leaving
 * reverse; PreselectNeutral works only when stopped with a brake applied. Values are read and
 * written directly in the vehicle's data bus: gear at [1][12], shifting flag at [1][14], clutch at
 * [0][4], brakes at [0][2] and [0][3], and the applied gear at [0][5].
 */
using UnityEngine;
using VehiclePhysics;
using VPETHelp;
using VPSimulator.Vehicle.API;

namespace VehicleDynamics
{
    [System.Serializable]
    public class GearPreselector : IGearPreselector, IVehiclePhysicsReliant
    {
        /// <summary>
        /// Compared with the clutch fraction from GetClutch, which divides the raw bus value by
        /// 10000.
        /// </summary>
        [Range(0.5f, 0.95f)]
        public float clucthAcceptInput = 0.9f;

        [Range(0, 120f)]
        public float timeOut = 10;

        [Range(1, 6)]
        public int maximumDifference = 4;

        /// <summary>
        /// An input step of magnitude 1 or 2 counts as intent to enter or leave reverse.
        /// </summary>
        private readonly int midGearDelta = 1;
        private readonly int fullGearDelta = 2;

        private int preselectedGear = 0;
        public int PreselectedGear
        {
            get { return preselectedGear; }
        }

        private bool hasPreselectedGear = false;

        public bool HasPreselectedGear
        {
            get { return hasPreselectedGear; }
        }

        public bool isBlocked = false;

        private VPVehicleController vehicle;
        private int forwardGearCount = 0;
        private float elapsedTime = 0f;
        private int currentGear;
        private int deltaGear;

        public void SetBlocked(bool b)
        {
            isBlocked = b;
        }

        public void Update()
        {
            if (!IsReady())
                return;

            if (hasPreselectedGear)
            {
                // While blocked, the gear is not applied and the timeout keeps running, so a block
                // lasting longer than timeOut drops the selection.
                if (HasAcceptedPreselectedGear() && !isBlocked)
                    SetGear();
                else
                    UpdateTime();
            }
        }

        private bool HasAcceptedPreselectedGear()
        {
            return GetClutch() >= clucthAcceptInput;
        }

        private void SetGear()
        {
            // This writes the same slot that GearboxController.SetManualGear writes through
            // data.Set(0, 5, ...).
            vehicle.data.bus[0][5] = (int)(preselectedGear);
            ResetPreseletedGear();
        }

        private void UpdateTime()
        {
            elapsedTime += Time.deltaTime;

            if (elapsedTime >= timeOut)
                ResetPreseletedGear();
        }

        public void ResetPreseletedGear()
        {
            preselectedGear = 0;
            hasPreselectedGear = false;
            elapsedTime = 0f;
        }

        public void PreselectNeutral()
        {
            if (!CanPreselectNeutral())
                return;

            currentGear = GetGear();
            deltaGear = 0;
            preselectedGear = 0;
            elapsedTime = 0f;
            hasPreselectedGear = true;
        }

        public void PreselectGear(int delta)
        {
            // Ignored while the gearbox reports shifting, so presses made mid-shift are lost.
            if (IsGearboxShifting())
                return;

            currentGear = GetGear();
            // The sign is inverted, so a caller's -1 becomes +1 (one gear up).
            deltaGear = delta * (-1);
            CalculateNewPreselectedGear();
            elapsedTime = 0f;
        }

        private void CalculateNewPreselectedGear()
        {
            if (CanPreselectReverseGear())
            {
                preselectedGear = -1;
                hasPreselectedGear = true;
            }
            else if (CanPreselectFirstGearFromReverse())
            {
                preselectedGear = 1;
                hasPreselectedGear = true;
            }
            else
            {
                // Repeated presses add up. Example: in 3rd with 4th already chosen, another +1
                // gives a difference of 1 and a target of 5.
                int difGears = hasPreselectedGear ? preselectedGear - currentGear : 0;
                int aproximateGear = currentGear + deltaGear + difGears;

                // A target of 0 or below is ignored and any earlier choice is kept; reverse is
                // reached only through CanPreselectReverseGear.
                if (aproximateGear <= 0)
                    return;

                // Example: in 2nd with maximumDifference 4 and 6 forward gears, a target of 9 is
                // clamped to the range 1 to 6, giving 6.
                int minGear =  Mathf.Max(1, currentGear - maximumDifference);
                int maxGear =  Mathf.Min(forwardGearCount, currentGear + maximumDifference);

                preselectedGear = Mathf.Clamp(aproximateGear, minGear, maxGear);

                // Landing on the current gear clears the selection, including its timer.
                if (preselectedGear != currentGear)
                    hasPreselectedGear = true;
                else
                    ResetPreseletedGear();
            }
        }

        private bool CanPreselectReverseGear()
        {
            bool isReverseDelta = deltaGear == -fullGearDelta || deltaGear == -midGearDelta;
            bool isReversePrecondition = (currentGear == 0) && isReverseDelta && IsAnyBrake() && IsStopped();
            // From 1st, a downward step selects reverse without checking speed or brakes; from
            // neutral, it also requires a brake and a stop.
            return ((currentGear == 1) && isReverseDelta) || isReversePrecondition;
        }

        private bool CanPreselectFirstGearFromReverse()
        {
            bool isForwardDelta = deltaGear == fullGearDelta || deltaGear == midGearDelta;
            // In any reverse gear, an upward step of 1 or 2 selects 1st.
            return currentGear < 0 && isForwardDelta;
        }

        private bool CanPreselectNeutral()
        {
            return IsStopped() && IsAnyBrake();
        }


        public int GetGear()
        {
            return vehicle.data.bus[1][12];
        }

        public bool IsGearboxShifting()
        {
            return vehicle.data.bus[1][14] == 1;
        }

        private float GetClutch()
        {
            // Example: a raw 9500 gives 0.95, which meets the default threshold of 0.9.
            return vehicle.data.bus[0][4] / 10000f;
        }

        private bool IsAnyBrake()
        {
            // Either brake input above a raw 1000 counts as braking.
            bool isBraking = vehicle.data.bus[0][2] > 1000;
            bool isParkingBraking = vehicle.data.bus[0][3] > 1000;

            return isBraking || isParkingBraking;
        }

        private bool IsStopped()
        {
            return vehicle.data.bus[1][0] < 1;
        }

        private bool IsReady()
        {
            return vehicle != null;
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            // The cast requires a VPVehicleController, and the forward gear count it yields caps
            // the upper end of preselection.
            vehicle = (VPVehicleController)vehiclebase;
            forwardGearCount = vehicle.gearbox.forwardGearRatios.Length;
        }
    }
}
