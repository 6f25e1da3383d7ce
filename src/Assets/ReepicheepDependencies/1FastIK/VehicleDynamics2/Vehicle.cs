/*
 * Provides the abstract vehicle that owns a registry of interior components keyed by interface
 * type. SetVehiclePhysics stores the physics base and runs Init, which creates the registry and
 * then runs three virtual phases in fixed order: components without dependencies, components
 * needing the physics base, and components needing this vehicle. Subclasses extend each phase
 * after calling the base, and consumers fetch parts through GetInteriorComponent. Vehicles link
 * into tow chains through SetVehicleBehind, and RefreshInternalDependencies asks registered
 * components to fetch their internal objects again.
 */
using System.Collections.Generic;
using UnityEngine;
using VehiclePhysics;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    [DisallowMultipleComponent]
    public abstract class Vehicle : ConfigurableVehicle,IVehiclePhysicsReliant
    {
        protected CargoManager cargoManager;
        protected VehicleSize vehicleSize;
        protected VehicleDragForce dragForce;
        protected VehicleTransform vehicleTransform;
        protected VehicleInput vehicleInput;
        protected VehicleRigidbody vehicleRigidbody;
        protected Wheels wheels;

        protected Vehicle vehicleBehind;
        protected Vehicle vehicleAhead;

        protected VehicleBase vehicleBase; 
        /// <summary>
        /// Lookups use the exact key type, so asking for a concrete class or a different interface
        /// misses here and falls through to ConfigurableVehicle.
        /// </summary>
        Dictionary<System.Type, object> interiorComponents;
        /// <summary>
        /// Objects whose GetInternalObject is called again by RefreshInternalDependencies, in
        /// registration order.
        /// </summary>
        List<IInternalObjectReliant> componentsWithInternalDependencies;

        public VehicleBase VehicleBase { get => vehicleBase; }

        public abstract float TheoricalBrakingDistanceInMeters();
        public abstract float MaxSpeedInKilometersPerHour();


        /// <summary>
        /// True once a physics base is set and Init has created the registry.
        /// </summary>
        public override bool IsReady()
        {
          return vehicleBase != null && interiorComponents!=null;
        }

        /// <summary>
        /// The physics base is assigned before Init because the physics phase reads it.
        /// </summary>
        public void SetVehiclePhysics(VehicleBase v)
        {
            vehicleBase = v;
            Init();
        }

        /// <summary>
        /// Init recreates the registry and list, so calling it again discards earlier
        /// registrations; the phase order lets subclass code rely on base components such as
        /// cargoManager already existing.
        /// </summary>
        public override void Init()
        {
            base.Init();
            //No event system for adding components. We could add it to the interface at some point, but not now.
            interiorComponents = new Dictionary<System.Type, object>();
            componentsWithInternalDependencies = new List<IInternalObjectReliant>();

            InitComponentsWithoutDependencies();
            InitVehiclePhysicsDependencyComponents();
            InitVehicleDependencyComponents();
        }

        protected virtual void InitComponentsWithoutDependencies()
        {
        }
        protected virtual void InitVehiclePhysicsDependencyComponents()
        {
            // Requires a VPPIntegration on the physics base's GameObject, otherwise reading
            // layerChanger throws NullReferenceException.
            VPPIntegration vppIntegration= VehicleBase.GetComponent<VPPIntegration>();
            vehicleSize = new VehicleSize(VehicleBase, vppIntegration.layerChanger.LayerMask);
            AddInteriorComponent(typeof(IVehicleSizeQuery), vehicleSize);

            vehicleTransform = new VehicleTransform();
            // The VehicleTransform property returns the field assigned just above.
            InjectVehiclePhysics(VehicleTransform);
            AddInteriorComponent(typeof(IVehicleTransform), vehicleTransform);

            vehicleInput = new VehicleInput();
            InjectVehiclePhysics(vehicleInput);
            AddInteriorComponent(typeof(IVehicleInput), vehicleInput);
               
                
            vehicleRigidbody = new VehicleRigidbody();
            InjectVehiclePhysics(vehicleRigidbody);
            AddInteriorComponent(typeof(IVehicleRigidbody), vehicleRigidbody);

           
            wheels = new Wheels();
            AddInteriorComponent(typeof(IWheels), wheels);
            InjectVehiclePhysics(wheels);
            AddToInternalDependencies(wheels);

        
            // Cargo is optional: cargoManager stays null without a CargoManager child, which
            // subclasses check before setting up suspension.
            cargoManager = GetComponentInChildren<CargoManager>();
            AddInteriorComponent(typeof(ICargo), cargoManager);
            InjectVehiclePhysics(cargoManager,true);

            // One brakes object is registered under both IBrakes and IExtendedBrakes.
            VehicleBrakes vehicleBrakes = new VehicleBrakes();
            AddInteriorComponent(typeof(IBrakes), vehicleBrakes);
            AddInteriorComponent(typeof(IExtendedBrakes), vehicleBrakes);
            InjectVehiclePhysics(vehicleBrakes);
        }

        protected virtual void InitVehicleDependencyComponents()
        {
            dragForce = GetComponentInChildren<VehicleDragForce>();
            AddInteriorComponent(typeof(IDragForce), dragForce);
            InjectVehicle(dragForce,true);
        }

        /// <summary>
        /// Null objects are skipped so optional parts need no checks, but Dictionary.Add throws
        /// ArgumentException on a duplicate key, so each interface can be registered once per Init,
        /// across base and subclass.
        /// </summary>
        protected void AddInteriorComponent(System.Type type, object o)
        {
            if (o == null) return;
            interiorComponents.Add(type, o);
        }

        protected void AddToInternalDependencies(IInternalObjectReliant o)
        {
            componentsWithInternalDependencies.Add(o);
        }

        /// <summary>
        /// Two-way link: v's vehicleAhead becomes this, which is what a trailer reads for braking
        /// distance and maximum speed.
        /// </summary>
        public virtual void SetVehicleBehind(Vehicle v)
        {
            vehicleBehind = v;
            vehicleBehind.vehicleAhead = this;
        }

        /// <summary>
        /// A null component throws NullReferenceException unless optional is true, in which case it
        /// is ignored.
        /// </summary>
        protected void InjectVehiclePhysics(IVehiclePhysicsReliant component,bool optional=false)
        {
            if(!optional && component == null)
            {
                throw new System.NullReferenceException("Injecting Vehicle Physics at a null component");
            }
            if(component!=null)
            {
                component.SetVehiclePhysics(vehicleBase);
            }
            
        }

        protected void InjectVehicle(IVehicleReliant component,bool optional = false)
        {
            if (!optional && component == null)
            {
                throw new System.NullReferenceException("Injecting Vehicle at a null component");
            }
            if (component != null)
            {
                component.SetVehicle(this);
            }

        }

        public virtual void Reposition(Vector3 position, Quaternion rot)
        {
            vehicleBase.Reposition(position, rot);
            if (cargoManager!=null)
            {
                cargoManager.Reposition(position, rot);
            }
        }

        public virtual void RefreshInternalDependencies()
        {
            foreach (IInternalObjectReliant reliant in componentsWithInternalDependencies)
            {
                reliant.GetInternalObject();
            }
        }

      

        #region Interfaces
        public override IVehicleSizeQuery VehicleSizeQuery { get => vehicleSize; }
        public override IVehicleTransform VehicleTransform { get => vehicleTransform; }
        public override IVehicleRigidbody VehicleRigidbody { get => vehicleRigidbody; }
        public override IWheels Wheels { get => wheels; }

        /// <summary>
        /// Returns default before Init; otherwise the registry is checked first and the
        /// ConfigurableVehicle lookup only on a miss.
        /// </summary>
        public override T GetInteriorComponent<T>()
        {
            if (!IsReady()) return default(T);
            object o;

            if (interiorComponents.TryGetValue(typeof(T), out o)) return (T)o;
            
            return base.GetInteriorComponent<T>();
            
        }

        /// <summary>
        /// Checks the key only, without falling back to the base lookup; since nulls are never
        /// added, a present key means a non-null object.
        /// </summary>
        public override bool HasInteriorComponent<T>()
        {
            return interiorComponents.ContainsKey(typeof(T));
        }

        /// <summary>
        /// True when the lookup, including the base fallback, yields a non-null object.
        /// </summary>
        public override bool TryGetInteriorComponent<T>(out T component)
        {
            component = GetInteriorComponent<T>();
            return component != null;
        }
        #endregion
    }
    /// <summary>
    /// An exception type with the four usual constructors, including the serialization one.
    /// </summary>
    public class VehicleDynamicsException : System.Exception
    {
        public VehicleDynamicsException() { }
        public VehicleDynamicsException(string message) : base(message) { }
        public VehicleDynamicsException(string message, System.Exception inner) : base(message, inner) { }
        protected VehicleDynamicsException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
