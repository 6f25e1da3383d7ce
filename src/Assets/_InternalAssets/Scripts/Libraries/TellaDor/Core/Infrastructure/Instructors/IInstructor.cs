namespace TellaDor
{
    /// <summary>
    /// The instructor who supervises the current session.
    /// </summary>
    public interface IInstructor : IFingerPrintInfo
    {
        string Name { get; set; }

        string ID { get; set; }

        string Photo { get; set; }

        void Reset();
    }
}
