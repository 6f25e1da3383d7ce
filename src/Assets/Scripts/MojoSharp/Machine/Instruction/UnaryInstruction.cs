using System;
using System.Globalization;
using MojoSharp.Common;

namespace MojoSharp.Machine.Instruction
{
    // Pops a value and pushes its negation: - for numbers, ! for conditions
    public class UnaryInstruction : Instruction
    {
        public static InstructionId Id => InstructionId.Unary;

        public UnaryInstruction(VirtualMachine vm, Stack stack, VariableSet variables, Context.Context context, MainThreadHelper mainThread)
            : base(vm, stack, variables, context, mainThread) { }

        public override void Execute(string argument)
        {
            var value = Stack.PopString();
            switch (argument)
            {
                case "-":
                    if (!Values.TryNumber(value, out var number))
                    {
                        throw new InvalidOperationException(string.Format("Cannot negate \"{0}\"", value));
                    }

                    Stack.Push(Values.FromNumber(-number));
                    break;
                case "!":
                    Stack.Push(Values.FromBoolean(!Values.IsTrue(value)));
                    break;
                default:
                    throw new InvalidOperationException(string.Format("Unknown unary operator {0}", argument));
            }
        }
    }
}
