#pragma warning disable RefCounter001 // Class allocations

namespace TellaDor.Configuration {
    /// <summary>
    /// Billboard (roof sign) of the instructor's vehicle.
    /// </summary>
    public enum InstructorBillboard {
        NONE,
        ST,
        SC,
        ZALNODEX
    }
}
