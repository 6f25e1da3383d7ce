// Stand-in for Zenject's attributes and exception: [Inject] (Id, Optional, Source) and [InjectOptional] mark the
// constructors, fields, properties, methods and parameters the container fills in; ZenjectException reports failures.
using System;

namespace Zenject
{
    /// <summary>Where a dependency is looked up: the container and its ancestors, only the container, its parents, or any ancestor.</summary>
    public enum InjectSources
    {
        Any,
        Local,
        Parent,
        AnyParent,
    }

    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public abstract class InjectAttributeBase : Attribute
    {
        public bool Optional { get; set; }
        public object Id { get; set; }
        public InjectSources Source { get; set; }
    }

    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class InjectAttribute : InjectAttributeBase
    {
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class InjectOptionalAttribute : InjectAttributeBase
    {
        public InjectOptionalAttribute()
        {
            Optional = true;
        }
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message)
        {
        }

        public ZenjectException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
