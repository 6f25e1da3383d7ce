/*
 * Keeps objectives by id for the virtual machine; Init must run before use. Every operation on an
 * unknown id is a silent no-op or returns null, and Declare never replaces an existing objective,
 * so its goal and count survive a repeated declaration.
 */
using System.Collections.Generic;
using System.Linq;
using MojoSharp.Machine;

namespace MojoSharp.Context
{
    public class ObjectiveSet : IVirtualMachineComponent
    {
        private Dictionary<string, Objective> objectives;
        
        public void Init()
        {
            objectives = new Dictionary<string, Objective>();
        }
        
        public void Declare(string id, int goalValue)
        {
            if(Contains(id)) return;
            // The id is also the objective's Name, so each Log line shows it twice, as in "key:
            // Name: 1/4 (25)".
            objectives.Add(id, new Objective(id, goalValue));
        }

        public int Count()
        {
            return objectives.Count;
        }
        
        public Objective GetValue(string id)
        {
            if (!Contains(id)) return null;
            return objectives[id];
        }

        public List<Objective> GetAllObjectives()
        {
            // The list is new, but its entries are the stored Objective instances, so calling
            // Increase or Decrease on them changes the set's state.
            return objectives.Values.ToList();
        }
        
        public void Increase(string id)
        {
            if (!Contains(id)) return;
            objectives[id].Increase();
        }

        public void Decrease(string id)
        {
            if (!Contains(id)) return;
            objectives[id].Decrease();
        }

        public bool Contains(string id)
        {
            return objectives.ContainsKey(id);
        }
        
        public void Destroy()
        {
            objectives?.Clear();
            objectives = null;
        }
        
        public List<string> Log()
        {
            var log = new List<string>();
            log.Add(objectives.Count.ToString());
            foreach (var key in objectives.Keys)
            {
                log.Add(string.Format("{0}: {1}", key, objectives[key]));
            }
            return log;
        }
    }
}
