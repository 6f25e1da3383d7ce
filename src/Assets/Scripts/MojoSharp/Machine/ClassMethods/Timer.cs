/*
 * Script command that blocks the script's thread by passing the popped number, parsed with
 * float.Parse, to ThreadUtils.Sleep.
 */
using System.Collections;
using MojoSharp.Utils;
using UnityEngine;

namespace MojoSharp.Machine
{
    public class Timer : Class
    {
        public Timer(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm, stack,
            context, mainThread)
        {
        }

        [ClassMethod("void", "float seconds", "Wait until continue execution")]
        public void WaitSeconds()
        {
            ThreadUtils.Sleep(Stack.PopNumber());
        }
    }
}
