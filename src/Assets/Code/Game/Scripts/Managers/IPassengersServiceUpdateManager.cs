namespace TellaDor.Services.Passengers
{
    /// <summary>A part of the passengers service that it runs every frame.</summary>
    public interface IPassengersServiceUpdateManager
    {
        void OnUpdate();
    }
}
