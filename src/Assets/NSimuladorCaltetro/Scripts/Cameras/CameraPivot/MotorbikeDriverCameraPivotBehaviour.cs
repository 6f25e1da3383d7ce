/*
 * Rolls the driver camera pivot around its local Z axis to follow the motorcycle's lean input. The
 * component stays disabled until the vehicle service reports the vehicle ready, which is also when
 * the lean controller is fetched, so Update never runs before it exists.
 */
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using Zenject;

public class MotorbikeDriverCameraPivotBehaviour : MonoBehaviour
{
    public float bodyMaxLean = 17;

    private IMotorcycleLean leanController;
    private IVehicleService vehicleService;

    void Awake()
    {
        enabled = false;
    }

    [Inject]
    private void Resolve(IVehicleService vehicleService)
    {
        this.vehicleService = vehicleService;
        vehicleService.SubscribeVehicleReady(OnVehicleReady);
    }

    private void OnVehicleReady()
    {
        enabled = true;
        leanController = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IMotorcycleLean>();
    }


    // Update is called once per frame
    void Update()
    {
        Vector3 euler = transform.localRotation.eulerAngles;

        float currentLean = leanController.LeanInput;

        euler.z = -currentLean * bodyMaxLean;

        transform.localRotation = Quaternion.Euler(euler);
    }
}
