/*
 * Copies fuel-tank figures to the data bus on each Write. They cover fill and fuel rates; instant,
 * mean and accumulated consumption in several units; emissions; range; and whether the mean and
 * current speeds are sufficient.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class FuelTankWriter : ComponentWriter<IFuelTank,FuelTankWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.FillRate, component.FillRate);
            bus.Write(DataBusKey.SufficientMeanSpeed, component.SufficientMeanSpeed);
            bus.Write(DataBusKey.SufficientSpeed, component.SufficientSpeed);
            bus.Write(DataBusKey.FuelConsumption, component.Consumption);
            bus.Write(DataBusKey.FuelConsumptionLiterHour, component.ConsumptionInLitersPerHour);
            bus.Write(DataBusKey.AverageFuelConsumption, component.MeanConsumption);
            bus.Write(DataBusKey.Range, component.Range);
            // The emissions keys carry grams per km for the instant and mean values, but kilograms
            // of CO2 for the accumulated total.
            bus.Write(DataBusKey.Emissions, component.EmissionsInGramsPerKm);
            bus.Write(DataBusKey.MeanEmissions, component.MeanEmissionsInGramsPerKm);
            bus.Write(DataBusKey.AccumulateEmissions, component.AccumulateEmissionsCo2InKg);
            // Autonomy repeats Range: both keys get the same component.Range value, so readers of
            // either key see identical numbers.
            bus.Write(DataBusKey.Autonomy, component.Range);
            bus.Write(DataBusKey.FuelRate, component.FuelRate);
            bus.Write(DataBusKey.AccumulatedConsumption, component.AccumulatedConsumption);
            bus.Write(DataBusKey.AverageFuelConsumptionInKmPerLiter, component.MeanConsumptionInKmPerLiter);
            bus.Write(DataBusKey.FuelConsumptionInKmPerLiter, component.ConsumptionInKmPerLiter);
        }

        public void Dispose()
        {
            
        }
    }
}
