namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// Who asks the bus to stop or to board: a common passenger, a passenger in a wheelchair (needs the ramp),
    /// a passenger on a ride, or the instructor.
    /// </summary>
    public enum PassengerType
    {
        Common,
        Handicapped,
        RIDE,
        INSTRUCTOR
    }
}
