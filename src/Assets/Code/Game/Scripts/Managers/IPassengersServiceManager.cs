namespace TellaDor.Services.Passengers
{
    /// <summary>A part of the passengers service that it starts when the exercise begins and stops when it ends.</summary>
    public interface IPassengersServiceManager
    {
        void Init();

        void Finish();
    }
}
