/*
 * Scene service that wraps a PassengerFactory built from inspector-assigned passenger logic
 * objects and from the injected creation and bundle services. InitializeInScene builds the
 * factory, subscribes to its pool-created event and calls Setup. When the pool exists, the handler
 * creates compositions and only then raises OnServiceReady, whereas IsServiceReady is already true
 * right after Setup. Most public methods forward to the factory, so they require InitializeInScene
 * to have run first. GetPassengers and GetWheelchair return inspector values without using the
 * factory.
 */
namespace TellaDor.Services
{
    using System.Collections.Generic;
    using TellaDor.Services.Passengers;
    using UnityEngine;
    using Zenject;
    using Serialization = UnityEngine.Serialization;

    /// <summary>
    /// Class encharged on creating IPassenger instances.
    /// </summary>
    public class PassengerFactoryService : MonoService, IPassengerFactoryService
    {
        #region Serialized Properties

        /// <summary>
        /// Keeps values that were serialized under the old field name passengerLogic.
        /// </summary>
        [SerializeField]
        [Serialization.FormerlySerializedAs("passengerLogic")]
        private Passengers.Passenger commonLogic;

        [SerializeField]
        private Passengers.Passenger handicappedLogic;

        /// <summary>
        /// Inspector list that GetPassengers returns as the same list instance, so changes made by
        /// callers affect this field.
        /// </summary>
        [SerializeField]
        public List<PassengerDescriptor> _passengers;
        [SerializeField]
        public GameObject _wheelChair;

        #endregion

        #region Injected properties
        /// <summary>
        /// The game object creation service
        /// </summary>
        [Inject] private IGameObjectCreationService _gameObjectCreationService;

        /// <summary>
        /// The bundle service
        /// </summary>
        [Inject] private IBundleService _bundleService;

        #endregion
        #region Properties (interfaces)

        /// <summary>
        /// Gets the _passenger factory.
        /// </summary>
        /// <value>The _passenger factory.</value>
        public PassengerFactory _passengerFactory { get; private set; }

        /// <summary>
        /// Read-only view of the factory; it stays null until InitializeInScene assigns it.
        /// </summary>
        public PassengerFactory PassengerFactory
        {
            get
            {
                return _passengerFactory;
            }
        }





        #endregion

        #region Service overriding methods

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        #endregion

        #region Scene Service interface implementation

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // Both logic fields must be assigned in the inspector, because their gameObject is
            // read here and would throw otherwise.
            this._passengerFactory = new PassengerFactory(_gameObjectCreationService, _bundleService,this, commonLogic.gameObject,handicappedLogic.gameObject);
            // Subscribing before Setup means a pool-created event raised during Setup is still
            // handled.
            this._passengerFactory.OnPoolCreated += _passengerFactory_OnPoolCreated;
            this._passengerFactory.Setup();
            // Readiness is flagged here, possibly before OnServiceReady fires from the
            // pool-created handler.
            IsServiceReady = true;

        }

        private void _passengerFactory_OnPoolCreated()
        {
            // Compositions are built only once the pool exists, and readiness listeners are
            // notified only after that.
            this._passengerFactory.CreateCompositions();
            if (ObjectUtil.IsNotNull(this.OnServiceReady))
            {
                this.OnServiceReady(this);
            }
        }

        /// <summary>
        /// CreatePropPassenger, AcquirePropPassenger and GetPropPassenger all forward to the same
        /// factory Create call.
        /// </summary>
        public PassengerDescriptor CreatePropPassenger(PassengerType type)
        {
            return this._passengerFactory.Create(type);
        }

        public PassengerDescriptor AcquirePropPassenger(PassengerType type)
        {
            return this._passengerFactory.Create(type);            
        }
        
        public IPassenger CreateDynamicPassenger(PassengerType type)
        {
            return this._passengerFactory.CreateDynamicPassenger(type);
        }
        
        public void DestroyPassenger(IPassenger passenger)
        {
            this._passengerFactory.Destroy(passenger);
        }

        /// <summary>
        /// Overload for descriptors; both DestroyPassenger overloads end in the factory's Destroy.
        /// </summary>
        public void DestroyPassenger(PassengerDescriptor passenger)
        {
            this._passengerFactory.Destroy(passenger);
        }

        public List<PassengerDescriptor> GetPassengers()
        {
            return _passengers;
        }

        public List<PassengerDescriptor> GetAllPassengers()
        {
            return this._passengerFactory.GetAllPassengers();
        }

        public GameObject GetWheelchair()
        {
            return this._wheelChair;
        }
        
        #endregion
        #region IPassengerFactory

        public PassengerDescriptor GetPropPassenger(PassengerType type)
        {
            return this._passengerFactory.Create(type);
        }


        public IPassenger AcquirePassenger(PassengerType type)
        {
            return this._passengerFactory.CreateDynamicPassenger(type);
        }

        public void ReleasePassenger(PassengerDescriptor passenger)
        {
            this._passengerFactory.Destroy(passenger);
        }

        /// <summary>
        /// Unlike DestroyPassenger(IPassenger), this goes through the factory's ReleasePassenger
        /// rather than Destroy.
        /// </summary>
        public void ReleasePassenger(IPassenger passenger)
        {
            this._passengerFactory.ReleasePassenger(passenger);
        }


        #endregion

        #region IService interface

        /// <summary>
        /// Empty body: the factory and its pool-created subscription are kept.
        /// </summary>
        public void FinalizeInScene()
        {
        }
        
        /// <summary>
        /// Only clears readiness; the factory and its pool stay in place.
        /// </summary>
        public void OnExerciseEndInScene()
        {
            IsServiceReady = false;
        }

        #endregion
    }
}
