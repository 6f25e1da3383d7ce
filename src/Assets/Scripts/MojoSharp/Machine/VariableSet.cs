/*
 * Named variables for the virtual machine, stored as strings; Init, which first drops any old
 * contents, must run before use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MojoSharp.Machine
{
    public class VariableSet : IVirtualMachineComponent
    {
        private Dictionary<string, string> variables;
        public void Init()
        {
            Destroy();
            variables = new Dictionary<string, string>();
        }
        
        public void Declare(string variable)
        {
            if (!Contains(variable))
            {
                // Declaring an existing variable keeps its value; a new one starts as the empty
                // string.
                Set(variable, string.Empty);
            }
        }

        public bool Contains(string variable)
        {
            return variables.ContainsKey(variable);
        }


        public string Get(string variable)
        {
            // Reading an undeclared name throws KeyNotFoundException.
            return variables[variable];
        }

        public void Set(string variable, object value)
        {
            // Adds or overwrites without needing a prior Declare, storing the value's ToString
            // text; a null value throws NullReferenceException.
            variables[variable] = value.ToString();
        }

        public List<string> Log()
        {
            var log = new List<string>();
            log.Add(variables.Count.ToString());
            foreach (var key in variables.Keys)
            {
                log.Add(key + ": " + variables[key]);
            }
            return log;
        }

        public void Destroy()
        {
            variables?.Clear();
            variables = null;
        }
    }
}
