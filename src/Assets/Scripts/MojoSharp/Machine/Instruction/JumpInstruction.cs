using System;
using System.Globalization;
using MojoSharp.Common;

namespace MojoSharp.Machine.Instruction
{
    // Continues at another byte code index
    public class JumpInstruction : Instruction
    {
        public static InstructionId Id => InstructionId.Jump;

        public JumpInstruction(VirtualMachine vm, Stack stack, VariableSet variables, Context.Context context, MainThreadHelper mainThread)
            : base(vm, stack, variables, context, mainThread) { }

        public override void Execute(string argument)
        {
            VM.Jump(int.Parse(argument, CultureInfo.InvariantCulture));
        }
    }
}
