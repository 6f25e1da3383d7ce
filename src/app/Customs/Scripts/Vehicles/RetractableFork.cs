/*
 * A Fork that drives its rigidbody from accumulated lift, slide, forward shift and tilt, and skips
 * physics moves while the vehicle service reports a spawn in progress. Inputs become per-frame
 * steps; a step that would leave its range is dropped. Tilt is applied to the transform inside the
 * limit check.
 */
using UnityEngine;
using Zenject;

namespace VehicleDynamics
{
    public class RetractableFork : Fork
    {
        [Inject]
        private void ResolveInject(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
            // These subscriptions keep _spawning in step with the service's spawn start and
            // completion.
            _vehicleService.OnStartSpawn += HandleOnStartSpawn;
            _vehicleService.OnCompletedSpawn += HandleOnCompletedSpawn;
        }

        private bool _spawning;
        
        private void HandleOnStartSpawn()
        {
            _spawning = true;
        }

        protected override void HandleOnCompletedSpawn()
        {
            // The base handling runs before the flag clears, so no move happens until it has
            // finished.
            base.HandleOnCompletedSpawn();
            _spawning = false;
        }

        protected override void MovePhysicFork()
        {
            if(_spawning)
                return;
            
            // Lift is stretched along the tilted mast. Example: y 1 with _acumTilt 30 gives 1 /
            // cos(-30°) ≈ 1.155, and a z offset of sin(-30°) × 1.155 ≈ -0.577.
            var y = _acumTranslation.y / Mathf.Cos(-_acumTilt * Mathf.Deg2Rad);
            
            deltaYZ = new Vector3(
                _acumTranslation.x, y,
                Mathf.Sin(-_acumTilt * Mathf.Deg2Rad) * y + _acumTranslation.z
                );
            
            // The offset is built in model space, so TransformPoint converts it to a world
            // position for MovePosition.
            _forkRigidbody.MovePosition(_forkLiftModelTransform.TransformPoint(deltaYZ + _forkOffset));

            // The tilt about X is applied on top of the model's rotation, matching the transform
            // rotation set in CheckLimits.
            _forkRigidbody.MoveRotation(_forkLiftModelTransform.rotation *
                             Quaternion.Euler(-_acumTilt, 0, 0) );
        }

        protected override void GatherInput(
            out float factorY,
            out float factorX,
            out float factorZ,
            out float factorTilt)
        {
	        // Each step is speed × input × frame time. Example: liftSpeed 0.5, input 1 and 0.02 s
	        // give 0.01.
	        factorY    = liftSpeed          * _forkLiftInput        * Time.deltaTime;
	        factorX    = slideShiftSpeed    * _forkSlideShiftInput  * Time.deltaTime;
	        factorZ    = forwardShiftSpeed  * _forkForwardShiftInput * Time.deltaTime;
	        factorTilt = tiltSpeed         * _forkTiltInput       * Time.deltaTime;
        }

        protected override void CheckLimits(
            ref float factorY,
            ref float factorX,
            ref float factorZ,
            ref float factorTilt)
        {
            // The slide direction is inverted before its limit is checked.
            factorX = -factorX;
            
	        // The whole step is dropped rather than clamped, so an axis can stop short of a limit
	        // by up to one step, and reaching a minimum exactly is refused.
	        if (_acumTranslation.y + factorY > maxLiftLimit || _acumTranslation.y + factorY <= minLiftLimit)
	            factorY = 0f;

	        if (_acumTranslation.x + factorX > maxSlideShiftLimit || _acumTranslation.x + factorX <= minSlideShiftLimit)
	            factorX = 0f;

	        if (_acumTranslation.z + factorZ > maxForwardShiftLimit || _acumTranslation.z + factorZ <= minForwardShiftLimit)
	            factorZ = 0f;

	        // Tilt is accumulated and applied here. A step outside the limits leaves _acumTilt
	        // unchanged, but factorTilt is passed back as it was.
	        if (_acumTilt + factorTilt < maxTiltLimit &&
	            _acumTilt + factorTilt >= minTiltLimit &&
	            factorTilt != 0)
	        {
	            _acumTilt += factorTilt;
	            transform.localRotation = Quaternion.Euler(_acumTilt, 0f, 0f);
	        }
        }
    }
}
