// Stand-in for Obi's ObiSolver: holds the particle arrays (positions, velocities, orientations, inverse masses) and the particle-to-actor table; raises OnStepBegin/OnCollision when Step() is called. No physics is simulated.
using System;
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

        /// <summary>Advances one (empty) step: raises OnStepBegin, then OnCollision with the given contacts.</summary>
        public void Step(Oni.Contact[] contacts = null)
        {
            OnStepBegin?.Invoke(this, EventArgs.Empty);
            var args = new ObiCollisionEventArgs();
            args.contacts.Data = contacts ?? new Oni.Contact[0];
            OnCollision?.Invoke(this, args);
        }
    }
}
