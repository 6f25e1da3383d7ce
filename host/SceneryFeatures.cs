using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Features of the sceneries in their plainest working form: an escape lane, a gravel bed (its ground's physic
    /// material "Escape Lane", tagged EscapeLane) whose trigger tells a vehicle's braking area sensor which of its parts
    /// are on it (RigidBodyObservable); and a hole into a terrain (MicrosplatEnterHole), a trigger that takes the
    /// terrain's collider away while the user vehicle is in it.
    /// </summary>
    public static class SceneryFeatures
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

        /// <summary>The mouth of a hole into the terrain, a box of the size given at the position given.</summary>
        public static void TerrainHole(string name, TerrainCollider terrain, Vector3 position, Vector3 size)
        {
            Trigger(name, position, size).AddComponent<MicrosplatEnterHole>().tColliders = new List<TerrainCollider> { terrain };
        }

        /// <summary>A trigger box of the size given, standing on the ground at the position given.</summary>
        public static GameObject Trigger(string name, Vector3 position, Vector3 size)
        {
            var trigger = new GameObject(name);
            trigger.transform.position = position;
            var box = trigger.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = size;
            box.center = new Vector3(0f, size.y / 2f, 0f);
            return trigger;
        }
    }
}
