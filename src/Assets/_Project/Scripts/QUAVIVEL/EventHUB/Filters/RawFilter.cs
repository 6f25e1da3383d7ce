/*
 * A filter whose ApplyFilter leaves the message unchanged. The decorator it receives is stored but
 * never called.
 */
namespace TellaDor.QUAVIVEL
{
    public class RawFilter<TMessageType> : AbstractFilter<TMessageType>
    { 
        public RawFilter(IMessageFilter<TMessageType> decorator) : base(decorator) { }

        public override void ApplyFilter(ref TMessageType message)
        {
        }
    }
}
