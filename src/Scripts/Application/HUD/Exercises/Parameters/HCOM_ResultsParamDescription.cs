/*
 * Fills a results panel with the vehicle, scenario and session time read from the exercise's
 * original parameters, plus infraction and praxis error counts, and a title, description and icon
 * area that changes as events arrive through the event hub. InitializeComponent reads the three
 * context values, subscribes to three event types and requests two atlases, and ShowComponent
 * writes the header rows. OnEnable and OnDisable add and remove the subscriptions, with the
 * subscribed flag keeping them to one set. The scenario icon goes through LoadCurrentIcon; when
 * its atlas is not loaded yet, the value waits in loadParamSprite until HandleOnAtlasReady applies
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

using Zenject;

using TellaDor.QUAVIVEL;
using TellaDor.Services;
using TellaDor.Configuration;

namespace TellaDor.HUD
{
	public class HCOM_ResultsParamDescription : AbstractParametersHComponent
	{
		#region PRIVATE PROPERTIES

		/// <summary>
		/// Atlas for the mini and main parameter sprites; it is replaced whenever an incoming event
		/// names its own atlas, so later events without one reuse the last atlas.
		/// </summary>
		private Atlas _atlas;
		private Atlas _vehiclesScenesAtlas;
		private HDES_ResultsParamDescription resultsParamDescription;
		/// <summary>
		/// Scenario value waiting for the vehicles and scenes atlas to load; HandleOnAtlasReady
		/// applies it once and then clears it.
		/// </summary>
		private ExerciseParamValue loadParamSprite;

		private string scene;
		private string vehicle;
		private string sessionTime;
		private IEventHUB _eventHub;
		/// <summary>
		/// Last ResultsParam received; OnParamValueChange reads its atlas and icon.
		/// </summary>
		private ResultsParam _currentParam;

		private Subscription<ResultsParam> paramResultSubscription;
		private Subscription<ResultsParamValue> paramValueSubscription;
		private Subscription<ButtonDescriptionInfo> controlButtonsSubscription;
		/// <summary>
		/// Lets OnEnable skip subscribing again while the current subscriptions are still active.
		/// </summary>
		private bool subscribed;

		#endregion


		#region INJECTS

		[Inject] private IVehicleDatabaseService vehicleDb;

		/// <summary>
		/// Runs after field injection and copies both parameter databases from the inherited
		/// configuration into base-class fields.
		/// </summary>
		[Inject]
		private void PostInject(IEventHUB eventHub)
		{
			_eventHub = eventHub;
			_paramDB = configuration.OriginalSimParametersDB;
			_resultDB = configuration.ResultsParametersDB;
		}

		#endregion


		#region PUBLIC METHODS

		public override void InitializeComponent( IHScreen screen, IHComponentDescriptor descriptor )
		{
			base.InitializeComponent( screen, descriptor );

			resultsParamDescription = (HDES_ResultsParamDescription)descriptor;

			_context.OriginalExerciseParameteres.TryGetValue( "SCENARIO", out scene );
			_context.OriginalExerciseParameteres.TryGetValue( "VEHICLE_TYPE", out vehicle );
			_context.OriginalExerciseParameteres.TryGetValue( "SESSION_TIME", out sessionTime );

			Subscribe();

			_atlas = _guiService.GetAtlas( "HUD_ExerciseParametersAtlas.asset", null );
			_vehiclesScenesAtlas = _guiService.GetAtlas( "HUD_VehiclesAndScenesAtlas.asset", HandleOnAtlasReady );
		}


		public override void ShowComponent( object screenData )
		{
			resultsParamDescription.DescriptionRowHeaderLabel.text = Localization.Get( _paramDB.GetParamByID( "VEHICLE_TYPE" ).GetValue( vehicle ).Title ).ToUpper();
			resultsParamDescription.DescriptionsRowSceneText.text = Localization.Get( _paramDB.GetParamByID( "SCENARIO" ).GetValue( scene ).Title ).ToUpper();
			var sessionTimeValue = _paramDB.GetParamByID( "SESSION_TIME" ).GetValue( sessionTime );
			// When the raw value is not one of the listed options, it is read as seconds: "125"
			// gives 125 / 60 = 2 and 125 % 60 = 5, shown as "02:05". int.Parse throws if the
			// string is not a number.
			resultsParamDescription.DescriptionsRowExerciseTimeText.text = ( sessionTimeValue != null ? Localization.Get( sessionTimeValue.Title ) : string.Format( "{0:00}:{1:00}", int.Parse( sessionTime ) / 60, int.Parse( sessionTime ) % 60 ) ).ToUpper();

			LoadCurrentIcon( resultsParamDescription.ParamSprite, _paramDB.GetParamByID( "SCENARIO" ).GetValue( scene ) );

			// Find returns the first entry with that key, and its value is read directly.
			var NInfractions = configuration.ResultsParametersDB.Parameters.Find( x => x.key.Equals( "RESULTS_INFRACTIONS" ) ).value;
			var NpraxisErros = configuration.ResultsParametersDB.Parameters.Find( x => x.key.Equals( "RESULTS_PRAXIS_ERROR" ) ).value;

			// A null count is shown as "x0"; otherwise the value follows the "x", as in "x3".
			resultsParamDescription.InfractionText.text = "x" + ( ( ObjectUtil.IsNull( NInfractions ) ) ? "0" : NInfractions );
			resultsParamDescription.PraxisErrorText.text = "x" + ( ( ObjectUtil.IsNull( NpraxisErros ) ) ? "0" : NpraxisErros );
		}

		public void OnEnable()
		{
			// Subscribes again only after injection and initialization have both happened, and
			// only when no set is active.
			if ( _eventHub != null && resultsParamDescription != null && !subscribed ) Subscribe();
		}

		private void Subscribe()
		{
			paramResultSubscription = _eventHub.Subscribe<ResultsParam>( OnParamChange );
			paramValueSubscription = _eventHub.Subscribe<ResultsParamValue>( OnParamValueChange );
			controlButtonsSubscription = _eventHub.Subscribe<ButtonDescriptionInfo>( OnControlButtonChange );
			subscribed = true;
		}

		public void OnDisable()
		{
			// The flag is cleared first so the next OnEnable subscribes again.
			subscribed = false;
			_eventHub.UnSubscribe<ResultsParam>( paramResultSubscription );
			_eventHub.UnSubscribe<ResultsParamValue>( paramValueSubscription );
			_eventHub.UnSubscribe<ButtonDescriptionInfo>( controlButtonsSubscription );
		}

		#endregion


		#region PRIVATE METHODS


		/// <summary>
		/// Control-button info replaces the title and description text. The mini sprite fades in
		/// over 1.8 s when a mini icon is named and fades out otherwise, and the main sprite
		/// changes only when an icon is named.
		/// </summary>
		private void OnControlButtonChange( ButtonDescriptionInfo info )
		{
			resultsParamDescription.ParamTitle.text = Localization.Get( info.Title );
			resultsParamDescription.ParamDescription.text = Localization.Get( info.Description );

			if ( ObjectUtil.IsNotNull( info.Atlas ) && !info.Atlas.Equals( string.Empty ) )
			{
				_atlas = _guiService.GetAtlas( info.Atlas, null );
			}

			if ( _atlas != null )
			{
				if ( ObjectUtil.IsNotNull( info.MiniIcon ) && !info.MiniIcon.Equals( string.Empty ) )
				{
					resultsParamDescription.ParamMiniSprite.sprite = _atlas.GetSprite( info.MiniIcon );
					resultsParamDescription.ParamMiniSprite.CrossFadeAlpha( 1.0f, 1.8f, false );
				}
				else
				{
					resultsParamDescription.ParamMiniSprite.CrossFadeAlpha( 0.0f, 1.8f, false );
				}

				if ( ObjectUtil.IsNotNull( info.Icon ) && !info.Icon.Equals( string.Empty ) )
				{
					resultsParamDescription.ParamSprite.sprite = _atlas.GetSprite( info.Icon );
				}
			}
		}


		private void OnParamChange( ResultsParam param )
		{
			// A null parameter is ignored, so the previous _currentParam and its text stay in
			// place.
			if ( ObjectUtil.IsNull( param ) ) return;
			_currentParam = param;

			resultsParamDescription.ParamTitle.text = Localization.Get( param.Title );
			resultsParamDescription.ParamDescription.text = Localization.Get( param.Description );


			if ( ObjectUtil.IsNotNull( param.Atlas ) && !( param.Atlas ).Equals( string.Empty ) ) {
				_atlas = _guiService.GetAtlas( param.Atlas, null );
			}

			if ( !string.IsNullOrEmpty( param.Icon ) ) {
				if ( _atlas != null ) {
					_atlas.AssignSprite( resultsParamDescription.ParamMiniSprite, param.Icon );
					resultsParamDescription.ParamMiniSprite.CrossFadeAlpha( 1.0f, 1.8f, false );
				}
			}
			else {
				// The fade-out takes 0.4 s, faster than the 1.8 s fade-in.
				resultsParamDescription.ParamMiniSprite.CrossFadeAlpha( 0.0f, 0.4f, false );
			}

			// Puts the scenario icon back into the main sprite, replacing any icon set earlier by
			// a control button.
			if ( ObjectUtil.IsNotNull( _paramDB.GetParamByID( "SCENARIO" ).GetValue( scene ) ) ) {
				LoadCurrentIcon( resultsParamDescription.ParamSprite, _paramDB.GetParamByID( "SCENARIO" ).GetValue( scene ) );
			}
		}

		/// <summary>
		/// Clears the text and reapplies the icons of _currentParam, so it expects a ResultsParam
		/// to have been received first.
		/// </summary>
		private void OnParamValueChange( ResultsParamValue paramValue )
		{
			if ( ObjectUtil.IsNull( paramValue ) ) return;

			resultsParamDescription.ParamTitle.text = string.Empty;
			resultsParamDescription.ParamDescription.text = string.Empty;

			if ( ObjectUtil.IsNotNull( _currentParam.Atlas ) && !( _currentParam.Atlas ).Equals( string.Empty ) ) {
				_atlas = _guiService.GetAtlas( _currentParam.Atlas, null );
			}

			if ( !string.IsNullOrEmpty( _currentParam.Icon ) ) {
				if ( _atlas != null ) {
					_atlas.AssignSprite( resultsParamDescription.ParamMiniSprite, _currentParam.Icon );
					resultsParamDescription.ParamMiniSprite.CrossFadeAlpha( 1.0f, 1.8f, false );
				}
			}
			else {
				resultsParamDescription.ParamMiniSprite.CrossFadeAlpha( 0.0f, 0.4f, false );
			}

			LoadCurrentIcon( resultsParamDescription.ParamSprite, _paramDB.GetParamByID( "SCENARIO" ).GetValue( scene ) );
		}

		/// <summary>
		/// Asks for the value's atlas with a ready callback. A null result means the atlas is still
		/// loading, so the value is saved for HandleOnAtlasReady and the call returns; otherwise
		/// the icon sprite is set at once.
		/// </summary>
		private void LoadCurrentIcon( Image paramSprite, ExerciseParamValue paramValue )
		{
			_vehiclesScenesAtlas = _guiService.GetAtlas( paramValue.Atlas, HandleOnAtlasReady );

			if ( _vehiclesScenesAtlas == null )
			{
				loadParamSprite = paramValue;
				return;
			}

			paramSprite.sprite = _vehiclesScenesAtlas.GetSprite( paramValue.Icon );
		}


		/// <summary>
		/// The parameter shadows the _atlas field; only _vehiclesScenesAtlas is updated. The
		/// pending value is retried and then cleared, so it is applied a single time.
		/// </summary>
		private void HandleOnAtlasReady( Object _atlas )
		{
			_vehiclesScenesAtlas = (Atlas)_atlas;
			if ( loadParamSprite != null )
			{
				LoadCurrentIcon( resultsParamDescription.ParamSprite, loadParamSprite );
				loadParamSprite = null;
			}
		}

		#endregion
	}
}
