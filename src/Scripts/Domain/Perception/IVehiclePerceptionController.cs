using System;
using System.Collections.Generic;
using Perception.Stimulus;
using TellaDor.Services.Passengers;
using UnityEngine;

namespace Perception
{
    /// <summary>
    /// What the user vehicle's sensors perceive around it: road and lane, priority signals and traffic lights,
    /// emergency vehicles, blind spots, parking sensor distances, bus stops and nearby entities.
    /// </summary>
    public interface IVehiclePerceptionController
    {
        event Action<bool> OnEmergencyArea;

        event Action<bool> OnParkingSensorActivated;

        /// <summary>The vehicle's wheels went onto (true) or off (false) an expansion joint of a bridge.</summary>
        event Action<bool> OnExpansionJointSensorActivated;

        event Action<BusStopPassengersDescriptor> OnBusStopDetected;

        event Action<BusStopPassengersDescriptor> OnBusStopNearby;

        event Action<BusStopPassengersDescriptor> OnBusStopEnter;

        event Action<BusStopPassengersDescriptor> OnBusStopMissing;

        // Road sensor
        bool IsRoadSensorEnabled { get; }

        bool IsInCorrectLane { get; }

        bool IsDrivingInOppositeDirection { get; }

        bool HasSteppedOnReservedNode { get; }

        bool HasSteppedOnPedestrianCrossing { get; }

        // Priority sensor
        bool IsPrioritySensorEnabled { get; }

        bool HasStop { get; }

        PrioritySignalStimulus.IntersectionStatus CurrentStopStatus { get; }

        bool HasTrafficLight { get; }

        PrioritySignalStimulus.IntersectionStatus CurrentTrafficLightStatus { get; }

        TSTrafficLight.LightType TrafficLightColor { get; }

        bool HasEmergencyVehicleBehind { get; }

        float EmergencyVehicleDistance { get; }

        // Blind spot sensor
        bool IsBlindSpotSensorEnabled { get; set; }

        bool IsEntityInBlindSpot { get; }

        bool IsEntityInBlindSpotOnTheLeft { get; }

        bool IsEntityInBlindSpotOnTheRight { get; }

        // Parking sensor
        bool IsParkingSensorEnabled { get; set; }

        bool IsParkingSensorActivated { get; }

        bool IsEntityInParkingSensor { get; }

        float DistanceDetectedInParkingSensor { get; }

        float LeftDistanceDetectedInParkingSensor { get; }

        float RightDistanceDetectedInParkingSensor { get; }

        float ParkingSensorDistanceComparer { get; }

        // Entities around
        bool HasBusStopEntities { get; }

        BusStopPassengersDescriptor GetNextBusStopEntity { get; }

        bool HasPowerLineEntities { get; }

        bool HasEntitiesOfTypesAround(List<Tags> tags, Vector3 origin, float forwardDistance, float lateralDistance, float backwardDistance);
    }
}
