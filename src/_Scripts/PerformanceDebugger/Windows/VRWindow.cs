/*
 * Debug panel that reports the XR device state and cycles cameras through a PerformanceDebuggerVR
 * found at start. It also recenters tracking and toggles the base-station display. Once the user
 * finds a LeapVRTemporalWarping component, the panel edits its manual device offset. Every control
 * writes straight to the found objects on each GUI pass.
 */
using S4OVR.VR.Debug;
using TellaDor.Services.VR;
using UnityEngine;
using UnityEngine.XR;
using Zenject;
using Leap.Unity;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class VRWindow : BaseWindow
    {
        private Vector2 scroll = Vector2.zero;
        private Vector2 size = new Vector2(250, 200);

        [Inject]
        private IGlobalVRService globalVrService;

        /// <summary>
        /// Found once in DoStart. The Next Camera button calls it without a null check, so one must
        /// exist in the scene when the window starts.
        /// </summary>
        private VR.PerformanceDebuggerVR pdvr;
        /// <summary>
        /// Stays null until Find Warping is pressed, and the offset controls are drawn only after a
        /// search finds one.
        /// </summary>
        private LeapVRTemporalWarping warping;

        protected override Vector2 WindowSize ( )
        {
            return size;
        }

        protected override void DoStart ()
        {
            pdvr = FindObjectOfType<VR.PerformanceDebuggerVR>();
        }

        protected override void PrintWindow ( )
        {
            scroll = GUILayout.BeginScrollView(scroll);
            GUILayout.BeginHorizontal();
            GUILayout.Label( "VRDevice Present: " + XRDevice.isPresent.ToString() );
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label( "VRSettings Enabled: " + XRSettings.enabled.ToString() );
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label( "VRDevice Loaded Device: " + XRSettings.loadedDeviceName);
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            if ( GUILayout.Button("Next Camera") )
            {
                pdvr.NextCamera();
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            if ( GUILayout.Button("Recenter") )
            {
                // Resets the tracked origin to the current head pose.
                InputTracking.Recenter();
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Recenter"))
            {
                InputTracking.Recenter();
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Show Base"))
            {
                globalVrService.DebugBaseStations(true);
            }
            if (GUILayout.Button("Hide Base"))
            {
                globalVrService.DebugBaseStations(false);
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Find Warping"))
            {
                // Searches again on every press, so it becomes null if no such component exists
                // any more.
                warping = FindObjectOfType<LeapVRTemporalWarping>();
            }
            GUILayout.EndHorizontal();

            if (warping != null)
            {
                // Toggle returns the new state, so writing it back on each pass makes the checkbox
                // edit the component directly.
                warping.allowManualDeviceOffset = GUILayout.Toggle(warping.allowManualDeviceOffset, "Allow Manual Offset");

                float parsedValue;
                GUILayout.BeginHorizontal();
                GUILayout.Label("Y Axis: -0.5f, 0.5f");
                // The labels show intended ranges, but any value that parses is written as is.
                // Text that fails to parse, such as an empty field, leaves the value unchanged.
                if ( float.TryParse( GUILayout.TextField(warping.deviceOffsetYAxis.ToString()), out parsedValue ) ) warping.deviceOffsetYAxis = parsedValue;
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();
                GUILayout.Label("Z Axis: -0.5f, 0.5f");
                if (float.TryParse(GUILayout.TextField(warping.deviceOffsetZAxis.ToString()), out parsedValue)) warping.deviceOffsetZAxis = parsedValue;
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();
                GUILayout.Label("Tilt: -90f, 90f");
                if (float.TryParse(GUILayout.TextField(warping.deviceTiltXAxis.ToString()), out parsedValue)) warping.deviceTiltXAxis = parsedValue;
                GUILayout.EndHorizontal();
            }

            GUILayout.EndScrollView();
        }
    }
}
