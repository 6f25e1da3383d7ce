/*
 * Manages a vehicle that carries both a front loader arm and a rear excavator arm, so that only
 * the arm on the occupied seat side can move. The static factory returns an instance only when
 * both arm components are present. On construction the CargoAnchorSwitcher children are sorted
 * front to back and the rear arm is disabled. SetSeatPosition then swaps which arm is enabled and
 * moves the cargo from one anchor to the other.
 */
using System;
using UnityEngine;

namespace VehicleDynamics
{
    public class BackhoeLoader : IBackhoeLoader
    {
        public enum SeatPositionType { front, back };

        /// <summary>
        /// Starts at front, the enum default, which matches the constructor disabling only the back
        /// arm. The front arm and the anchors are not set at construction.
        /// </summary>
        private SeatPositionType seatPosition;
        private IWheelLoader frontArm;
        private IExcavator backArm;
        private CargoAnchorSwitcher frontCargoAnchor;
        private CargoAnchorSwitcher backCargoAnchor;
        private CargoManager cargoManager;
        private Vehicle vehicle;


        /// <summary>
        /// Returns null instead of throwing when either arm is missing, so callers must check for
        /// null.
        /// </summary>
        public static BackhoeLoader CreateIfBackhoeLoader(Vehicle v)
        {
            IWheelLoader frontArm = v.GetInteriorComponent<IWheelLoader>();
            IExcavator backArm = v.GetInteriorComponent<IExcavator>();

            if (frontArm != null && backArm != null)
            {
                return new BackhoeLoader(v,frontArm,backArm);
            }

            return null;
        }

        private BackhoeLoader(Vehicle v, IWheelLoader frontArm, IExcavator backArm)
        {
            this.vehicle = v;
            this.frontArm = frontArm;
            this.backArm = backArm;
            cargoManager = v.gameObject.GetComponentInChildren<CargoManager>();
            FindCargoAndAnchors(v);
            backArm.Enabled = false;
        }

        /// <summary>
        /// Needs at least two CargoAnchorSwitcher children, since fewer throws
        /// IndexOutOfRangeException. With more than two, only the two most forward are used.
        /// </summary>
        private void FindCargoAndAnchors(Vehicle v)
        {
            cargoManager = v.gameObject.GetComponentInChildren<CargoManager>();
            CargoAnchorSwitcher[] arrayAnchors = v.gameObject.GetComponentsInChildren<CargoAnchorSwitcher>();
            Array.Sort(arrayAnchors, SortCargoAnchorSwitcher);
            frontCargoAnchor = arrayAnchors[0];
            backCargoAnchor = arrayAnchors[1];
        }

        /// <summary>
        /// Orders anchors by descending local z, so the one furthest forward along the vehicle
        /// comes first; z values of 1.5 and -2 put the 1.5 anchor at index 0. It never returns 0,
        /// so when z values are equal, b is placed first.
        /// </summary>
        private int SortCargoAnchorSwitcher(CargoAnchorSwitcher a, CargoAnchorSwitcher b)
        {
            float a_z = vehicle.transform.InverseTransformPoint(a.transform.position).z;
            float b_z = vehicle.transform.InverseTransformPoint(b.transform.position).z;
            if (a_z > b_z)
                return -1;
            else
                return 1;
        }

        public SeatPositionType SeatPosition
        {
            get
            {
                return seatPosition;
            }
        }

        /// <summary>
        /// Does nothing when the seat is unchanged, so repeated calls do not release and re-anchor
        /// the cargo.
        /// </summary>
        public void SetSeatPosition(SeatPositionType position)
        { 
            if(position != seatPosition)
            {
                switch (position)
                {
                    case SeatPositionType.front:
                        frontArm.ArmEnabled = true;
                        backArm.Enabled = false;
                        SetFrontCargoAnchor();
                        break;

                    case SeatPositionType.back:
                        frontArm.ArmEnabled = false;
                        backArm.Enabled = true;
                        SetBackCargoAnchor();
                        break;
                }
                seatPosition = position;
            }
        }

        private void SetFrontCargoAnchor()
        {
            SwitchCargoAnchor(frontCargoAnchor, backCargoAnchor);
        }

        private void SetBackCargoAnchor()
        {
            SwitchCargoAnchor(backCargoAnchor, frontCargoAnchor);
        }

        /// <summary>
        /// Both anchors act on the single CargoManager found under the vehicle, and the old anchor
        /// gives the cargo up before the new one takes it.
        /// </summary>
        private void SwitchCargoAnchor(CargoAnchorSwitcher newAnchor, CargoAnchorSwitcher anchorToBeReleased)
        {
            anchorToBeReleased.Release(cargoManager);
            newAnchor.Anchor(cargoManager);
        }
    }
}
