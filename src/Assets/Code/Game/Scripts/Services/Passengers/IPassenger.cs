namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// A dynamic passenger: a body driven by a passenger logic object, which can hold a place (seat or standing
    /// spot) while it is on board.
    /// </summary>
    public interface IPassenger
    {
        PassengerType Type { get; }

        /// <summary>The place the passenger holds; null when none.</summary>
        Place Place { get; }

        /// <summary>Holds the place (giving up the one held before).</summary>
        void ReservePlace(Place place);

        /// <summary>Gives up the place held.</summary>
        void ReleasePlace();
    }
}
