using System.Collections.Generic;
using System.Linq;
using TellaDor.HUD;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static Host.Parts;

namespace Host
{
    /// <summary>
    /// The instructor station's commands (a Unity asset, in its plainest working form): the panel that the instructor's
    /// screen (HSCR_InstructorScreen, host/HudPrefabs.cs) adds once the trainee's vehicle has arrived,
    /// "InstructorEventsPanel", which each vehicle's HUD data names but the truck's and the mining machines' (theirs,
    /// "InstructorMachineEventsPanel", offers their own failures too) (HudPrefabs.EventsPanel: the general,
    /// weather modifiers', telemetry and Socrates panels and these commands, as the truck's own panel, with the bus's). Its buttons send the simulator the
    /// actions of its panels (weather, daytime, precipitation, snow thickness (toggles of one group), traffic intensity and events, breakdowns: HDES_PI_Value), ask for a
    /// respawn at a spawn point (HDES_PI_Spawn: the scenery's, with HDES_PI_SpawnValue) or turn the trainee's vehicle's
    /// physics off and on (HDES_PI_InstructorCollision, with HDES_PI_PhysicsButton), set the wind (HDES_PI_Wind: its levels and its directions toggles of a group each); its observer panel shows the trainee's gear, rpm and speed from the telemetry, its
    /// message panel the infractions that the simulator tells as they happen.
    /// </summary>
    public static class InstructorPrefabs
    {
        public static void Build()
        {
            var building = Engine.BuildingAsset;
            Engine.BuildingAsset = true;
            try
            {
                Bus(EventsPanel("InstructorEventsPanel"));

                // The mining machines' (EX5500, EH5000, as VehicleDatabase.json names it): the same commands and their own failures.
                var machines = EventsPanel("InstructorMachineEventsPanel");
                foreach (var (action, breakdown) in VehicleInputPrefabs.MachineFailures)
                {
                    Value(machines, breakdown.ToString(), action);
                }
            }
            finally
            {
                Engine.BuildingAsset = building;
            }
        }

        /// <summary>An events panel's prefab (HudPrefabs.EventsPanel).</summary>
        private static GameObject EventsPanel(string name)
        {
            var panel = Resources.CreatePrefab(name);
            panel.AddComponent<RectTransform>();
            panel.AddComponent<CanvasGroup>();
            HudPrefabs.EventsPanel(panel);
            return panel;
        }

