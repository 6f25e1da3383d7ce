namespace TellaDor.QUAVIVEL
{
    /// <summary>
    /// Changes a message before it is delivered.
    /// </summary>
    public interface IMessageFilter<TMessageType>
    {
        void ApplyFilter(ref TMessageType message);
    }
}
