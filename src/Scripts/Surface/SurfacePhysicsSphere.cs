/*
 * Each physics step, slows a rigidbody by how deeply a point just below its centre pushes into a
 * deformable surface. The offset divided by the surface's maximum offset, times DampenFactor and
 * clamped to 0–1, is the Lerp factor toward zero velocity. For example, half the maximum offset
 * with a factor of 0.5 removes a quarter of the velocity.
 */
using UnityEngine;

namespace DeformableSurfaceExtensions {
    [RequireComponent(typeof(Rigidbody))]
    public class SurfacePhysicsSphere : MonoBehaviour {
        [Range(0, 1)]
        public float DampenFactor = 0.5f;

        public DeformableSurface SourceSurface;

        Rigidbody _rigidbody;

        void Start() {
            _rigidbody = GetComponent<Rigidbody>();
        }

        void FixedUpdate() {
            if (SourceSurface == null)
                return;

            var offset = SourceSurface.GetCollisionOffset(GetTargetPoint());
            var dampen = offset / SourceSurface.Data.MaxOffsetValue * DampenFactor;

            _rigidbody.velocity = Vector3.Lerp(_rigidbody.velocity, Vector3.zero, Mathf.Clamp01(dampen));
        }

        public Vector3 GetTargetPoint() {
            return _rigidbody.position - new Vector3(0, transform.localScale.y * 0.45f, 0);
        }
    }
}
