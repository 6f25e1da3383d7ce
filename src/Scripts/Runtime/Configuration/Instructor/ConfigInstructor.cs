/*
 * Turns the vehicle, transmission and billboard strings from configuration into stored values
 * once, in the constructor, and exposes them read-only. The two enum values can be read only
 * through an IConfigInstructor reference.
 */
using UnityEngine;

#pragma warning disable RefCounter001 // Class allocations

namespace TellaDor.Configuration {
    public class ConfigInstructor : IConfigInstructor {
        private string _productInstructorVehicle;
        private InstructorBillboard _productInstVehicleBillboard;
        private TransmissionType _productInstVehicleTransmission;

        public ConfigInstructor(string vehicle, string transmissionType, string billboard) {
            _productInstructorVehicle = vehicle;

            // Enum.Parse throws ArgumentException for a name the enum does not define. Every
            // defined name except MANUAL is stored as AUTOMATIC.
            if((TransmissionType)System.Enum.Parse(typeof(TransmissionType), transmissionType) == TransmissionType.MANUAL) {
                _productInstVehicleTransmission = TransmissionType.MANUAL;
            } else {
                _productInstVehicleTransmission = TransmissionType.AUTOMATIC;
            }

            // The string is parsed again for each comparison. ST, SC and ZALNODEX are kept, and
            // any other defined name becomes NONE; for example "ST" stays ST.
            if((InstructorBillboard)System.Enum.Parse(typeof(InstructorBillboard), billboard) == InstructorBillboard.ST) {
                _productInstVehicleBillboard = InstructorBillboard.ST;
            } else if((InstructorBillboard)System.Enum.Parse(typeof(InstructorBillboard), billboard) == InstructorBillboard.SC) {
                _productInstVehicleBillboard = InstructorBillboard.SC;
            } else if((InstructorBillboard)System.Enum.Parse(typeof(InstructorBillboard), billboard) == InstructorBillboard.ZALNODEX) {
                _productInstVehicleBillboard = InstructorBillboard.ZALNODEX;
            } else {
                _productInstVehicleBillboard = InstructorBillboard.NONE;
            }
        }

        public string ProductInstructorVehicle {
            get { return _productInstructorVehicle; }
        }
        /// <summary>
        /// Explicit interface implementation, so this value is not visible through a
        /// ConfigInstructor-typed reference.
        /// </summary>
        InstructorBillboard IConfigInstructor.ProductInstVehicleBillboard {
            get { return _productInstVehicleBillboard; }
        }
        TransmissionType IConfigInstructor.ProductInstVehicleTransmission {
            get {
                return _productInstVehicleTransmission;
            }
        }
    }
}
