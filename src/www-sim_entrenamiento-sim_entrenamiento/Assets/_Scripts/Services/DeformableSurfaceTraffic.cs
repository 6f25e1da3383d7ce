using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Makes the traffic cars mark the deformable surfaces (snow, mud) of the scenery they drive on.
    /// The traffic service keeps a slot for it; no script drives it yet.
    /// </summary>
    public class DeformableSurfaceTraffic : MonoBehaviour
    {
    }
}
