/*
 * Fills the exercise confirmation screen with the exercise's parameter rows. Scenario, ambient
 * preset and user parameters go to one grid; all other parameters go to the vehicle grid. A row is
 * hidden when its setting does not apply to the chosen vehicle, scenario, weather or product. The
 * scene and vehicle images come from an atlas requested in PostInject. If the atlas is not ready
 * while the rows are built, the icon names wait in sceneParam and vehicleParam until
 * HandleOnAtlasReady applies them. ShowComponent only populates when given
 * HUDExerciseConfirmScreenData, and always moves the selection to accept, cancel or the component
 * itself.
 */
#region

using System;
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

#endregion

namespace TellaDor.HUD
{
	public class HCOM_ExerciseConfirm : AbstractHComponent
	{
		private IConfiguration _configuration;
		private ILocalizationService _localization;
		/// <summary>
		/// Parameter definitions; each key in the screen data is looked up here for its category,
		/// title and possible values.
		/// </summary>
		private ParamDB _paramDB;

		protected HDES_ExerciseConfirm ScenaryAmbientDescriptor;

		[Inject] private IVehicleDatabaseService vehicleDb;

		/// <summary>
		/// Assigned from the return of GetAtlas and again in the ready callback; every use checks
		/// it for null first.
		/// </summary>
		private Atlas vehiclesScenesAtlas;

		private bool hasTraffic;

		[Inject]
		private void PostInject(IConfiguration configuration, ILocalizationService localization)
		{
			_configuration = configuration;
			_localization = localization;
			_paramDB = _configuration.OriginalSimParametersDB;

			// HandleOnAtlasReady is the callback for the atlas request; it stores the atlas and
			// applies any pending icons.
			vehiclesScenesAtlas = _guiService.GetAtlas("HUD_VehiclesAndScenesAtlas.asset", HandleOnAtlasReady);
		}
		
	
		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
		{
			base.InitializeComponent(screen, descriptor);
			ScenaryAmbientDescriptor = (HDES_ExerciseConfirm) descriptor;
		}

		public override void ShowComponent(object screenData)
		{
			// Any other type, or null, skips population, but the selection below still happens.
			var scenarySceenData = screenData as HUDExerciseConfirmScreenData;

			if (scenarySceenData != null)
			{
				CreateParamsHUDElement(scenarySceenData);
			}
			
			EventSystem.current.SetSelectedGameObject(firtSelectedObject);
		}

		/// <summary>
		/// Icon names waiting for the atlas to load; an empty string means nothing is pending.
		/// </summary>
		private string vehicleParam = string.Empty;
		private string sceneParam = string.Empty;

		#region Params Auxiliar Methods

