/*
 * Immutable identifier for a state, switch or aux value and its group, carried either as numeric
 * ids or as names. The numeric constructors leave both names empty, and the name constructors set
 * both ids to 0, so each instance suits either name-based or id-based calls but not both.
 */
using System;

namespace TellaDor.Services.Audio
{
    public class AudioGroupID
    {
        #region Properties
        public uint Id { get; }
        public uint GroupId { get; }
        public string Name { get; }
        public string GroupName { get; }
        #endregion

        #region Constructors
        /// <summary>
        /// In C#'s default unchecked context a negative int wraps when cast, so -1 becomes
        /// 4294967295.
        /// </summary>
        public AudioGroupID(int id, int stateGroup) : this((uint) id, (uint) stateGroup, String.Empty, String.Empty)
        {
        }
        
        public AudioGroupID(uint id, int stateGroup) : this(id, (uint) stateGroup, String.Empty, String.Empty)
        {
        }

        /// <summary>
        /// Leaves the group name empty, so a name-only instance gives name-based state and switch
        /// calls an empty group.
        /// </summary>
        public AudioGroupID(string name) : this(0, 0, name, String.Empty)
        {
        }
        
        public AudioGroupID(string name, string group) : this(0, 0, name, group)
        {
        }
        
        public AudioGroupID(uint id, uint groupdId, string name, string groupName)
        {
            Id = id;
            GroupId = groupdId;
            Name = name;
            GroupName = groupName;
        }
        #endregion
    }
}
