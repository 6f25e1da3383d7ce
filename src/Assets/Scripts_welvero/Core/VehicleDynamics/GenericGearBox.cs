/*
 * Models a simple gearbox for the component model. In automatic mode, the selected position is an
 * index into a serialized list of automatic gear modes such as P, R, N, D or L. Gear reduces the
 * selected mode to a direction of -1, 0 or 1. SetAutomaticMode and ShiftAutomaticMode move the
 * index, but neither does anything while the box is blocked. The manual-gear members return fixed
 * values and do not change state. The gear counts are plain stored settings.
 */
using UnityEngine;
using System.Collections.Generic;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics {
    public class GenericGearBox : BaseVehicleComponent, IGearboxExtended {
        [SerializeField] int automaticGearsIndex;
        [SerializeField] List<GearboxAutomaticGear> automaticGears;
        bool _isBlocked = false;

        public bool IsBlocked { get => _isBlocked; }

        public bool isAutomatic = true;
        [SerializeField]
        int m_forwardGearCount;

        public int ForwardGearCount {
            get { return this.m_forwardGearCount; }
            set { this.m_forwardGearCount = value; }
        }

        [SerializeField]
        int m_reverseGearCount;

        public int ReverseGearCount {
            get { return this.m_reverseGearCount; }
            set { this.m_reverseGearCount = value; }
        }

        /// <summary>
        /// P and N give 0, D and L give 1, and R gives -1. Any other mode, and any call in manual
        /// mode, also gives 0. automaticGearsIndex must lie inside automaticGears or the lookup
        /// throws.
        /// </summary>
        public int Gear() {
            int gear = 0;

            if (this.isAutomatic) {
                if (this.automaticGears[this.automaticGearsIndex] == GearboxAutomaticGear.P || this.automaticGears[this.automaticGearsIndex] == GearboxAutomaticGear.N) {
                    gear = 0;
                }
                else if (this.automaticGears[this.automaticGearsIndex] == GearboxAutomaticGear.D || this.automaticGears[this.automaticGearsIndex] == GearboxAutomaticGear.L) {
                    gear = 1;
                }

                else if (this.automaticGears[this.automaticGearsIndex] == GearboxAutomaticGear.R) {
                    gear = -1;
                }
            }

            return gear;
        }

        public GearboxAutomaticGear GetAutomaticMode() {
            return this.automaticGears[this.automaticGearsIndex];
        }

        public bool IsAutomatic() {
            return this.isAutomatic;
        }

        public bool IsManual() {
            return !this.isAutomatic;
        }

        public bool IsShifting() {
            return false;
        }

        public void SetAutomaticMode(GearboxAutomaticGear _mode) {
            if (_isBlocked)
                return;
            // Looks up the first list entry equal to the requested mode. A mode missing from the
            // list leaves the current selection unchanged.
            int index = this.automaticGears.IndexOf(_mode);
            if (index < 0)
                return;
            this.automaticGearsIndex = index;
        }
        public void SetBlocked(bool isBlocked) => _isBlocked = isBlocked;
        public bool SetManualGear(int gear) {
            return false;
        }

        /// <summary>
        /// Moves the index by the shift amount and clamps it to the list ends. For example, index 1
        /// in a four-entry list shifted by +5 reaches 6 and is clamped to 3.
        /// </summary>
        public void ShiftAutomaticMode(int shift) {
            if (_isBlocked)
                return;
            this.automaticGearsIndex += 1 * shift;
            if (automaticGearsIndex < 0) {
                this.automaticGearsIndex = 0;
            }

            if (automaticGearsIndex > automaticGears.Count - 1) {
                this.automaticGearsIndex = automaticGears.Count - 1;
            }
        }

        public void ShiftManualGear(int shift) {
        }

        public GearboxType Type() {
            if (!this.isAutomatic) {
                return GearboxType.Manual;
            }
            return GearboxType.Automatic;
        }
    }
}