		private void CreateParamsHUDElement(HUDExerciseConfirmScreenData paramsScreenData)
		{
			GameObject XMLInfoParam = Resources.Load<GameObject>("XMLParamsInfoButton");

			// The vehicle key drives every vehicle capability check below; it is empty when the
			// value is null.
			var vehicleKey = paramsScreenData.Params["VEHICLE_TYPE"].IsNotNull() ? paramsScreenData.Params["VEHICLE_TYPE"] : string.Empty;

			// Both flags start true and change only when SCENARIO or WEATHER_TYPE is reached in
			// the loop. An intensity row is hidden only if it comes after them in iteration order.
			// For example, if WEATHER_TYPE has HasIntensity "0" and WEATHER_INTENSITY comes later,
			// that row is hidden; if it came earlier, it would stay visible.
			var isHasIntensity = true;
			var isHasIntensityTraffic = true;
			
			foreach (var param in paramsScreenData.Params)
			{
				var paramData = _paramDB.GetParamByID(param.Key);

				if (paramData.Category.Equals("PracticeCategory") || paramData.Category.Equals("AmbientPresetCategory") || paramData.Category.Equals("UserCategory"))
				{
					// The row is created before the visibility checks, so hidden parameters remain
					// in the grid as inactive children.
					GameObject itemParamGO = HUDTools.AddChild(ScenaryAmbientDescriptor.gridScenaryParameters.gameObject, XMLInfoParam);
					HDES_InfoParam InfoParam = itemParamGO.GetComponent<HDES_InfoParam>();

					if (InfoParam != null)
					{
						if (param.Key.Equals("SCENARIO"))
						{
							// Traffic rows stay visible only when the chosen scenario's HasTraffic
							// string is exactly "1".
							isHasIntensityTraffic = paramData.GetValue(param.Value).HasTraffic.Equals("1");
							if (ScenaryAmbientDescriptor.scenaryImage.IsNotNull())
							{
								// Without the atlas yet, the icon name is kept for
								// HandleOnAtlasReady to apply.
								if (vehiclesScenesAtlas.IsNotNull())
								{
									ScenaryAmbientDescriptor.scenaryImage.sprite = vehiclesScenesAtlas.GetSprite(paramData.GetValue(param.Value).Icon);
									sceneParam = string.Empty;
								}
								else
								{
									sceneParam = paramData.GetValue(param.Value).Icon;
								}
							}
						}

						if (param.Key.Equals("WEATHER_TYPE"))
						{
							isHasIntensity = paramData.GetValue(param.Value).HasIntensity.Equals("1");
						}
						
						// This chain applies at most one hide test per key; a key that passes, or
						// has no test, gets its localized title and value.
						if (param.Key.Equals("TRAFFIC_INTENSITY") && !isHasIntensityTraffic)
						{
							itemParamGO.SetActive(false);
						}else if (param.Key.Equals("WEATHER_INTENSITY") && !isHasIntensity)
						{
							itemParamGO.SetActive(false);
						}else if (param.Key.Equals("SNOW_THICKNESS") && !vehicleDb.GetByMenuKey(vehicleKey).HasSnowThickness())
						{
							itemParamGO.SetActive(false);
						}
						else if (param.Key.Equals("WIND_DIRECTION") && !vehicleDb.GetByMenuKey(vehicleKey).HasWindDirection())
						{
							itemParamGO.SetActive(false);
						}else if (param.Key.Equals("WIND_INTENSITY") && !vehicleDb.GetByMenuKey(vehicleKey).HasWindIntensity())
						{
							itemParamGO.SetActive(false);
						}else if (param.Key.Equals("BREATHALYZER_LEVEL") && !_configuration.ProductModel.ProductHasBreathalyzerLevel)
						{
							itemParamGO.SetActive(false);
						}else if (param.Key.Equals("TIREDNESS_LEVEL") && !_configuration.ProductModel.ProductHasTirednessLevel)
						{
							itemParamGO.SetActive(false);
						}
						else
						{
							InfoParam.m_Title.text = _localization.Get(paramData.Title);

							// A stored value with no matching definition is shown as "-".
							if (paramData.GetValue(param.Value) != null)
							{
								InfoParam.SetParamValue(_localization.Get(paramData.GetValue(param.Value).ShowValueAs));
							}
							else
							{
								InfoParam.SetParamValue("-");
							}
						}
					}
				}
				else
				{
					var itemParamGO =
						HUDTools.AddChild(ScenaryAmbientDescriptor.gridVehicleParameters.gameObject, XMLInfoParam);
					var InfoParam = itemParamGO.GetComponent<HDES_InfoParam>();

					if (InfoParam != null)
					{
						// Sets the vehicle picture from the chosen vehicle type's icon, or defers
						// it until the atlas arrives.
						if (param.Key.Equals("VEHICLE_TYPE") && ScenaryAmbientDescriptor.vehicleImage.IsNotNull() && ScenaryAmbientDescriptor.vehicleImage.IsNotNull())
						{
							if (vehiclesScenesAtlas.IsNotNull())
							{
								ScenaryAmbientDescriptor.vehicleImage.sprite = 
									vehiclesScenesAtlas.GetSprite(paramData.GetValue(param.Value).Icon);
								vehicleParam = string.Empty;
							}
							else
							{
								vehicleParam = paramData.GetValue(param.Value).Icon;
							}
						}

						// For vehicles that allow a load type, the liquid and dangerous-liquid
						// loads replace the vehicle picture with fixed sprite names. Whichever of
						// VEHICLE_TYPE or CHARGE_TYPE comes later in the loop decides the final
						// picture.
						if (param.Key.Equals("CHARGE_TYPE"))
						{
							if (vehicleDb.GetByMenuKey(vehicleKey).AllowableLoadType())
							{
								if (param.Value.Equals("DANGEROUS_LIQUID"))
								{
									if (vehiclesScenesAtlas.IsNotNull() && ScenaryAmbientDescriptor.vehicleImage.IsNotNull())
									{
										ScenaryAmbientDescriptor.vehicleImage.sprite =
											vehiclesScenesAtlas.GetSprite("GP_CamArtCistPeligroso2");
										vehicleParam = string.Empty;
									}
									else
									{
										vehicleParam = "GP_CamArtCistPeligroso2";
									}
								}
								else if (param.Value.Equals("LIQUID"))
								{
									if (vehiclesScenesAtlas.IsNotNull() && ScenaryAmbientDescriptor.vehicleImage.IsNotNull())
									{
										ScenaryAmbientDescriptor.vehicleImage.sprite =
											vehiclesScenesAtlas.GetSprite("GP_CamArtCist2");
										vehicleParam = string.Empty;
									}
									else
									{
										vehicleParam = "GP_CamArtCist2";
									}
								}
							}
							else
							{
								itemParamGO.SetActive(false);
							}
						}

						// Load-position rows are hidden when the vehicle allows no load; continue
						// skips the filling branch so hidden rows keep no text.
						if (param.Key.Equals("POSITION_CHARGE") || param.Key.Equals("LAT_POSITION_CHARGE") ||
						    param.Key.Equals("VERT_POSITION_CHARGE"))
						{
							if (!vehicleDb.GetByMenuKey(vehicleKey).AllowableLoad())
							{
								itemParamGO.SetActive(false);
								continue;
							}
						}

						// Load type and weight rows follow the same rule, using the vehicle's
						// load-type allowance.
						if (param.Key.Equals("CHARGE_TYPE") || param.Key.Equals("WEIGHT_CHARGE"))
						{
							if (!vehicleDb.GetByMenuKey(vehicleKey).AllowableLoadType())
							{
								itemParamGO.SetActive(false);
								continue;
							}
						}

						// Each remaining on-board feature row is hidden when the chosen vehicle
						// lacks that feature; otherwise it is filled.
						if (param.Key.Equals("BLIND_SPOT_SENSOR") && !vehicleDb.GetByMenuKey(vehicleKey).BlindSpotOnBoardOnBoard())
						{
							itemParamGO.SetActive(false);
						}
						else if (param.Key.Equals("CHARGE_VISCOSITY") && !vehicleDb.GetByMenuKey(vehicleKey).AllowableLoadViscosity())
						{
							itemParamGO.SetActive(false);
						}
						else if (param.Key.Equals("SPEED_LIMITER") && !vehicleDb.GetByMenuKey(vehicleKey).SpeedLimiterOnBoard())
						{
							itemParamGO.SetActive(false);
						}
						else if (param.Key.Equals("CRUISE_SPEED") && !vehicleDb.GetByMenuKey(vehicleKey).CruiseSpeedOnBoard())
						{
							itemParamGO.SetActive(false);
						}
						else if (param.Key.Equals("PARKING_SENSOR") && !vehicleDb.GetByMenuKey(vehicleKey).ParkingSensorOnBoard())
						{
							itemParamGO.SetActive(false);
						}
						else if (param.Key.Equals("CHAINS") && !vehicleDb.GetByMenuKey(vehicleKey).HasChainsAvailable())
						{
							itemParamGO.SetActive(false);
						}
						else if (param.Key.Equals("ABS") && !vehicleDb.GetByMenuKey(vehicleKey).ABS())
						{
							itemParamGO.SetActive(false);
						}
						else if (param.Key.Equals("ASR") && !vehicleDb.GetByMenuKey(vehicleKey).ASR())
						{
							itemParamGO.SetActive(false);
						}
						else if (param.Key.Equals("ESP") && !vehicleDb.GetByMenuKey(vehicleKey).ESP())
						{
							itemParamGO.SetActive(false);
						}
						else if (param.Key.Equals("INCLINOMETER") && !vehicleDb.GetByMenuKey(vehicleKey).Inclinometer())
						{
							itemParamGO.SetActive(false);
						}
						else
						{
							InfoParam.m_Title.text = _localization.Get(paramData.Title);

							if (paramData.GetValue(param.Value) != null)
							{
								InfoParam.SetParamValue(_localization.Get(paramData.GetValue(param.Value).ShowValueAs));
							}
							else
							{
								InfoParam.SetParamValue("-");
							}
						}
					}
				}
			}

			// Forces both grids to lay out the rows just added.
			ScenaryAmbientDescriptor.gridScenaryParameters.SetLayoutHorizontal();
			ScenaryAmbientDescriptor.gridScenaryParameters.SetLayoutVertical();

			ScenaryAmbientDescriptor.gridVehicleParameters.SetLayoutHorizontal();
			ScenaryAmbientDescriptor.gridVehicleParameters.SetLayoutVertical();
			
			// Unloads resources no longer referenced and runs a garbage collection after the batch
			// of instantiations.
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}
		
