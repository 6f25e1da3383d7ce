/*
 * Each class that derives from AbstractHComponentDescriptor declares only fields and no methods.
 * These fields are mostly Unity UI references, plus a few strings, arrays and numeric defaults,
 * and are filled in through the Inspector so other code can reach one HUD panel's widgets by name.
 * HDES_InfoParam and UIGoal are the only classes with behavior, and both are small setters that
 * write text or toggle GameObjects. The file imports UnityEngine.UI but not UnityEngine, so
 * Header, Tooltip, SerializeField, MonoBehaviour, GameObject and CanvasGroup are written with
 * their full UnityEngine prefix.
 */
using System;

using UnityEngine.UI;
using System.Collections.Generic;


namespace TellaDor.HUD
{
    /// <summary>
    /// Stores the images for the slow and fast states side by side with a ratio, so whatever reads
    /// this descriptor has both visuals and the threshold in one place.
    /// </summary>
    public class HDES_BDZP_RabbitTurtleMode : AbstractHComponentDescriptor
    {
        public Image SlowMode;
        public Image FastMode;
        /// <summary>
        /// Unity applies the 0.5 initializer to new components and on Reset; values already saved
        /// in scenes or prefabs keep what was stored.
        /// </summary>
        public float switchModeRatio = .5f;
    }
    public class HDES_BHP_BeltHandbrakePreheating : AbstractHComponentDescriptor
    {
        public Image Belt;
        public Image Handbrake;

        public Image Preheating;
    }

    public class HDES_BHP_Failures : AbstractHComponentDescriptor
    {
        public Image EngineOilPressureWarning;
        public Image Battery;
    }

    /// <summary>
    /// Each gauge has two widgets, a Needle and a FilledBar, so one value can drive either a dial
    /// or a bar depending on which reference is assigned.
    /// </summary>
    public class HDES_BHP_Indicators : AbstractHComponentDescriptor
    {
        public Needle FuelNeedle;
        public FilledBar FuelBar;

        public Needle WaterTemperatureNeedle;
        public FilledBar WaterTemperatureBar;

        public Needle HydraulicOilTemperatureNeedle;
        public FilledBar HydraulicOilTemperatureBar;
    }

    public class HDES_BHP_Lights : AbstractHComponentDescriptor
    {
        /// <summary>
        /// One declaration with two names; both fields are public and serialized exactly as if
        /// declared separately.
        /// </summary>
        public Image FrontLights, Warning;
    }

    public class HDES_BHP_SpecialFunctions : AbstractHComponentDescriptor
    {
        public Image SlowMode;
        public Image FastMode;
        public Image BlockArm;
    }

    public class HDES_BP_BikeFailures: AbstractHComponentDescriptor
    {
        public Image FuelFailure;
        public Image MotorFailure; 
        public Image Neutral;

        /// <summary>
        /// The array's length and order come from the Inspector, so any code indexing it by gear
        /// depends on how the prefab was set up.
        /// </summary>
        public Image[] Gears;
    }
    public class HDES_BP_Gasoline : AbstractHComponentDescriptor
    {
        public Needle FuelNeedle;
    }

    /// <summary>
    /// Day and night variants are kept as separate images for the background and the fuel needle,
    /// so a theme switch is a matter of toggling paired references.
    /// </summary>
    public class HDES_BP_Lights : AbstractHComponentDescriptor
    {
        public Image BeamLights, LeftBlinker, RightBlinker;

        public Image DayBackground;
        public Image NightBackground;

        public Image DayFuelNeedle;
        public Image NightFuelNeedle;
    }
    /// <summary>
    /// The two odometer fields use different component types, LedBikeKilometer and
    /// LedExtendedBikeKilometer, so they are not interchangeable in the Inspector.
    /// </summary>
    public class HDES_BP_Odometers : AbstractHComponentDescriptor
    {
        public LedBikeKilometer DistanceTraveled;
        public LedExtendedBikeKilometer Odometer;

    }

    public class HDES_BP_RPM : AbstractHComponentDescriptor
    {
        public Needle RPMNeedle;
    }

    public class HDES_BDZP_Lights: AbstractHComponentDescriptor
    {
        
        public Image FrontLights;
        public Image BackLights;

    }

	/// <summary>
	/// Holds a layout group for rows plus accept and cancel controls; the buttons are typed as
	/// Selectable, so any selectable UI control can be assigned, not just a Button.
	/// </summary>
	public class HDES_Configuration: AbstractHComponentDescriptor
	{
		public UnityEngine.UI.VerticalLayoutGroup GridGameObject;
	
	    [UnityEngine.TooltipAttribute("Nombres/ids de los parametros que debe escuchar este componente para activar el metodo de cambio en los datos a mostrar")]
	    public UnityEngine.UI.Selectable AcceptButton;
		public UnityEngine.UI.Selectable CancelButton;
		
