/*
 * Manages a tipping container's cargo. Input buttons set it to 0, 25, 50, 75 or 100 percent of its
 * maximum. When tilted past a start angle, it unloads and forwards the amount to local unload
 * zones and, when inside one, to the remote unload zone. Start takes the maximum from a parent
 * VariableCargo's loaded mass minus unloaded mass, when one exists. Each frame, inputs are read
 * before tilt so a button preset applies before unloading.
 */
using Rewired;
using TellaDor.Services;
using UnityEngine;
using Zenject;
using VehiclePhysics.Utility;

public partial class VirtualCargoSender : MonoBehaviour
    {
        /// <summary>
        /// Each value is a Rewired action id checked with GetButtonDown.
        /// </summary>
        [ActionIdProperty(typeof(RewiredActions))] public int weight0 = 154;
        [ActionIdProperty(typeof(RewiredActions))] public int weight25 = 155;
        [ActionIdProperty(typeof(RewiredActions))] public int weight50 = 156;
        [ActionIdProperty(typeof(RewiredActions))] public int weight75 = 157;
        [ActionIdProperty(typeof(RewiredActions))] public int weight100 = 158;

        public float cargoMultiplier = 1f;
        public float degreesToBeginUnload = 45f;
        public float degreesToEndUnload = 80f;

        [SerializeField] private UnloadZoneChecker _checker;
        public VehicleCargoContainer container;
        private VariableCargo physicsCargo;

        private IInputService inputService;

        private int sign;
        private float inclination;
        private float inclinationNormalized;

        [Inject]
        private void Init(IInputService inputService)
        {
            this.inputService = inputService;
        }

        private void Start()
        {
            physicsCargo = GetComponentInParent<VariableCargo>();
            container.MaxCargo = physicsCargo == null ? container.MaxCargo : physicsCargo.loadedMass - physicsCargo.unloadedMass;
        }

        private void Update()
        {
            CheckInputs();
            CheckInclination();
        }

        private void CheckInclination()
        {
            // The amount is passed to AddCargo as a negative value. AddCargo's result is negated
            // before it goes to the zones, and the VariableCargo load is then synced to the new
            // ratio.
            float removedCargo = UnloadCargo();
            if (removedCargo > 0)
            {
                    float addedCargo = container.AddCargo(-removedCargo);
                    UpdateUnloadZone(-addedCargo);
                    if (physicsCargo != null)
                        physicsCargo.load = container.GetCargoRatio;
            }
        }

        private void CheckInputs()
        {
            // The checks run in order, so if several buttons go down in the same frame, the
            // highest percentage wins.
            if (inputService.GetButtonDown(weight0))
            {
                container.SetCargo(0);
            }

            if (inputService.GetButtonDown(weight25))
            {
                container.SetCargo(container.MaxCargo * 0.25f);
            }

            if (inputService.GetButtonDown(weight50))
            {
                container.SetCargo(container.MaxCargo * 0.50f);
            }

            if (inputService.GetButtonDown(weight75))
            {
                container.SetCargo(container.MaxCargo * 0.75f);
            }

            if (inputService.GetButtonDown(weight100))
            {
                container.SetCargo(container.MaxCargo * 1f);
            }
        }

        private float UnloadCargo()
        {
            float unloadAmount = 0f;
            // Inclination is the angle from upright, 0 to 180 degrees. Its sign flips with the
            // tilt direction, so tilting the other way gives a negative value that never unloads.
            sign = Vector3.Cross(angleSign, transform.up).x > 0 ? -1 : 1;
            inclination = sign * Vector3.Angle(Vector3.down, -transform.up);

            if (inclination >= degreesToBeginUnload)
            {
                // Example with begin 45 and end 80: an inclination of 62.5 gives 0.5. With a fill
                // ratio of 0.8 the unload is clamp(0.8 - 0.5, 0, 1) = 0.3 × cargoMultiplier, so
                // cargo falls toward a ratio of 1 - normalized.
                inclinationNormalized = (inclination - degreesToBeginUnload) / (degreesToEndUnload - degreesToBeginUnload);
                unloadAmount = cargoMultiplier * Mathf.Clamp(container.GetCargoRatio - (1 - inclinationNormalized), 0, 1);
            }

            return unloadAmount;
        }

        private void UpdateUnloadZone(float addedCargo)
        {
            // Every local zone container gets the amount as SAND. The remote zone gets it only
            // while _isInRemoteZone is set.
            if (ObjectUtil.IsNotNull(_checker._unloadZoneContainers))
            {
                foreach (var zoneContainer in _checker._unloadZoneContainers)
                {
                    zoneContainer.AddCargo(addedCargo, CargoType.SAND);
                }
            }

            if (_checker._isInRemoteZone && ObjectUtil.IsNotNull(_checker.remoteUnloadZone))
            {
                _checker.remoteUnloadZone.AddRemoteCargo(addedCargo, CargoType.SAND);
            }

        }

    }
