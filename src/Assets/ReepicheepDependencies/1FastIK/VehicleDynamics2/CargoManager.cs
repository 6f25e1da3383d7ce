using System;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics.Cargo;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// The load a vehicle carries in its cargo space: how much (0..1 of the maximum load), where it sits along
    /// each axis and how viscous it is. The load adds its weight to the vehicle's rigidbody and moves the centre
    /// of mass towards where it sits. Loose cargo bodies under it follow the vehicle when it is repositioned. The load
    /// is in place (OnLoadChanged) once the vehicle's physics runs with it.
    /// </summary>
    public class CargoManager : MonoBehaviour, ICargo, IVehiclePhysicsReliant
    {
        [SerializeField] private float maxLoadInKg = 1000f;

        [Tooltip("Centre of the cargo space, in vehicle space.")]
        [SerializeField] private Vector3 cargoSpaceCenter = Vector3.zero;

        [Tooltip("Half the size of the cargo space: how far the load moves from the centre to an Inferior/Superior position.")]
        [SerializeField] private Vector3 cargoSpaceHalfSize = new Vector3(0.5f, 0.5f, 1f);

        [Tooltip("Cargo rigidbodies (pallets, boxes...) that ride on the vehicle.")]
        [SerializeField] private Rigidbody[] looseCargo = new Rigidbody[0];

        private float loadRatio;
        private LoadPosition lateralPosition = LoadPosition.Middle;
        private LoadPosition verticalPosition = LoadPosition.Middle;
        private LoadPosition longitudinalPosition = LoadPosition.Middle;
        private ViscosityLevel viscosity = ViscosityLevel.Mid;

        private VehicleBase vehicle;
        private Rigidbody vehicleBody;
        private float emptyMass;
        private Vector3 emptyCenterOfMass;
        private readonly List<Vector3> looseCargoLocalPositions = new List<Vector3>();
        private readonly List<Quaternion> looseCargoLocalRotations = new List<Quaternion>();
        private bool settling;

        public event Action OnLoadChanged;

        public float LoadWeight => loadRatio * maxLoadInKg;

        public LoadPosition LateralPosition => lateralPosition;

        public LoadPosition VerticalPosition => verticalPosition;

        public LoadPosition LongitudinalPosition => longitudinalPosition;

        public ViscosityLevel Viscosity => viscosity;

        public void SetVehiclePhysics(VehicleBase vehicleBase)
        {
            vehicle = vehicleBase;
            vehicleBody = vehicle.GetComponent<Rigidbody>();
            if (vehicleBody != null)
            {
                emptyMass = vehicleBody.mass;
                emptyCenterOfMass = vehicleBody.centerOfMass;
            }

            looseCargoLocalPositions.Clear();
            looseCargoLocalRotations.Clear();
            foreach (var body in looseCargo)
            {
                looseCargoLocalPositions.Add(body == null ? Vector3.zero : vehicle.transform.InverseTransformPoint(body.position));
                looseCargoLocalRotations.Add(body == null
                    ? Quaternion.identity
                    : Quaternion.Inverse(vehicle.transform.rotation) * body.rotation);
            }

            ApplyToPhysics();
            settling = true;
        }

        private void FixedUpdate()
        {
            if (settling && vehicleBody != null && !vehicleBody.isKinematic)
            {
                settling = false;
                OnLoadChanged?.Invoke();
            }
        }

        public float FillLevel()
        {
            return loadRatio;
        }

        public float AverageLoadPercent()
        {
            return loadRatio * 100f;
        }

        public void SetLoad(float loadPercentage, LoadPosition lateral, LoadPosition vertical, LoadPosition longitudinal)
        {
            loadRatio = Mathf.Clamp01(loadPercentage);
            lateralPosition = lateral;
            verticalPosition = vertical;
            longitudinalPosition = longitudinal;
            Changed();
        }

        public void SetLoadPercentage(float ratio)
        {
            loadRatio = Mathf.Clamp01(ratio);
            Changed();
        }

        public void IncreaseLoadPercentage(float delta)
        {
            SetLoadPercentage(loadRatio + delta);
        }

        public void SetLateralPosition(LoadPosition position)
        {
            lateralPosition = position;
            Changed();
        }

        public void SetVerticalPosition(LoadPosition position)
        {
            verticalPosition = position;
            Changed();
        }

        public void SetLongitudinalPosition(LoadPosition position)
        {
            longitudinalPosition = position;
            Changed();
        }

        public void SetViscosity(ViscosityLevel level)
        {
            viscosity = level;
            Changed();
        }

        /// <summary>Puts the loose cargo back where it rides on the vehicle, at the vehicle's new pose, and stops it.</summary>
        public void Reposition(Vector3 position, Quaternion rotation)
        {
            for (int i = 0; i < looseCargo.Length && i < looseCargoLocalPositions.Count; i++)
            {
                var body = looseCargo[i];
                if (body == null) continue;
                body.position = position + rotation * looseCargoLocalPositions[i];
                body.rotation = rotation * looseCargoLocalRotations[i];
                body.velocity = Vector3.zero;
                body.angularVelocity = Vector3.zero;
            }
        }

        /// <summary>Where the load's centre sits in vehicle space.</summary>
        private Vector3 LoadLocalPosition()
        {
            return cargoSpaceCenter + new Vector3(
                Offset(lateralPosition) * cargoSpaceHalfSize.x,
                Offset(verticalPosition) * cargoSpaceHalfSize.y,
                Offset(longitudinalPosition) * cargoSpaceHalfSize.z);
        }

        private static float Offset(LoadPosition position)
        {
            switch (position)
            {
                case LoadPosition.Inferior: return -1f;
                case LoadPosition.Superior: return 1f;
                default: return 0f;
            }
        }

        private void Changed()
        {
            ApplyToPhysics();
            OnLoadChanged?.Invoke();
        }

        private void ApplyToPhysics()
        {
            if (vehicleBody == null) return;

            float load = LoadWeight;
            float total = emptyMass + load;
            vehicleBody.mass = total;
            vehicleBody.centerOfMass = total > 0f
                ? (emptyCenterOfMass * emptyMass + LoadLocalPosition() * load) / total
                : emptyCenterOfMass;
        }
    }
}
