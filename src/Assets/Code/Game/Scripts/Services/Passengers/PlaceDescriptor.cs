using UnityEngine;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// A spot where a prop passenger (a still body, e.g. on a seat of the bus) of the given type is placed, and the
    /// pose it takes there.
    /// </summary>
    public class PlaceDescriptor : MonoBehaviour
    {
        [SerializeField]
        public PassengerType Type;

        [SerializeField]
        public Pose pose;
    }
}
