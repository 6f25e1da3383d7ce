/*
 * Simulates a vehicle fuel tank that the component model drives once per fixed step. Each step
 * reads the engine's fuel rate and converts it to litres with the fuel's density. It drains the
 * tank and cuts the engine's fuel when the tank is empty. It also derives per-distance consumption
 * and CO2 figures from vehicle speed, keeps running means of them, and accumulates totals. Init
 * must run before the first OnFixedUpdate, because the reserve detector is created there.
 * InjectDependencies supplies the engine and rigidbody that every step reads. A filtered edge
 * detector watches the reserve level and raises OnReserve when it is entered.
 */
using System;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics {
    public class GenericFuelTank : BaseVehicleComponent, IFuelTank {
        [SerializeField] private Fuel _fuel;

        [Header("Input")] [SerializeField] private float _capacity;
        [SerializeField] private float _quantity;
        [SerializeField] private float _fineRate;
        [SerializeField] private float _reserveRate;
        [Tooltip("Min speed to calculate fuel consumption values")]
        [SerializeField] private float _minSpeed;

        private float _range;
        
        /// <summary>
        /// Created in Init and polled at the end of each OnFixedUpdate. It is released again in
        /// OnDestroy.
        /// </summary>
        private FilteredSignalEdge _onReserveDetector;

        private float _speed;

        [SerializeField] private readonly TinyMean _meanFuelRate = new TinyMean();
        private readonly TinyMean _meanConsumption = new TinyMean();
        public event Action OnReserve;

        [Header("Outputs")] 
        [SerializeField]private float _fillRate = 1f;
        [SerializeField] public float FuelRate { get; private set; }
        public bool SufficientSpeed { get; private set; }
        public bool SufficientMeanSpeed { get; private set; }

        [SerializeField] public float Consumption { get; private set; }
        /// <summary>
        /// Consumption is in litres per 100 km, so this is 100 divided by it. For example, 8
        /// L/100km gives 12.5 km/L. A zero Consumption gives infinity.
        /// </summary>
        public float ConsumptionInKmPerLiter => 1f / Consumption * 100f;
        public float ConsumptionInLitersPerHour { get; private set; }
        public float MeanConsumptionInKmPerLiter => 1f / MeanConsumption * 100f;
        public float MeanConsumption => _meanConsumption.Mean;

        public float DeltaConsumption { get; private set; }
        public float AccumulatedConsumption { get; private set; }

        [SerializeField] public float EmissionsCo2 { get; private set; }
        public float AccumulateEmissionsCo2InKg { get; private set; }
        public float EmissionsInGramsPerKm { get; private set; }
        private readonly TinyMean _meanEmissionsCo2InGramsPerKm = new TinyMean();

        private readonly TinyMean _meanSpeed = new TinyMean();
        public float MeanEmissionsInGramsPerKm => _meanEmissionsCo2InGramsPerKm.Mean;

        private IEngine _engine;
        private IVehicleRigidbody _vehicleRigidbody;
        private IIgnitionController _ignition;

        public float Capacity => _capacity;
        public float Quantity => _quantity;
        public float FillRate => _fillRate;
        public float Range => _range;


        public override void Init() {
            // The detector samples IsReserve on each Update call. Its OnHigh event is routed to
            // FireOnReserve.
            _onReserveDetector = new FilteredSignalEdge(IsReserve, 0.1f, 0.1f);
            _onReserveDetector.OnHigh += FireOnReserve;
        }

        public override void InjectDependencies(IContainer container) {
            _engine = container.GetVehicleComponent<IEngine>();
            _vehicleRigidbody = container.GetVehicleComponent<IVehicleRigidbody>();
            _ignition = container.GetVehicleComponent<IIgnitionController>();
        }

        /// <summary>
        /// The order matters. Emissions and quantity use the DeltaConsumption set by
        /// CalculateFuelRate. The fuel cut reads the FillRate just updated. The means need the
        /// _speed and Consumption from CalculateMeasuresRelatedToSpeed. Range needs the updated
        /// mean consumption.
        /// </summary>
        public override void OnFixedUpdate()
        {
            CalculateFuelRate();
            CalculateEmissions();
            CalculateQuantity();
            SetFuelFlowToVehicle();
            CalculateMeasuresRelatedToSpeed();
            CalculateMeans();
            CalculateMeasuresRelatedToMeanSpeed();
            CalculateAccumulates();
            _onReserveDetector.Update();
        }
        
        [SerializeField]
        private float GetFuelRateFromVehicle() {
            return _engine.GetEngineFuelRate();
        }

        private void SetFuelFlowToVehicle() {
            // At or below 1% fill, the engine gets a fuel ratio of 0; otherwise it gets full flow.
            // No value in between is ever sent.
            float fuelRatioValue = FillRate <= 0.01f ? 0 : 1;
            _engine.SetFuelRatio(fuelRatioValue);
        }

        private float GetVehicleSpeed() {
            return _vehicleRigidbody.SpeedInMeterPerSecond();
        }

        private float GetMinSpeed() {
            return _minSpeed;
        }

        private bool IsVehicleOn() {
            return _engine.IsWorking();
        }

        private void CalculateFuelRate() {
            FuelRate = GetFuelRateFromVehicle();
            // Negative engine readings are clamped to zero, so the tank never refills from
            // consumption.
            FuelRate = Mathf.Max(0, FuelRate);
            // FuelRate is treated as grams per second. Multiplying by the frame time gives the
            // grams used this step, which are converted to litres by density.
            DeltaConsumption = BaseFuelTank.ConvertGramsToLiters(FuelRate * Time.deltaTime, _fuel.Density);
            ConsumptionInLitersPerHour = BaseFuelTank.ConvertGramsPerSecondsToLitersPerHour(FuelRate, _fuel.Density);
        }

        private void CalculateEmissions() {
            // Emissions for this step come from the litres just burned times the fuel's Co2
            // factor, scaled by 1000. CalculateAccumulates divides by 1000 again for the kilogram
            // total.
            EmissionsCo2 = DeltaConsumption * _fuel.Co2 * 1000;
        }

        private void CalculateQuantity() {
            // SetQuantity clamps the result, so the tank stops at 0 instead of going negative.
            SetQuantity(_quantity - DeltaConsumption);
        }

        private void CalculateMeasuresRelatedToSpeed() {
            _speed = GetVehicleSpeed();
            _speed = Mathf.Abs(_speed);
            SufficientSpeed = _speed >= _minSpeed && _speed > 0f;
            // Converts metres per second to km/h.
            var kms2m = _speed * 3.6f;
            if (SufficientSpeed) {
                // Litres per hour divided by km/h, times 100, gives litres per 100 km. For
                // example, 6 L/h at 20 m/s (72 km/h) gives about 8.33. Below the minimum speed,
                // Consumption and EmissionsInGramsPerKm keep their last values.
                Consumption = ConsumptionInLitersPerHour / kms2m * 100;
                EmissionsInGramsPerKm = Consumption * _fuel.Co2 * 10;
            }
        }

        private void CalculateMeans() {
            // Means are only sampled while the engine is working, so idle-off periods do not pull
            // them toward zero.
            if (!IsVehicleOn())
                return;
            _meanSpeed.Add(_speed);
            _meanFuelRate.Add(FuelRate);
            // Per-distance figures join the means only at sufficient speed. This keeps near-zero
            // speeds from feeding huge litres-per-100-km values into them.
            if (SufficientSpeed) {
                _meanConsumption.Add(Consumption);
                _meanEmissionsCo2InGramsPerKm.Add(EmissionsInGramsPerKm);
            }
        }


        private void CalculateMeasuresRelatedToMeanSpeed() {
            SufficientMeanSpeed = _meanSpeed.Mean > _minSpeed;
            // Range in km is litres left divided by mean litres per 100 km, times 100. For
            // example, 40 L at a mean of 8 gives 500 km. Before any consumption sample, the mean
            // may be zero, giving a non-finite range.
            _range = _quantity / MeanConsumption * 100;
        }

        private void CalculateAccumulates() {
            AccumulateEmissionsCo2InKg += EmissionsCo2 / 1000;
            AccumulatedConsumption += DeltaConsumption;
        }

        public void SetFull() {
            SetFillRate(1);
        }

        public void SetEmpty() {
            SetFillRate(0);
        }

        public void SetFillRate(float rate) {
            SetQuantity(_capacity * rate);
        }

        private void SetQuantity(float newQuantity) {
            // Quantity is always kept within 0 and _capacity. _fillRate is its fraction of
            // capacity, so a zero capacity yields a non-finite rate.
            _quantity = Mathf.Clamp(newQuantity, 0, _capacity);
            _fillRate = _quantity / _capacity;
        }

        public bool IsFull() {
            return Mathf.Approximately(_fillRate, 1);
        }

        public bool IsEmpty() {
            return Mathf.Approximately(_fillRate, 0);
        }

        /// <summary>
        /// Fine, medium and reserve split the fill fraction into three bands. The band is fine
        /// above _fineRate and reserve below _reserveRate. Medium covers both boundaries and
        /// everything between.
        /// </summary>
        public bool IsFine() {
            return _fillRate > _fineRate;
        }

        public bool IsReserve() {
            return _fillRate < _reserveRate;
        }

        public bool IsMedium() {
            return !IsFine() && !IsReserve();
        }

        private void FireOnReserve() {
            // OnHigh is only forwarded when the detector reports a high pulse, so OnReserve fires
            // on entering reserve rather than on every step spent there.
            if (_onReserveDetector.HighPulse)
                OnReserve?.Invoke();
        }

        /// <summary>
        /// Unsubscribes from the detector. The null check covers a component destroyed before Init
        /// ran.
        /// </summary>
        private void OnDestroy() {
            if (_onReserveDetector != null)
                _onReserveDetector.OnHigh -= FireOnReserve;
        }
    }
}
