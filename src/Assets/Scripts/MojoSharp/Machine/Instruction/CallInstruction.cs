using System;
using System.Collections.Generic;
using System.Reflection;
using MojoSharp.Common;
using Zenject;

namespace MojoSharp.Machine.Instruction
{
    // Calls a class method ("Locution.Play"): the method pops its own parameters and, when it returns something, the value is pushed
    public class CallInstruction : Instruction
    {
        public static InstructionId Id => InstructionId.Call;

        // One instance of every script class, sharing this machine's stack
        private readonly Dictionary<string, Class> classes = new Dictionary<string, Class>();

        // Classes whose services could not be injected, with the reason; calling them fails with it
        private readonly Dictionary<string, string> unavailable = new Dictionary<string, string>();

        public CallInstruction(VirtualMachine vm, Stack stack, VariableSet variables, Context.Context context, MainThreadHelper mainThread)
            : base(vm, stack, variables, context, mainThread)
        {
            foreach (var type in ClassLibrary.Classes)
            {
                classes[type.Name] = (Class)Activator.CreateInstance(type, vm, stack, context, mainThread);
            }
        }

        public override void Execute(string argument)
        {
            var separator = argument.IndexOf('.');
            var className = separator < 0 ? argument : argument.Substring(0, separator);
            var methodName = separator < 0 ? string.Empty : argument.Substring(separator + 1);

            var method = ClassLibrary.FindMethod(className, methodName);
            if (method == null || !classes.TryGetValue(className, out var instance))
            {
                throw new InvalidOperationException(string.Format("Unknown method {0}", argument));
            }

            if (unavailable.TryGetValue(className, out var reason))
            {
                throw new InvalidOperationException(string.Format("{0} is not available: {1}", className, reason));
            }

            object result;
            try
            {
                result = method.Invoke(instance, null);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                throw new InvalidOperationException(string.Format("{0}: {1}", argument, e.InnerException.Message), e.InnerException);
            }

            if (method.ReturnType != typeof(void) && result != null)
            {
                Stack.Push(result);
            }
        }

        public override void Inject(DiContainer container)
        {
            base.Inject(container);
            foreach (var pair in classes)
            {
                try
                {
                    container.Inject(pair.Value);
                    unavailable.Remove(pair.Key);
                }
                catch (ZenjectException e)
                {
                    // A service the class uses is not bound in this scene: the other classes still work
                    unavailable[pair.Key] = e.Message;
                    UnityEngine.Debug.LogWarning(string.Format("MojoSharp: {0} cannot be used in this scene: {1}", pair.Key, e.Message));
                }
            }
        }
    }
}