		/// <summary>
		/// Plain string IDs; nothing here checks them, so a misspelled ID only shows up when the
		/// consuming code fails to match it.
		/// </summary>
		public string[] ListenParametersIDs;
	}

	public class HDES_CoursesTeachingPlan: AbstractHComponentDescriptor
	{
		public UnityEngine.UI.VerticalLayoutGroup GridGameObject;
		public UnityEngine.UI.Selectable BackButton;
	}

    /// <summary>
    /// Groups a digit button reference, a title, a cancel control, a horizontal grid and a help
    /// GameObject with two event-name strings for one form.
    /// </summary>
    public class HDES_CPFDigits : AbstractHComponentDescriptor
    {
        public HUD_E_CPFDigit lastNumberButton;


        public Text formTitle;
        public Selectable cancelButton;
        public HorizontalLayoutGroup grid;

        public UnityEngine.GameObject infoHelpGroup;

        /// <summary>
        /// Event names are kept as strings set per prefab; since this class has no logic, matching
        /// them to actual events happens elsewhere and a typo surfaces only at run time.
        /// </summary>
        public string CPFConfirmReadEventName;
        public string CPFCancelReadEventName;
    }

    public class HDES_DP_Failures : AbstractHComponentDescriptor
    {
        /// <summary>
        /// A single declaration of nine Image fields; each is serialized separately and shows as
        /// its own slot in the Inspector.
        /// </summary>
        public Image AirPressureWarning, EngineFailure, TransmissionFailure, EngineOilPressureWarning, TransmissionOilFilterFailure, Battery, TipperPositionFailure, Caution, WaterOverheating;
    }

    public class HDES_DP_Indicators : AbstractHComponentDescriptor
    {
        public Bar FuelBar, WaterTemperatureBar, ConverterOilTemperatureBar, HydraulicOilTemperatureBar;
        public Bar Retarder; //this means flecha mecánica (RM51)
        public Image RetarderIcon;
        public Bar RetarderOilTemperature;
    }

    public class HDES_DP_Lights : AbstractHComponentDescriptor
    {
        public Image BeamLights, CrossLights, FrontFogLights, RearFogLights, LeftBlinker, RightBlinker, Warning;
    }

    public class HDES_EH5000_AutoSpeedMode : AbstractHComponentDescriptor
    {
        public Image AutoRetard;
        public Image Off;
        public Image AutoCruise;

		//mejora details////////////////////////////////
        public Image InitAnimDefault;
		/// <summary>
		/// An array of Text components whose size is set in the Inspector.
		/// </summary>
		public Text[] KmPerHourIconsInPanel;
		//end mejora details////////////////////////////////
    }

    public class HDES_EH5000_Brakes : AbstractHComponentDescriptor
    {
        /// <summary>
        /// Header draws a "Brakes" heading in the Inspector above ParkingBrake; it has no effect at
        /// run time.
        /// </summary>
        [UnityEngine.Header("Brakes")]
        public Image ParkingBrake;
        public Image LoadDumpBrake;
        public Image MaxRetarderLevel;
    }

    public class HDES_EH5000_Dump : AbstractHComponentDescriptor
    {
        public Image HoistLightDumpNotFloating;
        public Image DumpUp;
    }

    public class HDES_EH5000_Failures : AbstractHComponentDescriptor
    {
        /// <summary>
        /// Several warnings come in white, amber or red variants as separate images, so showing a
        /// severity means choosing which image of the set to enable.
        /// </summary>
        public Image caution;
        public Image coolingLiquidOverheatingWhite;
        public Image coolingLiquidOverheatingAmbar;
        public Image coolingLiquidOverheatingRed;
        public Image oilPressureWhite;
        public Image oilPressureRed;
        public Image oilTemperatureWhite;
        public Image oilTemperatureRed;
        public Image fuelLevelWhite;
        public Image fuelLevelRed;
        public Image warning;
        public Image engineOverHeat;
        public Image transmissionOilPressureLow;
        public Image hydraulicOilTempHigh;
        public Image crawlerTension;
        public Image hydraulicTempWhite;
        public Image hydraulicTempRed;
    }

    public class HDES_EH5000_GrillDry : AbstractHComponentDescriptor
    {
        public Image GrillDry;
    }

