using System;

namespace Core.CullingSystem
{
    /// <summary>
    /// Work waiting in the culling queue. Items are equal when they belong to the same owner, so an owner has at most
    /// one pending item.
    /// </summary>
    public class QueueItem
    {
        public object Owner { get; }
        public Action Action { get; }

        public QueueItem(object owner, Action action)
        {
            Owner = owner;
            Action = action;
        }

        public override bool Equals(object obj)
        {
            return obj is QueueItem other && ReferenceEquals(Owner, other.Owner);
        }

        public override int GetHashCode()
        {
            return Owner == null ? 0 : System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(Owner);
        }
    }
}
