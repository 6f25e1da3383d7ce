/*
 * Lets a user reposition calibrable props by holding a tracked controller's trigger and dragging,
 * then save or undo those moves. A polling coroutine refreshes the list of ControllerChecker
 * objects every half second while detection is on. The calibration coroutine uses that list,
 * records the piece's starting position in originPositions, and makes the piece follow the
 * controller. StopCalibration is the shared exit for success and for every error: it stops all
 * coroutines and restarts the poller. DoStart starts polling and detection, and DoEnd stops
 * everything and puts recorded pieces back.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Leap.Unity;
using S4OVR.VR.Debug;
using TellaDor.Services.VR;
using UnityEngine;
using static CalibrableObject;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public partial class VRCalibrationWindow : BaseWindow
    {
        /// <summary>
        /// Field separator within each line of the saved calibration file.
        /// </summary>
        public const char SEPARATOR = ';';

        [Inject]
        private IGlobalVRService globalVrService;

        private Vector2 scroll = Vector2.zero;
        private Vector2 size = new Vector2(250, 280);
        private string controllersInfo = string.Empty;
        private string instructions = string.Empty;
        private string moreInstructions = string.Empty;
        /// <summary>
        /// isDetecting controls both controller polling and the base-station debug display.
        /// isCalibrating blocks a second calibration coroutine and switches the panel to show only
        /// the stop button.
        /// </summary>
        private bool isDetecting;
        private bool isCalibrating;
        private ControllerChecker activeController;
        private Coroutine updateControllersCoroutine;
        /// <summary>
        /// UpdateControllers refreshes this only while detecting, so after detection stops it keeps
        /// the last result it found.
        /// </summary>
        private List<ControllerChecker> controllers = new List<ControllerChecker>();

        public VRCalibrationWindow()
        {
            originPositions = new List<CalibrationOrigin>();
        }

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void PrintWindow()
        {
            scroll = GUILayout.BeginScrollView(scroll);
            GUILayout.BeginHorizontal();
            // The original background color is kept here and restored after each colored group of
            // buttons.
            var color = GUI.backgroundColor;
            var detectColor = Color.green;
            var resetColor = Color.red;
            GUI.backgroundColor = detectColor;
            if (GUILayout.Button("Detect/Show"))
            {
                StartDetecting();
            }
            GUI.backgroundColor = resetColor;
            if (GUILayout.Button("Stop/Hide"))
            {
                StopDetecting();
            }
            GUILayout.EndHorizontal();
            GUI.backgroundColor = color;
            GUILayout.Label(controllersInfo);
            if (instructions != "")
            {
                GUILayout.Label(instructions);
            }
            if (moreInstructions != "")
            {
                GUILayout.Label(moreInstructions);
            }
            if (!isCalibrating)
            {
                GUILayout.BeginVertical();
                // Calibration buttons appear only while detecting, because Calibrate depends on
                // the polled controller list.
                if (isDetecting)
                {
                    if (GUILayout.Button("Calibrate Wheel"))
                    {
                        StartCalibration(CalibrablePiece.Wheel);
                    }
                    if (GUILayout.Button("Calibrate Handlers"))
                    {
                        StartCalibration(CalibrablePiece.Handlers);
                    }
                    if (GUILayout.Button("Calibrate Throne"))
                    {
                        StartCalibration(CalibrablePiece.Throne);
                    }
                    if (GUILayout.Button("Calibrate Parking Brake"))
                    {
                        StartCalibration(CalibrablePiece.ParkingBrake);
                    }
                }

                GUILayout.Space(10);
                GUI.backgroundColor = detectColor;
                if (GUILayout.Button("Save Current Calibration"))
                {
                    SaveCalibration();
                }

                GUI.backgroundColor = resetColor;
                // The restore button appears only after at least one move has been recorded.
                if (originPositions.Count > 0 && GUILayout.Button("Restore Original Positions"))
                {
                    RestoreCalibration();
                }
                GUILayout.EndVertical();

                GUI.backgroundColor = color;
            }
            else
            {
                GUI.backgroundColor = resetColor;
                if (GUILayout.Button("Stop Calibration"))
                {
                    StopCalibration();
                }
                GUI.backgroundColor = color;
            }
            GUILayout.EndScrollView();
        }

        private void StartDetecting()
        {
            isDetecting = true;
            globalVrService.DebugBaseStations(true);
        }

        private void StopDetecting()
        {
            isDetecting = false;
            globalVrService.DebugBaseStations(false);
        }

        private void StartCalibration(CalibrablePiece piece)
        {
            // A second request while one calibration is running is ignored.
            if (isCalibrating)
            {
                return;
            }
            isCalibrating = true;
            StartCoroutine(Calibrate(piece));
        }

        private void StopCalibration()
        {
            instructions = string.Empty;
            moreInstructions = string.Empty;
            isCalibrating = false;
            // StopAllCoroutines also kills the polling loop, so UpdateControllers is started again
            // immediately. When this is called from inside Calibrate, it also ends that coroutine.
            StopAllCoroutines();
            StartCoroutine(UpdateControllers());
        }

        IEnumerator UpdateControllers()
        {
            while (true)
            {
                if (isDetecting)
                {
                    controllers = FindObjectsOfType<ControllerChecker>().ToList<ControllerChecker>();
                    controllersInfo = "Detecting controllers: " + controllers.Count + " detected";
                }
                else
                {
                    controllersInfo = "NOT detecting controllers";
                    moreInstructions = string.Empty;
                }
                yield return new WaitForSeconds(0.5f);
            }
        }

        private IEnumerator Calibrate(CalibrablePiece piece)
        {
            activeController = null;
            var list = FindObjectsOfType<CalibrableObject>();
            // If several objects share the requested piece value, only the first match is moved.
            var pieces = list.Where(co => co.piece == piece).ToList();
            var cPiece = pieces.FirstOrDefault();
            if (cPiece == null)
            {
                instructions = "Error: No calibrable piece with that name " + piece;
                yield return new WaitForSeconds(2.0f);
                StopCalibration();
                yield break;
            }
            // The last poll must have found exactly one controller. With zero or two, the error
            // stays on screen for two seconds and calibration ends.
            if (controllers.Count != 1)
            {
                instructions = "Error: There are " + controllers.Count + " controllers connected. There must be only one.";
                yield return new WaitForSeconds(2.0f);
                StopCalibration();
                yield break;
            }
            activeController = controllers[0];
            // Unity's overloaded null check also catches a controller that was destroyed since the
            // last poll.
            if (activeController == null)
            {
                instructions = "Error: Cannot find the pressed controller. Try with another one.";
                yield return new WaitForSeconds(2.0f);
                StopCalibration();
                yield break;
            }
            instructions = "Keep the TRIGGER button pressed to move this piece";
            while (!activeController.triggerPressed)
            {
                // Animated waiting dots: the string grows by one dot per frame and resets once it
                // passes 20 characters, so it cycles from 1 to 21 dots.
                if (moreInstructions.Length > 20)
                {
                    moreInstructions = string.Empty;
                }
                moreInstructions += ".";
                yield return null;
            }
            // The origin is recorded only once the trigger is pressed, so aborting before grabbing
            // leaves nothing to restore.
            originPositions.Add(new CalibrationOrigin(cPiece, cPiece.transform.position));
            instructions = "Keep pressing the TRIGGER button and move the piece. Then release the button.";
            // The offset keeps the piece fixed relative to the controller. For example, a piece at
            // (1,0,0) and a controller at (0,0,0) give an offset of (1,0,0); moving the controller
            // to (0,1,0) then puts the piece at (1,1,0).
            var offset = cPiece.transform.position - activeController.transform.position;
            // The loop ends when the trigger is released, when the controller is destroyed, or
            // when StopCalibration clears isCalibrating.
            while (isCalibrating && activeController != null && activeController.triggerPressed)
            {
                moreInstructions = "" + activeController.transform.position;
                cPiece.transform.position = offset + activeController.transform.position;
                yield return null;
            }
            StopCalibration();
        }

        private void SaveCalibration()
        {
            var list = FindObjectsOfType<CalibrableObject>();
            // Writes to a Temp folder beside the data folder, creating it if needed. The file is
            // overwritten on each save, since append is false.
            Directory.CreateDirectory(Application.dataPath + "/../Temp");
            using (var writer = new StreamWriter(Application.dataPath + "/../Temp/calibration.vrc", false))
            {
                foreach (var co in list)
                {
                    // Each line holds the piece enum as an integer, then local x, y and z, joined
                    // by SEPARATOR. The saved values are local positions, whereas dragging sets
                    // world positions.
                    var line = ((int)co.piece).ToString() + SEPARATOR + co.transform.localPosition.x + SEPARATOR + co.transform.localPosition.y + SEPARATOR + co.transform.localPosition.z;
                    writer.WriteLine(line);
                }
            }
        }

        private void RestoreCalibration()
        {
            if (originPositions != null && originPositions.Count > 0)
            {
                // Walks the list backwards so a piece moved several times ends at its earliest
                // recorded position. For example, moves from A to B and then from B to C record A
                // and B; restoring sets B, then A.
                for (var i = originPositions.Count - 1; i >= 0; i--)
                {
                    originPositions[i].go.transform.position = originPositions[i].originalPos;
                }
                // Clearing the list makes a second restore do nothing and hides the restore
                // button.
                originPositions.Clear();
            }
        }

        protected override void DoStart()
        {
            updateControllersCoroutine = StartCoroutine(UpdateControllers());
            originPositions = new List<CalibrationOrigin>();
            StartDetecting();
        }

        protected override void DoEnd()
        {
            StopAllCoroutines();
            StopDetecting();
            StopCalibration();
            RestoreCalibration();
            updateControllersCoroutine = null;
            instructions = string.Empty;
            moreInstructions = string.Empty;
            controllersInfo = string.Empty;
        }
    }
}
