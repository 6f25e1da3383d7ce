/*
 * PlayMaker actions for simulator licence and session checks. SimFleetFsmStateAction receives the
 * sim-fleet and context services by injection and runs the subclass operation when the state is
 * entered. CheckSimAction subscribes to three result events, runs a synchronous validation, and
 * waits until the hardware-id, serial-number and check-sim results have all succeeded. It then
 * builds a SimulatorInfo, stores it in the context and an FSM variable, closes the logger and
 * continues. A failing result, or an exception from the validation call, instead puts a popup into
 * an FSM variable and fires the error event. Two smaller actions reject one Windows user name and
 * run the final batch step.
 */
using System;
using HutongGames.PlayMaker;
using TellaDor.HUD;
using TellaDor.Log;
using TellaDor.Services;
using TellaDor.Utils;
using UnityEngine;
using Zenject;
using Tooltip = HutongGames.PlayMaker.TooltipAttribute;

namespace TellaDor.PlayMaker.Actions
{
    public abstract class SimFleetFsmStateAction : FsmStateAction
    {
        private readonly string logTag = typeof(SimFleetFsmStateAction).ToString();
        protected IExtendedLogger logger = LogManager.Instance.GetLogger();
        protected ISimFleetService SimFleetService;
        protected IContextService ContextService;
        protected WSResult result;

        [Inject]
        protected void Construct(ISimFleetService simFleetService, IContextService contextService)
        {
            SimFleetService = simFleetService;
            ContextService = contextService;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            ExecuteSimFleetOperation();
        }

        /// <summary>
        /// Called from OnEnter after the base entry logic; each subclass implements its own
        /// operation.
        /// </summary>
        public abstract void ExecuteSimFleetOperation();
    }

    [ActionCategory("SMK SimFleet")]
    public class CheckSimAction : SimFleetFsmStateAction
    {
        [UIHint(UIHint.FsmEvent)] public FsmEvent eventContinue;

        [UIHint(UIHint.FsmEvent)] public FsmEvent eventError;
        public FsmObject storeSimulatorInfo;

        [Tooltip("Variable with the result to view in the popup")]
        public FsmObject storeInteropResultsIn;

        private readonly string logTag = typeof(CheckSimAction).ToString();

        /// <summary>
        /// TryValidate goes on only when all three flags are true, so the results may arrive in any
        /// order.
        /// </summary>
        private bool hwidValidated;
        private bool serialnumberValidated;
        private bool checksimValidated;

        public override void ExecuteSimFleetOperation()
        {
            logger.Log(logTag, "Executing SimFleet Operation: CheckSim");

            // Handlers are attached before the synchronous call, so results raised during it are
            // not missed.
            SimFleetService.OnHWIdResult += HandleHWIDResult;
            SimFleetService.OnSerialNumberResult += HandleSerialNumberResult;
            SimFleetService.OnCheckSimResult += HandleCheckSimResult;

            try
            {
                SimFleetService.SynchronousValidateSystem();
            }
            catch (Exception e)
            {
                logger.LogWarning(logTag, e.Message);

                var popupdata = ScriptableObject.CreateInstance<PopUpData>();
                // Exceptions get a fixed group and code in the title instead of values from a
                // WSResult.
                popupdata.title = string.Format("ERROR: {0}.{1}", 32, 5);

                popupdata.message = e.Message;

                Fsm.Variables.GetFsmObject(storeInteropResultsIn.Name).Value = popupdata;
                Fsm.Event(eventError);
            }
        }

        private void HandleHWIDResult(WSResult result)
        {
            // Each handler removes itself first, so it handles one result per subscription. A
            // failure leaves the other handlers subscribed.
            SimFleetService.OnHWIdResult -= HandleHWIDResult;
            // This handler and the serial-number handler treat a result as failed only when
            // GetHasToInterrupt() is true, while HandleCheckSimResult uses IsError().
            if (result.GetHasToInterrupt())
            {
                logger.LogError(logTag, "Operation HandleHWIDResult failed");
                logger.Log(logTag, "Raise " + eventError.Name);

                var popupdata = ScriptableObject.CreateInstance<PopUpData>();
                // Title format is group then code, so group 3 and code 7 give "ERROR: 3.7".
                popupdata.title = "ERROR: " + result.GetGroupErrorCode() + "." + result.GetReturnCode();
                popupdata.message = result.GetResultMessage();

                Fsm.Variables.GetFsmObject(storeInteropResultsIn.Name).Value = popupdata;
                Fsm.Event(eventError);
            }
            else
            {
                hwidValidated = true;
                TryValidate();
            }
        }

