/*
 * Builds one instance of every Instruction subtype found by reflection and indexes them by each
 * type's InstructionId, so the virtual machine can fetch the handler for an id. The five-argument
 * Init must run before Get, Log or Inject; the parameterless Init does nothing.
 */
using System;
using System.Collections.Generic;
using MojoSharp.Common;
using MojoSharp.Machine.Instruction;
using MojoSharp.Utils;
using Zenject;

namespace MojoSharp.Machine
{
    public class InstructionSet : IVirtualMachineComponent
    {
        private Dictionary<InstructionId, Instruction.Instruction> instructions;

        // There are no dependencies
        public void Init()
        {
        }
        
        // Every instruction is going to have a dependency with others
        public void Init(VirtualMachine vm, Stack stack, VariableSet variables, Context.Context context, MainThreadHelper mainThread)
        {
            instructions = new Dictionary<InstructionId, Instruction.Instruction>();

            // Each subtype needs a static Id property and a public constructor taking these five
            // arguments in this order, or creation fails here.
            var subclasses = ReflectionUtils.GetSubTypesOfType(typeof(Instruction.Instruction));
            foreach (var subType in subclasses)
            {
                var prop = subType.GetProperty("Id");
                // Dictionary.Add throws ArgumentException if two subtypes report the same Id.
                instructions.Add((InstructionId)prop?.GetValue(null), Activator.CreateInstance(subType, new object[] { vm, stack, variables, context ,mainThread}) as Instruction.Instruction);
            }
        }
        
        public void Destroy()
        {
            instructions?.Clear();
            instructions = null;
        }
        
        public Instruction.Instruction Get(InstructionId id)
        {
            // An id with no registered instruction throws KeyNotFoundException.
            return instructions[id];
        }

        public List<string> Log()
        {
            var instructionLog = new List<string>();
            foreach (var id in instructions.Keys)
            {
                instructionLog.Add(string.Format("{0}: {1}", id, instructions[id]));
            }

            return instructionLog;
        }

        public void Inject(DiContainer container)
        {
            // Passes the container on to each instruction's own Inject, so it must follow the
            // five-argument Init.
            foreach (var value in instructions.Values)
            {
                value.Inject(container);
            }
        }
    }
}
