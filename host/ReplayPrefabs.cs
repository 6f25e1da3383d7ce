using TellaDor.Services.Telemetry;
using UnityEngine;
using VehicleFactory;
using Zenject;
using StandInEngine = UnityEngine.StandIn.Engine;

namespace Host
{
    /// <summary>
    /// What the boot scene holds for the telemetry and the replay, in its plainest working form: the telemetry installer
    /// with the prefabs of its simulator and instructor services, and under the driving camera pivot of each vehicle
    /// its moving head (the pivot's first child), which the camera hangs from and the replay records.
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
            }
            finally
            {
                StandInEngine.BuildingAsset = building;
            }
        }
    }
}
