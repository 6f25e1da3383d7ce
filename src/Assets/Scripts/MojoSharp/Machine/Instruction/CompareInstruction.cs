using System;
using System.Globalization;
using MojoSharp.Common;

namespace MojoSharp.Machine.Instruction
{
    // Pops two values and pushes the comparison (numbers as numbers, booleans as booleans, the rest as text)
    public class CompareInstruction : Instruction
    {
        public static InstructionId Id => InstructionId.Compare;

        public CompareInstruction(VirtualMachine vm, Stack stack, VariableSet variables, Context.Context context, MainThreadHelper mainThread)
            : base(vm, stack, variables, context, mainThread) { }

        public override void Execute(string argument)
        {
            var right = Stack.PopString();
            var left = Stack.PopString();
            var comparison = Values.Compare(left, right);
            bool result;
            switch (argument)
            {
                case "==": result = comparison == 0; break;
                case "!=": result = comparison != 0; break;
                case "<": result = comparison < 0; break;
                case ">": result = comparison > 0; break;
                case "<=": result = comparison <= 0; break;
                case ">=": result = comparison >= 0; break;
                default: throw new InvalidOperationException(string.Format("Unknown comparison {0}", argument));
            }

            Stack.Push(Values.FromBoolean(result));
        }
    }
}
