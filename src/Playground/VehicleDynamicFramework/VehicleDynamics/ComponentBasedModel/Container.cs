/*
 * Gathers every IVehicleComponent on a parent and its children once at construction, in hierarchy
 * order, and answers type queries by asking each component in turn. Count is fixed then, so
 * components added later are not seen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VehicleDynamics.ComponentBasedModel
{
    [Serializable]
    public class Container : IContainer, IEnumerable<IVehicleComponent>
    {
        private List<IVehicleComponent> list;

        public int Count { get; private set; }

        public Container(Component parent)
        {
            // GetComponentsInChildren also includes the parent's own GameObject and, by Unity's
            // default, skips inactive children.
            list = parent.GetComponentsInChildren<IVehicleComponent>().Select(t => t).ToList();
            Count = list.Count;
        }

        public void ForEach(Action<IVehicleComponent> action)
        {
            list.ForEach(action);
        }

        public T GetVehicleComponent<T>() where T : class
        {
            // Returns the first non-null answer, so when several components match, the earliest in
            // the list wins; null when none matches.
            foreach (var c in list)
            {
                var component = c.GetVehicleComponent<T>();
                if (component != null) return component;
            }

            return default;
        }

        public T[] GetVehicleComponents<T>() where T : class
        {
            var components = new List<T>();

            foreach (var c in list) components.AddRange(c.GetVehicleComponents<T>());

            return components.ToArray();
        }

        public IEnumerator<IVehicleComponent> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IVehicleComponent this[int index] => list[index];
    }
}
