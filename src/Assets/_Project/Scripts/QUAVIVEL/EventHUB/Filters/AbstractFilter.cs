/*
 * Base for message filters that change a message in place by ref. It holds another filter,
 * received in the constructor, as its decorator.
 */
namespace TellaDor.QUAVIVEL
{
    public abstract class AbstractFilter<TMessageType> : IMessageFilter<TMessageType>
    {
        protected IMessageFilter<TMessageType> decorator;

        public abstract void ApplyFilter(ref TMessageType message);

        public AbstractFilter(IMessageFilter<TMessageType> decorator)
        {
            this.decorator = decorator;
        }
    }
}
