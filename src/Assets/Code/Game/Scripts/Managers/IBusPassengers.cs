namespace TellaDor.Services.Passengers
{
    /// <summary>The passengers on board of the bus.</summary>
    public interface IBusPassengers
    {
        /// <summary>True while a passenger on board asks to stop.</summary>
        bool AnyStopRequest();
    }
}
