/*
 * Base class for head-tracking actions. It holds the injected head-tracking service and a shared
 * static logger. Its OnEnter runs the base setup and then the subclass's
 * ExecuteHeadTrackingOperation, leaving any Finish call to the subclass.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.Log;
using TellaDor.Services;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    public abstract class HeadTrackingFsmStateAction : FsmStateAction
    {
        protected static IExtendedLogger Logger = LogManager.Instance.GetLogger();
        [Inject]
        protected IHeadTrackingService HeadTrackingService;
        public abstract void ExecuteHeadTrackingOperation();
        public override void OnEnter()
        {
            base.OnEnter();
            ExecuteHeadTrackingOperation();
        }
    }
}
