/*
 * Gives HUD prefabs a base MonoBehaviour that holds inspector-assigned references to their UI
 * pieces, so a separate control script can reach them through IHComponentDescriptor. On Awake it
 * caches the object's own RectTransform as RootPanel. SelectedGUIElement and PreviousGUIElement
 * are plain settable slots with no logic here. The nested serializable structs group related
 * widgets, mostly one array of Image or Text per digit place. A derived descriptor can then expose
 * a whole gauge, counter, timer or category menu as a single inspector field.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace TellaDor.HUD {
	/// <summary>
	/// Abstract H component descriptor.
	/// This Class is used to get the reference to the 
	/// Assets linked in the prefab to the script in charge
	/// of the control's logic.
	/// </summary>

	public abstract class AbstractHComponentDescriptor : MonoBehaviour, IHComponentDescriptor {
		/// <summary>
		/// Serialized so it can be wired in the inspector. Because this is a struct, the
		/// CategoryComponent property returns a copy, so edits must go to this field, though the
		/// button, sprite and array references inside the copy are shared.
		/// </summary>
		public InstructorCategoryComponent categoryComponent ;

		/// <summary>
		/// No code in this class reads or writes these; they are filled in from outside.
		/// </summary>
		public GameObject SelectedGUIElement { get; set; }
		public GameObject PreviousGUIElement { get; set; }
		public RectTransform RootPanel { get; set; }

		public InstructorCategoryComponent CategoryComponent { 
			get { 
				return categoryComponent ; 
			} 
		}

		/// <summary>
		/// Virtual so derived descriptors can add their own setup; an override must call base.Awake
		/// or RootPanel stays unset. GetComponent returns null when the object has no
		/// RectTransform.
		/// </summary>
		protected virtual void Awake () {
			this.RootPanel = gameObject.GetComponent<RectTransform> () ;
		}

		/// <summary>
		/// Each nested struct is Serializable so Unity can draw it in the inspector and save its
		/// references with the prefab; without the attribute these fields would not be serialized.
		/// </summary>
		[System.Serializable]
		public struct Bar {
			public float           MinValue;
			public float           MaxValue;

			public UnityEngine.UI.Image[] BarComponents;
		}

		/// <summary>
		/// Holds only the value range and the rotation at each end; no code here maps a value to an
		/// angle.
		/// </summary>
		[System.Serializable]
		public struct Needle {
			public Transform Pivot;
			public int MinValue;
			public int MaxValue;
			public float MinValueRotation;
			public float MaxValueRotation;
		}

		/// <summary>
		/// In these LED structs each digit place holds an array of Images rather than one, so the
		/// code that reads them picks entries from the array; how entries match digits depends on
		/// the order set in the prefab.
		/// </summary>
		[System.Serializable]
		public struct LedLitres {
			public Image DecimalPoint;
			[SerializeField]
			public UnityEngine.UI.Image[] NumbersHundred;
			public UnityEngine.UI.Image[] NumbersTen;
			public UnityEngine.UI.Image[] NumbersUnit;
			public UnityEngine.UI.Image[] NumbersDecimal;
		}

		[System.Serializable]
		public struct LedLoeaderTachometer {
			[SerializeField]
			public UnityEngine.UI.Image[] NumbersUnitThousand;
			public UnityEngine.UI.Image[] NumbersHundred;
			public UnityEngine.UI.Image[] NumbersTen;
			public UnityEngine.UI.Image[] NumbersUnit;
			public UnityEngine.UI.Image   Point;
			public UnityEngine.UI.Image   RPMIndicator;
		}

		[System.Serializable]
		public struct LedLoeaderVelocimeter {
			[SerializeField]
			public UnityEngine.UI.Image[] NumbersTen;
			public UnityEngine.UI.Image[] NumbersUnit;
			public UnityEngine.UI.Image   KmhIndicator;
		}

		[System.Serializable]
		public struct LedGear {
			public UnityEngine.UI.Image   LongGearArrow;
			public UnityEngine.UI.Image   ShortGearArrow;
			[SerializeField]
			public UnityEngine.UI.Image[] Numbers;
		}

		[System.Serializable]
		public struct LedKilometer {
			public UnityEngine.UI.Image   KilometerUnit;
			[SerializeField]
			public UnityEngine.UI.Image[] NumbersHundred;
			public UnityEngine.UI.Image[] NumbersTen;
			public UnityEngine.UI.Image[] NumbersUnit;
		}

		[System.Serializable]
		public struct LedExtendedKilometer {
			[SerializeField]
			public UnityEngine.UI.Image[] NumbersHundred;
			public UnityEngine.UI.Image[] NumbersTen;
			public UnityEngine.UI.Image[] NumbersUnit;
			public UnityEngine.UI.Image[] NumbersHundredThousand;
			public UnityEngine.UI.Image[] NumbersTenThousand;
			public UnityEngine.UI.Image[] NumbersUnitThousand;
			public UnityEngine.UI.Image[] NumbersMillion;
		}

		[System.Serializable]
		public struct Percent {
			[SerializeField]
			public Text[] NumbersHundred;
			public Text[] NumbersTen;
			public Text[] NumbersUnit;
		}

		[System.Serializable]
		public struct TonsCargo {
			[SerializeField]
			public Text[] NumbersUnitThousand;
			public Text[] NumbersHundred;
			public Text[] NumbersTen;
			public Text[] NumbersUnit;
		}

		/// <summary>
		/// Unlike ArrayLedTimer below, each digit place here is a single Image, not an array.
		/// </summary>
		[System.Serializable]
		public struct LedTimer {
			public UnityEngine.UI.Image   MinuteSecondPoints;
			public UnityEngine.UI.Image   HourMinutePoints;
			[SerializeField]
			public UnityEngine.UI.Image   NumbersTenMinute;
			public UnityEngine.UI.Image   NumbersUnitMinute;
			public UnityEngine.UI.Image   NumbersTenHour;
			public UnityEngine.UI.Image   NumbersUnitHour;
			public UnityEngine.UI.Image   NumbersTenSecond;
			public UnityEngine.UI.Image   NumbersUnitSecond;
		}
	
		[System.Serializable]
		public struct ArrayLedTimer {
			public UnityEngine.UI.Image   MinuteSecondPoints;
			public UnityEngine.UI.Image   HourMinutePoints;
			[SerializeField]
			public UnityEngine.UI.Image[] NumbersTenMinute;
			public UnityEngine.UI.Image[] NumbersUnitMinute;
			public UnityEngine.UI.Image[] NumbersTenHour;
			public UnityEngine.UI.Image[] NumbersUnitHour;
			public UnityEngine.UI.Image[] NumbersTenSecond;
			public UnityEngine.UI.Image[] NumbersUnitSecond;
		}

		/// <summary>
		/// Besides the digit Image arrays, this adds RectTransform sliders for the unit, ten and
		/// hundred places.
		/// </summary>
		[System.Serializable]
		public struct LedBikeKilometer {
			[SerializeField]
			public UnityEngine.UI.Image[] NumbersUnitThousand;
			public UnityEngine.UI.Image[] NumbersHundred;
			public UnityEngine.UI.Image[] NumbersTen;
			public UnityEngine.UI.Image[] NumbersUnit;
			public RectTransform          UnitSlider;
			public RectTransform          TenSlider;
			public RectTransform          HundredSlider;
		}

		[System.Serializable]
		public struct LedExtendedBikeKilometer {
			[SerializeField]
			public UnityEngine.UI.Image[] NumbersHundredThousand;
			public UnityEngine.UI.Image[] NumbersTenThousand;
			public UnityEngine.UI.Image[] NumbersUnitThousand;
			public UnityEngine.UI.Image[] NumbersHundred;
			public UnityEngine.UI.Image[] NumbersTen;
			public UnityEngine.UI.Image[] NumbersUnit;
			public RectTransform          UnitSlider;
			public RectTransform          TenSlider;
			public RectTransform          HundredSlider;
		}

		/// <summary>
		/// Read from outside only through the CategoryComponent property, which hands back a copy.
		/// </summary>
		[System.Serializable]
		public struct InstructorCategoryComponent {
			[SerializeField]
			public Image OpeningSprite;
			[SerializeField]
			public Button CategoryButton;
			[SerializeField]
			public GameObject[] CategoryOptions;
		}

		[System.Serializable]
		public struct VehicleGroup {
			[SerializeField]
			public Image   vehicleImage;
			public Image[] vehicleDoors;
			public Image   FrontWheel;
			public Image   Ramp;
		}
	}
}
