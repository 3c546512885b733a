/*
 * Configures the shared mode selection screen for the Rivals base game, mapping its buttons to the
 * Rivals scenario select, custom match and auto match states. The quick match button gets a Rivals
 * label and is locked while not connected, and no tutorial state is offered.
 */
using System;
using UnityEngine;
using Common.GameLogic;
using Common.Unity;
using Common.Unity.Utilities;
using Common.Net;
using GameHub.Screens;
using Cyrevio.GameLogic.Utilities;

namespace GameHub.States
{
	public class RivalsModeSelectState : BaseModeSelectState
	{
		public RivalsModeSelectState( string name ) : base( name )
		{

		}

		public override ExpansionsEnum Expansion 
		{
			get 
			{
				return ExpansionsEnum.RivalsBaseGame;
			}
		}

		protected override GameHubMenuStates SingleplayerState 
		{
			get 
			{
				return GameHubMenuStates.RivalsScenarioSelect;
			}
		}

		protected override GameHubMenuStates TutorialState 
		{
			get 
			{
				// Returns Invalid, so there is no Rivals tutorial state to switch to.
				return GameHubMenuStates.Invalid;
			}
		}

		protected override string FreeMatchScenarioName 
		{
			get 
			{
				return "FirstCataner";
			}
		}
			
		protected override GameHubMenuStates CustomMatchState
		{
			get 
			{
				return GameHubMenuStates.RivalsCustomMatch;
			}
		}

		protected override GameHubMenuStates AutoMatchState
		{
			get 
			{
				return GameHubMenuStates.RivalsAutoMatch;
			}
		}
			
		protected override string ScreenName
		{
			get 
			{
				return "CommonModeSelect";
			}
		}

		protected override CyrevioGameUtils.ExpansionId SelectedGameType
		{
			get 
			{
				return CyrevioGameUtils.ExpansionId.RivalsBase;
			}
		}

		protected override void OpenScreen( System.Action onDone = null )
		{
			base.OpenScreen( onDone );

			// Runs after base.OpenScreen, so the Rivals label key is set once the base setup of
			// the screen is done.
			screen.SetCustomFreeMatchLocaKey( "mainmenu_select_quickmatch_btn_rivals" );
		}

		protected override void SetupButtons()
		{
			base.SetupButtons();

			var isOffline = !CommonNetworking.Instance.Connection.IsConnected;
			// isOffline is read each time the buttons are set up, so the connection state at that
			// moment decides the lock.
			screen.LockFreeMatchButton( isOffline, "offline_not_available" );
		}

		protected override void HandleSingleplayerClickEvent() 
		{
			SetState( SingleplayerState );
		}

		protected override void HandleAutoMatchClickEvent() 
		{
			SetState( AutoMatchState );
		}
	}
}
