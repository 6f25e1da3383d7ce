using System.Text;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// On-screen telemetry of one vehicle (the VehicleBase it sits on or its parent's).
    /// TelemetryGUIController shows one of them at a time with ShowData.
    /// </summary>
    public class ExtendedTelemetryGUI : MonoBehaviour
    {
        public VehicleBase vehicle;
        public Rect area = new Rect(8, 8, 420, 300);

        private bool showData;
        private readonly StringBuilder text = new StringBuilder();

        public bool IsShowingData
        {
            get { return showData; }
        }

        public void ShowData(bool show)
        {
            showData = show;
        }

        public string GetTelemetryText()
        {
            text.Length = 0;
            if (vehicle == null)
            {
                vehicle = GetComponentInParent<VehicleBase>();
            }
            if (vehicle == null)
            {
                return string.Empty;
            }

            text.AppendLine(vehicle.name);
            text.AppendLine(string.Format("Speed: {0:0.0} km/h", vehicle.speed * 3.6f));
            for (int i = 0; i < vehicle.wheelCount; i++)
            {
                VehicleBase.WheelState wheel = vehicle.wheelState[i];
                if (wheel == null)
                {
                    continue;
                }
                text.AppendLine(string.Format("W{0} {1} load:{2:0.00} slip:{3:0.00} susp:{4:0.00}",
                    i, wheel.grounded ? "G" : "-", wheel.normalizedLoad, wheel.combinedTireSlip, wheel.suspensionCompression));
            }
            return text.ToString();
        }

        private void OnGUI()
        {
            if (!showData)
            {
                return;
            }
            GUI.Box(area, GetTelemetryText());
        }
    }
}
