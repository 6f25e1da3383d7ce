// Stand-in for the Deformable Surface asset's DeformableSurface: a snow/mud surface whose depth offsets live in a render texture (no GPU deformation here: offsets stay zero).
using UnityEngine;

public class DeformableSurface : MonoBehaviour
{
    public DeformableSurfaceData Data;

    public RenderTexture DeformRt;

    /// <summary>How deep the surface is pushed down at a world point (0 when nothing deformed it).</summary>
    public float GetCollisionOffset(Vector3 worldPoint)
    {
        return 0f;
    }
}
