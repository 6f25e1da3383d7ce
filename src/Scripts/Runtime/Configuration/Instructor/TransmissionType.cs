/// <summary>
/// Gearbox of a vehicle.
/// </summary>
public enum TransmissionType {
    MANUAL,
    AUTOMATIC,
    MODULABLE
}
