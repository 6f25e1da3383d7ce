/*
 * Declares the tank and vehicle-binding interfaces and an abstract tank that, on each physics
 * step, turns a subclass-supplied fuel rate into litres used, CO2, tank level and speed-based
 * consumption. FixedUpdate runs the calculations in a fixed order, so each one can use values the
 * earlier ones produced that step. Running means are fed only while the subclass reports the
 * vehicle as on, whereas totals accumulate every step. Subclasses provide the fuel rate, speed,
 * minimum speed, on state and the fuel-flow output. OnReserve is raised through a
 * FilteredSignalEdge watching IsReserve.
 */
using UnityEngine;
using VehicleDynamics;
using VPETHelp;
using VPSimulator;
using VPSimulator.Vehicle;

public interface IVehicleReliant
{
    void SetVehicle(Vehicle v);
}

public interface IFuelTank
{
    float FuelRate { get; }
    float Consumption { get; }
    float ConsumptionInKmPerLiter { get; }
    float ConsumptionInLitersPerHour { get; }
    float MeanConsumption { get; }
    float MeanConsumptionInKmPerLiter { get; }
    float DeltaConsumption { get; }
    float AccumulatedConsumption { get; }
    float EmissionsCo2 { get; }
    float AccumulateEmissionsCo2InKg { get; }
    float EmissionsInGramsPerKm { get; }
    float MeanEmissionsInGramsPerKm { get; }
    float Capacity { get; }
    float Quantity { get; }
    float FillRate { get; }
    float Range { get; }
    bool SufficientSpeed { get; }
    bool SufficientMeanSpeed { get; }
    void SetFull();
    void SetEmpty();
    void SetFillRate(float rate);
    bool IsFull();
    bool IsEmpty();
    bool IsFine();
    bool IsMedium();
    bool IsReserve();
    event System.Action OnReserve;
}

namespace VehicleDynamics
{
    public abstract class BaseFuelTank : MonoBehaviour, IFuelTank
    {
        [SerializeField]
        private Fuel fuel;

        /// <summary>
        /// The vehicle's raw rate is divided by this times the air-fuel ratio. For example, a raw
        /// 36 with 3.6 and a ratio of 14.7 gives 36 / 52.92 ≈ 0.68, which the converters then treat
        /// as grams per second.
        /// </summary>
        [SerializeField]
        private float consumptionCorrectionFactor = 3.6f;

        private float fuelRate;
        private float consumptionInLitersPerHour;
        private float deltaConsumptionInLiters;
        private float accumulatedConsumptionInLiters;
        private float consumption;
        private float consumptionInKmPerLiter;
        private TinyMean meanFuelRate = new TinyMean();

        private TinyMean meanConsumption = new TinyMean();
        private TinyMean meanConsumptionInKmPerLiter = new TinyMean();

        [SerializeField]
        private float capacity;

        [SerializeField]
        private float quantity;

        [SerializeField]
        private float fillRate = 1f;

        private float range;

        /// <summary>
        /// Both fineRate and reserveRate are compared with fillRate, which lies in 0..1. IsMedium
        /// is true between them, inclusive of both bounds.
        /// </summary>
        [SerializeField]
        private float fineRate;

        [SerializeField]
        private float reserveRate;

        public float FuelRate
        {
            get { return fuelRate; }
        }

        private FilteredSignalEdge OnReserveDetector;

        private float emissionsCo2;
        private float accumulateEmissionsCo2InKg;
        private float emissionsCo2InGramsPerKm;
        private TinyMean meanEmissionsCo2InGramsPerKm = new TinyMean();
        private bool sufficientSpeed;
        public bool SufficientSpeed
        {
            get { return sufficientSpeed; }
        }

        private bool sufficientMeanSpeed;
        public bool SufficientMeanSpeed
        {
            get { return sufficientMeanSpeed; }
        }

        public float Consumption
        {
            get { return consumption; }
        }

        public float ConsumptionInKmPerLiter
        {
            get { return consumptionInKmPerLiter; }
        }

        public float ConsumptionInLitersPerHour
        {
            get { return consumptionInLitersPerHour; }
        }

        public float DeltaConsumption
        {
            get { return deltaConsumptionInLiters; }
        }

        public float AccumulatedConsumption
        {
            get { return accumulatedConsumptionInLiters; }
        }

        public float EmissionsCo2
        {
            get { return emissionsCo2; }
        }

