// Stand-in for Obi's ObiColliderBase: registers each collider's Unity Collider under an id (idToCollider), which contacts' "other" field refers to.
using System.Collections.Generic;
using UnityEngine;

namespace Obi
{
    public abstract class ObiColliderBase : MonoBehaviour
    {
        public static Dictionary<int, Component> idToCollider = new Dictionary<int, Component>();

        private static int _nextId = 1;

        private ObiCollisionMaterial _material;
        private ObiShapeTracker _tracker;

        public int Id { get; private set; }

        public ObiCollisionMaterial CollisionMaterial
        {
            get { return _material; }
            set { _material = value; }
        }

        public ObiShapeTracker Tracker
        {
            get
            {
                if (_tracker == null) _tracker = CreateTracker();
                return _tracker;
            }
        }

        protected abstract ObiShapeTracker CreateTracker();

        protected virtual void Awake()
        {
            Id = _nextId++;
            Component source = GetComponent<Collider>();
            idToCollider[Id] = source != null ? source : this;
        }

        protected virtual void OnDestroy()
        {
            idToCollider.Remove(Id);
        }

        /// <summary>Refreshes the tracked shape data if it changed.</summary>
        public void UpdateIfNeeded(object sender, System.EventArgs e)
        {
            Tracker.UpdateIfNeeded();
        }
    }
}
