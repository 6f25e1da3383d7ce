/*
 * Keeps a pool of dumper traffic vehicles for the mining scene. The constructor asks the traffic
 * factory for DumpersCount dumpers. Each creation callback deactivates the vehicle, parents it
 * under a "CargoDumpers" object, pools it and attaches a copy of AdditionalNPCPiece.
 * SpawnCargoDumper puts the first pooled dumper onto a lane. The dumper goes back to the pool when
 * it reaches a dead-end lane or through DisableDumper. The service passed in must be a
 * DeformableMeshesOperationsService whose cargo manager already exists.
 */
using System.Collections.Generic;
using UnityEngine;


namespace TellaDor.Services
{
    public class MiningCargoVehiclesManager
    {
        /// <summary>
        /// Pool size; readiness is reported when the pool first holds this many vehicles.
        /// </summary>
        private int DumpersCount = 3;

        private readonly ITrafficService _trafficService;
        private SMKTrafficSpawner _spawner;
        private IDeformableMeshesOperationsService _deformableMeshesOperationsService;
        private ISceneryCargoManager _sceneryCargoManager;
        private GameObject _cargoDumpers;
        private DeformableMeshesOperationsService _deformableMeshesOS;
        private List<TSTrafficAI> _vehiclePool;

        
        public MiningCargoVehiclesManager(ITrafficService trafficService, IDeformableMeshesOperationsService deformableMeshesOperationsService)
        {
            _vehiclePool = new List<TSTrafficAI>();
            _trafficService = trafficService;
            _spawner = _trafficService.TrafficSpawner;
            _deformableMeshesOperationsService = deformableMeshesOperationsService;
            _sceneryCargoManager = deformableMeshesOperationsService.GetCargoManager();
            _cargoDumpers = new GameObject("CargoDumpers");
            _deformableMeshesOS = (DeformableMeshesOperationsService)deformableMeshesOperationsService;
            for (int i = 0; i < DumpersCount; i++)
            {
                _trafficService.FactoryService.Create(VehicleFactory.TrafficVehicleInfo.Id.Dumper, OnDumperCreated); 
            }
            
        }

        ~MiningCargoVehiclesManager()
        {
            _vehiclePool.Clear();
            _vehiclePool = null;
            _cargoDumpers = null;
            _deformableMeshesOS = null;
        }

        private void OnDumperCreated(GameObject vehicle)
        {           
            vehicle.SetActive(false);
            vehicle.transform.parent = _cargoDumpers.transform;
            _vehiclePool.Add(vehicle.GetComponent<TSTrafficAI>());
            // Runs before the piece is attached, so for the last dumper the ready notice comes
            // before its piece is added.
            if (_vehiclePool.Count == DumpersCount)
            {
                _deformableMeshesOS.AllDumpersReady();
            }
            var piece = GameObject.Instantiate(_deformableMeshesOS.AdditionalNPCPiece);
            piece.transform.parent = vehicle.transform;
            
        }

        /// <summary>
        /// Takes the dumper at index 0 and subscribes to its dead-end event so it comes back to the
        /// pool on its own.
        /// </summary>
        public TSTrafficAI SpawnCargoDumper(int laneindex)
        {
            if (_vehiclePool != null && _vehiclePool.Count > 0)
            {
                TSTrafficAI newCargoDumper = _vehiclePool[0];
                _trafficService.SpawnTrafficEntity(newCargoDumper, laneindex);
                _vehiclePool.Remove(newCargoDumper);
                newCargoDumper.DeadEndLaneReached += CarAiOnDeadEndLaneReached;
                return newCargoDumper;
            }

            return null;
        }

        /// <summary>
        /// Returns a dumper to the pool: it clears full stop, releases its waypoint reservations,
        /// disables it and parks it at the spawner's unused position. It then unsubscribes so the
        /// next spawn subscribes once again.
        /// </summary>
        private void CarAiOnDeadEndLaneReached(object sender)
        {
            var carAi = (TSTrafficAI)sender;
            carAi.fullStop = false;
            carAi.NavigateToWaypoints.UnreserveAll(true, false);
            carAi.Enable(false);
            carAi.gameObject.transform.position = _spawner.unusedCarsPosition;
            _vehiclePool.Add(carAi);
            carAi.DeadEndLaneReached -= CarAiOnDeadEndLaneReached;
        }

        /// <summary>
        /// Same return path as the dead-end handler, with two more steps first. It makes the
        /// rigidbody non-kinematic without interpolation and removes the dumper's
        /// UnloadZoneContainer from cargo operations. sender must be a TSTrafficAI with a
        /// Rigidbody.
        /// </summary>
        public void DisableDumper( object sender)
        {
            var carAi = (TSTrafficAI)sender;
            var rb = carAi.GetComponent<Rigidbody>();
            rb.interpolation = RigidbodyInterpolation.None;
            rb.isKinematic = false;
            
            var cargoUnloadZone = carAi.GetComponentInChildren<UnloadZoneContainer>();
            _sceneryCargoManager.UnsubscribeToCargoOperations(cargoUnloadZone);
            
            carAi.fullStop = false;
            carAi.NavigateToWaypoints.UnreserveAll(true, false);
            carAi.Enable(false);
            carAi.gameObject.transform.position = _spawner.unusedCarsPosition;
            carAi.DeadEndLaneReached -= CarAiOnDeadEndLaneReached;
            _vehiclePool.Add(carAi);
        }
        
    }
}
