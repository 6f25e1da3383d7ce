namespace TellaDor.Services
{
    /// <summary>
    /// How much a vertex of a deformable mesh zone has been worked (0 untouched .. 1 fully manipulated), now and before
    /// the last change; the tiles tint the vertex by it.
    /// </summary>
    public struct VextexModification
    {
        public float prevValue;
        public float actualValue;
    }
}
