using MojoSharp.Common;

namespace MojoSharp.Compilator
{
    // One line of byte code: the instruction to run, its argument and the script line it comes from
    public class Operation
    {
        public InstructionId Id { get; }
        public string Argument { get; }
        public int Line { get; }

        public Operation(InstructionId id, string argument, int line)
        {
            Id = id;
            Argument = argument;
            Line = line;
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Argument) ? Id.ToString() : string.Format("{0} {1}", Id, Argument);
        }
    }
}
