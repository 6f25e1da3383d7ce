using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.Log;
using TellaDor.Services;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// Action to initializate and read a fingerprint with our fingerPrint Service.
    /// </summary>
    public abstract class FingerprintFsmStateAction : FsmStateAction
    {
        /// <summary>
        /// Log our information in the output_log.log
        /// </summary>
        protected IExtendedLogger logger = LogManager.Instance.GetLogger();

        /// <summary>
        /// Tag to log the information.
        /// </summary>
        protected readonly string logTag = typeof(FingerprintFsmStateAction).Name;

        /// <summary>
        /// Fingerprint Service that handles all the access to ProsimuladorDLL and Socrates reader.
        /// </summary>
        [Inject] 
        protected IFingerprintService FingerprintService;

        /// <summary>
        /// Method to realize de operation in the on enter.
        /// </summary>
        public abstract void ExecuteFingerprintOperation();

        /// <summary>
        /// Runs the subclass operation once on entry. The operation may complete later through a
        /// callback, so the subclass owns Finish and any events.
        /// </summary>
        public override void OnEnter()
        {
            base.OnEnter();
            ExecuteFingerprintOperation();
        }
    }
}
