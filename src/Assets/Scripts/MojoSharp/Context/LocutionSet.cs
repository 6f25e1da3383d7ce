/*
 * Maps aliases to locution text for the virtual machine, and Init must be called before any other
 * method. Declare keeps the first text given for an alias, and lookups of unknown aliases return
 * null.
 */
using System.Collections.Generic;
using System.Linq;
using MojoSharp.Machine;

namespace MojoSharp.Context
{
    public class LocutionSet : IVirtualMachineComponent
    {
        private Dictionary<string, string> locutions;
        
        public void Init()
        {
            locutions = new Dictionary<string, string>();
        }
        
        public void Declare(string alias, string locution)
        {
            // Duplicate aliases are ignored, so redeclaring never overwrites the stored text.
            if(Contains(alias)) return;
            locutions.Add(alias, locution);
        }

        public int Count()
        {
            return locutions.Count;
        }
        
        public string GetValue(string id)
        {
            if (!Contains(id)) return null;
            return locutions[id];
        }

        public List<string> GetAllLocutions()
        {
            // Returns a new list, so changing it leaves the set untouched.
            return locutions.Values.ToList();
        }
        
        public bool Contains(string alias)
        {
            return locutions.ContainsKey(alias);
        }
        
        public void Destroy()
        {
            locutions?.Clear();
            locutions = null;
        }

        public List<string> Log()
        {
            var log = new List<string>();
            // The first log entry is the count, followed by one "alias: text" line per entry.
            log.Add(locutions.Count.ToString());
            foreach (var key in locutions.Keys)
            {
                log.Add(key + ": " + locutions[key]);
            }
            return log;
        }
    }
}
