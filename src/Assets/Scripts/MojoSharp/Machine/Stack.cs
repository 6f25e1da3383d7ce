/*
 * Operand stack of the virtual machine. It holds every value as a string and converts on pop, with
 * float.Parse for PopNumber and bool.Parse for PopBoolean. Arguments pushed in order come off in
 * reverse, so a two-argument call pops its last argument first. Init must run before use.
 */
using System.Collections.Generic;

namespace MojoSharp.Machine
{
    // I'm using a Stack that represents the Current Method Pile 
    public class Stack : IVirtualMachineComponent
    {
        private System.Collections.Generic.Stack<string> stack;
        
        public void Init()
        {
            Destroy();
            stack = new System.Collections.Generic.Stack<string>();
        }
        
        public int Count()
        {
            return stack.Count;
        }
        
        public void Push(string o)
        {
            stack.Push(o);
        }
        
        public void Push(object o)
        {
            // Stores the ToString output, so true is kept as "True", which bool.Parse accepts; a
            // null object throws here.
            Push(o.ToString());
        }
        
        public object Pop()
        {
            if (stack.Count > 0)
            {
                return stack.Pop();
            }

            // An empty stack yields null, which makes PopNumber and PopBoolean throw
            // ArgumentNullException.
            return null;
        }
        
        public string PopString()
        {
            return (string)Pop();
        }

        public float PopNumber()
        {
            // float.Parse uses the current culture's number format.
            return float.Parse(PopString());
        }
        
        public bool PopBoolean()
        {
            return bool.Parse(PopString());
        }
        
        public void Clear()
        {
            stack.Clear();
        }
        
        public void Destroy()
        {
            stack?.Clear();
            stack = null;
        }

        public List<string> Log()
        {
            List<string> stackLog = new List<string>();
            stackLog.Add(string.Format("{0}", Count()));
            // Enumerates from the top, so the log lists the next value to pop first.
            foreach (var data in stack)
            {
                stackLog.Add(data);
            }

            return stackLog;
        }
    }
}
