/*
 * Serializable set of vehicle behaviours that also serves as a component lookup. Init turns the
 * inspector array into an interface list, which ForAll, enumeration and both queries then walk in
 * array order. Each query asks every behaviour in turn, so Init must run before any of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TellaDor.Vehicles
{
    [Serializable]
    public class Container : IContainer, IEnumerable<IUserVehicleBehaviour>
    {
        [SerializeField] private BaseUserVehicleBehaviour[] behavioursList;

        private List<IUserVehicleBehaviour> interfaceList;

        public void Init()
        {
            // A null array slot stays null in the list.
            interfaceList = behavioursList.Select(t => t as IUserVehicleBehaviour).ToList();
        }

        public void ForAll(Action<IUserVehicleBehaviour> action)
        {
            interfaceList.ForEach(action);
        }

        public T GetVehicleComponent<T>() where T : class
        {
            foreach (var interfaceListBehaviour in interfaceList)
            {
                // The cast reaches each behaviour's own lookup; the first non-null answer wins, so
                // when two behaviours match, the earlier one in the array is returned.
                var t = ((IContainer)interfaceListBehaviour).GetVehicleComponent<T>();
                if (t != null) return t;
            }

            return null;
        }

        public T[] GetVehicleComponents<T>() where T : class
        {
            var components = new List<T>();
            foreach (var interfaceListBehaviour in interfaceList)
            {
                // Gathers matches from every behaviour, keeping array order.
                components.AddRange(((IContainer)interfaceListBehaviour).GetVehicleComponents<T>());
            }

            return components.ToArray();
        }

        public IEnumerator<IUserVehicleBehaviour> GetEnumerator() => interfaceList.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
