using System;

namespace TellaDor.QUAVIVEL
{
    /// <summary>
    /// A subscription to the messages of one type: makes the action to call with each message (null when the subscriber is gone).
    /// </summary>
    public interface ISubscription<TMessageType>
    {
        Action<TMessageType> CreateAction();
    }
}
