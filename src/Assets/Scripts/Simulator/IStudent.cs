using UnityEngine;
using TellaDor.SocratesCOMDLL;

namespace TellaDor
{
    /// <summary>
    /// The student (driver) of the current session.
    /// </summary>
    public interface IStudent : IFingerPrintInfo
    {
        Texture2D PhotoTexture { get; set; }

        string Photo { get; set; }

        string Name { get; set; }

        GenderEnum Gender { get; set; }

        int Age { get; set; }

        string AgeCode { get; set; }

        string ZIP { get; set; }

        string ID { get; set; }

        /// <summary>
        /// Reset all info
        /// </summary>
        void Reset();
    }
}
