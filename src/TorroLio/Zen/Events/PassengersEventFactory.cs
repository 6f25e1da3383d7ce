/*
 * Converts the passengers service's board, unboard and release-all requests into localized,
 * timestamped history logs. Init, called by the constructor, attaches three handlers, and each
 * builds and raises a log only when OnEvent has a subscriber. Board and unboard logs choose their
 * id and localization key by passenger type: instructors get their own pair and every other type
 * gets the default pair. Dispose detaches the same three handlers.
 */
using System;
using TellaDor.Services;
using TellaDor.Services.Passengers;

namespace TellaDor.EventLog
{
    public class PassengersEventFactory : IEventFactory
    {
        public event Action<EventHistoryLog> OnEvent;

        private ILocalizationService localization;
        private SMKTimeManager _smkTimeManager;
        private IPassengersService _passengersService;

        public PassengersEventFactory(ILocalizationService localization, IPassengersService passengersService, SMKTimeManager smkTimeManager)
        {
            this.localization = localization;
            _smkTimeManager = smkTimeManager;
            _passengersService = passengersService;
            Init();
        }

        public void Init()
        {
            _passengersService.OnUnboardPassengersRequest += OnUnboardPassengersRequest;
            _passengersService.OnBoardPassengersRequest += OnBoardPassengersRequest;
            _passengersService.OnReleaseAllPassengersRequests += OnReleaseAllPassengersRequests;
        }

        public void Dispose()
        {
            _passengersService.OnUnboardPassengersRequest -= OnUnboardPassengersRequest;
            _passengersService.OnBoardPassengersRequest -= OnBoardPassengersRequest;
            _passengersService.OnReleaseAllPassengersRequests -= OnReleaseAllPassengersRequests;
        }

        #region Factory Events

        private void OnUnboardPassengersRequest(PassengerType passengerType)
        {
            // With no listener, nothing is built and localization is not called.
            if (ObjectUtil.IsNotNull(OnEvent))
            {
                OnEvent(StopRequestedEvent(passengerType));
            }
        }

        private void OnBoardPassengersRequest(PassengerType passengerType)
        {
            if (ObjectUtil.IsNotNull(OnEvent))
            {
                OnEvent(UploadRequestedEvent(passengerType));
            }
        }

        private void OnReleaseAllPassengersRequests()
        {
            if (ObjectUtil.IsNotNull(OnEvent))
            {
                OnEvent(ReleaseAllPassengersRequestsEvent());
            }
        }

        #endregion

        /// <summary>
        /// Sets only the id and the current time; callers fill Body afterwards.
        /// </summary>
        private EventHistoryLog CreateEventHistoryLog(int entity)
        {
            EventHistoryLog log = new EventHistoryLog(entity, _smkTimeManager.GetCurrentTime());
            return log;
        }

        # region Event History Logs
        
        /// <summary>
        /// Starts from the default id and key and overrides them only for INSTRUCTOR; RIDE and any
        /// other type fall through, so RIDE yields id 107 with key Locution_0051.
        /// </summary>
        private EventHistoryLog StopRequestedEvent(PassengerType passengerType)
        {
            string key = "Locution_0051";
            int logId = 107;

            switch (passengerType)
            {
                case PassengerType.INSTRUCTOR:
                    key = "Locution_1492";
                    logId = 244;
                    break;

                case PassengerType.RIDE:
                default:
                    break;
            }

            EventHistoryLog stopLog = CreateEventHistoryLog(logId);
            stopLog.Body = localization.Get(key);
            return stopLog;
        }

        /// <summary>
        /// Same pattern as the stop request: INSTRUCTOR gives id 243, and every other type keeps
        /// 106.
        /// </summary>
        private EventHistoryLog UploadRequestedEvent(PassengerType passengerType)
        {
            string key = "Locution_0052";
            int logId = 106;

            switch (passengerType)
            {
                case PassengerType.INSTRUCTOR:
                    key = "Locution_1493";
                    logId = 243;
                    break;

                case PassengerType.RIDE:
                default:
                    break;
            }

            EventHistoryLog uploadLog = CreateEventHistoryLog(logId);
            uploadLog.Body = localization.Get(key);
            return uploadLog;
        }

        /// <summary>
        /// Takes no passenger type, so the id and key are fixed.
        /// </summary>
        private EventHistoryLog ReleaseAllPassengersRequestsEvent()
        {
            EventHistoryLog ReleasePassengerLog = CreateEventHistoryLog(138);
            ReleasePassengerLog.Body = localization.Get("Locution_1524");
            return ReleasePassengerLog;
        }

        #endregion

    }
}
