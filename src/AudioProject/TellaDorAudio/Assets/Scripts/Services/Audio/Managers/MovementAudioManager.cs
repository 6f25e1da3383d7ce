/*
 * Starts a movement loop at initialisation, with isBus choosing the bus or general variant. Each
 * update sets a global pitch parameter from the tilt of the vehicle body. The roll and pitch
 * angles are folded into −180..180 and made absolute, and the larger one is scaled over 0–45
 * degrees. Below 10 km/h the parameter is held at 0. At finalisation the loop is stopped and its
 * handle dropped.
 */
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class MovementAudioManager : BaseAudioManager
    {
        [Inject]
        private IVehicleService vehicleService;
        
        private PlayingAudioId movementAudio;
        
        private IVehicle vehicle;
        private VehicleBase v;
        private float maxR;
        public bool isBus;
        
        protected override void InitManager()
        {
            // The cast to Vehicle exposes VehicleBase, whose transform supplies the tilt; it
            // throws if the dynamics object is another type.
            v = ((Vehicle)vehicleService.MainVehicle.Dynamics).VehicleBase;
            vehicle = vehicleService.MainVehicle.Dynamics;

            if (isBus)
            {
                movementAudio = PlayEvent(AudioConstants.Event.Movement_Bus, vehicleService.MainVehicle.Model3D);
            }
            else
            {
                movementAudio = PlayEvent(AudioConstants.Event.Movement, vehicleService.MainVehicle.Model3D);
            }
        }

        protected override void UpdateManager()
        {
            if (v.IsNull())
            {
                return;
            }
            
            // Euler angles come back in 0–360, so 350 becomes −10 and then 10.
            float newValueZ = v.transform.rotation.eulerAngles.z;
            if (newValueZ > 180) newValueZ -= 360;
            float z = newValueZ;
            if (z < 0) z *= -1;

            float newValueX = v.transform.rotation.eulerAngles.x;
            if (newValueX > 180) newValueX -= 360;
            float x = newValueX;
            if (x < 0) x *= -1;
            
            // Example: x of 12° and z of 5° keeps 12, which scales to about 0.27.
            if (x > z) z = x;
            
            if (vehicle.VehicleRigidbody.SpeedInKilometersPerHour() > 10)
            {
                globalAudioService.SetValue(AudioConstants.Parameters.Pitch, MathUtils.Scale(z, 0, 45, 0, 1));
            }
            else
            {
                // At low speed the tilt is ignored and the parameter is reset to 0.
                globalAudioService.SetValue(AudioConstants.Parameters.Pitch, 0);
            }
        }

        protected override void FinalizeManager()
        {
            if (movementAudio.IsNotNull())
            {
                StopEvent(movementAudio, true);
                movementAudio = null;
            }
            
            base.FinalizeManager();
        }
    }
}
