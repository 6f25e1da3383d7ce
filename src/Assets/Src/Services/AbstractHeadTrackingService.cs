/*
 * Base for head-tracking services: it supplies a ServiceName taken from the concrete runtime type
 * and a readiness flag that only subclasses can set. Each subclass provides the ready and failure
 * events, GlobalInitialization and ResetCentering.
 */
using UnityEngine;

namespace TellaDor.Services
{
    public abstract class AbstractHeadTrackingService : IHeadTrackingService
    {

        public string ServiceName { get { return this.GetType().ToString(); } }


        bool _IsServiceReady = false;
        public bool IsServiceReady
        {
            get
            {
                return _IsServiceReady;
            }
            protected set
            {
                this._IsServiceReady = value;
            }
        }

        public abstract event ServiceReady OnServiceReady;
        public abstract event ServiceInitializationFailed OnServiceFailed;
        public abstract void ResetCentering();

        public abstract void GlobalInitialization();
    }
}
