/*
 * Drives the service brake and handbrake through channel 0 of the vehicle's data table, in slots 2
 * and 3. Values are scaled with Utils.Float2ODBII by 10000. Any number of owner objects can block
 * the service brakes. While at least one holds a block, every brake input is replaced by full
 * braking. SetVehiclePhysics must run first, since it binds the vehicle and creates the lock set.
 */
using System.Collections.Generic;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class VehicleBrakes : IBrakes, IExtendedBrakes
    {

        VehicleBase vehicle;
        HashSet<object> lockList;
        public void SetVehiclePhysics(VehicleBase vehiclebase) {
            vehicle = vehiclebase;
            lockList = new HashSet<object>();
        }
        
        
        public float NormalizedBrakeTorque { get; set; }
        public float Effectiveness { get; set; }

        public bool IsBlocked => lockList.Count > 0;

        /// <summary>
        /// Reads the handbrake slot back and divides by the same 10000 factor used when writing it.
        /// </summary>
        public float NormalizedHandBrakeTorque { get => vehicle.data.Get(0, 3) / 10000f; set => SetHandbrake(value); }

        public bool HandBrakeEngaged { get => vehicle.data.Get(0, 3) > 0; set => SetHandbrake(value ? 1 : 0); }

        public void SetBrakesInput(float ratio) {
            // Any active block overrides the requested ratio with full braking.
            ratio = IsBlocked ? 1 : ratio;
            SetBrakes(ratio);
        }

        public void SetHandbrakeInput(float ratio) {
            SetHandbrake(ratio);
        }

        /// <summary>
        /// The lock set ignores duplicates, so repeated Block calls from one owner are undone by a
        /// single Unblock. Full braking is applied at once rather than on the next input.
        /// </summary>
        public void Block(object obj) {
            lockList.Add(obj);
            SetBrakes(1);
        }

        public void Unblock(object obj) {
            // Removing a lock does not release the brakes by itself. The next SetBrakesInput call
            // writes the requested value.
            lockList.Remove(obj);
        }

        public void ForceUnblock() {
            // Drops every owner's lock at once.
            lockList.Clear();
        }

        void SetBrakes(float ratio) {
            int value = Utils.Float2ODBII(ratio, 10000f);
            vehicle.data.Set(0, 2, value);
        }
        
        void SetHandbrake(float ratio) {
            int value = Utils.Float2ODBII(ratio, 10000f);
            vehicle.data.Set(0, 3, value);
        }

    }
}
