/*
 * Drives the cruise-control and speed-limiter indicators of a truck panel. Data-bus values (engine
 * running, ignition key, target speed, speed-limit excess) and the vehicle's speed control device
 * events (mode and status changes) update cached fields, then all funnel into SetControlDevice,
 * which redraws the panel from that cached state. Preselected status blinks the current mode's
 * icon through a coroutine. Active status shows a steady icon with the target speed as LED digits,
 * and any other case blanks the panel. Device events are hooked once the vehicle is ready and
 * released in FinalizeInScene.
 */
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
	public class HCOM_TP_OnboardTechnology : TruckPanelHandler, IFinalizeInScene
	{
		private IVehicle vehicleQuery;

		/// <summary>
		/// Cached copy of the bus target speed; it is drawn as digits only while the status is
		/// Active.
		/// </summary>
		private float _targetSpeedInKmH;
		private bool _isEngineRunning;
		private bool _isExceedSpeedLimit;

		private SpeedControlDevice.Mode _currentMode;
		private SpeedControlDevice.Status _currentStatus;
		private const float BlinkRate = 0.3f;
		/// <summary>
		/// True while the matching blink coroutine loops. The coroutine sets it itself, and
		/// clearing it stops that coroutine, so SetControlDevice checks it before starting a second
		/// blinker for the same icon.
		/// </summary>
		private bool _isPreselectedSpeedLimiter;
		private bool _isPreselectedCruiseControl;

		/// <summary>
		/// Handles of the running blink coroutines, kept so that a mode switch or a shutdown can
		/// stop them; they are not reset to null after stopping.
		/// </summary>
		private System.Collections.Generic.IEnumerator<float> limiterCoroutine;
		private System.Collections.Generic.IEnumerator<float> cruiseControlCoroutine;

		private HDES_TP_OnboardTechnology _descOnboardTechnology;

		private ISpeedControlDevice speedControlDevice;

		[Inject]
		private void Init(IOrchestrator orchestrator)
		{
			// Device events can only be hooked once the main vehicle exists, because the speed
			// control device is read from its dynamics.
			hpo.SubscribeVehicleReady(OnVehicleReady);
			this.SubscribeToFlow(orchestrator);
		}

		public void SubscribeToFlow(IOrchestrator orchestrator)
		{
			orchestrator.SubscribeFinalizeInScene(this);
		}

		public void FinalizeInScene()
		{
			// Both checks are needed: OnVehicleReady may never have run, or the vehicle may have
			// no speed control device.
			if (vehicleQuery != null && speedControlDevice != null)
			{
				speedControlDevice.OnModeChanged -= OnModeChanged;
				speedControlDevice.OnStatusChanged -= OnStatusChanged;
			}
		}

		private void OnVehicleReady()
		{
			vehicleQuery = hpo.MainVehicle.Dynamics;
			speedControlDevice = vehicleQuery.GetInteriorComponent<ISpeedControlDevice>();
			// With no device, no events are hooked, so the mode stays None and the panel changes
			// only through the data bus.
			if (ObjectUtil.IsNull(speedControlDevice))
			{
				return;
			}

			speedControlDevice.OnModeChanged += OnModeChanged;
			speedControlDevice.OnStatusChanged += OnStatusChanged;
		}


		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
		{
			_descOnboardTechnology = base.GetComponent<HDES_TP_OnboardTechnology>();

			base.InitializeComponent(screen, descriptor);
		}

		protected override void InitDict()
		{
			base.InitDict();

			// Registers the art image under the IsAutomatic key in the base handler's sprite
			// table.
			this.AddSprite(DataBusKey.IsAutomatic, _descOnboardTechnology.TempomatArtImage);
		}

		protected override void SubscribeToBus()
		{
			base.SubscribeToBus();

			databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
			databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
			databus.SubscribeOnChangeValue(DataBusKey.TargetSpeedInKmH, SetTargetSpeedInKmH);
			databus.SubscribeOnChangeValue(DataBusKey.IsTriyingMoveFasterThanSpeedLimit, SetMoveFasterThanSpeedLimit);
		}

		private void OnModeChanged()
		{
			_currentMode = speedControlDevice.CurrentMode;
			SetControlDevice(false);
		}

		private void OnStatusChanged()
		{
			_currentStatus = speedControlDevice.CurrentStatus;
			SetControlDevice(false);
		}

		/// <summary>
		/// StartPositionKey lets the ignition-start path draw the indicators before the engine
		/// runs; every other caller passes false, so with the engine off they blank the panel.
		/// Example: status Active, mode CruiseControl and target 90 show the steady cruise icon
		/// with digits 0, 9, 0.
		/// </summary>
		private void SetControlDevice(bool StartPositionKey)
		{
			if (_isEngineRunning || StartPositionKey)
			{
				// Preselected hides both speed readouts and blinks only the current mode's icon.
				// Switching mode first stops the other blinker and hides its icon, so the two
				// icons never blink together.
				if (_currentStatus == SpeedControlDevice.Status.Preselected)
				{
					ShutOffKilometer(_descOnboardTechnology.LimiterSpeed);
					ShutOffKilometer(_descOnboardTechnology.CruiseControlSpeed);

					if (_currentMode == SpeedControlDevice.Mode.SpeedLimiter)
					{
						if (_isPreselectedCruiseControl)
						{
							if (ObjectUtil.IsNotNull(cruiseControlCoroutine))
							{
								coroutineService.StopCoroutine(this, cruiseControlCoroutine);
							}
							_isPreselectedCruiseControl = false;
							SetActive(_descOnboardTechnology.CruiseControlImage, false);
						}

						// Because of the flag guard, repeated Preselected events leave an already
						// running blinker alone.
						if (!_isPreselectedSpeedLimiter)
						{
							limiterCoroutine = coroutineService.StartCoroutine(this, PreselectSpeedLimiter(BlinkRate));
						}
					}
					else if (_currentMode == SpeedControlDevice.Mode.CruiseControl)
					{
						if (_isPreselectedSpeedLimiter)
						{
							if (ObjectUtil.IsNotNull(limiterCoroutine))
							{
								coroutineService.StopCoroutine(this, limiterCoroutine);
							}
							_isPreselectedSpeedLimiter = false;
							SetActive(_descOnboardTechnology.LimiterImage, false);
						}


						if (!_isPreselectedCruiseControl)
						{
							cruiseControlCoroutine = coroutineService.StartCoroutine(this, PreselectCruiseSpeed(BlinkRate));
						}
					}
				}
				else if (_currentStatus == SpeedControlDevice.Status.Active)
				{
					// Clearing everything first ends any preselect blinking before the steady icon
					// is drawn.
					ShutOffControlDevice();

					if (_currentMode == SpeedControlDevice.Mode.SpeedLimiter)
					{
						// In limiter mode the icon turns red while the bus reports an attempt to
						// exceed the limit; cruise mode never recolours its icon.
						if (_isExceedSpeedLimit)
						{
							SetWarningColor(_descOnboardTechnology.LimiterImage, true);
						}
						else
						{
							SetWarningColor(_descOnboardTechnology.LimiterImage, false);
						}
						SetActive(_descOnboardTechnology.LimiterImage, true);
						SetKilometer(_descOnboardTechnology.LimiterSpeed, _targetSpeedInKmH);
					}
					else if (_currentMode == SpeedControlDevice.Mode.CruiseControl)
					{
						SetActive(_descOnboardTechnology.CruiseControlImage, true);
						SetKilometer(_descOnboardTechnology.CruiseControlSpeed, _targetSpeedInKmH);
					}
				}
				else if (_currentStatus == SpeedControlDevice.Status.Deactive)
				{
					ShutOffControlDevice();
				}
			}
			else
			{
				// The engine is off and the ignition path did not force a draw, so no indicator
				// may stay lit.
				ShutOffControlDevice();
			}
		}

		private void SetMoveFasterThanSpeedLimit(DataBusObject dataBusObject)
		{
			_isExceedSpeedLimit = (bool)dataBusObject.Value;
			SetControlDevice(false);
		}

		/// <summary>
		/// Stops both blinkers, clears their flags and hides both icons and both readouts. It is
		/// used before an Active redraw, for Deactive and when the engine is off.
		/// </summary>
		private void ShutOffControlDevice()
		{
			if (ObjectUtil.IsNotNull(cruiseControlCoroutine))
			{
				coroutineService.StopCoroutine(this, cruiseControlCoroutine);
			}

			if (ObjectUtil.IsNotNull(limiterCoroutine))
			{
				coroutineService.StopCoroutine(this, limiterCoroutine);
			}

			_isPreselectedSpeedLimiter = false;
			_isPreselectedCruiseControl = false;
			SetActive(_descOnboardTechnology.LimiterImage, false);
			SetActive(_descOnboardTechnology.CruiseControlImage, false);
			ShutOffKilometer(_descOnboardTechnology.LimiterSpeed);
			ShutOffKilometer(_descOnboardTechnology.CruiseControlSpeed);
		}

		protected override void UnsubscribeToBus()
		{
			base.UnsubscribeToBus();

			databus.UnsubscribeOnChangeValue(DataBusKey.TargetSpeedInKmH, SetTargetSpeedInKmH);
			databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
			databus.UnsubscribeOnChangeValue(DataBusKey.IsTriyingMoveFasterThanSpeedLimit, SetMoveFasterThanSpeedLimit);

			databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
			// Stops every coroutine this handler started, including the start-up art animation.
			coroutineService.StopAllCoroutines(this);
		}

		private void IndicatorsAnimation(DataBusObject dataBusObject)
		{
			// Only key position 0 with the engine off plays the start-up sequence: the art image
			// shows for 2 seconds and the indicators are drawn with the current target speed.
			if ((int)dataBusObject.Value == 0 && !_isEngineRunning)
			{
				coroutineService.StartCoroutine(this, InitialAnimation(2.0f));
				// Reads the bus value, falling back to the cached speed, before
				// SetControlDevice(true) bypasses the engine check.
				_targetSpeedInKmH = (float)new DataBusObject(DataBusKey.TargetSpeedInKmH, this.GetValue(DataBusKey.TargetSpeedInKmH, _targetSpeedInKmH)).Value;
				SetControlDevice(true);
			}
		}

		private System.Collections.Generic.IEnumerator<float> InitialAnimation(float seconds)
		{
			SetActive(_descOnboardTechnology.TempomatArtImage, true);
			yield return CoroutineUtils.WaitForSeconds(seconds);
			SetActive(_descOnboardTechnology.TempomatArtImage, false);
		}

		protected override void SetInitialValues()
		{
			base.SetInitialValues();

			_targetSpeedInKmH = 0;
			// Each call here redraws the panel. Once mode None, status Deactive and engine off are
			// all set, the final redraw leaves the panel blank.
			SetTargetSpeedInKmH(new DataBusObject(DataBusKey.TargetSpeedInKmH, this.GetValue(DataBusKey.TargetSpeedInKmH, _targetSpeedInKmH)));

			_currentMode = SpeedControlDevice.Mode.None;
			_currentStatus = SpeedControlDevice.Status.Deactive;

			IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
			SetActive(_descOnboardTechnology.TempomatArtImage, false);
		}

		private void IsEngineRunning(DataBusObject dataBusObject)
		{
			_isEngineRunning = (bool)dataBusObject.Value;
			SetTargetSpeedInKmH(new DataBusObject(DataBusKey.TargetSpeedInKmH, this.GetValue(DataBusKey.TargetSpeedInKmH, _targetSpeedInKmH)));
		}

		private void SetTargetSpeedInKmH(DataBusObject data)
		{
			// The Id check lets callers pass a bus object for another key without overwriting the
			// cached speed. Value must hold a boxed float, or the cast throws.
			_targetSpeedInKmH = data.Id.Equals(DataBusKey.TargetSpeedInKmH) ? (float)data.Value : _targetSpeedInKmH;
			SetControlDevice(false);
		}

		private void SetKilometer(AbstractHComponentDescriptor.LedKilometer ledKilometer, float kilometer)
		{
			// Splits the whole absolute value into digits. For 85: unit 5, ten 8, hundred 8,
			// thousand 0. For 120: unit 0, ten 12, hundred 2, thousand 1. The fraction is dropped
			// and values from 1000 up wrap, so 1234 shows 2, 3, 4.
			int unit = System.Math.Abs((int)kilometer) % 10;
			int ten = (int)System.Math.Abs((int)kilometer) / 10;
			int hundred = (int)System.Math.Abs(ten) % 10;
			int thousand = (int)System.Math.Abs((int)System.Math.Abs(ten) / 10) % 10;

			if (ledKilometer.KilometerUnit != null)
			{
				// The unit label shows only for a positive speed; 0 still lights the zero digits.
				SetActive(ledKilometer.KilometerUnit, kilometer > 0);
			}

			// Each group holds images indexed by digit, and only the image whose index equals the
			// digit is shown. The thousand variable holds the hundreds digit and lights
			// NumbersHundred; hundred holds the tens digit and lights NumbersTen. A digit beyond a
			// group's length shows nothing.
			for (int i = 0; i < ledKilometer.NumbersHundred.Length; i++)
			{
				SetActive(ledKilometer.NumbersHundred[i], i == thousand);
			}

			for (int i = 0; i < ledKilometer.NumbersTen.Length; i++)
			{
				SetActive(ledKilometer.NumbersTen[i], i == hundred);
			}

			for (int i = 0; i < ledKilometer.NumbersUnit.Length; i++)
			{
				SetActive(ledKilometer.NumbersUnit[i], i == unit);
			}
		}

		private void ShutOffKilometer(AbstractHComponentDescriptor.LedKilometer ledKilometer)
		{
			if (ledKilometer.KilometerUnit != null)
			{
				SetActive(ledKilometer.KilometerUnit, false);
			}

			foreach (Image itemValue in ledKilometer.NumbersHundred)
			{
				SetActive(itemValue, false);
			}

			foreach (Image itemValue in ledKilometer.NumbersTen)
			{
				SetActive(itemValue, false);
			}

			foreach (Image itemValue in ledKilometer.NumbersUnit)
			{
				SetActive(itemValue, false);
			}
		}

		/// <summary>
		/// Red marks an attempt to exceed the limit; white restores the normal tint.
		/// </summary>
		public void SetWarningColor(Image sprite, bool on)
		{
			if (on)
			{
				sprite.color = Color.red;
			}
			else
			{
				sprite.color = Color.white;
			}
		}

		#region PRE SELECT COROUTINE

		private System.Collections.Generic.IEnumerator<float> PreselectSpeedLimiter(float _blinkRate)
		{
			bool lastStatus = false;
			// SetControlDevice's guard reads this flag. The icon starts hidden, so the first
			// toggle shows it.
			_isPreselectedSpeedLimiter = true;
			SetActive(_descOnboardTechnology.LimiterImage, false);

			// Toggles the icon every _blinkRate seconds (0.3 from BlinkRate) until the flag is
			// cleared; a cleared flag is seen only at the loop's next wake.
			while (_isPreselectedSpeedLimiter)
			{
				lastStatus = !lastStatus;
				SetActive(_descOnboardTechnology.LimiterImage, lastStatus);

				yield return CoroutineUtils.WaitForSeconds(_blinkRate);
			}

			// When the loop ends because the flag was cleared, rather than by StopCoroutine, the
			// icon is left hidden.
			SetActive(_descOnboardTechnology.LimiterImage, false);
		}

		private System.Collections.Generic.IEnumerator<float> PreselectCruiseSpeed(float _blinkRate)
		{
			bool lastStatus = false;
			_isPreselectedCruiseControl = true;
			SetActive(_descOnboardTechnology.CruiseControlImage, false);

			while (_isPreselectedCruiseControl)
			{
				lastStatus = !lastStatus;
				SetActive(_descOnboardTechnology.CruiseControlImage, lastStatus);

				yield return CoroutineUtils.WaitForSeconds(_blinkRate);
			}

			SetActive(_descOnboardTechnology.CruiseControlImage, false);
		}
		#endregion
	}
}
