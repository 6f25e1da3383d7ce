/*
 * Draws an on-screen debug overlay of the vehicle's perception. The button
 * RacingWheelUIGameOptions.OPEN_PERCEPTION_CONTROLLER_DEBUG toggles it through the input service.
 * Start takes the ConsciousnessController and IVehiclePerceptionController from the same
 * GameObject and subscribes the toggle. While the overlay is shown, OnGUI draws two scrollable
 * panels. One lists the sight, priority-signal, reserved-node and traffic-vehicle stimuli held by
 * the consciousness controller. The other prints the perception controller's blind-spot, priority,
 * road and parking sensor readings, with boolean readings colored green for true and red for
 * false.
 */
using TellaDor.Services;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Perception
{
    public class DebugVehiclePerceptionController : MonoBehaviour
    {
        [Inject]
        private IInputService inputService;
        private ConsciousnessController consciousnessController;
        private IVehiclePerceptionController perceptionController;
        bool show;

        void Start()
        {
            consciousnessController = GetComponent<ConsciousnessController>();
            perceptionController = GetComponent<IVehiclePerceptionController>();
            inputService.SubscribeButtonPressed(OnButtonPressed, (int)RacingWheelUIGameOptions.OPEN_PERCEPTION_CONTROLLER_DEBUG);
        }

        private void OnDestroy()
        {
            // Uses the same handler and button id as the subscription made in Start.
            inputService.UnsubscribeButtonPressed(OnButtonPressed, (int)RacingWheelUIGameOptions.OPEN_PERCEPTION_CONTROLLER_DEBUG);
        }

        private void OnButtonPressed(InputEventData inputEventData)
        {
            // Each press flips the overlay on or off, and the next OnGUI call reads the new state.
            show = !show;
        }

        void OnGUI()
        {
            // Unity can call OnGUI several times per frame, once per GUI event such as layout and
            // repaint, so both panels are drawn in each of those calls while show is true.
            if (show)
            {
                PrintConsciousness();
                PrintController();
            }
        }

        void PrintConsciousness()
        {
            // Every BeginArea and BeginScrollView must be closed by its End call within the same
            // event, which is why the early-return branch below calls EndArea first.
            GUILayout.BeginArea(RuntimeOnGUIUtils
                .GenerateAreaRectByScreenPercentages(0.05f, 0.05f, 0.25f, 0.6f));

            if (ObjectUtil.IsNull(consciousnessController))
            {
                // Without a ConsciousnessController on this GameObject, only a placeholder label
                // is drawn.
                PrintLabel("Consciousness Dummy", "");
                GUILayout.EndArea();
                return;
            }

            // BeginScrollView returns the scroll offset after user input; storing it in
            // positionCons keeps the scroll position between GUI events.
            positionCons = GUILayout.BeginScrollView(positionCons, GUI.skin.box);

            RuntimeOnGUIUtils
                .PrintTitle("Entities Detected", TextAnchor.UpperLeft, 25, 500);
            
            // Each getter enumerates its stimulus list lazily, so these loops show what the
            // consciousness controller holds at draw time.
            foreach (var stimulus in consciousnessController.GetSightStimuli())
            {
                GUILayout.BeginHorizontal(GUI.skin.box);

                GUILayout.Label(stimulus.Name + " : Visible: " + stimulus.isVisible);

                GUILayout.EndHorizontal();
            }

            RuntimeOnGUIUtils
                .PrintTitle("Priority Signals Detected", TextAnchor.UpperLeft, 25, 500);

            foreach (var stimulus in consciousnessController.GetTrafficSignalStimuli())
            {
                GUILayout.BeginHorizontal(GUI.skin.box);

                GUILayout.Label(stimulus.signalType + " : " + stimulus.Status);

                GUILayout.EndHorizontal();
            }

            RuntimeOnGUIUtils
                .PrintTitle("Reserved Nodes Detected", TextAnchor.UpperLeft, 25, 500);

            foreach (var stimulus in consciousnessController.GetTrafficNodeStimuli())
            {
                GUILayout.BeginHorizontal(GUI.skin.box);

                GUILayout.Label(stimulus.Node + " : Pedestrian: " + stimulus.PedestrianNode.ToString());

                GUILayout.EndHorizontal();
            }

            RuntimeOnGUIUtils
                .PrintTitle("Vehicles Detected", TextAnchor.UpperLeft, 25, 500);

            foreach (var stimulus in consciousnessController.GetTrafficVehicleStimuli())
            {
                GUILayout.BeginHorizontal(GUI.skin.box);

                GUILayout.Label(stimulus.VehicleType + " : Distance: " + stimulus.Distance);

                GUILayout.EndHorizontal();
            }

            GUILayout.EndScrollView();

            GUILayout.EndArea();
        }

        void PrintController()
        {
            // The first value, 0.30, is the left panel's first value 0.05 plus its third value
            // 0.25; the other three values match that panel.
            GUILayout.BeginArea(RuntimeOnGUIUtils
                .GenerateAreaRectByScreenPercentages(0.30f, 0.05f, 0.25f, 0.6f));

            positionController = GUILayout.BeginScrollView(positionController, GUI.skin.box);

            PrintBlindSpotSensor();
            PrintPriority();
            PrintRoad();
            PrintParkingSensor();

            GUILayout.EndScrollView();

            GUILayout.EndArea();
        }

        void PrintRoad()
        {
            // Each sensor section first shows whether the sensor is enabled and stops there when
            // it is not, so readings are hidden while the sensor is disabled.
            PrintLabel("Road Enabled: ", perceptionController.IsRoadSensorEnabled);

            if (!perceptionController.IsRoadSensorEnabled)
            {
                return;
            }

            PrintLabel("Is In Correct Lane: ", perceptionController.IsInCorrectLane);
        }

        void PrintPriority()
        {
            PrintLabel("Priority Enabled: ", perceptionController.IsPrioritySensorEnabled);

            if (!perceptionController.IsPrioritySensorEnabled)
            {
                return;
            }

            // Detail lines for stop, traffic light and emergency vehicle appear only when the
            // matching Has flag is true.
            PrintLabel("Stop: ", perceptionController.HasStop);

            if (perceptionController.HasStop)
            {
                PrintLabel("Stop Status: ", perceptionController.CurrentStopStatus.ToString());
            }

            PrintLabel("Traffic Light: ", perceptionController.HasTrafficLight);

            if (perceptionController.HasTrafficLight)
            {
                PrintLabel("Traffic Light Status: ", perceptionController.CurrentTrafficLightStatus.ToString());
                PrintLabel("Traffic Light Color: ", perceptionController.TrafficLightColor.ToString());
            }

            PrintLabel("Reserved Node: ", perceptionController.HasSteppedOnReservedNode);
            PrintLabel("Pedestrian Node: ", perceptionController.HasSteppedOnPedestrianCrossing);

            PrintLabel("Emergency Vehicle: ", perceptionController.HasEmergencyVehicleBehind);

            if (perceptionController.HasEmergencyVehicleBehind)
            {
                PrintLabel("Emergency Vehicle Distance: ", perceptionController.EmergencyVehicleDistance.ToString());
            }
        }

        void PrintBlindSpotSensor()
        {
            PrintLabel("Blind Spot Enabled: ", perceptionController.IsBlindSpotSensorEnabled);

            if (!perceptionController.IsBlindSpotSensorEnabled)
            {
                return;
            }

            PrintLabel("Blind spot: ", perceptionController.IsEntityInBlindSpot);
            PrintLabel("Blind spot on the left: ", perceptionController.IsEntityInBlindSpotOnTheLeft);
            PrintLabel("Blind spot on the right: ", perceptionController.IsEntityInBlindSpotOnTheRight);
        }

        void PrintParkingSensor()
        {
            PrintLabel("Parking Enabled: ", perceptionController.IsParkingSensorEnabled);

            if (!perceptionController.IsParkingSensorEnabled)
            {
                return;
            }

            PrintLabel("Is Parking Sensor Activated: ", perceptionController.IsParkingSensorActivated);

            if (perceptionController.IsParkingSensorActivated)
            {
                // Distances are read only when the sensor is both activated and reports an entity.
                PrintLabel("Is Entity in Parking Sensor: ", perceptionController.IsEntityInParkingSensor);

                if (perceptionController.IsEntityInParkingSensor)
                {
                    float leftDistanceSensor = perceptionController.LeftDistanceDetectedInParkingSensor;
                    float rightDistanceSensor = perceptionController.RightDistanceDetectedInParkingSensor;
                    float comparer = perceptionController.ParkingSensorDistanceComparer;

                    // The f2 format rounds both side distances to two decimals, so 1.234 prints as
                    // 1.23, while the comparer uses default float formatting.
                    string distance = string.Format("Left {0:f2} | Right {1:f2} | Comparer {2}", leftDistanceSensor, rightDistanceSensor, comparer);
                    PrintLabel("Distance: ", distance);
                }
            }
        }

        void PrintLabel(string name, bool value)
        {
            // The tint applies to the controls drawn next; resetting to white afterwards keeps
            // later labels untinted, including those from the string overload.
            GUI.contentColor = value ? Color.green : Color.red;

            GUILayout.BeginHorizontal(GUI.skin.box);
            // Concatenating a bool gives "True" or "False", for example "Stop: True".
            GUILayout.Label(name + value);
            GUILayout.EndHorizontal();

            GUI.contentColor = Color.white;
        }

        void PrintLabel(string name, string value)
        {
            GUILayout.BeginHorizontal(GUI.skin.box);
            GUILayout.Label(name + value);
            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// Scroll offsets for the two panels, kept across GUI events.
        /// </summary>
        Vector2 positionCons = Vector2.zero;
        Vector2 positionController = Vector2.zero;
    }
}
