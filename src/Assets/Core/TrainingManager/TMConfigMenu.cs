/*
 * Connects the exercise option controls in the scene to the training-manager global service and
 * the context service. Awake makes sure a "TrainingManager" folder exists in the working directory
 * and casts the injected service to its concrete type as _tmGlobal. The create, delete, save,
 * ConfigParams and launch calls all rely on that cast. ConfigParams reads the scene's toggles and
 * dropdowns into Param pairs. LaunchNewExercise copies the current exercise into the context,
 * loads scene 1, and switches the GUI screen once that load completes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TellaDor;
using UnityEngine;
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Zenject;

namespace TrainingManager
{
	public class TMConfigMenu : MonoBehaviour
	{
		[Inject]
		private IConfiguration _configuration;

		[Inject]
		private IContextService _context;

		[Inject]
		private IBundleService _bundleService;

		[Inject]
		private ITrainingManagerEditorGlobalService _trainingManagerGlobalService;
		
		[Inject]
		private IGUIService _guiService;
		
		public event Action OnExerciseSaved;

		private Dictionary<string, string> _scenarios = new Dictionary<string, string>();
		
		private string id = "0";

		private TellaDor.Services.TrainingManager.TrainingManagerEditorGlobalService _tmGlobal;
		void Awake()
		{
			// We create the TrainingManager folder
			if ( !Directory.Exists( "TrainingManager" ) )
			{
				Directory.CreateDirectory( "TrainingManager" );
			}
			// The `as` cast gives null when the injected service is not this concrete class, and
			// every later _tmGlobal call would then throw.
			_tmGlobal = _trainingManagerGlobalService as TellaDor.Services.TrainingManager.TrainingManagerEditorGlobalService;    
		}

		/// <summary>
		/// Indica si el parámetro solo se usará para guardar en el contexto y pasárselo al simulador como una variable global
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		private bool IsExerciseGlobalParam( string key )
		{
			if ( key == "VEHICLE_TYPE" )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns true only for exactly two values with "ACTIVATE" first, e.g.
		/// {"ACTIVATE","DEACTIVATE"}; a lone {"ACTIVATE"} or any three-value list is treated as a
		/// dropdown.
		/// </summary>
		private bool IsToggleOption(string[] values)
		{
			if( values.Length != 2 || values[0] != "ACTIVATE" )
				return false;

			return true;
		}
		
		List<Param>	_parameters = new List<Param>();
		
		public void ConfigParams(bool configParamsExerciseTemplate)
		{
			_parameters = new List<Param>();
			
			// Only the template of ProductExercises[0] is read. A parameter whose key names no
			// scene GameObject is logged and skipped, so _parameters can be shorter than the
			// template's list.
			foreach( Param param in _configuration.ExerciseTemplatesDB[_configuration.ProductExercises[0]].Parameters )
			{
				var optionGroup = GameObject.Find( param.key );

				if( ObjectUtil.IsNotNull( optionGroup ) )
				{
					var value = "";
					if( IsToggleOption(param.values) )
					{
						var toggle = optionGroup.GetComponentInChildren<Toggle>();
						// Toggles are stored as the words ACTIVATE or DEACTIVATE. Dropdowns are
						// stored as their visible caption text, not their index.
						value = toggle.isOn ? "ACTIVATE" : "DEACTIVATE";
					}else
					{
						var dropDown = optionGroup.GetComponentInChildren<Dropdown>();
						value = dropDown.captionText.text;
					}
					
					var newParam = new Param( param.key , value );
					_parameters.Add(newParam); 
				}
				else
				{
					Debug.Log( param.key  + " not found" );
				}
			}

			if ( configParamsExerciseTemplate )
			{
				_tmGlobal.ConfigParamsExerciseTemplate( _parameters );
			}
		}

		private void LoadValues()
		{
			foreach( Param param in _configuration.ExerciseTemplatesDB[_configuration.ProductExercises[0]].Parameters )
			{
				// PlayerPrefs.GetInt gives 0 for a key never saved, which leaves the toggle off or
				// selects the first dropdown entry. Each parameter key must name a GameObject in
				// the scene here.
				int optionIndex = PlayerPrefs.GetInt( param.key );

				var optionGroup = GameObject.Find( param.key );
				if( IsToggleOption(param.values) )
				{
					var toggle = optionGroup.GetComponentInChildren<Toggle>();
					toggle.isOn = (optionIndex == 1);
				}else
				{
					var dropDown = optionGroup.GetComponentInChildren<Dropdown>();
					dropDown.value = optionIndex;
				}
			}
		}

		public void CreateExerciseTemplate()
		{
			// A fresh 32-hex-digit GUID ("N" format, no hyphens) is set as Id before
			// CreateExerciseTemplate and CreateExerciseFolders are called.
			_tmGlobal.Id = Guid.NewGuid().ToString("N");
			_tmGlobal.CreateExerciseTemplate();
			_tmGlobal.CreateExerciseFolders();
		}

		public void DeleteExerciseTemplate()
		{
			_tmGlobal.DeleteExerciseFolders();
		}

		public void SaveExerciseTemplate()
		{
			_tmGlobal.SaveExerciseTemplate();
			// Listeners are notified only after SaveExerciseTemplate returns; an exception there
			// skips the event.
			OnExerciseSaved?.Invoke();
		}

		private void AddParameterToContext( string key , string value )
		{
			// Null or empty values are never added to the context.
			if ( !string.IsNullOrEmpty( value ) )
			{
				_context.OriginalExerciseParameteres.Add( key , value );
			}
		}

		public void LaunchNewExercise()
		{
			_tmGlobal.Mode = TellaDor.Services.TrainingManager.TrainingManagerEditorGlobalService.TrainingManagerMode.CREATE;

			foreach ( var param in _trainingManagerGlobalService.Exercise.Parameters )
			{
				AddParameterToContext( param.key , param.value );
			}

			_context.CurrentExerciseConfiguration = new TellaDor.ExerciseConfiguration(_trainingManagerGlobalService.Exercise);
			
			// The handler is attached before LoadScene so it sees this load. LoadScreen detaches
			// itself, so it runs for one scene load only.
			SceneManager.sceneLoaded += LoadScreen;
			SceneManager.LoadScene( 1 );
		}
		
		private void LoadScreen( Scene arg0, LoadSceneMode arg1 )
		{
			SceneManager.sceneLoaded -= LoadScreen;
			_guiService.ChangeScreen("InteropInterludeScreen");
		}
	}
}
