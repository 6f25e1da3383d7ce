using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Helpers shared by the recorders and players: change detection of transforms between samples, and removal of
    /// the physics and logic of an object that is only replayed.
    /// </summary>
    public static class ReplayUtils
    {
        private const float PositionTolerance = 0.001f;
        private const float RotationTolerance = 0.01f;

        private class LastPose
        {
            public Vector3 Position;
            public Quaternion Rotation;
        }

        private static readonly ConditionalWeakTable<Transform, LastPose> lastPoses = new ConditionalWeakTable<Transform, LastPose>();

        /// <summary>
        /// True when the transform moved or turned since the last time it was asked (always true the first time).
        /// </summary>
        public static bool HasMoved(this Transform transform)
        {
            if (ObjectUtil.IsNull(transform))
            {
                return false;
            }
            var position = transform.position;
            var rotation = transform.rotation;
            LastPose last;
            if (!lastPoses.TryGetValue(transform, out last))
            {
                lastPoses.Add(transform, new LastPose { Position = position, Rotation = rotation });
                return true;
            }
            var moved = Vector3.Distance(last.Position, position) > PositionTolerance
                || Quaternion.Angle(last.Rotation, rotation) > RotationTolerance;
            if (moved)
            {
                last.Position = position;
                last.Rotation = rotation;
            }
            return moved;
        }

        /// <summary>
        /// True when any of the transforms moved; every transform is checked so that all of them keep their last pose.
        /// </summary>
        public static bool AnyHasMoved(IEnumerable<Transform> transforms)
        {
            var moved = false;
            foreach (var transform in transforms)
            {
                moved |= HasMoved(transform);
            }
            return moved;
        }

        /// <summary>
        /// Destroys the joints, colliders and scripts among the components (not the transforms, the players or the
        /// graphics). Rigidbodies are returned instead, because the joints that need them go first: destroy them with
        /// a second call.
        /// </summary>
        public static List<Component> DestroyComponents(List<Component> components)
        {
            var pending = new List<Component>();
            foreach (var component in components)
            {
                if (ObjectUtil.IsNull(component) || component is Transform || component is IReplayPlayer)
                {
                    continue;
                }
                if (component is Rigidbody && components.Exists(other => other is Joint && ObjectUtil.IsNotNull(other) && other.gameObject == component.gameObject))
                {
                    pending.Add(component);
                    continue;
                }
                if (component is Joint || component is Rigidbody || component is Collider || component is MonoBehaviour)
                {
                    Object.Destroy(component);
                }
            }
            return pending;
        }
    }
}
