using System;
using System.Globalization;
using MojoSharp.Common;

namespace MojoSharp.Machine.Instruction
{
    // Drops the value on top of the stack (the unused result of a call)
    public class PopInstruction : Instruction
    {
        public static InstructionId Id => InstructionId.Pop;

        public PopInstruction(VirtualMachine vm, Stack stack, VariableSet variables, Context.Context context, MainThreadHelper mainThread)
            : base(vm, stack, variables, context, mainThread) { }

        public override void Execute(string argument)
        {
            Stack.Pop();
        }
    }
}