		/// <summary>
		/// Each pending icon is applied only if its target image exists, then cleared so it is not
		/// applied twice.
		/// </summary>
		private void HandleOnAtlasReady(UnityEngine.Object atlas)
		{
			vehiclesScenesAtlas = (Atlas) atlas;
			
			if (!sceneParam.Equals(string.Empty) && ScenaryAmbientDescriptor.scenaryImage.IsNotNull())
			{
				ScenaryAmbientDescriptor.scenaryImage.sprite = vehiclesScenesAtlas.GetSprite(sceneParam);
				sceneParam = string.Empty;
			}
			
			if (!vehicleParam.Equals(string.Empty) &&  ScenaryAmbientDescriptor.vehicleImage.IsNotNull())
			{
				ScenaryAmbientDescriptor.vehicleImage.sprite = vehiclesScenesAtlas.GetSprite(vehicleParam);
				vehicleParam = string.Empty;
			}
		}
		#endregion

		/// <summary>
		/// Prefers the accept button, then the cancel button, and falls back to the component's own
		/// object.
		/// </summary>
		public GameObject firtSelectedObject
		{
			get
			{
				if (ScenaryAmbientDescriptor.acceptButton != null)
				{
					return ScenaryAmbientDescriptor.acceptButton;
				}

				if (ScenaryAmbientDescriptor.cancelButton != null)
				{
					return ScenaryAmbientDescriptor.cancelButton;
				}

				return gameObject;
			}
		}
	}
}
