namespace TellaDor.Services
{
    /// <summary>
    /// Something that can be written to the persistent trace: one line of text.
    /// </summary>
    public interface IPersistent
    {
        /// <summary>
        /// The line written to the trace for this object.
        /// </summary>
        string PersistentRepresentation { get; }
    }
}
