/*
 * Records whether a kickstand is down; it starts as false and changes only through Mount.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class Kickstand : IKickstand
    {
        /******** Constructors ********/
        public Kickstand()
        {
            IsMounted = false;
        }

        /******** Properties ********/
        public bool IsMounted { get; private set; }

        /******** Public Methods ********/
        public void Mount(bool isMounted)
        {
            IsMounted = isMounted;
        }
    }
}
