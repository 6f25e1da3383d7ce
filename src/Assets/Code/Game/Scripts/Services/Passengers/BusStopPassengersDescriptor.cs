using UnityEngine;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// A bus stop of the scenery. busStopCollider is the area where the bus must stop (the bus stop manager
    /// sizes its trigger to the vehicle plus marginBusStopArea and stores it in busStopBounds, local to
    /// busStopCollider); Direction gives the way the bus must face; RampRequired tells whether the ramp must
    /// be put out here.
    /// </summary>
    public class BusStopPassengersDescriptor : PassengersDescriptor
    {
        [SerializeField]
        public Transform busStopCollider;

        [SerializeField]
        public Vector3 marginBusStopArea;

        [HideInInspector]
        public Bounds busStopBounds;

        [SerializeField]
        private Transform direction;

        [SerializeField]
        private bool rampRequired;

        public Transform Direction
        {
            get { return ObjectUtil.IsNotNull(direction) ? direction : transform; }
        }

        public bool RampRequired
        {
            get { return rampRequired; }
        }
    }
}
