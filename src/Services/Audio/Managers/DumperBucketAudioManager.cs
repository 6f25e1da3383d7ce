/*
 * Plays the dumper bucket sounds. OnVehicleReady caches the dumper control and the engine, and
 * UpdateManager depends on them. While the engine runs, a bucket counts as moving when its input
 * is non-zero and its position is strictly between 0 and 1. Movement starts Arm_Pull_On for
 * positive input or Arm_Push_On otherwise, once per movement, and the event is stopped when
 * movement ends. If the engine stops during movement, SholveArm_Stop is posted.
 */
using VehicleDynamics;
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
	internal class DumperBucketAudioManager : BaseAudioManager
	{
		[Inject] IVehicleService _vehicleService = null;
		private DumperControl _controller;
		private float _inactivityOffset = 0.1f;
		private IEngine _engine;
        private SandContainer _sandContainer;
        private float _lastVariationTime;

        private PlayingAudioId _currentBucketEvent;
		/// <summary>
		/// True from the frame a movement sound starts until movement or the engine stops; prevents
		/// re-posting every frame.
		/// </summary>
		private bool _bucketIsPlaying;

		protected override void InitManager()
		{
			_vehicleService.SubscribeVehicleReady(OnVehicleReady);
		}

		private void OnVehicleReady()
		{
			_controller = _vehicleService.MainVehicle.GetComponentInVehicle<DumperControl>();
			_engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
        }

        protected override void FinalizeManager()
        {
        }

		protected override void UpdateManager()
		{
			var vObject = _vehicleService.MainVehicle.Model3D;
			// ARM
			if (_engine.IsWorking())
			{
				if (IsBucketMoving())
				{
					if (!_bucketIsPlaying)
					{
						if (ObjectUtil.IsNotNull(_currentBucketEvent))
						{
							StopEvent(_currentBucketEvent, true);
						}
						// The direction is chosen only when the sound starts and is not re-checked
						// while _bucketIsPlaying stays true.
						_currentBucketEvent = PlayEvent(_controller.input > 0
							? AudioConstants.Event.Arm_Pull_On
							: AudioConstants.Event.Arm_Push_On, vObject);
						_bucketIsPlaying = true;
					}
				}
				else
				{
					if (ObjectUtil.IsNotNull(_currentBucketEvent))
					{
						StopEvent(_currentBucketEvent, true);
					}
					_bucketIsPlaying = false;
				}
			}
			else if (_bucketIsPlaying)
			{
				// A one-off stop sound, since the running event is not stopped on this path.
				PlayEvent(AudioConstants.Event.SholveArm_Stop, vObject);
				_bucketIsPlaying = false;
			}
		}

		private bool IsBucketMoving()
		{
			// Example: input 1 at position 1 counts as not moving, so the sound stops at either
			// end of travel even while input is held.
			return _controller.input != 0 && _controller.position > 0 && _controller.position < 1;
		}
    }
}