    /// <summary>
    /// Each of the four readings pairs an Image array with a SetableSlider from the
    /// VehiclePhysics.UI namespace. That namespace is not imported, which is why the type is fully
    /// qualified.
    /// </summary>
    public class HDES_EH5000_Indicators : AbstractHComponentDescriptor
    {
        public UnityEngine.UI.Image[] waterTempBar;
        public VehiclePhysics.UI.SetableSlider waterTemperatureSlider;
        public UnityEngine.UI.Image[] oilPressureBar;
        public VehiclePhysics.UI.SetableSlider oilPressureSlider;
        public UnityEngine.UI.Image[] oilTemperatureBar;
        public VehiclePhysics.UI.SetableSlider oilTemperatureSlider;
        public UnityEngine.UI.Image[] fuelLevelBar;
        public VehiclePhysics.UI.SetableSlider fuelLevelSlider;
    }

    public class HDES_EH5000_Load : AbstractHComponentDescriptor
    {
        [UnityEngine.Header("Load")]
        public Image truckLoadingIcon;
        public Text fillRate;
        public Text percentajeSymbol;
        public Image loadIcon;
        public Text unloadedTon;
        public Text tSymbol;
    }

    /// <summary>
    /// For each of the four readings there is an ON and an OFF pair, each holding a Needle and the
    /// Image that renders it.
    /// </summary>
    public class HDES_EH5000_Needles : AbstractHComponentDescriptor
    {
        public Needle oilPressureNeedleON;
        public Image oilPressureNeedleImageON;
        public Needle oilPressureNeedleOFF;
        public Image oilPressureNeedleImageOFF;
        public Needle fuelNeedleON;
        public Image fuelNeedleImageON;
        public Needle fuelNeedleOFF;
        public Image fuelNeedleImageOFF;
        public Needle coolingLiqNeedleON;
        public Image coolingLiqNeedleImageON;
        public Needle coolingLiqNeedleOFF;
        public Image coolingLiqNeedleImageOFF;
        public Needle oilTempNeedleON;
        public Image oilTempNeedleImageON;
        public Needle oilTempNeedleOFF;
        public Image oilTempNeedleImageOFF;

        public UnityEngine.UI.Image[] indicatorBars;
    }

    public class HDES_EH5000_RPM : AbstractHComponentDescriptor
    {
		//mejora details////////////////////////////////
		[UnityEngine.Header("RPM")]
		public UnityEngine.UI.Image RPMMask;
		public UnityEngine.UI.Image RPMIcon;
		public UnityEngine.UI.Text[] kmPerHourImages;

        /// <summary>
        /// Unity applies the 125 initializer to new components; instances already serialized keep
        /// their saved value.
        /// </summary>
        public float maxRPMValue = 125f;
		//end mejora details////////////////////////////////
    }

    public class HDES_EX5500_Indicators :  AbstractHComponentDescriptor
    {
        public UnityEngine.UI.Image[] indicatorComponents;

        /// <summary>
        /// Four FilledBar fields declared together, plus a separate Image mask for fuel.
        /// </summary>
        public FilledBar oilPressureBar, oilHydrPressureBar, coolingLiqBar, oilTemperatureBar;

        public UnityEngine.UI.Image fuelBarMask;
    }

	public class HDES_EX5500_Load: AbstractHComponentDescriptor
	{
		[UnityEngine.Header("Load")]
		public Image bucketIcon;
		public Text fillRate;
		public Text percentajeSymbol;
		public Image loadOnDumperIcon;
		public Text unloadedTonOnDumper;
		public Text tSymbol;
	}

    public class HDES_EX5500_Needles : AbstractHComponentDescriptor
    {
        public Needle oilPressureNeedleON;
        public Image oilPressureNeedleImageON;
        public Needle oilPressureNeedleOFF;
        public Image oilPressureNeedleImageOFF;
        public Needle oilHydraPressureNeeldleON;
        public Image oilHydraPressureNeeldleImageON;
        public Needle oilHydraPressureNeeldleOFF;
        public Image oilHydraPressureNeeldleImageOFF;
        public Needle coolingLiqNeedleON;
        public Image coolingLiqNeedleImageON;
        public Needle coolingLiqNeedleOFF;
        public Image coolingLiqNeedleImageOFF;
        public Needle oilTempNeedleON;
        public Image oilTempNeedleImageON;
        public Needle oilTempNeedleOFF;
        public Image oilTempNeedleImageOFF;
    }

	public class HDES_EX5500_PrelubHeavyLoadAndOverRun: AbstractHComponentDescriptor
    {
        public UnityEngine.UI.Image overRun, prelub, heavyLoad;
    }

    public class HDES_EX5500_RabbitTurtle : AbstractHComponentDescriptor
    {
        public UnityEngine.UI.Image rabbit, turtle;
    }

	/// <summary>
	/// Unlike the similar menu descriptors, accept and cancel are held as GameObject rather than
	/// Selectable, so code using them gets the object and must fetch any component itself.
	/// </summary>
	public class HDES_ExerciseConfirm: AbstractHComponentDescriptor
	{
		public UnityEngine.UI.VerticalLayoutGroup gridScenaryParameters;
		public UnityEngine.UI.VerticalLayoutGroup gridVehicleParameters;
		public UnityEngine.GameObject acceptButton;
		public UnityEngine.GameObject cancelButton;

