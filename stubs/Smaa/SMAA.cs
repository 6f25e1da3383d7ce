// Stand-in for the SMAA image effect (Subpixel Morphological Antialiasing, namespace Smaa): a camera component switched on or off per camera layer; nothing is rendered, so it only keeps its enabled state.
using UnityEngine;

namespace Smaa
{
    public class SMAA : MonoBehaviour
    {
    }
}
