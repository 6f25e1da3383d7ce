/*
 * On entry (triggered through the base class's OnEnter), writes true or false to EnableHT
 * depending on whether the head-tracking service is ready. It does not call Finish.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.Log;
using TellaDor.Services;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK HeadTracking")]
    public class HeadTrackingAction : HeadTrackingFsmStateAction
    {        
        public FsmBool EnableHT;
        public override void ExecuteHeadTrackingOperation()
        {
            if(HeadTrackingService.IsServiceReady)
            {
                EnableHT.Value = true;
            }else
            {
                EnableHT.Value = false;
            }
            

        }                      
    }
}
