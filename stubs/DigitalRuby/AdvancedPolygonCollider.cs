// Stand-in for Digital Ruby's Advanced Polygon Collider plugin: only its namespace is imported by src (no member is called).
using UnityEngine;

namespace DigitalRuby.AdvancedPolygonCollider
{
    public class AdvancedPolygonCollider : MonoBehaviour
    {
    }
}
