/*
 * Shows the simulator sessions reported by the network service as buttons in a vertical grid, one
 * per address. Each received event carries every known session, and it adds buttons for new
 * addresses and refreshes the rest. A deleted event removes the matching button and moves the
 * EventSystem selection to the first one left. The local replay button opens a file picker for a
 * replay file, stores that path and a matching telemetry path in context variables, and sends
 * "LocalReplay" to a newly created simulator FSM.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;
using TellaDor.Services;
using SFB;
using System.IO;
using System.Linq;

namespace TellaDor.HUD
{
	public class HCOM_SimulatorSessions : AbstractHComponent, IEventSystemHandler
	{
		#region PRIVATE MEMBERS

		private INetworkService _networkService;
		private IContextService _contextService;

		private ProductFsmFactory _playmakerFSMGameObject;
		private HDES_SimulatorSessions _simSessionDescriptor;
		private VerticalLayoutGroup _MenuGrid;

		/// <summary>
		/// Session buttons, matched to sessions by network address.
		/// </summary>
		private List<HFsmPISessionButton> devicesConnected = new List<HFsmPISessionButton>();

		private Button firstItemSelectable;
		private bool iamReady;
		protected PlayMakerFSM simFSM;
		private const string _fsmLocalReplayEvent = "LocalReplay";


		#region PUBLIC PROPERTIES

		public VerticalLayoutGroup MenuGrid
		{
			get
			{
				if ( _MenuGrid == null )
				{
					HDES_SimulatorSessions _hdes = this.GetComponent<HDES_SimulatorSessions>();
					_MenuGrid = _hdes.Grid;
				}
				return _MenuGrid;
			}
			set
			{
				_MenuGrid = value;
			}
		}

		#endregion

		#endregion


		#region INJECTS

		[Inject]
		private void ResolvedDependencies( INetworkService networkService, IContextService contextService, ProductFsmFactory playmakerFSMGameObject )
		{
			// A second injection returns early, so the two network event handlers are attached
			// only once.
			if ( ObjectUtil.IsNotNull( _networkService ) ) return;

			_networkService = networkService;
			_contextService = contextService;
			_playmakerFSMGameObject = playmakerFSMGameObject;
			_networkService.OnSimulationSessionReceived += HandleOnSimulationSessionReceived;
			_networkService.OnSimulationSessionDeleted += HandleOnSimulationSessionDeleted;

			GameObject simFsm = playmakerFSMGameObject.CreateSimulatorFsm();
			simFSM = simFsm.GetComponent<PlayMakerFSM>();
		}

		#endregion


		#region PRIVATE METHODS


		private void HandleOnSimulationSessionDeleted( string address )
		{
			// Unknown addresses find no button and change nothing.
			var sessionButton = this.devicesConnected.FirstOrDefault( hfsm => hfsm.SimulatorNetSession.Address == address );
			if ( sessionButton != null )
			{
				this.devicesConnected.Remove( sessionButton );
				Destroy( sessionButton.gameObject );
				MenuGrid.SetLayoutHorizontal();
				MenuGrid.SetLayoutVertical();

				if ( this.devicesConnected.Count > 0 )
				{
					// The selection moves to the first remaining button so a selected object is
					// still available after the removal.
					EventSystem.current.SetSelectedGameObject( this.devicesConnected[ 0 ].gameObject );
				}
			}
		}


		/// <summary>
		/// RowIndex follows the order in which the dictionary lists its values. Existing buttons
		/// keep their place, and new ones are appended at the end. Sessions missing from
		/// allSessions keep their buttons here; only the deleted event removes them.
		/// </summary>
		private void HandleOnSimulationSessionReceived( SimulatorNetSession lastSession, Dictionary<string, SimulatorNetSession> allSessions )
		{
			List<SimulatorNetSession> listOfDevices = allSessions.Values.ToList<SimulatorNetSession>();

			if ( this.devicesConnected.Count == 0 )
			{
				for ( int i = 0; i < listOfDevices.Count; ++i )
				{
					listOfDevices[ i ].RowIndex = i;
					AddSimulatorSession( listOfDevices[ i ] );
				}
			}
			else
			{
				for ( int i = 0; i < listOfDevices.Count; ++i )
				{
					SimulatorNetSession bDevice = listOfDevices[ i ];
					HFsmPISessionButton existingHFSM = this.devicesConnected.FirstOrDefault( hfsm => hfsm.SimulatorNetSession.Address == bDevice.Address );

					bDevice.RowIndex = i;
					if ( existingHFSM == null )
					{
						// Because every event carries all sessions, a session skipped before
						// initialization gets its button on the next event.
						AddSimulatorSession( bDevice );
					}
					else
					{
						existingHFSM.RefreshData( bDevice );
					}
				}
			}

		}


		public override void InitializeComponent( IHScreen screen, IHComponentDescriptor descriptor )
		{
			logger.Log( this.GetType().ToString(), "Initialize component " );
			base.InitializeComponent( screen, descriptor );

			_simSessionDescriptor = (HDES_SimulatorSessions)descriptor;

			MenuGrid.SetLayoutHorizontal();
			MenuGrid.SetLayoutVertical();

			iamReady = true;

			_simSessionDescriptor.LocalReplayButton.onClick.AddListener( SelectReplayFile );
		}


		public override void ShowComponent()
		{
			base.ShowComponent();
		}


		public override void ShowComponent( object screenData )
		{
			MenuGrid.SetLayoutHorizontal();
			MenuGrid.SetLayoutVertical();
		}


		private void AddSimulatorSession( SimulatorNetSession netSession )
		{
			// Sessions arriving before InitializeComponent get no button.
			if ( !iamReady ) return;
			HWidget nomenuitemHUD = _guiService.CreateHUDElement( ( netSession.GetType().ToString() ), MenuGrid.gameObject );
			nomenuitemHUD.ParentComponent = this;
			devicesConnected.Add( nomenuitemHUD.GetComponent<HFsmPISessionButton>() );
			nomenuitemHUD.ApplyData( netSession );

			MenuGrid.SetLayoutHorizontal();
			MenuGrid.SetLayoutVertical();
		}


		public override void HideComponent()
		{
			base.HideComponent();
		}


		public override string ComponentID
		{
			get
			{
				return "HCOM_SimulatorSessions";
			}
		}


		private void Awake()
		{
			iamReady = false;
		}


		private void OnDestroy()
		{
			_MenuGrid = null;

			// Detaches from the network events only when injection set the service.
			_simSessionDescriptor.LocalReplayButton.onClick.RemoveListener( SelectReplayFile );

			if ( _networkService != null )
			{
				_networkService.OnSimulationSessionReceived -= HandleOnSimulationSessionReceived;
				_networkService.OnSimulationSessionDeleted -= HandleOnSimulationSessionDeleted;
			}
		}


		private void SelectReplayFile()
		{
			// The file picker opens at the root of the drive that holds the system directory.
			string rootPath = Path.GetPathRoot( System.Environment.SystemDirectory );

			string title = "Select Replay File";
			ExtensionFilter[] extensions = new SFB.ExtensionFilter[] { new ExtensionFilter( "Replay Files", "smkrz" ) };
			bool multiselect = false;

			// Single selection restricted to the "smkrz" extension; cancelling returns no paths,
			// and nothing is stored.
			string[] paths = StandaloneFileBrowser.OpenFilePanel( title, rootPath, extensions, multiselect );

			if ( ObjectUtil.IsNotNull( paths ) && paths.Length > 0 )
			{
				string originalFilePath = paths[ 0 ];
				string rootPath_ = Path.GetDirectoryName( originalFilePath );
				// Path.Combine returns its second argument when that argument is rooted, so this
				// stores the selected full path.
				_contextService.SetVariableValue<string>( "ReplayFilePath", Path.Combine( rootPath_, originalFilePath ) );

				// The telemetry name is built by text replacement on the full path:
				// "replay_01.smkrz" becomes "telemetry_01.csv". If that file is missing, the
				// ".smkt" variant is tried. If neither exists, an empty path is stored.
				string telemtryFilePath = Path.Combine( rootPath_, originalFilePath.Replace( "replay_", "telemetry_" ).Replace( ".smkrz", ".csv" ) );
				if ( File.Exists( telemtryFilePath ) )
				{
					_contextService.SetVariableValue<string>( "TelemetryFilePath", telemtryFilePath );
				}
				else
				{
					telemtryFilePath = Path.Combine( rootPath_, originalFilePath.Replace( "replay_", "telemetry_" ).Replace( ".smkrz", ".smkt" ) );
					if ( File.Exists( telemtryFilePath ) )
					{
						_contextService.SetVariableValue<string>( "TelemetryFilePath", telemtryFilePath );
					}
					else
					{
						_contextService.SetVariableValue<string>( "TelemetryFilePath", string.Empty );
					}
				}

				// A new simulator FSM is created to receive the event; this class keeps no
				// reference to it.
				GameObject simFsm = _playmakerFSMGameObject.CreateSimulatorFsm();
				simFsm.GetComponent<PlayMakerFSM>().SendEvent( _fsmLocalReplayEvent );
			}
		}

		#endregion
	}
}
