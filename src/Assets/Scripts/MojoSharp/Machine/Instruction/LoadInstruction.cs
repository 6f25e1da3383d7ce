using System;
using System.Globalization;
using MojoSharp.Common;

namespace MojoSharp.Machine.Instruction
{
    // Pushes the value of a variable
    public class LoadInstruction : Instruction
    {
        public static InstructionId Id => InstructionId.Load;

        public LoadInstruction(VirtualMachine vm, Stack stack, VariableSet variables, Context.Context context, MainThreadHelper mainThread)
            : base(vm, stack, variables, context, mainThread) { }

        public override void Execute(string argument)
        {
            if (!Variables.Contains(argument))
            {
                throw new InvalidOperationException(string.Format("Variable {0} is not declared", argument));
            }

            Stack.Push(Variables.Get(argument));
        }
    }
}
