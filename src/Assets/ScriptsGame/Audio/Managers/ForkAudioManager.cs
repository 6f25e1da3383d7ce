/*
 * Plays a forklift movement sound chosen by the fork's current movement direction, starting it
 * when the fork begins moving and stopping it when motion ends. The fork component is fetched in
 * InitManager, so the main vehicle must already exist at that point.
 */
using System.Collections.Generic;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ForkAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService vehicleService;
        [Inject] private IContextService context;

        private IFork forklift;
        /// <summary>
        /// One event per fork movement; a Movement value not added in InitDictionary has no entry,
        /// and the indexer throws for it.
        /// </summary>
        private Dictionary<VehicleDynamics.Movement, AudioID> movementToAudio = new Dictionary<VehicleDynamics.Movement, AudioID>();
        private PlayingAudioId forkAudio;

        protected override void InitManager()
        {
            forklift = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IFork>();
            InitDictionary();
        }

        private void InitDictionary()
        {
            movementToAudio.Add(VehicleDynamics.Movement.DOWN, AudioConstants.Event.Fork_Movement_DOWN);
            movementToAudio.Add(VehicleDynamics.Movement.UP, AudioConstants.Event.Fork_Movement_UP);
            movementToAudio.Add(VehicleDynamics.Movement.L, AudioConstants.Event.Fork_Movement_L);
            movementToAudio.Add(VehicleDynamics.Movement.R, AudioConstants.Event.Fork_Movement_R);
            movementToAudio.Add(VehicleDynamics.Movement.PITCH_DOWN, AudioConstants.Event.Fork_Movement_Pitch_DOWN);
            movementToAudio.Add(VehicleDynamics.Movement.PITCH_UP, AudioConstants.Event.Fork_Movement_Pitch_UP);
        }

        protected override void UpdateManager()
        {
            if (forklift.IsMoving())
            {
                // The sound is picked only when no event is held, so a change of direction while
                // the fork is moving keeps the first sound until it stops.
                if (ObjectUtil.IsNull(forkAudio))
                    forkAudio = PlayEvent(movementToAudio[forklift.GetMovement()],
                        vehicleService.MainVehicle.Model3D);
            }
            else
            {
                StopEvent(ref forkAudio);
            }
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref forkAudio);
            movementToAudio.Clear();
            movementToAudio = null;
        }
    }
}
