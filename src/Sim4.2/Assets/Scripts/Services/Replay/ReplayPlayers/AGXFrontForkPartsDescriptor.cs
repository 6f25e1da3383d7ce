using System.Collections.Generic;
using UnityEngine;

namespace VehicleDynamics.Descriptors.Algoryx
{
    /// <summary>
    /// Describes the moving parts of a front-fork forklift simulated with AGX (Algoryx): the bodies whose poses the
    /// replay records and plays back.
    /// </summary>
    public class AGXFrontForkPartsDescriptor : MonoBehaviour
    {
        /// <summary>Rear of the forklift (counterweight).</summary>
        public GameObject Back;

        /// <summary>Main body.</summary>
        public GameObject Chasis;

        /// <summary>Outer section of the mast.</summary>
        public GameObject ExtColumn;

        /// <summary>Middle section of the mast.</summary>
        public GameObject MidColumn;

        /// <summary>Inner section of the mast (the carriage runs on it).</summary>
        public GameObject IntColumn;

        /// <summary>Left fork.</summary>
        public GameObject LeftForkNail;

        /// <summary>Right fork.</summary>
        public GameObject RightForkNail;

        /// <summary>Wheel bodies.</summary>
        public List<Transform> Wheels = new List<Transform>();
    }
}
