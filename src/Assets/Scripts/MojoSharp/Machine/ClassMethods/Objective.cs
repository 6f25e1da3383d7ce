/*
 * Script commands that forward objective declarations and counter changes to the Context's
 * ObjectiveSet, which ignores unknown ids.
 */
namespace MojoSharp.Machine
{
    public class Objective : Class
    {
        public Objective(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm, stack, context, mainThread) { }
        
        [ClassMethod("void", "string objectiveId", "Increase the Objective punctuation by one")]
        public void Increase()
        {
            var objectiveId = Stack.PopString();
            Context.Objectives.Increase(objectiveId);
        }
        
        [ClassMethod("void", "string objectiveId", "Decrease the Objective punctuation by one")]
        public void Decrease()
        {
            var objectiveId = Stack.PopString();
            Context.Objectives.Decrease(objectiveId);
        }

        [ClassMethod("void", "string objectiveId, number goalValue", "Declare new Objective with goalValue repetitions")]
        public void Declare()
        {
            // The goal pops first because it was pushed last; the cast truncates toward zero, so
            // 2.9 becomes 2.
            var goalValue = (int)Stack.PopNumber();
            var objectiveId = Stack.PopString();
            // Redeclaring an existing id keeps its old goal and count.
            Context.Objectives.Declare(objectiveId, goalValue);
        }
    }
}
