/*
 * Emits one initial history log when the orchestrator reports that loading is complete. The
 * constructor subscribes through Init and Dispose unsubscribes; the log carries the id 999, the
 * current time and a literal body.
 */
using System;
using TellaDor.Services;

namespace TellaDor.EventLog
{
    public class OrchestratorEventFactory : IEventFactory
    {
        public event Action<EventHistoryLog> OnEvent;

        private ILocalizationService localization;
        private IOrchestrator orchestrator;
        private SMKTimeManager _smkTimeManager;

        private string INITIAL_EVENT_BODY = "Initial Event";

        public OrchestratorEventFactory(ILocalizationService localization, IOrchestrator orchestrator, SMKTimeManager smkTimeManager)
        {
            this.localization = localization;
            this.orchestrator = orchestrator;
            _smkTimeManager = smkTimeManager;
            Init();
        }

        public void Init()
        {
            orchestrator.OnLoadComplete += OnLoadComplete;
        }

        public void Dispose()
        {
            orchestrator.OnLoadComplete -= OnLoadComplete;
        }

        #region Factory Events

        private void OnLoadComplete()
        {
            // With no subscriber attached, the load completion is dropped and no log is built.
            if (ObjectUtil.IsNotNull(OnEvent))
            {
                OnEvent(CreateInitialEvent());
            }
        }

        #endregion

        #region Event History Logs

        /// <summary>
        /// The body is the plain INITIAL_EVENT_BODY text, not a localized string.
        /// </summary>
        private EventHistoryLog CreateInitialEvent()
        {
            EventHistoryLog log = new EventHistoryLog(999, _smkTimeManager.GetCurrentTime())
            {
                Body = INITIAL_EVENT_BODY
            };

            return log;
        }

        #endregion

    }
}
