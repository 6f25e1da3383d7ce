using UnityEngine;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// A piece of a passenger's look (hair or shirt); the passenger factory puts it on a body of the same gender.
    /// </summary>
    public class PieceDescriptor : MonoBehaviour
    {
        [SerializeField]
        public PieceType _pieceType;

        [SerializeField]
        public GenderType _genderType;
    }
}