        private void HandleSerialNumberResult(WSResult result)
        {
            SimFleetService.OnSerialNumberResult -= HandleSerialNumberResult;
            if (result.GetHasToInterrupt())
            {
                logger.LogError(logTag, "Operation HandleSerialNumberResult failed");
                logger.Log(logTag, "Raise " + eventError.Name);

                var popupdata = ScriptableObject.CreateInstance<PopUpData>();
                popupdata.title = "ERROR: " + result.GetGroupErrorCode() + "." + result.GetReturnCode();
                popupdata.message = result.GetResultMessage();

                Fsm.Variables.GetFsmObject(storeInteropResultsIn.Name).Value = popupdata;
                Fsm.Event(eventError);
            }
            else
            {
                serialnumberValidated = true;
                TryValidate();
            }
        }

        private void HandleCheckSimResult(WSResult result)
        {
            SimFleetService.OnCheckSimResult -= HandleCheckSimResult;
            if (result.IsError())
            {
                logger.LogError(logTag, "Operation HandleCheckSimResult failed");
                logger.Log(logTag, "Raise " + eventError.Name);

                var popupdata = ScriptableObject.CreateInstance<PopUpData>();
                popupdata.title = "ERROR: " + result.GetGroupErrorCode() + "." + result.GetReturnCode();
                popupdata.message = result.GetResultMessage();

                Fsm.Variables.GetFsmObject(storeInteropResultsIn.Name).Value = popupdata;
                Fsm.Event(eventError);
            }
            else
            {
                checksimValidated = true;
                TryValidate();
            }
        }

        private void TryValidate()
        {
            // Called after each success; only the last of the three proceeds. Example: HWID
            // succeeds and it stops here; serial succeeds and it stops here; check-sim succeeds
            // and the block runs.
            if (hwidValidated && serialnumberValidated && checksimValidated)
            {
                var simulatorInfo = ScriptableObject.CreateInstance<SimulatorInfo>();
                simulatorInfo.HWID = SimFleetService.HWID;
                simulatorInfo.SerialNumber = SimFleetService.SerialNumber;
                simulatorInfo.IP = SimFleetService.IP;

                ContextService.CurrentSimulatorInfo = simulatorInfo;

                storeSimulatorInfo.Value = simulatorInfo;

                logger.Log(logTag, "Operation ValidateAction successfull");
                logger.Log(logTag, "Raise " + eventContinue.Name);
                // The HWID is passed to the logger before it is closed, and the continue event is
                // fired only after both.
                logger.HWID = simulatorInfo.HWID;
                logger.CloseLogger();
                Fsm.Event(eventContinue);
            }
        }
    }

    [ActionCategory("SMK SimFleet")]
    public class CheckSMKSimUserAction : FsmStateAction
    {
        public FsmEvent InvalidWindowsUserName;
        public FsmObject ErrorMessage;

        public override void OnEnter()
        {
            base.OnEnter();
            // The comparison ignores case through ToLower, so a name like "SmkSim" also matches.
            if (System.Environment.UserName.ToLower() == "smksim")
            {
                var popupdata = ScriptableObject.CreateInstance<PopUpData>();
                popupdata.title = "ERROR [8.25]";
                popupdata.message = "Texercise_aux_17_9";

                ErrorMessage.Value = popupdata;
                Fsm.Event(InvalidWindowsUserName);
            }

            // Finish runs on both paths; when the name does not match, no event is sent.
            Finish();
        }
    }

    [ActionCategory("SMK SimFleet")]
    public class SessionBatchAction : FsmStateAction
    {
        public override void OnEnter()
        {
            base.OnEnter();
            // Runs the batch process, then finishes without sending any event.
            ExecuteFinalBatchProcess.Run();
            Finish();
        }
    }
}
