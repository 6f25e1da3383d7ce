using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using JetBrains.Annotations;
using TellaDor.Components.FingerPrintLoader;
using TellaDor.Services;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// Action to read the fingerprint of the student or teacher.
    /// </summary>
    [PublicAPI, ActionCategory("SMK Fingerprint")]
    public class ReadFingerprintAction : FingerprintFsmStateAction
    {
        /// <summary>
        /// Event that is sended when the fingerprint was readed correctly.
        /// </summary>
        [UIHint(UIHint.Variable)]
        public FsmEvent EventSuccess;

        /// <summary>
        /// Event that is sended when the fingerprint was not readed correctly.
        /// </summary>
        [UIHint(UIHint.Variable)]
        public FsmEvent EventError;

        /// <summary>
        /// FIR fingerprint variable that generate our socrates fingerprint reader.
        /// </summary>
        [UIHint(UIHint.Variable)]
        public FsmString FingerprintFIR;

        /// <summary>
        /// WSQ fingerprint variable that generates our socrates fingerprint reader. 
        /// </summary>
        [UIHint(UIHint.Variable)]
        public FsmString Fingerprint64WSQ;

        /// <summary>
        /// JPG fingerprint variable that generates our prosimulador fingerprint reader. 
        /// </summary>
        [UIHint(UIHint.Variable)]
        public FsmString FingerprintBase64JPG;

        /// <summary>
        /// The implementation to read the fingerprint with the service.
        /// </summary>
        public override void ExecuteFingerprintOperation()
        {
            // Subscribe before starting the read, so a result raised from inside ReadFingerPrint
            // is still received.
            FingerprintService.ReadFingerprintDone += OnFingerprintReaded;
            FingerprintService.ReadFingerPrint();
        }

        /// <summary>
        /// Callback that listen the event of the fingpringt service.
        /// </summary>
        private void OnFingerprintReaded(bool success)
        {
            // The handler removes itself, so each entry handles exactly one result.
            FingerprintService.ReadFingerprintDone -= OnFingerprintReaded;
            
            if (success)
            {
                logger.Log("Fingerprint reading successful");
                Fingerprint64WSQ.Value = FingerprintService.WSQFingerprint;
                FingerprintFIR.Value = FingerprintService.SocratesFingerprint;
                FingerprintBase64JPG.Value = FingerprintService.ProSimuladorFingerprint;
                // The outputs are written before Finish and the event, so the next state sees the
                // values just read.
                Finish();
                if (EventSuccess != null) 
                {
                    Fsm.Event(EventSuccess);
                    return;
                }
                logger.Log("Fingerprint Success Event not defined");
                return;
            }
            // On failure the outputs keep their previous values and Finish is not called. Only
            // EventError, when set, moves the FSM on.
            logger.LogError(logTag, "Fingerprint Reading Failed");
            
            if (EventError != null) 
            {
                Fsm.Event(EventError);
                return;
            }
            
            logger.LogError(logTag, "Fingerprint Error Event not defined");
        }
    }
}
