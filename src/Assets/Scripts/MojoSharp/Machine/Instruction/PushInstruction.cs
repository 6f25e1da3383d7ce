using System;
using System.Globalization;
using MojoSharp.Common;

namespace MojoSharp.Machine.Instruction
{
    // Pushes a string or boolean literal
    public class PushInstruction : Instruction
    {
        public static InstructionId Id => InstructionId.Push;

        public PushInstruction(VirtualMachine vm, Stack stack, VariableSet variables, Context.Context context, MainThreadHelper mainThread)
            : base(vm, stack, variables, context, mainThread) { }

        public override void Execute(string argument)
        {
            Stack.Push(argument ?? string.Empty);
        }
    }
}
