using System;
using UnityEngine;
using TellaDor.Services;
using VehicleDynamics;
using Zenject;

/// <summary>
/// The wipers of the trainee's vehicle, set by the wiper stalk (its slow, mid and fast positions are the input
/// actions WiperSlow, WiperMid and WiperFast): the status is the speed position held, 0 when none. The sweep starts
/// when the stalk leaves 0 (with the vehicle's animator, when it has one) and stops when it comes back.
/// </summary>
public class VehicleWiperManager : IVehicleWiperManager, ITickable
{
    [Inject] private IInputService inputService;
    [Inject] private IVehicleService vehicleService;

    private int status;

    public event Action<Animator> OnPlayWiper;

    public event Action OnStopWiper;

    public int GetWiperStatus()
    {
        return status;
    }

    public void Tick()
    {
        int position = inputService.GetButton(RewiredActions.Vehicle_WiperFast) ? 3
            : inputService.GetButton(RewiredActions.Vehicle_WiperMid) ? 2
            : inputService.GetButton(RewiredActions.Vehicle_WiperSlow) ? 1 : 0;
        if (position == status)
        {
            return;
        }

        bool wasSweeping = status > 0;
        status = position;
        if (!wasSweeping && OnPlayWiper != null)
        {
            OnPlayWiper(vehicleService.IsServiceReady ? vehicleService.MainVehicle.GetComponentInVehicle<Animator>() : null);
        }
        else if (status == 0 && OnStopWiper != null)
        {
            OnStopWiper();
        }
    }
}
