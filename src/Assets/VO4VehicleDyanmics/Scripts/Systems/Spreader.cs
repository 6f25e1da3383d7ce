using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The container spreader piece of a reach stacker: the factory places it on the vehicle and the animation
    /// follows its moving transform.
    /// </summary>
    public class Spreader : MonoBehaviour, ISpreader
    {
        [SerializeField]
        private Transform spreader;

        public Transform GetSpreader()
        {
            return spreader != null ? spreader : transform;
        }
    }
}
