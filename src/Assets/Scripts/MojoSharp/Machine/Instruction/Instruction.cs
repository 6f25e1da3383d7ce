using Zenject;

namespace MojoSharp.Machine.Instruction
{
    // An operation of the virtual machine. Every subclass declares the InstructionId it runs in a static Id property
    // and a constructor (VirtualMachine, Stack, VariableSet, Context, MainThreadHelper): InstructionSet finds them by reflection
    public abstract class Instruction
    {
        protected VirtualMachine VM;
        protected Stack Stack;
        protected VariableSet Variables;
        protected Context.Context Context;
        protected MainThreadHelper MainThread;

        protected Instruction(VirtualMachine vm, Stack stack, VariableSet variables, Context.Context context, MainThreadHelper mainThread)
        {
            VM = vm;
            Stack = stack;
            Variables = variables;
            Context = context;
            MainThread = mainThread;
        }

        // Runs the operation with the argument of its byte code line
        public abstract void Execute(string argument);

        // Resolves the instruction's (and its helpers') [Inject] members
        public virtual void Inject(DiContainer container)
        {
            container.Inject(this);
        }

        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
