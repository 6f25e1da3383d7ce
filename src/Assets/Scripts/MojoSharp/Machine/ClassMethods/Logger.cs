/*
 * Script command that pops a string and writes it to the Unity console with Debug.Log.
 */
using UnityEngine;

namespace MojoSharp.Machine
{
    public class Logger : Class
    {
        public Logger(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm, stack, context, mainThread) { }
        
        [ClassMethod("void", "string message", "Log String to Console")]
        public void Log()
        {
            var logString = Stack.PopString();
            Debug.Log(logString);
        }
    }
}
