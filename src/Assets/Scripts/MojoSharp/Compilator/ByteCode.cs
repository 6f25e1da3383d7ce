using System.Collections.Generic;
using MojoSharp.Common;

namespace MojoSharp.Compilator
{
    // A compiled method: the list of operations and the position of the next one to run.
    // A run moves the position, so every run works on its own copy (see SmartObject.Execute)
    public class ByteCode
    {
        private readonly List<Operation> operations;

        public int Count => operations.Count;

        // Index of the next operation to run
        public int Position { get; private set; }

        public bool HasNext => Position >= 0 && Position < operations.Count;

        // The compiled method this one is a copy of (itself when it is not a copy)
        public ByteCode Origin { get; }

        public ByteCode()
        {
            operations = new List<Operation>();
            Origin = this;
        }

        public ByteCode(ByteCode byteCode)
        {
            operations = new List<Operation>(byteCode.operations);
            Origin = byteCode.Origin;
        }

        public Operation this[int index] => operations[index];

        // Appends an operation and returns its index
        public int Add(InstructionId id, string argument, int line)
        {
            operations.Add(new Operation(id, argument, line));
            return operations.Count - 1;
        }

        // Sets the argument of an already added operation (the target of a forward jump)
        public void SetArgument(int index, string argument)
        {
            operations[index] = new Operation(operations[index].Id, argument, operations[index].Line);
        }

        public void Reset()
        {
            Position = 0;
        }

        public Operation Next()
        {
            return operations[Position++];
        }

        public void JumpTo(int index)
        {
            Position = index;
        }

        public List<string> Log()
        {
            var log = new List<string>();
            for (int i = 0; i < operations.Count; i++)
            {
                log.Add(string.Format("{0:000}: {1}", i, operations[i]));
            }

            return log;
        }
    }
}
