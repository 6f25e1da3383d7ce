using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Truck panel trip computer: the vehicle silhouettes by type, doors, locks, trailer brake and the trip digits.
    /// </summary>
    public class HDES_TP_VehicleType : AbstractHComponentDescriptor
    {
        public AbstractHComponentDescriptor.VehicleGroup RigidTruckBox;
        public AbstractHComponentDescriptor.VehicleGroup SnowplowPlow;
        public AbstractHComponentDescriptor.VehicleGroup SnowplowPusher;
        public AbstractHComponentDescriptor.VehicleGroup RigidTruckBoxVolvo;
        public AbstractHComponentDescriptor.VehicleGroup ArticulatedTruckBox;
        public AbstractHComponentDescriptor.VehicleGroup ArticulatedTruckBoxScaniaR440;
        public AbstractHComponentDescriptor.VehicleGroup ArticulatedTruckBoxKenworth;
        public AbstractHComponentDescriptor.VehicleGroup RigidTruckPlatform;
        public AbstractHComponentDescriptor.VehicleGroup BiarticulatedTruck;
        public AbstractHComponentDescriptor.VehicleGroup ArticulatedTruckPlatform;
        public AbstractHComponentDescriptor.VehicleGroup ArticulatedTruckTank;
        public AbstractHComponentDescriptor.VehicleGroup MiniBus;
        public AbstractHComponentDescriptor.VehicleGroup MiniBusVan;
        public AbstractHComponentDescriptor.VehicleGroup RigidUrbanBus;
        public AbstractHComponentDescriptor.VehicleGroup ArticulatedUrbanBus;
        public AbstractHComponentDescriptor.VehicleGroup BiarticulatedUrbanBus;
        public AbstractHComponentDescriptor.VehicleGroup RigidInterurbanBus;
        public AbstractHComponentDescriptor.VehicleGroup RigidInterurbanBusWithTrailer;
        public Image TrailerBrake;
        public Image OpenningBox;
        public Image BusFrontDoor;
        public Image BusBackDoor;
        public Image LockedSubject;
        public Image UnlockedSubject;
        public AbstractHComponentDescriptor.LedKilometer Autonomy;
        public AbstractHComponentDescriptor.LedKilometer DistanceTraveled;
        public AbstractHComponentDescriptor.LedKilometer AverageDistance;
        public AbstractHComponentDescriptor.LedExtendedKilometer Odometer;
        public AbstractHComponentDescriptor.LedLitres CurrentFuelConsumption;
        public AbstractHComponentDescriptor.LedLitres AverageFuelConsumption;
        public AbstractHComponentDescriptor.ArrayLedTimer TimeTravel;
    }
}
