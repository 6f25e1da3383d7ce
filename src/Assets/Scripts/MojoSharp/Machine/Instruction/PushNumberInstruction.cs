using System;
using System.Globalization;
using MojoSharp.Common;

namespace MojoSharp.Machine.Instruction
{
    // Pushes a number literal (invariant text in the byte code, current culture on the stack like Stack.Push(object))
    public class PushNumberInstruction : Instruction
    {
        public static InstructionId Id => InstructionId.PushNumber;

        public PushNumberInstruction(VirtualMachine vm, Stack stack, VariableSet variables, Context.Context context, MainThreadHelper mainThread)
            : base(vm, stack, variables, context, mainThread) { }

        public override void Execute(string argument)
        {
            Stack.Push(Values.FromNumber(float.Parse(argument, NumberStyles.Float, CultureInfo.InvariantCulture)));
        }
    }
}
