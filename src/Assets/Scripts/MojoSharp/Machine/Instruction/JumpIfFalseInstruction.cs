using System;
using System.Globalization;
using MojoSharp.Common;

namespace MojoSharp.Machine.Instruction
{
    // Pops a condition and continues at another byte code index when it is false
    public class JumpIfFalseInstruction : Instruction
    {
        public static InstructionId Id => InstructionId.JumpIfFalse;

        public JumpIfFalseInstruction(VirtualMachine vm, Stack stack, VariableSet variables, Context.Context context, MainThreadHelper mainThread)
            : base(vm, stack, variables, context, mainThread) { }

        public override void Execute(string argument)
        {
            if (!Values.IsTrue(Stack.PopString()))
            {
                VM.Jump(int.Parse(argument, CultureInfo.InvariantCulture));
            }
        }
    }
}
