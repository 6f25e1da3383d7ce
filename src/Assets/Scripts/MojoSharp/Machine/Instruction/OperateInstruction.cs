using System;
using System.Globalization;
using MojoSharp.Common;

namespace MojoSharp.Machine.Instruction
{
    // Pops two values and pushes the result of an arithmetic or logic operator; + joins the texts when one of them is not a number
    public class OperateInstruction : Instruction
    {
        public static InstructionId Id => InstructionId.Operate;

        public OperateInstruction(VirtualMachine vm, Stack stack, VariableSet variables, Context.Context context, MainThreadHelper mainThread)
            : base(vm, stack, variables, context, mainThread) { }

        public override void Execute(string argument)
        {
            var right = Stack.PopString();
            var left = Stack.PopString();

            if (argument == "&&" || argument == "||")
            {
                var result = argument == "&&" ? Values.IsTrue(left) && Values.IsTrue(right) : Values.IsTrue(left) || Values.IsTrue(right);
                Stack.Push(Values.FromBoolean(result));
                return;
            }

            var numbers = Values.TryNumber(left, out var a) & Values.TryNumber(right, out var b);
            if (!numbers)
            {
                if (argument == "+")
                {
                    Stack.Push((left ?? string.Empty) + (right ?? string.Empty));
                    return;
                }

                throw new InvalidOperationException(string.Format("Operator {0} needs numbers: \"{1}\", \"{2}\"", argument, left, right));
            }

            switch (argument)
            {
                case "+": Stack.Push(Values.FromNumber(a + b)); break;
                case "-": Stack.Push(Values.FromNumber(a - b)); break;
                case "*": Stack.Push(Values.FromNumber(a * b)); break;
                case "/":
                    if (b == 0f) throw new DivideByZeroException("Division by zero");
                    Stack.Push(Values.FromNumber(a / b));
                    break;
                case "%":
                    if (b == 0f) throw new DivideByZeroException("Division by zero");
                    Stack.Push(Values.FromNumber(a % b));
                    break;
                default: throw new InvalidOperationException(string.Format("Unknown operator {0}", argument));
            }
        }
    }
}
