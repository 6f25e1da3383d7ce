namespace TellaDor.Services.Passengers
{
    /// <summary>The kinds of pieces a passenger body wears.</summary>
    public enum PieceType
    {
        Hair,
        Shirt
    }
}
