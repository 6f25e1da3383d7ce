/*
 * Vets a requested type before a vehicle hands out an interior component: only interfaces pass,
 * and any type placed in the array on Awake is refused.
 */
using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.ComponentBasedModel
{
    public class BlackList : MonoBehaviour
    {
        private Type[] blackList;

        private void Awake()
        {
            blackList = new[] {typeof(VehicleBase)};
        }

        public bool CheckType<T>() where T : class
        {
            var type = typeof(T);

            // Both refusals throw instead of returning false, so a caller gets true or an
            // exception, never false.
            if (!type.IsInterface)
                throw new ArgumentNullException($"{type.Name} must be an interface");

            for (var i = 0; i < blackList.Length; i++)
                if (blackList[i] == type)
                    throw new ArgumentNullException($"{type.Name} is in the blacklist. It cannot be returned");

            return true;
        }
    }
}
