/*
 * On entry, turns the cameras on or off through the injected camera service according to
 * enableCamera. Its dependencies arrive through the Zenject Init method.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using TellaDor.Util;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("Camera")]
    [HutongGames.PlayMaker.Tooltip("Enable instanced cameras in scene")] // Here's how to add a tooltip to your action that you'll see in the PlayMaker editor.
    public class EnableCamerasAction : FsmStateAction
    {
        public FsmBool enableCamera;
        private IAWSCameraService awsCamera;
        private ISimulatorModes simulatorMode;


        [Inject]
        public void Init(IAWSCameraService pawsCamera, ISimulatorModes simulatorMode)
        {
            awsCamera = pawsCamera;
            this.simulatorMode = simulatorMode;
        }

        public override void OnEnter()
        {
            // Finish is reached only inside this branch, that is, only when the camera service was
            // injected.
            if(ObjectUtil.IsNotNull(awsCamera))
            {
                awsCamera.EnableCameras(enableCamera.Value);
                Finish();
            }            
        }
    }
}
