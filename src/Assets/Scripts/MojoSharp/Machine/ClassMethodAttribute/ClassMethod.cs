/*
 * Attribute carrying display metadata for a script-callable method: return type, parameter list
 * and help text, all plain strings. The shorter constructors chain down, filling omitted values
 * with empty strings.
 */
using System;

namespace MojoSharp.Machine
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ClassMethod : Attribute
    {
        public ClassMethod() : this(string.Empty) {}
        
        public ClassMethod(string returnType) : this(returnType, string.Empty) {}
        
        public ClassMethod(string returnType, string parameters) : this(returnType, parameters, string.Empty) { }
        
        public ClassMethod(string returnType, string parameters, string helpBox)
        {
            ReturnType = returnType;
            Parameters = parameters;
            HelpBox = helpBox;
        }
        
        public string HelpBox { get; }
        public string Parameters { get; }
        public string ReturnType { get; }
        
    }
}
