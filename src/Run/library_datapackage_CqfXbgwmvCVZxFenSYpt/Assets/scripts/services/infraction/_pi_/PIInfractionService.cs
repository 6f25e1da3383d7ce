/*
 * Receives infraction events from the network and re-raises them to local subscribers instead of
 * computing them. InitializeInScene registers a handler for INFRACTION_EVENT messages only when
 * the product model enables infraction notifications, then marks the service ready.
 * FinalizeInScene unregisters the handler under the same flag. Each message becomes an
 * InfractionEventData passed to the callbacks added through SubscribeAnyInfraction.
 */
using System;
using TellaDor.Configuration;
using TellaDor.Services.Infraction.Logics;
using SMK.SimulationModel;
using UnityEngine;
using VehicleSignals.Vehicles;
using VehicleSignals.Vehicles.VehicleLights;
using TellaDor.Vehicles;
using static TellaDor.Services.InfractionId;
using UnityEngine.AI;
using TellaDor.Vehicles.Exceptions;
using TellaDor.Services.Network;
using TellaDor.Services.Network.Messages;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class PIInfractionService : AbstractService, IInfractionService
    {
        [Inject] private IConfiguration _configuration;
        [Inject] private INetworkMessageService _netService;
        
        /// <summary>
        /// Records whether a handler was registered, so FinalizeInScene unregisters only what
        /// InitializeInScene registered.
        /// </summary>
        private bool _infractionOn;
        private NetworkMessageID _networkMessageId;
        
        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        private event Action<InfractionEventData> OnAnyInfraction;

        #region ServiceBase implementation

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // A second initialization reports ModuleAlreadyInitialized through OnServiceFailed, if
            // anyone listens, and returns without registering a handler or signalling ready.
            if (CheckInstance())
            {
                if (ObjectUtil.IsNotNull(OnServiceFailed))
                    OnServiceFailed.Invoke(this, Fault.ModuleAlreadyInitialized, FaultType.Error,
                        string.Format(SERVICE_INITIALIZED_TWICE_ERRMSG, ServiceName));
                return;
            }

            _infractionOn = _configuration.ProductModel.ProductInfractionsNotification;
            if (_infractionOn)
            {
                _networkMessageId = _netService.RegisterClientMessageHandler<InfractionNetMessage>(NetMessageType.INFRACTION_EVENT, OnNotifyInfraction);
            }
            NotifyIsReady();
        }

        public void FinalizeInScene()
        {
            if (_infractionOn)
            {
                _netService.UnRegisterClientMessageHandler(_networkMessageId);
            }
        }

        #endregion
        
        public PIInfractionService(ServiceHelper serviceHelper) : base(serviceHelper)
        {
        }

        
        
        
        
        private void OnNotifyInfraction(BaseNetMessage message)
        {
            InfractionNetMessage infractionMessage = (message as InfractionNetMessage);
            // The integer ids from the message are cast to InfractionId and Category. The two
            // other numeric arguments are set to -1 and -1f, because the message supplies no
            // values for them.
            var infraction = new InfractionEventData((InfractionId) infractionMessage.Data.infractionId, (Category) infractionMessage.Data.categoryId, -1,  infractionMessage.Data.locution,-1f);
            if (ObjectUtil.IsNotNull(OnAnyInfraction))
                OnAnyInfraction.Invoke(infraction);
        }

        private void NotifyIsReady()
        {
            IsServiceReady = true;
            if (ObjectUtil.IsNotNull(OnServiceReady))
                OnServiceReady.Invoke(this);
        }

        /// <summary>
        /// Returns -1 for every category, since this service keeps no counts.
        /// </summary>
        public int Count(Category category)
        {
            return -1;
        }
        
        public void SubscribeAnyInfraction(Action<InfractionEventData> callback)
        {
            OnAnyInfraction += callback;
        }
        
        public void UnSubscribeAnyInfraction(Action<InfractionEventData> callback)
        {
            OnAnyInfraction -= callback;
        }

        /// <summary>
        /// Clears only the ready flag; the network handler stays registered until FinalizeInScene
        /// runs.
        /// </summary>
        public void OnExerciseEndInScene()
        {
            IsServiceReady = false;
        }
    }
}
