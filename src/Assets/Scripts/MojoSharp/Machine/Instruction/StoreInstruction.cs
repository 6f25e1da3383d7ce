using System;
using System.Globalization;
using MojoSharp.Common;

namespace MojoSharp.Machine.Instruction
{
    // Pops a value into a variable (declared on the fly: variables live on between the object's methods)
    public class StoreInstruction : Instruction
    {
        public static InstructionId Id => InstructionId.Store;

        public StoreInstruction(VirtualMachine vm, Stack stack, VariableSet variables, Context.Context context, MainThreadHelper mainThread)
            : base(vm, stack, variables, context, mainThread) { }

        public override void Execute(string argument)
        {
            var value = Stack.PopString();
            if (value == null)
            {
                throw new InvalidOperationException(string.Format("No value to assign to {0}", argument));
            }

            Variables.Set(argument, value);
        }
    }
}