		public UnityEngine.UI.Image scenaryImage;
		public UnityEngine.UI.Image vehicleImage;
	}
	
	public class HDES_TeachingPlanConfirm: AbstractHComponentDescriptor
	{
		public UnityEngine.UI.VerticalLayoutGroup gridGoals;
		public UnityEngine.UI.Text courseText;
		public UnityEngine.UI.Text exerciseText;
		public UnityEngine.UI.Text descriptionText;
		public UnityEngine.UI.Selectable acceptSelectable;
		public UnityEngine.UI.Selectable cancelSelectable;

	}

    public class HDES_ExercisesTeachingPlan : AbstractHComponentDescriptor
    {
        public UnityEngine.UI.VerticalLayoutGroup GridGameObject;
        public UnityEngine.UI.Selectable BackButton;
    }

	public class HDES_FreePracticeMenu : AbstractHComponentDescriptor
	{
		public UnityEngine.UI.VerticalLayoutGroup GridGameObject;
		public UnityEngine.UI.Selectable AcceptButton;
		public UnityEngine.UI.Selectable CancelButton;
	}

	/// <summary>
	/// Derives directly from MonoBehaviour rather than from AbstractHComponentDescriptor, so it is
	/// a standalone component for one parameter row.
	/// </summary>
	public class HDES_InfoParam : UnityEngine.MonoBehaviour
	{
        /// <summary>
        /// Private but serialized, so it is assigned in the Inspector while code outside the class
        /// can change its text only through SetParamValue.
        /// </summary>
        [UnityEngine.SerializeField] UnityEngine.UI.Text m_value;

        public UnityEngine.UI.Text m_Title;

        public UnityEngine.UI.Image m_Icon;

        /// <summary>
        /// If m_value is unassigned, the call does nothing instead of throwing.
        /// </summary>
        public void SetParamValue( string valuestr)
        {
            if ( m_value != null)
            {
                m_value.text = valuestr;
            }
        }
	}

    public class HDES_IG_GoalsPanel : AbstractHComponentDescriptor
    {
        /// <summary>
        /// As a const this is not serialized and cannot be edited in the Inspector, and it is not
        /// applied to the goals list by this class.
        /// </summary>
        public const int MaxObjectives = 4;

		/// <summary>
		/// The initializer keeps goals non-null for code that runs before deserialization; Unity
		/// then replaces the list with the serialized entries.
		/// </summary>
		public System.Collections.Generic.List<UIGoal> goals = new System.Collections.Generic.List<UIGoal>();
    }

	/// <summary>
	/// Serializable, so UIGoal entries are stored inline in the goals list of HDES_IG_GoalsPanel
	/// and their references are set per element in the Inspector.
	/// </summary>
	[Serializable]
	public class UIGoal
	{
		public UnityEngine.GameObject root;
		public UnityEngine.UI.Text goalName;
		public UnityEngine.UI.Text goalValue;
		public UnityEngine.UI.Image check;

		/// <summary>
		/// None of the UIGoal methods check for null, so calling them with an unassigned reference
		/// throws.
		/// </summary>
		public void SetActive(bool set)
		{
			root.SetActive(set);
		}
		
		public void SetGoalName(string name)
		{
			goalName.text = name;
		}
		
		public void SetGoalValue(int currentValue, int goal)
		{
			// The 00 format pads to at least two digits without cutting longer numbers: 3 of 10
			// gives "03/10", and 120 of 150 gives "120/150".
			goalValue.text = string.Format("{0:00}/{1:00}", currentValue, goal);
			// The check mark is shown only on exact equality, so a currentValue above the goal
			// hides it again.
			check.gameObject.SetActive(currentValue == goal);
		}
	}

	public class HDES_IG_InclinometerPanel : AbstractHComponentDescriptor
    {
        public UnityEngine.UI.Image Pitching, Rolling;
    }

	public class HDES_IG_IndicationsPanel : AbstractHComponentDescriptor
	{
		public UnityEngine.UI.Image indicationImage;
		public UnityEngine.UI.Text indicationText;
		public UnityEngine.UI.Text indicationTitle;


        #region Initial Screen Components
        /// <summary>
        /// CanvasGroup references let the body, header and whole panel each be faded or made
        /// non-interactive as one unit.
        /// </summary>
        public UnityEngine.CanvasGroup indicationBody;
        public UnityEngine.CanvasGroup indicationHeader;
        public UnityEngine.CanvasGroup indicationPanel;
        #endregion


    }
}
