using TellaDor.Services.AWSCamera;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Debug window of the camera service (button 218, Debug_AWSCameraConfigurator): shows the camera pivots of the
    /// scene with the offsets each pivot type gives the camera. Activate() opens it, the next call closes it.
    /// </summary>
    public class AWSCameraConfigurator : MonoBehaviour
    {
        private const int WindowId = 218;

        private Rect _windowRect = new Rect(10, 10, 420, 300);
        private Pivot[] _pivots = new Pivot[0];

        public bool IsActive { get; private set; }

        public void Activate()
        {
            IsActive = !IsActive;
            if (IsActive)
            {
                _pivots = FindObjectsOfType<Pivot>();
            }

            Debug.Log(string.Format("AWSCameraConfigurator {0} ({1} pivots)", IsActive ? "opened" : "closed", _pivots.Length));
        }

        private void OnGUI()
        {
            if (!IsActive)
            {
                return;
            }

            _windowRect = UnityEngine.GUI.Window(WindowId, _windowRect, DrawWindow, "Camera pivots");
        }

        private void DrawWindow(int id)
        {
            float y = 20;
            for (int i = 0; i < _pivots.Length; i++)
            {
                Pivot pivot = _pivots[i];
                if (pivot == null)
                {
                    continue;
                }

                for (int j = 0; j < pivot.Pivots.Count; j++)
                {
                    PivotTypeIsUsed info = pivot.Pivots[j];
                    UnityEngine.GUI.Label(new Rect(10, y, 400, 20), string.Format("{0} {1} {2} pos {3} rot {4}", i, pivot.name,
                        info.pivotType, info.PositionOffset, info.RotationOffset));
                    y += 20;
                }
            }

            UnityEngine.GUI.DragWindow();
        }
    }
}