        /// <summary>The panel's commands, observer, cab camera and message panels (also on the truck's own events panel).</summary>
        public static void Commands(GameObject panel)
        {
            Value(panel, "Sunny", RewiredActions.Environment_SetWeatherSunny);
            Value(panel, "Rainy", RewiredActions.Environment_SetWeatherRainy);
            Value(panel, "Cloudy", RewiredActions.Environment_SetWeatherCloudy);
            Value(panel, "Snow", RewiredActions.Environment_SetWeatherSnow);
            Value(panel, "Day", RewiredActions.Environment_SetTimeDay);
            Value(panel, "Dusk", RewiredActions.Environment_SetTimeDusk);
            Value(panel, "Night", RewiredActions.Environment_SetTimeNight);
            Value(panel, "Dawn", RewiredActions.Environment_SetTimeDawn);
            Value(panel, "LowIntensity", RewiredActions.Environment_SetIntensityLow);
            Value(panel, "MediumIntensity", RewiredActions.Environment_SetIntensityMid);
            Value(panel, "HighIntensity", RewiredActions.Environment_SetIntensityHigh);
            var snow = Child(panel, "SnowThickness").AddComponent<HDES_PI_SnowThickness>();
            snow.SnowThickness0Selectable = Option(snow.gameObject, "Snow0", RewiredActions.Environment_ThicknessSnow0);
            snow.SnowThickness15Selectable = Option(snow.gameObject, "Snow15", RewiredActions.Environment_ThicknessSnow15);
            snow.SnowThickness30Selectable = Option(snow.gameObject, "Snow30", RewiredActions.Environment_ThicknessSnow30);
            snow.SnowThickness40Selectable = Option(snow.gameObject, "Snow40", RewiredActions.Environment_ThicknessSnow40);
            var thicknesses = snow.gameObject.AddComponent<ToggleGroup>();
            foreach (var thickness in snow.GetComponentsInChildren<Toggle>())
            {
                thickness.group = thicknesses;
            }

            Traffic(panel);
            Value(panel, "NoFuel", RewiredActions.Breakdown_No_Fuel);
            Value(panel, "BrokenBrakes", RewiredActions.Breakdown_Break_Brakes);
            Value(panel, "BrokenEngine", RewiredActions.Breakdown_Break_Motor);
            Value(panel, "RepairAll", RewiredActions.Breakdown_FixAll);
            var spawn = Child(panel, "Spawn").AddComponent<HDES_PI_Spawn>();
            spawn.SpawnButtons = new List<Selectable>();
            for (int index = 1; index <= 5; index++)
            {
                var point = Option(Child(spawn.gameObject, "SpawnItem" + index), "SpawnPoint" + index);
                point.gameObject.AddComponent<HDES_PI_SpawnValue>().SpawnPointIndex = index;
                spawn.SpawnButtons.Add(point);
            }

            var collision = Child(panel, "InstructorCollision").AddComponent<HDES_PI_InstructorCollision>();
            collision.EnableButton = Option(collision.gameObject, "PhysicsOn");
            collision.EnableButton.gameObject.AddComponent<HDES_PI_PhysicsButton>().activatePhysics = true;
            collision.DisableButton = Option(collision.gameObject, "PhysicsOff");
            collision.DisableButton.gameObject.AddComponent<HDES_PI_PhysicsButton>().activatePhysics = false;

            // The wind's intensity, and its direction (the category of those four, three levels above each): front is north
            // (PhysicWindManager pairs FRONT, RIGHT, BACK, LEFT with NORTH, EAST, SOUTH, WEST).
            var wind = Child(panel, "Wind").AddComponent<HDES_PI_Wind>();
            wind.NoneLevelSelectable = Option(wind.gameObject, "NoWind", RewiredActions.Environment_SetNoneIntensityWind);
            wind.LowLevelSelectable = Option(wind.gameObject, "LowWind", RewiredActions.Environment_SetLowIntensityWind);
            wind.ModerateLevelSelectable = Option(wind.gameObject, "ModerateWind", RewiredActions.Environment_SetMediumIntensityWind);
            wind.HighLevelSelectable = Option(wind.gameObject, "HighWind", RewiredActions.Environment_SetHighIntensityWind);
            var directions = Child(Child(wind.gameObject, "WindDirection"), "Directions");
            wind.FrontDirectionSelectable = Option(Child(directions, "Front"), "FrontWind", RewiredActions.Environment_SetNorthWind);
            wind.BackDirectionSelectable = Option(Child(directions, "Back"), "BackWind", RewiredActions.Environment_SetSouthWind);
            wind.LeftDirectionSelectable = Option(Child(directions, "Left"), "LeftWind", RewiredActions.Environment_SetWestWind);
            wind.RightDirectionSelectable = Option(Child(directions, "Right"), "RightWind", RewiredActions.Environment_SetEastWind);
            // The levels are one group and the directions another (one of each lit), as the snow thicknesses are.
            var levels = wind.gameObject.AddComponent<ToggleGroup>();
            foreach (var level in new[] { wind.NoneLevelSelectable, wind.LowLevelSelectable, wind.ModerateLevelSelectable, wind.HighLevelSelectable })
            {
                ((Toggle)level).group = levels;
            }

            var directionGroup = directions.AddComponent<ToggleGroup>();
            foreach (var direction in directions.GetComponentsInChildren<Toggle>())
            {
                direction.group = directionGroup;
            }

            HudPrefabs.Fill(Child(panel, "ObserverPanel"), typeof(HDES_IG_ObserverPanel), 0);
            HudPrefabs.Fill(Child(panel, "CamStreaming"), typeof(HDES_PI_CamStreaming), 0);
            var messages = (HDES_IG_MessagePanel)HudPrefabs.Fill(Child(panel, "MessagePanel"), typeof(HDES_IG_MessagePanel), 0);
            Object.DestroyImmediate(messages.messagePanelPrefab);
            messages.messagePanelPrefab = Resources.Load<GameObject>("IGMessagePanel");
        }

