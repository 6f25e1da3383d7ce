/*
 * Lists replay sessions fetched from the remote simulator whose IP is stored in the context
 * variable "Remote_IP", newest first, as HUD rows in a vertical grid, and shows the simulator's
 * serial number and IP. The back button sends "Back" to a simulator PlayMaker FSM. The update
 * button reloads the remote folder and sends "Update", then "Continue" once the download callback
 * rebuilds the list. availableReplays tracks the rows by SessionId, so a reload refreshes existing
 * rows and inserts only new sessions. iamReady is false from Awake until InitializeComponent, and
 * no rows are created before that.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

using Zenject;
using TellaDor.Services;
using TellaDor.Common.ScenarioCommon;

namespace TellaDor.HUD
{
	public class HCOM_SimulatorReplays : AbstractHComponent, IEventSystemHandler
	{
		#region PRIVATE MEMBERS

		private IRemoteFileService _remoteFileService;
		private IContextService _contextService;

		private List<SessionInfo> _currentReplaysInfo;
		private HDES_SimulatorReplays _simReplaysDescriptor;

		protected PlayMakerFSM simFSM;
		private const string _fsmBackEvent = "Back";
		private const string _fsmContinueEvent = "Continue";
		private const string _fsmUpdateEvent = "Update";

		/// <summary>
		/// One row component per created replay row; a reload matches rows to sessions by
		/// SessionId.
		/// </summary>
		private List<HFsmPIReplays> availableReplays = new List<HFsmPIReplays>();

		private VerticalLayoutGroup _MenuGrid;
		/// <summary>
		/// Fetched lazily from the HDES_SimulatorReplays on the same GameObject and cached.
		/// </summary>
		public VerticalLayoutGroup MenuGrid
		{
			get
			{
				if ( _MenuGrid == null )
				{
					HDES_SimulatorReplays _hdes = this.GetComponent<HDES_SimulatorReplays>();
					_MenuGrid = _hdes.Grid;
				}
				return _MenuGrid;
			}
			set
			{
				_MenuGrid = value;
			}
		}

		private Button firstItemSelectable;
		private bool iamReady;

		#endregion


		#region INJECTS

		[Inject]
		private void ResolvedDependencies( IRemoteFileService remoteFileService, IContextService contextService, ProductFsmFactory playmakerFSMGameObject )
		{
			// A second injection returns early, so only one simulator FSM is created and kept.
			if ( ObjectUtil.IsNotNull( _remoteFileService ) ) return;

			_remoteFileService = remoteFileService;
			_contextService = contextService;

			GameObject simFsm = playmakerFSMGameObject.CreateSimulatorFsm();
			simFSM = simFsm.GetComponent<PlayMakerFSM>();
		}

		#endregion


		#region PUBLIC METHODS

		public override void InitializeComponent( IHScreen screen, IHComponentDescriptor descriptor )
		{
			logger.Log( this.GetType().ToString(), "Initialize component " );
			base.InitializeComponent( screen, descriptor );

			_simReplaysDescriptor = (HDES_SimulatorReplays)descriptor;

			MenuGrid.SetLayoutHorizontal();
			MenuGrid.SetLayoutVertical();

			iamReady = true;

			_simReplaysDescriptor.BackButton.onClick.AddListener( GotoMainScreen );
			_simReplaysDescriptor.UpdateButton.onClick.AddListener( UpdateReplaysList );

			InitializeComponentsList();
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


		private void InitializeComponentsList()
		{
			// Replaces the whole list on each call; an empty result leaves the rows as they are
			// and only refreshes the simulator labels.
			_currentReplaysInfo = _remoteFileService.GetAllRemoteReplays( _contextService.GetVariableValue<string>( "Remote_IP" ) );
			if ( _currentReplaysInfo.Count > 0 )
			{
				SortReplayList();
				LoadReplaysList();
			}

			LoadSimulatorInfo();
		}


		private void SortReplayList()
		{
			// Date and hour are joined and parsed as day/month/year with a 24-hour time;
			// ParseExact throws a FormatException when a session does not match that format.
			IFormatProvider culture = new CultureInfo( "es-ES", true );
			_currentReplaysInfo = _currentReplaysInfo.OrderByDescending( x => DateTime.ParseExact( x.Date + " " + x.Hour, "dd/MM/yyyy HH:mm", culture ) ).ToList();
		}


		private void LoadReplaysList()
		{
			if ( availableReplays.Count == 0 )
			{
				// On the first load, rows are appended in the sorted order, so the newest appears
				// first.
				for ( int i = 0; i < _currentReplaysInfo.Count; ++i )
				{
					_currentReplaysInfo[ i ].RowIndex = i;
					AddReplayInfo( _currentReplaysInfo[ i ] );
				}
			}
			else
			{
				// Iterating from the end and inserting each new row at index 0 keeps the newest on
				// top. For example, if sessions at positions 0 and 1 are new, 1 is inserted first
				// and 0 then goes above it. Every new row lands above all existing rows, and
				// existing rows only get fresh data and RowIndex.
				for ( int i = _currentReplaysInfo.Count - 1; i >= 0; --i )
				{
					SessionInfo replayInfo = _currentReplaysInfo[ i ];
					var existingHFSM = availableReplays.Where( hfsm => hfsm._SessionInfo.SessionId == replayInfo.SessionId ).ToList();

					replayInfo.RowIndex = i;
					if ( existingHFSM.Count == 0 )
					{
						AddReplayInfoInFirstPosition( replayInfo );
					}
					else
					{
						existingHFSM.First().RefreshData( replayInfo );
					}
				}
			}
		}


		private void UpdateReplaysList()
		{
			// OnReplaysDownloaded runs when the reload finishes and rebuilds the list.
			_remoteFileService.ReloadRemoteFolderInfo( _contextService.GetVariableValue<string>( "Remote_IP" ), OnReplaysDownloaded );
			if ( ObjectUtil.IsNotNull( simFSM ) )
			{
				simFSM.SendEvent( _fsmUpdateEvent );
			}
		}


		private void OnReplaysDownloaded()
		{
			InitializeComponentsList();

			if ( ObjectUtil.IsNotNull( simFSM ) )
			{
				simFSM.SendEvent( _fsmContinueEvent );
			}
		}


		private void LoadSimulatorInfo()
		{
			_simReplaysDescriptor.SerialNumberText.text = _contextService.GetVariableValue<string>( "Remote_Serial_Number" );
			_simReplaysDescriptor.SimulatorPIText.text = _contextService.GetVariableValue<string>( "Remote_IP" );
		}


		private void GotoMainScreen()
		{
			if ( ObjectUtil.IsNotNull( simFSM ) )
			{
				simFSM.SendEvent( _fsmBackEvent );
			}
		}


		private void AddReplayInfoInFirstPosition( SessionInfo replayInfo )
		{
			// Rows requested before InitializeComponent are dropped.
			if ( !iamReady ) return;
			HWidget playitemHUD = _guiService.CreateHUDElement( replayInfo.GetType().ToString(), MenuGrid.gameObject );
			// Sibling index 0 places the row first in the vertical layout.
			playitemHUD.transform.SetSiblingIndex( 0 );
			playitemHUD.ParentComponent = this;

			availableReplays.Add( playitemHUD.GetComponent<HFsmPIReplays>() );
			playitemHUD.ApplyData( replayInfo );

			// Rebuilds the layout so the new row is positioned right away.
			MenuGrid.SetLayoutHorizontal();
			MenuGrid.SetLayoutVertical();
		}


		private void AddReplayInfo( SessionInfo replayInfo )
		{
			if ( !iamReady ) return;
			HWidget playitemHUD = _guiService.CreateHUDElement( replayInfo.GetType().ToString(), MenuGrid.gameObject );
			playitemHUD.ParentComponent = this;
			availableReplays.Add( playitemHUD.GetComponent<HFsmPIReplays>() );
			playitemHUD.ApplyData( replayInfo );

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
				return "HCOM_SimulatorReplays";
			}
		}


		private void Awake()
		{
			iamReady = false;
		}


		private void OnDestroy()
		{
			// Clearing the cache makes MenuGrid look up the descriptor again if it is used later;
			// the button listeners added during initialization are removed.
			_MenuGrid = null;
			_simReplaysDescriptor.BackButton.onClick.RemoveListener( GotoMainScreen );
			_simReplaysDescriptor.UpdateButton.onClick.RemoveListener( UpdateReplaysList );
		}
		#endregion
	}
}
