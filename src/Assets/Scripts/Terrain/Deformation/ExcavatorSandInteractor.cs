/*
 * Slows the excavator's boom, bucket and stick while the bucket is digging into sand. When the
 * vehicle is ready, it reads the excavator control's current rates as the baseline and turns
 * itself on. Each frame it puts the baseline back first. Then, only while the sand manipulator is
 * in sand and has pushed meshes, it swaps in this component's own rate for each joint whose input
 * is negative.
 */
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics.Specialized;
using Zenject;

public class ExcavatorSandInteractor : MonoBehaviour
{
    public float swingRate = 0.01f;
    public float boomRate = 0.01f;
    public float stickRate = 0.01f;
    public float bucketRate = 0.01f;

    private IVehicleService _vehicleService;
    public  SandManipulator _sandManipulator;

    private float _oldSwingRate;
    private float _oldBoomRate;
    private float _oldStickRate;
    private float _oldBucketRate;
    private ExcavatorControl _control;

    [Inject]
    private void Init(IVehicleService vehicleService)
    {
        // Update stays off until OnVehicleReady has found _control, so Update never reads a null
        // control.
        enabled = false;
        _vehicleService = vehicleService;
        _vehicleService.SubscribeVehicleReady(OnVehicleReady);
    }

    private void OnVehicleReady()
    {
        _control = _vehicleService.MainVehicle.GetComponentInVehicle<ExcavatorControl>();
        _oldBoomRate = _control.boomRate;
        _oldBucketRate = _control.bucketRate;
        _oldStickRate = _control.stickRate;
        _oldSwingRate = _control.swingRate;
        enabled = true;
    }

    void Update()
    {
        // The baseline is written back every frame, so an override lasts only as long as its joint
        // input and the sand conditions hold.
        _control.boomRate = _oldBoomRate;
        _control.bucketRate = _oldBucketRate;
        _control.stickRate = _oldStickRate;

        if (_sandManipulator.IsInSand && _sandManipulator.hasPushedMeshes)
        {
            if (_control.boomInput < 0)
            {
                _control.boomRate = boomRate;
            }

            if (_control.bucketInput<0)
            {
                _control.bucketRate = bucketRate;
            }

            if (_control.stickInput<0)
            {
                _control.stickRate = stickRate;
            }
        }
    }
}
