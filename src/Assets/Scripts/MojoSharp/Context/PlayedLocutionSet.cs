/*
 * Records which locution ids have been played so one-shot playback can skip them; Init must run
 * before use.
 */
using System.Collections.Generic;
using MojoSharp.Machine;

namespace MojoSharp.Context
{
    public class PlayedLocutionSet : IVirtualMachineComponent
    {
        private List<string> locutionIds;

        public void Init()
        {
            locutionIds = new List<string>();
        }

        public void Destroy()
        {
            locutionIds?.Clear();
            locutionIds = null;
        }

        public void SetPlayed(string id)
        {
            // There is no duplicate check, so an id set twice is stored twice.
            locutionIds.Add(id);
        }

        public void CanPlayAgain(string id)
        {
            if (AlreadyPlayed(id))
            {
                // List.Remove drops only the first occurrence, so an id set twice still counts as
                // played after one call.
                locutionIds.Remove(id);
            }
        }

        public bool AlreadyPlayed(string id)
        {
            return locutionIds.Contains(id);
        }

        public void Clear()
        {
            locutionIds.Clear();
        }

        public List<string> Log()
        {
            return null;
        }
    }
}
