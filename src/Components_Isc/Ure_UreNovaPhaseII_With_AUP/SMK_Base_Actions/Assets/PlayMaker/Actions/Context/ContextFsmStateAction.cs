/*
 * Base for context FSM actions. It receives the context service and configuration by injection
 * and, on state entry, runs the subclass's ExecuteContextOperation. Subclasses must call Finish
 * themselves, because OnEnter here does not.
 */
using HutongGames.PlayMaker;
using TellaDor.Configuration;
using TellaDor.Log;
using TellaDor.Services;
using TellaDor.Services.Interop;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    public abstract class ContextFsmStateAction : FsmStateAction
    {

        [Inject] protected IContextService ContextService;
        [Inject] protected IConfiguration Configuration;

        protected IExtendedLogger logger = LogManager.Instance.GetLogger();

        protected IInterOpResult result;

        #region Abstractr
        public abstract void ExecuteContextOperation();
        #endregion

        #region Override

        public override void OnEnter()
        {
            ExecuteContextOperation() ;
         }

        #endregion
    }
}