        public float AccumulateEmissionsCo2InKg
        {
            get { return accumulateEmissionsCo2InKg; }
        }

        public float MeanConsumption
        {
            get { return meanConsumption.Mean; }
        }

        public float MeanConsumptionInKmPerLiter
        {
            get { return meanConsumptionInKmPerLiter.Mean; }
        }

        public float EmissionsInGramsPerKm
        {
            get { return emissionsCo2InGramsPerKm; }
        }

        public float MeanEmissionsInGramsPerKm
        {
            get { return meanEmissionsCo2InGramsPerKm.Mean; }
        }

        public float Capacity
        {
            get { return capacity; }
        }

        public float Quantity
        {
            get { return quantity; }
        }

        public float FillRate
        {
            get { return fillRate; }
        }

        public float Range
        {
            get { return range; }
        }

        public event System.Action OnReserve;

        private void Awake()
        {
            // minSpeed is taken from the subclass here, before Init, and overwrites the field's
            // default of 3.
            OnReserveDetector = new FilteredSignalEdge(IsReserve, 0.1f, 0.1f);
            OnReserveDetector.OnHigh += FireOnReserve;
            minSpeed = GetMinSpeed();

            Init();
        }

        /// <summary>
        /// The order matters. The quantity uses the step's litres from CalculateFuelRate, the means
        /// use the speed and consumption from CalculateMeasuresRelatedToSpeed, and the range uses
        /// the mean updated just before it.
        /// </summary>
        private void FixedUpdate()
        {
            CalculateFuelRate();
            CalculateEmissions();
            CalculateQuantity();
            SetFuelFlowToVehicle();
            CalculateMeasuresRelatedToSpeed();
            CalculateMeans();
            CalculateMeasuresRelatedToMeanSpeed();
            CalculateAccumulates();
            OnReserveDetector.Update();
        }

        private void CalculateFuelRate()
        {
            fuelRate = GetFuelRateFromVehicle();
            fuelRate /= consumptionCorrectionFactor * fuel.AirFuelRatio;
            // Negative readings become 0, so the tank is never refilled by consumption.
            fuelRate = Mathf.Max(0f, fuelRate);
            // The grams burned this step are rate × step time. Example: 1 g/s over 0.02 s with
            // density 0.84 kg/L gives 0.02 g, which is about 0.0000238 L.
            deltaConsumptionInLiters = ConvertGramsToLiters(fuelRate * Time.deltaTime, fuel.Density);
            consumptionInLitersPerHour = ConvertGramsPerSecondsToLitersPerHour(fuelRate, fuel.Density);
        }

        private void CalculateEmissions()
        {
            // CalculateAccumulates divides this by 1000 to add kilograms, so the step value is in
            // grams when fuel.Co2 is given in kilograms per litre.
            emissionsCo2 = deltaConsumptionInLiters * fuel.Co2 * 1000f;
        }

        private void CalculateQuantity()
        {
            // SetQuantity clamps, so the level stops at 0 rather than going negative.
            SetQuantity(quantity - deltaConsumptionInLiters);
        }

        float speed;

        private void CalculateMeasuresRelatedToSpeed()
        {
            speed = GetVehicleSpeed();
            speed = Mathf.Abs(speed);
            // At or below minSpeed the per-distance figures are forced to 0 rather than divided by
            // a near-zero speed. For example, 2 m/s against a minSpeed of 3 gives a consumption of
            // 0.
            sufficientSpeed = speed > minSpeed;
            consumption = sufficientSpeed ? ConvertGramsPerSecondsToLitersPer100Km(fuelRate, speed, fuel.Density) : 0f;
            consumptionInKmPerLiter = sufficientSpeed ? ConvertLitersPerHourToKmPerLiter(consumptionInLitersPerHour, Mathf.Abs(GetVehicleSpeedInKmPerHour())) : 0f; 
            emissionsCo2InGramsPerKm = consumption * fuel.Co2;
            // L/100 km × kg/L gives kg per 100 km, and ×10 gives grams per km. Example: 6 L/100 km
            // × 2.3 = 13.8, which becomes 138 g/km.
            emissionsCo2InGramsPerKm *= 10;
        }

        TinyMean meanSpeed = new TinyMean();

        private void CalculateMeans()
        {
            // While the vehicle is off the means are frozen, but consumption and CO2 totals keep
            // accumulating in CalculateAccumulates.
            if(!IsVehicleOn())
                return;
            
            meanSpeed.Add(speed);
            meanFuelRate.Add(fuelRate);
            meanConsumption.Add(consumption);
            meanConsumptionInKmPerLiter.Add(consumptionInKmPerLiter);
            meanEmissionsCo2InGramsPerKm.Add(emissionsCo2InGramsPerKm);
        }

