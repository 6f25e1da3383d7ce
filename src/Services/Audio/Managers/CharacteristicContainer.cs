namespace VehicleDynamics.Characteristics
{
    /// <summary>
    /// Holder of the vehicle characteristics constants; the audio managers import it statically and use none of its
    /// members in these sources.
    /// </summary>
    public static class CharacteristicContainer
    {
    }
}
