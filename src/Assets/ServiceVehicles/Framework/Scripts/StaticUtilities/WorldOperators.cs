/*
 * Geometry helpers on the XZ plane. They give a triangle's orientation sign, test whether a point
 * lies inside a rotated rectangle by splitting it into two triangles, and give the distance from a
 * point to a plane built from corner points.
 */
using UnityEngine;

public static class WorldOperators
{

    private static Vector3 Vector20 = new Vector3(0, 20, 0);

    private static RaycastHit info;

    /// <summary>
    /// The expression is twice the triangle's signed area, taken as a 2D cross product. The result
    /// is 1 for counter-clockwise or collinear points, because zero counts as positive, and -1
    /// otherwise.
    /// </summary>
    public static int signo_area(Vector2 P0, Vector2 P1, Vector2 P2)
    {
        if (1f * P1.x * P2.y + 1f * P2.x * P0.y + 1f * P0.x * P1.y - 1f * P1.x * P0.y - 1f * P0.x * P2.y - 1f * P2.x * P1.y >= 0f)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// The corners are the transform's local (±d_x, 0, ±d_y), moved to world space and projected
    /// onto XZ. The rectangle is tested as triangle (z2, z1, y) and then triangle (z1, x, y). A
    /// point is inside a triangle when all three orientation signs agree, giving a sum of +3 or -3.
    /// distance is always set to 0.
    /// </summary>
    public static bool Contains(Vector3 v, out float distance, Transform transf, float d_x, float d_y)
    {
        distance = 0f;
        Vector3 x, y, z1, z2;
        bool b = false;
        x = transf.TransformPoint(new Vector3(d_x, 0, -d_y));
        y = transf.TransformPoint(new Vector3(d_x, 0, d_y));
        z1 = transf.TransformPoint(new Vector3(-d_x, 0, -d_y));
        z2 = transf.TransformPoint(new Vector3(-d_x, 0, d_y));
        int s;

        s = signo_area(new Vector2(v.x, v.z), new Vector2(z2.x, z2.z), new Vector2(z1.x, z1.z)) +
        signo_area(new Vector2(v.x, v.z), new Vector2(z1.x, z1.z), new Vector2(y.x, y.z)) +
        signo_area(new Vector2(v.x, v.z), new Vector2(y.x, y.z), new Vector2(z2.x, z2.z));

        if (s == 3 || s == -3)
        {
            b = true;
        }
        else
        {
            s = signo_area(new Vector2(v.x, v.z), new Vector2(z1.x, z1.z), new Vector2(x.x, x.z)) +
        signo_area(new Vector2(v.x, v.z), new Vector2(x.x, x.z), new Vector2(y.x, y.z)) +
        signo_area(new Vector2(v.x, v.z), new Vector2(y.x, y.z), new Vector2(z1.x, z1.z));
            if (s == 3 || s == -3)
            {
                b = true;
            }
        }

        return b;
    }

    /// <summary>
    /// The normal comes from the cross product of the normalized NW-NE and SE-NE edges and is then
    /// normalized, so dividing by its magnitude divides by 1. The result is the signed distance
    /// along n from point to NE lowered by height/2.
    /// </summary>
    public static float plane(Vector3 point, Vector3 NE, Vector3 NW, Vector3 SE, Vector3 SW, float height)
    {
        //Implemenation of Plane
        Vector3 po = new Vector3(NE.x, NE.y - (height / 2f), NE.z);
        Vector3 p1 = new Vector3(NW.x, NW.y - (height / 2f), NW.z);
        Vector3 p2 = new Vector3(SE.x, SE.y - (height / 2f), SE.z);
        Vector3 p3 = new Vector3(SW.x, SW.y - (height / 2f), SW.z);

        Vector3 pv0 = NW - NE;

        Vector3 pv1 = SE - NE;

        pv0.Normalize();
        pv1.Normalize();

        Vector3 n = new Vector3(pv0.y * pv1.z - pv0.z * pv1.y, pv0.z * pv1.x - pv0.x * pv1.z, pv0.x * pv1.y - pv0.y * pv1.x);

        n.Normalize();

        return Vector3.Dot(n, (po - point)) / n.magnitude;
    }
}
