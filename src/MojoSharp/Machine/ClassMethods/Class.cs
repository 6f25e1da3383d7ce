/*
 * Base class for script-callable classes, giving each one the virtual machine, stack, context and
 * main-thread helper passed in at construction.
 */
using MojoSharp.Context;
using MojoSharp.Utils;

namespace MojoSharp.Machine
{
    public abstract class Class
    {
        protected VirtualMachine VM;
        protected Stack Stack;
        protected Context.Context Context;
        protected MainThreadHelper MainThread;

        /// <summary>
        /// Converts the last frame's Time.deltaTime from seconds to whole milliseconds, so 0.0167
        /// becomes 16; it throws until MainThreadHelper has run one Update.
        /// </summary>
        protected int DeltaTime => (int)((float)MainThread.GetValue(MainThreadHelper.DeltaTime) * 1000);

        protected void WaitUntilNextFrame()
        {
            ThreadUtils.Sleep(DeltaTime);
        }
        
        protected Class(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread)
        {
            VM = vm;
            Stack = stack;
            Context = context;
            MainThread = mainThread;
        }
    }
}
