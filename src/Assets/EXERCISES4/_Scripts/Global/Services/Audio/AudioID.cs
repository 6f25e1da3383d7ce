/*
 * Immutable audio identifier that carries either a numeric id or a name. The int and uint
 * constructors leave the name empty, and the string constructor sets the id to 0.
 */
using System;

namespace TellaDor.Services.Audio
{
    public class AudioID
    {
        #region Properties
        public uint Id { get; }
        public string Name { get; }
        #endregion

        #region Constructors
        /// <summary>
        /// In the default unchecked context a negative int wraps when cast to uint.
        /// </summary>
        public AudioID(int id) : this((uint) id, String.Empty)
        {
        }

        public AudioID(uint id) : this(id, String.Empty)
        {
        }

        public AudioID(string name) : this(0, name)
        {
        }

        public AudioID(uint id, string name)
        {
            Id = id;
            Name = name;
        }
        #endregion
    }
}
