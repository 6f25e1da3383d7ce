/*
 * Marks a SmartObject method as a script entry point with optional help text;
 * SmartObject.GetSmartMethods lists the names of methods that carry it.
 */
using System;

namespace MojoSharp.SmartObjects.Attributes
{
    [AttributeUsage(AttributeTargets.Method)]
    public class SmartMethod : Attribute
    {
        public SmartMethod() : this(string.Empty) {}
        
        public SmartMethod(string helpBox)
        {
            HelpBox = helpBox;
        }
        
        public string HelpBox { get; }
    }
}
