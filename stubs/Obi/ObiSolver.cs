// Stand-in for Obi's ObiSolver: holds the particle arrays (positions, velocities, orientations, inverse masses) and the
// particle-to-actor table, and steps each physics step as Obi does: OnStepBegin, then the live particles of its emitters
// fall under gravity and come to rest on the colliders made visible to it (ObiCollider: a terrain's height field, a
// box's top face while its up points upwards, which holds them off the terrains, else the top of the collider's
// bounds), the contacts are reported in OnCollision, and the particles whose life ran out die. A trigger made visible
// to it holds no particle: each particle that comes into it (a box as it is turned, else its bounds), or leaves it (or
// dies in it), is sent to its behaviours as OnTriggerEnter or OnTriggerExit of a collider on its emitter's layer.
// No particle-particle or fluid forces.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Obi
{
    public class ObiSolver : MonoBehaviour
    {
        public struct ParticleInActor
        {
            public ObiActor actor;
            public int indexInActor;

            public ParticleInActor(ObiActor actor, int indexInActor)
            {
                this.actor = actor;
                this.indexInActor = indexInActor;
            }
        }

        public class ObiCollisionEventArgs : EventArgs
        {
            public ContactList contacts = new ContactList();
        }

        public class ContactList
        {
            public Oni.Contact[] Data = new Oni.Contact[0];
            public int Count { get { return Data.Length; } }
        }

        public int maxParticles = 8192;

        private Vector3[] _positions;
        private Vector3[] _velocities;
        private Quaternion[] _orientations;
        private float[] _invMasses;
        private ParticleInActor[] _particleToActor;
        private int _allocated;
        private Dictionary<Collider, int> _inTriggers = new Dictionary<Collider, int>();
        private Dictionary<ObiEmitter, Collider> _particleColliders = new Dictionary<ObiEmitter, Collider>();

        public Vector3[] positions { get { EnsureArrays(); return _positions; } }
        public Vector3[] velocities { get { EnsureArrays(); return _velocities; } }
        public Quaternion[] orientations { get { EnsureArrays(); return _orientations; } }
        public float[] invMasses { get { EnsureArrays(); return _invMasses; } }
        public ParticleInActor[] particleToActor { get { EnsureArrays(); return _particleToActor; } }

        public event EventHandler OnStepBegin;
        public event EventHandler<ObiCollisionEventArgs> OnCollision;

        private void EnsureArrays()
        {
            if (_positions != null && _positions.Length == maxParticles) return;
            _positions = new Vector3[maxParticles];
            _velocities = new Vector3[maxParticles];
            _orientations = new Quaternion[maxParticles];
            for (int i = 0; i < maxParticles; i++) _orientations[i] = Quaternion.identity;
            _invMasses = new float[maxParticles];
            _particleToActor = new ParticleInActor[maxParticles];
            _allocated = 0;
        }

        /// <summary>Reserves solver slots for an actor's particles; returns the solver indices.</summary>
        public int[] AllocateParticles(ObiActor actor, int count)
        {
            EnsureArrays();
            count = Math.Max(0, Math.Min(count, maxParticles - _allocated));
            int[] indices = new int[count];
            for (int i = 0; i < count; i++)
            {
                indices[i] = _allocated;
                _particleToActor[_allocated] = new ParticleInActor(actor, i);
                _allocated++;
            }
            return indices;
        }

        private void FixedUpdate()
        {
            Step(Time.fixedDeltaTime);
        }

        /// <summary>Advances the particles by dt seconds and reports their contacts.</summary>
        public void Step(float dt)
        {
            OnStepBegin?.Invoke(this, EventArgs.Empty);
            EnsureArrays();
            var emitters = Emitters();
            var contacts = new List<Oni.Contact>();
            var inTriggers = new Dictionary<Collider, int>();
            // The colliders made visible, taken once a step: the terrains last, which a particle held by a box skips.
            var colliders = ObiColliderBase.idToCollider.OrderBy(p => p.Value is TerrainCollider).ToList();
            Collider particle = null;
            foreach (var emitter in emitters)
            {
                float radius = emitter.ParticleRadius;
                particle = ParticleCollider(emitter);
                for (int i = 0; i < emitter.ActiveParticles && i < emitter.particleIndices.Length; i++)
                {
                    int index = emitter.particleIndices[i];
                    emitter.life[i] -= dt;
                    if (_invMasses[index] > 0f)
                    {
                        _velocities[index] += Physics.gravity * dt;
                        _positions[index] += _velocities[index] * dt;
                    }

                    Collide(index, radius, colliders, contacts, emitter.life[i] > 0f ? inTriggers : null);
                }
            }

            foreach (var trigger in particle == null ? new List<Collider>() : _inTriggers.Keys.Union(inTriggers.Keys).Where(t => t != null).ToList())
            {
                _inTriggers.TryGetValue(trigger, out int before);
                inTriggers.TryGetValue(trigger, out int now);
                for (int n = before; n < now; n++) Triggers.Send(trigger, particle, "OnTriggerEnter");
                for (int n = now; n < before; n++) Triggers.Send(trigger, particle, "OnTriggerExit");
            }

            _inTriggers = inTriggers;

            var args = new ObiCollisionEventArgs();
            args.contacts.Data = contacts.ToArray();
            OnCollision?.Invoke(this, args);
            foreach (var emitter in emitters)
            {
                emitter.KillDeadParticles();
            }
        }

        // The collider that an emitter's particles are seen as by the triggers: on the emitter's layer, and off, so that
        // it takes no part in the rigidbodies' trigger events.
        private Collider ParticleCollider(ObiEmitter emitter)
        {
            if (!_particleColliders.TryGetValue(emitter, out var collider))
            {
                var particles = new GameObject("Particles") { layer = emitter.gameObject.layer };
                particles.transform.SetParent(emitter.transform, false);
                collider = particles.AddComponent<SphereCollider>();
                collider.enabled = false;
                _particleColliders[emitter] = collider;
            }

            return collider;
        }

        private List<ObiEmitter> Emitters()
        {
            var emitters = new List<ObiEmitter>();
            for (int i = 0; i < _allocated; i++)
            {
                if (_particleToActor[i].actor is ObiEmitter emitter && !emitters.Contains(emitter))
                    emitters.Add(emitter);
            }

            return emitters;
        }

        // A particle that reaches a collider's surface rests on it (its speed into it taken away) and touches it; one that
        // rests on a box is held off the terrains
        private void Collide(int index, float radius, List<KeyValuePair<int, Component>> colliders, List<Oni.Contact> contacts, Dictionary<Collider, int> inTriggers)
        {
            bool held = false;
            foreach (var pair in colliders)
            {
                if (!(pair.Value is Collider collider) || collider == null || !collider.enabled) continue;
                Vector3 position = _positions[index];
                float surface;
                if (collider is TerrainCollider terrain)
                {
                    if (terrain.terrainData == null || held) continue;
                    Vector3 local = position - terrain.transform.position;
                    Vector3 size = terrain.terrainData.size;
                    if (local.x < 0f || local.z < 0f || local.x > size.x || local.z > size.z) continue;
                    surface = terrain.transform.position.y + terrain.terrainData.GetInterpolatedHeight(local.x / size.x, local.z / size.z);
                }
                else if (collider.isTrigger)
                {
                    var box = collider as BoxCollider;
                    var inside = box != null
                        ? new Bounds(box.center, box.size + Vector3.one * 2f * radius).Contains(box.transform.InverseTransformPoint(position))
                        : new Bounds(collider.bounds.center, collider.bounds.size + Vector3.one * 2f * radius).Contains(position);
                    if (inTriggers != null && inside)
                    {
                        inTriggers.TryGetValue(collider, out int count);
                        inTriggers[collider] = count + 1;
                    }

                    continue;
                }
                else if (collider is BoxCollider box)
                {
                    // On the box's top face, in its own axes, pushed out along its up.
                    if (box.transform.up.y <= 0f) continue;
                    Vector3 local = box.transform.InverseTransformPoint(position) - box.center;
                    Vector3 half = box.size / 2f;
                    if (Mathf.Abs(local.x) > half.x || Mathf.Abs(local.z) > half.z || local.y < -half.y) continue;
                    float above = local.y - radius - half.y;
                    if (above > 0.003f) continue;
                    if (above < 0f)
                    {
                        _positions[index] -= box.transform.up * above;
                        above = 0f;
                    }

                    held = true;
                    if (_velocities[index].y < 0f) _velocities[index] = Vector3.zero;
                    contacts.Add(new Oni.Contact { particle = index, other = pair.Key, distance = above });
                    continue;
                }
                else
                {
                    Bounds bounds = collider.bounds;
                    if (position.x < bounds.min.x || position.x > bounds.max.x || position.z < bounds.min.z || position.z > bounds.max.z || position.y < bounds.min.y) continue;
                    surface = bounds.max.y;
                }

                float distance = position.y - radius - surface;
                if (distance > 0.003f) continue;
                if (distance < 0f)
                {
                    _positions[index].y = surface + radius;
                    distance = 0f;
                }

                if (_velocities[index].y < 0f) _velocities[index] = Vector3.zero;
                contacts.Add(new Oni.Contact { particle = index, other = pair.Key, distance = distance });
            }
        }
    }
}
