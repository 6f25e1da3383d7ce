/*
 * Reports ready as soon as GlobalInitialization runs, raising OnServiceReady if anyone has
 * subscribed, and ignores centering requests; this class never raises OnServiceFailed.
 */
using UnityEngine;

namespace TellaDor.Services
{
    public class FakeHeadTrackingService : AbstractHeadTrackingService
    {
        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public override void ResetCentering()
        {
        }

        public override void GlobalInitialization()
        {
            IsServiceReady = true;
            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }
        }
    }
}
