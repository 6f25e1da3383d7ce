/*
 * Records a handler as its MethodInfo plus a weak reference to its target, so a subscription alone
 * does not keep the subscriber object alive. CreateAction rebuilds the delegate on each publish.
 * Dispose and the finalizer remove the subscription from the hub it was created with.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace TellaDor.QUAVIVEL
{
    public class Subscription<TMessageType> : ISubscription<TMessageType>, IMessageFilter<TMessageType>, IDisposable
    {
        public readonly MethodInfo MethodInfo;
        private readonly EventHUB EventAggregator;
        public readonly WeakReference TargetObjet;
        public readonly bool IsStatic;
        public readonly IMessageFilter<TMessageType> messageFilter; 
        private bool isDisposed = false;
        private readonly object closureTarget;

        public Subscription(Action<TMessageType> action, EventHUB eventAggregator)
        {
            MethodInfo = action.Method;
            if (action.Target == null) IsStatic = true;
            TargetObjet = new WeakReference(action.Target);
            // A lambda that captures variables has a compiler-generated closure as its target, and
            // nothing else references that object. Holding it strongly here stops it from being
            // collected while this subscription exists.
            if (action.Target != null && action.Target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false)) closureTarget = action.Target;
            EventAggregator = eventAggregator;
        }

        public Subscription (Action<TMessageType> action, EventHUB eventAggregator, IMessageFilter<TMessageType> filter) : this(action, eventAggregator)
        {
            messageFilter = filter;
        }

        /// <summary>
        /// Runs on the finalizer thread and takes the hub's lock through UnSubscribe.
        /// </summary>
        ~Subscription()
        {
            if(!isDisposed)
            {
                Dispose();
            }
        }

        public void Dispose()
        {
            EventAggregator.UnSubscribe(this);
            isDisposed = true;
        }

        public Action<TMessageType> CreateAction()
        {
            // An instance handler is bound to its still-live target, and a static method is bound
            // with no target. Otherwise this returns null, which Publish skips.
            if(TargetObjet.Target != null && TargetObjet.IsAlive)
            {
                return (Action<TMessageType>)Delegate.CreateDelegate(typeof(Action<TMessageType>), TargetObjet.Target, MethodInfo);
            }
            else if (IsStatic)
            {
                return (Action<TMessageType>)Delegate.CreateDelegate(typeof(Action<TMessageType>), MethodInfo);
            }

            return null;
        }

        public void ApplyFilter(ref TMessageType message)
        {
        }


    }
}
