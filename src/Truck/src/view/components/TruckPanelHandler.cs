/*
 * The base for truck dashboard components that read values from the injected data bus and draw
 * them as needles, bars and on/off images. InitializeComponent runs the base setup, then the
 * InitDict, SubscribeToBus and SetInitialValues hooks, in that order. InitDict replaces the sprite
 * map, so any sprites added before it are discarded. Needles animate in coroutines owned by the
 * coroutine service; destruction stops them and unsubscribes. Visibility is expressed through
 * alpha.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TellaDor.Services;

namespace TellaDor.HUD
{
	public class TruckPanelHandler : AbstractHComponent
	{
		[Inject]
		protected TellaDor.Services.IDataBusService 			databus;
		[Inject]
		protected TellaDor.Services.IVehicleDatabaseService	vehicledb;
		[Inject]
		protected VehicleDynamics.IVehicleService			hpo;
		[Inject]
		protected TellaDor.Services.ICoroutineService		coroutineService;

		protected Dictionary<DataBusKey, List<Image>>	sprites = new Dictionary<DataBusKey, List<Image>>();
		/// <summary>
		/// Lerp factor per second: each frame the needle covers 1.5 × deltaTime of the remaining
		/// angle, for example 2.5% at 60 fps.
		/// </summary>
		protected float 								_needleVelocity = 1.5f;

		public override void ShowComponent (object screenData)
		{
		}

		public override void InitializeComponent (IHScreen screen, IHComponentDescriptor descriptor)
		{
			base.InitializeComponent(screen, descriptor);

			InitDict();
			SubscribeToBus();
			SetInitialValues();
		}
		
		protected virtual void InitDict()
		{
			sprites = new Dictionary<DataBusKey, List<Image>>();
		}
		
		protected void AddSprite(DataBusKey key, Image sprite)
		{
			if (sprites == null) {
				sprites = new Dictionary<DataBusKey, List<Image>>();
			}
			if(!sprites.ContainsKey(key)) {
				sprites.Add(key, new List<Image>());
			}
			sprites[key].Add(sprite);
		}
		
		protected virtual void SubscribeToBus()
		{
			
		}
		
		protected virtual void UnsubscribeToBus()
		{
			
		}
		
		protected virtual void SetInitialValues()
		{
			
		}
		
		protected T GetValue<T>(DataBusKey id, T defaultValue)
		{
			DataBusObject obj;
			if( databus.TryRead(id, out obj) ) return (T)obj.Value;
			return defaultValue;
		}
		
		protected virtual void ApplyOnPanel(DataBusObject dataBusObject)
		{
			// Throws KeyNotFoundException when no image was registered for the key, and the bus
			// value must be a boxed bool.
			foreach (var sprite in sprites[dataBusObject.Id]) {
				SetActive(sprite, (bool)dataBusObject.Value);
			}
		}
		
		public void SetActive( Image sprite, bool set )
		{
			Color color = sprite.color;
			color.a 	= set ? 1.0f : 0.0f;
			sprite.color= color;
		}

		public void SetActive( Text text, bool set )
		{
			Color color = text.color;
			color.a 	= set ? 1.0f : 0.0f;
			text.color	= color;
		}

		protected float NeedleValueFor(DataBusKey id)
		{
			DataBusObject obj;
			if (! databus.TryRead (id, out obj))
				return 0.0f;

			return (float)obj.Value;
		}

		public void RegisterNeedle(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue)
		{
			// Each call starts another coroutine owned by this component; UnRegisterNeedle stops
			// all of them, not just one.
			coroutineService.StartCoroutine(this, SmoothRotation(needle, needleValue));
		}

		public void UnRegisterNeedle() 
		{
			coroutineService.StopAllCoroutines (this);
		}

		protected IEnumerator<float> SmoothReverseRotation(AbstractHComponentDescriptor.Needle needle, Func<float> value)
		{
			float currentValue		= needle.Pivot.localEulerAngles.z;
			float destinationValue	= CalculateRotation(needle, CalculateNeedleValue(needle, value));

			while ( Math.Abs(destinationValue - currentValue) > 0.1f ) 
			{
				destinationValue	= CalculateRotation(needle, CalculateNeedleValue(needle, value));
				
				yield return CoroutineUtils.WaitForTheNextFrame();

				if ( Math.Abs(destinationValue - currentValue) < 0.1f ) 
				{
					SetRotation (needle.Pivot, destinationValue);
				}
				else
				{
					currentValue	= Mathf.Lerp( currentValue, destinationValue, _needleVelocity * Time.deltaTime);
					SetRotation (needle.Pivot, currentValue);
				}
			}
		}

		protected IEnumerator<float> SmoothRotation(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue)
		{
			// localEulerAngles reports z in the 0–360 range, so the start angle is wrapped to
			// −180..180 to match the destination; for example, 350 becomes −10.
			float currentValue		= KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
			float destinationValue	= CalculateRotation(needle, CalculateNeedleValue(needle, needleValue));

			// Runs until the coroutine service stops it. Within 0.1 degrees it snaps to the
			// target, otherwise it lerps; for example, current 0, target 90 and factor 0.025 move
			// it 2.25 degrees this frame.
			while (true) 
			{
				destinationValue	= KeepAngleInBounds(CalculateRotation(needle, CalculateNeedleValue(needle, needleValue)));
				
				yield return CoroutineUtils.WaitForTheNextFrame();
				
				if ( Math.Abs(destinationValue - currentValue) < 0.1f ) 
				{
					SetRotation (needle.Pivot, destinationValue);
				}
				else
				{
					currentValue	= KeepAngleInBounds(Mathf.Lerp( currentValue, destinationValue, _needleVelocity * Time.deltaTime));

					SetRotation (needle.Pivot, currentValue);
				}
			}
		}

		protected float CalculateRotation(AbstractHComponentDescriptor.Needle needle, float value)
		{
			// A linear map from the value range to the angle range; MinValue and MaxValue must
			// differ. Example: min 0, max 100, rotations from 120 to −120, and a value of 25 give
			// 120 + (−2.4 × 25) = 60.
			return needle.MinValueRotation + ((needle.MaxValueRotation - needle.MinValueRotation) / ((float)(needle.MaxValue - needle.MinValue))) * (value - needle.MinValue);
		}

		public void SetRotation(Transform pivot, float rotation)
		{
			pivot.eulerAngles = new Vector3(0.0f, 0.0f, rotation);
		}
		
		protected float KeepAngleInBounds(float currentValue)
		{
			// Adds or subtracts whole turns until the angle lies within −180..180; for example,
			// 540 becomes 180 and −270 becomes 90.
			while (currentValue > 180)
				currentValue -= 360;
			while (currentValue < -180)
				currentValue += 360;
			return currentValue;
		}
		
		protected float CalculateNeedleValue(AbstractHComponentDescriptor.Needle needle, Func<float> value)
		{
			// Uses the magnitude, so a negative reading shows like its positive counterpart, then
			// clamps it into the needle's range.
			return Mathf.Clamp(Mathf.Abs(value()), (float)needle.MinValue, (float)needle.MaxValue);
		}
		
		void Close()
		{
			coroutineService.StopAllCoroutines(this);
			UnsubscribeToBus();
		}

		void OnDestroy()
		{
			Close();

			foreach(var key in sprites.Keys.ToList())
			{
				sprites[key].Clear();
				sprites[key] = null;
			}
			sprites.Clear();
			sprites = null;
		}
		
		protected void DrawBar(DataBusObject dataBusObject, AbstractHComponentDescriptor.Bar bar)
		{
			float value	= (float)dataBusObject.Value;
			float min	= bar.MinValue;
			float max	= bar.MaxValue;
			
			for (int i = 0; i < bar.BarComponents.Length; i++) 
			{
				// Segment i lights once the value reaches min + i × (max − min) / count. For
				// example, min 0, max 100 and 4 segments light at 0, 25, 50 and 75, so a value of
				// 60 lights three.
				SetActive(bar.BarComponents[i], (value >= (((max - min)/ bar.BarComponents.Length) * i + min) ));
			}
		}

		protected void SetImagesActive(Image[] images, bool state)
		{
			foreach (Image img in images)
			{
				SetActive (img, state);		
			}
		}

		protected void SetTextsActive(Text[] text, bool state)
		{
			foreach (Text txt in text) 
			{
				SetActive (txt, state);		
			}
		}
	}
}
