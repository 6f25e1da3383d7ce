namespace TellaDor.Services.Passengers
{
    /// <summary>The passenger flows a bus exercise follows: boarding at a stop, or a stop requested from inside.</summary>
    public enum PassengerEvent
    {
        BoardingRequest,
        StopRequest
    }
}
