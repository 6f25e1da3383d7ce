using UnityEngine;

namespace Host
{
    /// <summary>
    /// What a vehicle's perception senses in the sceneries, in its plainest working form: an escape lane, a gravel bed
    /// (its ground's physic material "Escape Lane", tagged EscapeLane) whose trigger tells the braking area sensor
    /// which of the vehicle's parts are on it (RigidBodyObservable).
    /// </summary>
    public static class PerceivedScenery
    {
        /// <summary>An escape lane of the size given, its surface at the ground line, from the position given.</summary>
        public static void EscapeLane(string name, Vector3 position, Vector3 size)
        {
            var lane = new GameObject(name);
            lane.transform.position = position;
            var bed = lane.AddComponent<BoxCollider>();
            bed.isTrigger = true;
            bed.size = size;
            bed.center = new Vector3(0f, 0.05f - size.y / 2f, size.z / 2f);
            bed.sharedMaterial = new PhysicMaterial("Escape Lane");
            lane.AddComponent<MultiTag>().AddTag(Tags.EscapeLane);
            lane.AddComponent<RigidBodyObservable>();
        }
    }
}
