/*
 * Applies a growing braking force to a vehicle's rigidbody while a perception controller reports
 * an emergency area. Init stores the controller and vehicle and subscribes to OnEmergencyArea.
 * Each event resets the force ramp and sets the braking flag, and FixedUpdate pushes the force
 * every physics step while the flag is set. OnDisable clears the flag and OnDestroy removes the
 * subscription.
 */
using Perception;
using UnityEngine;

public class BrakingAreaForce : MonoBehaviour
{
    public float initForceFactor = 0.1f;
    public float maxForceFactor = 7.5f;
    public float timeIncrementFactor = 0.5f;

    float _currentForceFactor;
    bool _brakingForce;

    IVehiclePerceptionController _perceptionController;
    VehicleDynamics.IVehicle _vehicle;

    public void Init(IVehiclePerceptionController perceptionController, VehicleDynamics.IVehicle vehicle)
    {
        _perceptionController = perceptionController;
        _vehicle = vehicle;

        SubscribeToPerception();
    }

    void SubscribeToPerception()
    {
        if (ObjectUtil.IsNotNull(_perceptionController))
        {
            _perceptionController.OnEmergencyArea += OnEmergencyArea;
        }
    }

    void OnEmergencyArea(bool obj)
    {
        // Every event, whether it starts or stops braking, restarts the ramp at initForceFactor.
        _currentForceFactor = initForceFactor;
        _brakingForce = obj;
    }

    void UnsubscribeToPerception()
    {
        if (ObjectUtil.IsNotNull(_perceptionController))
        {
            _perceptionController.OnEmergencyArea -= OnEmergencyArea;
        }
    }

	void FixedUpdate ()
    {
        CalculateBrakingAreaForce();
	}

    void OnDisable()
    {
        _brakingForce = false;
    }

    void OnDestroy()
    {
        UnsubscribeToPerception();
    }

    void CalculateBrakingAreaForce()
    {
        if (!_brakingForce) return;

        float vehicleSpeedMetersPerSecond = _vehicle.VehicleRigidbody.SpeedInMeterPerSecond();
        float mass = _vehicle.VehicleRigidbody.Mass;

        float fraction = Mathf.Min(1f, timeIncrementFactor * Time.deltaTime);
        // Moves the factor a fixed fraction toward maxForceFactor each step: with
        // timeIncrementFactor 0.5 and deltaTime 0.02, the fraction is 0.01, so 0.1 becomes 0.99 *
        // 0.1 + 0.01 * 7.5 = 0.174.
        _currentForceFactor = (1f - fraction) * _currentForceFactor + fraction * maxForceFactor;
        // The force grows with the square of speed and with mass, so it is zero when the vehicle
        // is at rest.
        float force = _currentForceFactor * vehicleSpeedMetersPerSecond * vehicleSpeedMetersPerSecond * mass;
        // The push is along the vehicle's local axis: a positive speed pushes backward, and zero
        // or negative speed pushes forward.
        Vector3 direction = vehicleSpeedMetersPerSecond > 0 ? Vector3.back : Vector3.forward;
        _vehicle.VehicleRigidbody.AddRelativeForce(direction * force);
    }
}
