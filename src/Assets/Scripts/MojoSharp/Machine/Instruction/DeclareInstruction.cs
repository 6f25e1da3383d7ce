using System;
using System.Globalization;
using MojoSharp.Common;

namespace MojoSharp.Machine.Instruction
{
    // Declares a variable (kept with its value if it already exists)
    public class DeclareInstruction : Instruction
    {
        public static InstructionId Id => InstructionId.Declare;

        public DeclareInstruction(VirtualMachine vm, Stack stack, VariableSet variables, Context.Context context, MainThreadHelper mainThread)
            : base(vm, stack, variables, context, mainThread) { }

        public override void Execute(string argument)
        {
            Variables.Declare(argument);
        }
    }
}
