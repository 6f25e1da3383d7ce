/*
 * Routes messages to handlers by the message type. Subscribe stores a Subscription in a per-type
 * list, Publish invokes each live subscription for that type, and UnSubscribe removes one. All
 * dictionary and list access happens under one lock. Publish copies the list and calls handlers
 * outside the lock, so a handler may subscribe or unsubscribe during a publish without changing
 * that round.
 */
using System;
using TellaDor.Logs;
using System.Collections.Generic;
using System.Linq;

namespace TellaDor.QUAVIVEL
{
    public class EventHUB : IEventHUB
    {
        private Dictionary<Type, System.Collections.IList> subscriber;
        private readonly object lockObj = new object();

        public EventHUB()
        {
            subscriber = new Dictionary<Type, System.Collections.IList>();
        }

        public void Publish<TMessageType>(TMessageType message)
        {
            // The key is the generic argument, not message.GetType(). A message published as a
            // base type reaches only that base type's subscribers.
            Type key = typeof(TMessageType);
            System.Collections.IList _subscribers = null;

            lock (lockObj)
            {
                if (subscriber.ContainsKey(key))
                {
                    _subscribers = new List<Subscription<TMessageType>>(subscriber[key].Cast<Subscription<TMessageType>>());
                }
            }

            if (_subscribers != null)
            {
                foreach (var item in _subscribers)
                {
                    // CreateAction rebuilds the delegate from the weakly held target. A null
                    // result, for a target that was collected, is skipped but stays in the list.
                    Action<TMessageType> action = ((Subscription<TMessageType>)item).CreateAction();

                    if (action != null)
                    {
                        action(message);
                    }
                }
            }
        }

        public Subscription<TMessageType> Subscribe<TMessageType>(Action<TMessageType> action)
        {
            Type key = typeof(TMessageType);

            System.Collections.IList subscribers;
            Subscription<TMessageType> subscription = new Subscription<TMessageType>(action, this);

            lock (lockObj)
            {
                if (!subscriber.TryGetValue(key, out subscribers))
                {
                    subscribers = new List<Subscription<TMessageType>>();
                    subscribers.Add(subscription);
                    subscriber.Add(key, subscribers);
                }
                else
                {
                    subscribers.Add(subscription);
                }
            }

            return subscription;
        }

        public void UnSubscribe<TMessageType>(Subscription<TMessageType> subscription)
        {
            Type key = typeof(TMessageType);

            lock (lockObj)
            {
                if (subscriber.ContainsKey(key))
                {
                    subscriber[key].Remove(subscription);
                }
            }
            subscription = null;
        }
    }
}
