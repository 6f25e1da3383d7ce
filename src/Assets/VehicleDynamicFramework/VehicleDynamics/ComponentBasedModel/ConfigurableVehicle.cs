/*
 * Builds a component Container from this GameObject and its children when Init is called, then
 * drives every component through three passes in order: Init, InjectDependencies with the
 * container, then InitWithDependencies. Each pass completes for all components before the next
 * begins, so a component may fetch another during injection if the other prepared itself in Init,
 * as VPPGetter does with VehicleBase. Spawn, refresh, Update and FixedUpdate calls are then fanned
 * out to every component in list order, and interior lookups pass the optional BlackList check
 * before reaching the container.
 */
using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.ComponentBasedModel
{
    public class ConfigurableVehicle : MonoBehaviour, IVehicle
    {
        protected Container container;

        [SerializeField] private BlackList blackList;

        [Obsolete("Use GetInteriorComponent<IVehicleTransform>()")]
        public virtual IVehicleTransform VehicleTransform => GetInteriorComponent<IVehicleTransform>();

        [Obsolete("Use GetInteriorComponent<IVehicleRigidbody>()")]
        public virtual IVehicleRigidbody VehicleRigidbody => GetInteriorComponent<IVehicleRigidbody>();

        [Obsolete("Use GetInteriorComponent<IVehicleSizeQuery>()")]
        public virtual IVehicleSizeQuery VehicleSizeQuery => GetInteriorComponent<IVehicleSizeQuery>();

        [Obsolete("Use GetInteriorComponent<IWheels>()")]
        public virtual IWheels Wheels => GetInteriorComponent<IWheels>();

        /// <summary>
        /// True only after Init has created the container; Update and FixedUpdate skip their work
        /// until then.
        /// </summary>
        public virtual bool IsReady()
        {
            return container != null;
        }

        public virtual void Init()
        {
            container = new Container(this);
            container.ForEach(c => c.Init());
            container.ForEach(c => c.InjectDependencies(container));
            container.ForEach(c => c.InitWithDependencies());
        }

        /// <summary>
        /// Needs Init first: before that the container is null and ForEach would throw, and the
        /// same holds for the two spawn methods below.
        /// </summary>
        public virtual void RefreshInternalDependencies()
        {
            container.ForEach(c => c.RefreshDependencies());
        }

        public virtual void OnStartSpawn()
        {
            container.ForEach(c => c.OnStartSpawn());
        }

        public virtual void OnFinishSpawn()
        {
            container.ForEach(c => c.OnFinishSpawn());
        }

        public virtual float TheoricalBrakingDistanceInMeters()
        {
            return 1;
        }

        public virtual float MaxSpeedInKilometersPerHour()
        {
            return 1;
        }

        /// <summary>
        /// With a BlackList assigned, non-interface or listed types throw rather than return null;
        /// without one, any class type is searched. The first container match is returned, or null
        /// when none matches, and HasInteriorComponent and TryGetInteriorComponent inherit this
        /// behaviour.
        /// </summary>
        public virtual T GetInteriorComponent<T>() where T : class
        {
            if (!CheckType<T>()) return null;
            return container.GetVehicleComponent<T>();
        }

        public virtual bool HasInteriorComponent<T>() where T : class
        {
            return GetInteriorComponent<T>() != null;
        }

        public virtual bool TryGetInteriorComponent<T>(out T component) where T : class
        {
            component = GetInteriorComponent<T>();
            return component != null;
        }

        private bool CheckType<T>() where T : class
        {
            return blackList == null || blackList.CheckType<T>();
        }

        private void FixedUpdate()
        {
            if (container == null) return;
            for (var i = 0; i < container.Count; i++) container[i].OnFixedUpdate();
        }

        private void Update()
        {
            if (container == null) return;
            for (var i = 0; i < container.Count; i++) container[i].OnUpdate();
        }
    }
}
