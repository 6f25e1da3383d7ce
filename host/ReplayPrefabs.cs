using System.Linq;
using TellaDor.Services.Telemetry;
using UnityEngine;
using VehicleFactory;
using Zenject;
using StandInEngine = UnityEngine.StandIn.Engine;

namespace Host
{
    /// <summary>
    /// What the boot scene holds for the telemetry and the replay, in its plainest working form: the telemetry installer
    /// with the prefabs of its simulator and instructor services, under the driving camera pivot of each vehicle
    /// its moving head (the pivot's first child), which the camera hangs from and the replay records, and on the
    /// physics of each vehicle its on-screen telemetry (the legacy overlay that TelemetryGUIController cycles).
    /// </summary>
    public static class ReplayPrefabs
    {
        public static void Build(GameObject installers, SceneContext context, VehiclePiecesCollection vehicles)
        {
            var telemetryInstaller = installers.AddComponent<TelemetryInstaller>();
            telemetryInstaller.telemetryService = Resources.CreatePrefab("TelemetryService");
            telemetryInstaller.telemetryService.AddComponent<TelemetryService>();
            telemetryInstaller.piTelemetryService = Resources.CreatePrefab("PITelemetryService");
            telemetryInstaller.piTelemetryService.AddComponent<PITelemetryService>();
            context.Installers.Add(telemetryInstaller);

            var building = StandInEngine.BuildingAsset;
            StandInEngine.BuildingAsset = true;
            try
            {
                foreach (var motorVehicle in vehicles.MotorVehicles)
                {
                    var pivot = motorVehicle.cameraPivotPrefab.prefab;
                    if (pivot != null && pivot.transform.childCount == 0)
                    {
                        new GameObject(pivot.name + "Head").transform.SetParent(pivot.transform, false);
                    }
                }

                foreach (var vehicle in vehicles.MotorVehicles.Cast<VehiclePieceCollection>().Concat(vehicles.Trailers))
                {
                    var physics = vehicle.physicsPrefab == null || vehicle.physicsPrefab.prefab == null ? null : vehicle.physicsPrefab.prefab.GetComponentInChildren<VehiclePhysics.VehicleBase>(true);
                    if (physics != null && physics.GetComponent<VehicleDynamics.ExtendedTelemetryGUI>() == null)
                    {
                        physics.gameObject.AddComponent<VehicleDynamics.ExtendedTelemetryGUI>();
                    }
                }
            }
            finally
            {
                StandInEngine.BuildingAsset = building;
            }
        }
    }
}
