/*
 * A ScriptableObject asset of per-vehicle HUD settings assigned in the Inspector. It holds a
 * multiplier, two flags about keeping gasoline and heat angles in bounds, a steering wheel
 * integer, and several GameObject references for dashboard, panel and VR screen objects. Each
 * private serialized field is exposed only through a read-only property, so code using the asset
 * cannot change these values through this class.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// Loads HUD vehicle data.
    /// </summary>
    public class HUDVehicleData : ScriptableObject
    {
        /// <summary>
        /// Unity stores serialized values under these private field names. Renaming a field loses
        /// its value in existing assets unless FormerlySerializedAs is added.
        /// </summary>
        [SerializeField] private int _multiplier;
        [SerializeField] private bool _keepGasolineAngleInBounds;
        [SerializeField] private bool _keepHeatAngleInBounds;
        /// <summary>
        /// The asset only hands out these references; nothing here instantiates, activates or
        /// positions them.
        /// </summary>
        [SerializeField] private GameObject _vehicleDashboard;
        [SerializeField] private GameObject _instructorEventsPanel;
        [SerializeField] private GameObject _telemetryPanel;
        [SerializeField] private int _steeringWheel;
        [SerializeField] private GameObject _pivotDashboardVR;
        [SerializeField] private GameObject _vehicleDashboardVR;
        [SerializeField] private GameObject _additionalIGPanel;
        [SerializeField] private GameObject _inGameScreenVR;

        public int multiplier
        {
            get { return _multiplier; }
        }

        public bool keepGasolineAngleInBounds
        {
            get { return _keepGasolineAngleInBounds; }
        }

        public bool keepHeatAngleInBounds
        {
            get { return _keepHeatAngleInBounds; }
        }

        public GameObject vehicleDashboard
        {
            get { return _vehicleDashboard; }
        }

        public GameObject instructorEventsPanel
        {
            get
            {
                return _instructorEventsPanel;
            }
        }

        public GameObject telemetryPanel
        {
            get
            {
                return _telemetryPanel;
            }
        }

        public int steeringWheel
        {
            get
            {
                return _steeringWheel;
            }
        }

        public GameObject pivotDashboardVR
        {
            get
            {
                return _pivotDashboardVR;
            }
        }

        public GameObject vehicleDashboardVR
        {
            get
            {
                return _vehicleDashboardVR;
            }
        }

        /// <summary>
        /// These two properties use PascalCase while the others use camelCase, so callers must
        /// match each name exactly.
        /// </summary>
        public GameObject AdditionalIGPanel
        {
            get { return _additionalIGPanel; }
        }

        public GameObject InGameScreenVR
        {
            get { return _inGameScreenVR; }
        }
    }
}