        /// <summary>
        /// The bus's passengers' requests (HDES_PI_Bus, shown for a bus): each in a row of its own (a bus without
        /// handicapped access hides those rows), dimmed until asked and lit while the request is on.
        /// </summary>
        private static void Bus(GameObject panel)
        {
            var bus = Child(panel, "Bus").AddComponent<HDES_PI_Bus>();
            bus.StopRequestedForCommonSelectable = Request(bus, "StopRequestedByCommon", RewiredActions.Passenger_StopRequestedByCommon);
            bus.StopRequestedForHandicappedSelectable = Request(bus, "StopRequestedByHandicapped", RewiredActions.Passenger_StopRequestedByHandicapped);
            bus.UploadRequestedForCommonSelectable = Request(bus, "UploadRequestedByCommon", RewiredActions.Passenger_UploadRequestedByCommon);
            bus.UploadRequestedForHandicappedSelectable = Request(bus, "UploadRequestedByHandicapped", RewiredActions.Passenger_UploadRequestedByHandicapped);
            bus.ReleaseRequestsSelectable = Request(bus, "ReleasePassengersRequests", RewiredActions.Passenger_ReleasePassengersRequests);
            bus.categoryComponent.CategoryOptions = bus.transform.Cast<Transform>().Select(row => row.gameObject).ToArray();
        }

        private static Selectable Request(HDES_PI_Bus bus, string name, int actionId)
        {
            var request = Value(Child(bus.gameObject, name + "Row"), name, actionId);
            var image = request.GetComponent<Image>();
            image.color = new Color(1f, 1f, 1f, 0.5f);
            request.targetGraphic = image;
            return request;
        }

        /// <summary>
        /// The traffic's intensity (HDES_PI_TrafficIntensity: toggles of one group, hidden where the scenario has no traffic)
        /// and its events (HDES_PI_Traffic); each option presses its Traffic action on the simulator.
        /// </summary>
        private static void Traffic(GameObject panel)
        {
            var intensity = Child(panel, "TrafficIntensity").AddComponent<HDES_PI_TrafficIntensity>();
            intensity.noneTrafficButton = Option(intensity.gameObject, "NoTraffic", RewiredActions.Traffic_TrafficIntensityNone);
            intensity.fewTrafficButton = Option(intensity.gameObject, "FewTraffic", RewiredActions.Traffic_TrafficIntensityLow);
            intensity.mediumTrafficButton = Option(intensity.gameObject, "MediumTraffic", RewiredActions.Traffic_TrafficIntensityMid);
            intensity.manyTrafficButton = Option(intensity.gameObject, "ManyTraffic", RewiredActions.Traffic_TrafficIntensityHigh);
            var group = intensity.gameObject.AddComponent<ToggleGroup>();
            var options = intensity.GetComponentsInChildren<Toggle>();
            foreach (var option in options)
            {
                option.group = group;
            }

            intensity.categoryComponent.CategoryOptions = options.Select(option => option.gameObject).ToArray();

            var events = Child(panel, "Traffic").AddComponent<HDES_PI_Traffic>();
            events.RestoreSelectable = Value(events.gameObject, "RestoreTraffic", RewiredActions.Traffic_Clean_Traffic);
            events.AccidentSelectable = Value(events.gameObject, "Accident", RewiredActions.Traffic_Accident);
            events.DamagedVehicleSelectable = Value(events.gameObject, "BrokenCar", RewiredActions.Traffic_Broken_Car);
            events.EmergencyVehicleSelectable = Value(events.gameObject, "EmergencyCar", RewiredActions.Traffic_Emcy_Car);
            events.PedestrianSelectable = Value(events.gameObject, "Pedestrian", RewiredActions.Traffic_Pedestrian);
            events.BikeSelectable = Value(events.gameObject, "Bike", RewiredActions.Traffic_Bicycle);
            events.PigSelectable = Value(events.gameObject, "Pig", RewiredActions.Traffic_Pig);
            events.DogSelectable = Value(events.gameObject, "Dog", RewiredActions.Traffic_Dog);
            events.CowSelectable = Value(events.gameObject, "Cow", RewiredActions.Traffic_Cow);
            events.HorseSelectable = Value(events.gameObject, "Horse", RewiredActions.Traffic_Horse);
            events.categoryComponent.CategoryOptions = events.GetComponentsInChildren<Selectable>().Select(option => option.gameObject).ToArray();
        }

        private static Button Value(GameObject panel, string name, int actionId)
        {
            var button = Button(panel, name);
            button.AddComponent<HDES_PI_Value>().actionId = actionId;
            return button.GetComponent<Button>();
        }

        internal static Toggle Option(GameObject parent, string name, int actionId = -1)
        {
            var toggle = Child(parent, name);
            toggle.AddComponent<Image>();
            if (actionId >= 0)
            {
                toggle.AddComponent<HDES_PI_Value>().actionId = actionId;
            }

            return toggle.AddComponent<Toggle>();
        }

        private static GameObject Button(GameObject panel, string name)
        {
            var button = Child(panel, name);
            button.AddComponent<Image>();
            button.AddComponent<Button>();
            return button;
        }
    }
}
