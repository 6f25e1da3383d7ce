#pragma warning disable RefCounter001 // Class allocations

namespace TellaDor.Configuration {
    /// <summary>
    /// The vehicle of the instructor's station (products whose model IsPI).
    /// </summary>
    public interface IConfigInstructor {
        string ProductInstructorVehicle { get; }

        InstructorBillboard ProductInstVehicleBillboard { get; }

        TransmissionType ProductInstVehicleTransmission { get; }
    }
}