        private void CalculateMeasuresRelatedToMeanSpeed()
        {
            sufficientMeanSpeed = meanSpeed.Mean > minSpeed;
            // Litres divided by the mean L/100 km, times 100, gives km. Example: 30 L at 6 L/100
            // km gives 500 km. While the mean is 0, the float division yields infinity, or NaN
            // with an empty tank.
            range = quantity / MeanConsumption;
            range *= 100f;
        }

        private void CalculateAccumulates()
        {
            accumulateEmissionsCo2InKg += emissionsCo2 / 1000f;
            accumulatedConsumptionInLiters += deltaConsumptionInLiters;
        }

        public void SetFull()
        {
            SetFillRate(1f);
        }

        public void SetEmpty()
        {
            SetFillRate(0f);
        }

        public void SetFillRate(float rate)
        {
            SetQuantity(capacity * rate);
        }

        private void SetQuantity(float newQuantity)
        {
            quantity = Mathf.Clamp(newQuantity, 0f, capacity);
            // capacity must be positive; with 0, this division makes fillRate NaN.
            fillRate = quantity / capacity;
        }

        public bool IsFull()
        {
            // Approximately gives a tolerance, so a level left over from float subtraction still
            // counts as full or empty.
            return Mathf.Approximately(fillRate, 1f);
        }

        public bool IsEmpty()
        {
            return Mathf.Approximately(fillRate, 0f);
        }

        public bool IsFine()
        {
            return fillRate > fineRate;
        }

        public bool IsReserve()
        {
            return fillRate < reserveRate;
        }

        public bool IsMedium()
        {
            return !IsFine() && !IsReserve();
        }

        private void FireOnReserve()
        {
            // The handler is attached to OnHigh and also checks HighPulse, so a listener is called
            // only on that pulse and only if one is subscribed.
            if (OnReserveDetector.HighPulse && OnReserve != null)
                OnReserve();
        }

        private void OnDestroy()
        {
            // The detector is null if Awake never ran, hence the check before detaching.
            if (OnReserveDetector != null)
                OnReserveDetector.OnHigh -= FireOnReserve;
        }

        public static float ConvertGramsPerSecondsToLitersPer100Km(float gramsPerSeconds, float speedInMeterPerSeconds, float densityInKgPerLiter)
        {
	        // (g/s) ÷ (m/s) gives g/m; dividing by kg/L (g/mL) gives mL/m, which is L/km, and ×100
	        // gives L/100 km. Example: 1 g/s, 0.84 and 20 m/s give 100 / 16.8 ≈ 5.95.
	        return (gramsPerSeconds * 100) / (densityInKgPerLiter * speedInMeterPerSeconds);
        }

        public static float ConvertGramsPerSecondsToLitersPerHour(float gramsPerSeconds, float densityInKgPerLiter)
        {
	        // g/s × 3600 gives g/h, ÷1000 gives kg/h, and ÷density gives L/h, which combines to a
	        // single factor of 3.6. Example: 1 g/s at 0.84 gives ≈ 4.29 L/h.
	        return (gramsPerSeconds * 3.6f) / densityInKgPerLiter;
        }

        public static float ConvertGramsToLiters(float grams, float densityInKgPerLiter)
        {
	        // Grams ÷ 1000 gives kilograms, and ÷ kg/L gives litres.
	        return (grams / 1000f) / densityInKgPerLiter;
        }

        private float ConvertLitersPerHourToKmPerLiter(float consumptionInLitersPerHour, float speed)
        {
	        var kmPerLiter = speed / consumptionInLitersPerHour;
	        
	        // A zero L/h rate divides to infinity and returns 0 instead. Example: 72 km/h at 4 L/h
	        // gives 18 km/L.
	        if (!float.IsInfinity(kmPerLiter))
		        return kmPerLiter;

	        return 0;
        }
        
        protected abstract void Init();

        protected abstract float GetFuelRateFromVehicle();

        protected abstract void SetFuelFlowToVehicle();

        private float minSpeed = 3f;

        protected abstract float GetVehicleSpeed();

        protected abstract float GetVehicleSpeedInKmPerHour();

        protected abstract float GetMinSpeed();

        protected abstract bool IsVehicleOn();
    }
}
