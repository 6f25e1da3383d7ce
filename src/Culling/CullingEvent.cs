using UnityEngine;

namespace Core.CullingSystem
{
    /// <summary>
    /// A state change of a culling group, with the camera of the group.
    /// </summary>
    public struct CullingEvent
    {
        public Camera camera;
        public CullingGroupEvent @event;

        public CullingEvent(Camera camera, CullingGroupEvent @event)
        {
            this.camera = camera;
            this.@event = @event;
        }
    }
}
