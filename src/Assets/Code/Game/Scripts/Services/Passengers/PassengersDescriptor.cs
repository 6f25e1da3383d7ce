using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// A place where passengers get on and off: the spots where boarding passengers wait and where
    /// unboarding passengers go.
    /// </summary>
    public class PassengersDescriptor : MonoBehaviour
    {
        [SerializeField]
        public List<Transform> boardPassengers = new List<Transform>();

        [SerializeField]
        public List<Transform> unboardPassengers = new List<Transform>();
    }
}
