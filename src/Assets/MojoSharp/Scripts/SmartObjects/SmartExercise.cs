/*
 * Runs the "OnStart" execution once the training manager scene service is ready. Start runs it at
 * once if the service is already ready, and otherwise waits for the service's ready event.
 * OnFinish runs "OnFinish" only when something else calls it.
 */
using MojoSharp.SmartObjects.Attributes;
using TellaDor.Services;
using Zenject;

namespace MojoSharp.SmartObjects
{
    public class SmartExercise : SmartObject
    {
        [Inject]
        private ITrainingManagerSceneService tmService;

        [SmartMethod("Method Executed On Trigger Enter")]
        public void OnStart()
        {
            Execute("OnStart");
        }

        [SmartMethod("Method Executed On Trigger Stay")]
        public void OnFinish()
        {
            Execute("OnFinish");
        }

        public override void Start()
        {
            base.Start();
            // This reads tmService, so injection must have filled it before Start runs.
            if (tmService.IsServiceReady)
            {
                OnTMReady(null);
                return;
            }

            tmService.OnServiceReady += OnTMReady;
        }

        /// <summary>
        /// A null service marks the direct call from Start, where no handler was added, so the
        /// handler is removed only on the event path; this stops OnStart firing again on a later
        /// ready event.
        /// </summary>
        void OnTMReady(IService service)
        {
            if (service != null)
            {
                tmService.OnServiceReady -= OnTMReady;
            }

            OnStart();
        }
    }
}
