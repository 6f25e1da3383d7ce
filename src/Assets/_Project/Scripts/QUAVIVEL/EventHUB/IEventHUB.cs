using System;

namespace TellaDor.QUAVIVEL
{
    /// <summary>
    /// Hub of messages between services and HUD: a message published is delivered to every subscriber of its type.
    /// </summary>
    public interface IEventHUB
    {
        void Publish<TMessageType>(TMessageType message);

        Subscription<TMessageType> Subscribe<TMessageType>(Action<TMessageType> action);

        void UnSubscribe<TMessageType>(Subscription<TMessageType> subscription);
    }
}
