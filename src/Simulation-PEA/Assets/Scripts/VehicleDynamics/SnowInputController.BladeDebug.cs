using UnityEngine;

namespace VehicleDynamics {
    public partial class SnowInputController
    {
        public partial class BladeDebug
        {
            /// <summary>World position of the outer end of the blade.</summary>
            public Vector3 position;
        }
    }
}
