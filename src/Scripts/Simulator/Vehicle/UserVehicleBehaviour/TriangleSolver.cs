using UnityEngine;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// Solves the third corner of a triangle of two bars hinged at known points (a bellcrank and its link): C is at
    /// lengthA from A and lengthB from B, in the plane that holds AB and the given up direction, on the side of AB the
    /// sign chooses (1 towards up, -1 away from it). Dir is the direction from AB towards C in that plane.
    /// </summary>
    public class TriangleSolver
    {
        private readonly int sign;

        public Vector3 PointC { get; private set; }

        public Vector3 Dir { get; private set; }

        public TriangleSolver(int sign)
        {
            this.sign = sign >= 0 ? 1 : -1;
        }

        public void Update(Vector3 pointA, float lengthA, Vector3 pointB, float lengthB, Vector3 up)
        {
            Vector3 ab = pointB - pointA;
            float distance = ab.magnitude;
            if (distance < 1e-6f)
            {
                Dir = up.normalized * sign;
                PointC = pointA + Dir * lengthA;
                return;
            }

            Vector3 along = ab / distance;
            Vector3 perpendicular = up - Vector3.Dot(up, along) * along;
            if (perpendicular.sqrMagnitude < 1e-12f)
                perpendicular = Vector3.Cross(along, Mathf.Abs(along.x) < 0.9f ? Vector3.right : Vector3.up);
            perpendicular.Normalize();

            // Law of cosines: where the foot of C falls on AB, and how far C is from it.
            float x = (lengthA * lengthA - lengthB * lengthB + distance * distance) / (2f * distance);
            x = Mathf.Clamp(x, -lengthA, lengthA);
            float h = Mathf.Sqrt(Mathf.Max(lengthA * lengthA - x * x, 0f));

            Dir = perpendicular * sign;
            PointC = pointA + along * x + Dir * h;
        }
    }
}
