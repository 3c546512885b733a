/*
 * Shows the Rivals scenarios on the common scenario screen and turns a pick into an automatic
 * online match request. Opening the screen hooks one handler to its start, continue and select
 * events, then fills it with five fixed Rivals scenarios and re-ticks the one named
 * lastScenarioName; closing the screen unhooks the handler. The handler writes a two-player Rivals
 * auto-match configuration into the connecting match's game info, starts matchmaking, and sends
 * the menu back to the main state with the games panel shown.
 */
using System;
using UnityEngine;
using Common.GameLogic;
using Common.GameLogic.Model;
using Common.Unity;
using Common.Unity.Utilities;
using Common.Net;
using GameHub.Screens;
using GameHub.Controllers;
using Rivals.Unity;
using Rivals.GameLogic.Model;

namespace GameHub.States
{
	public class RivalsAutoMatchState : BaseScenarioSelectState
	{
		public RivalsAutoMatchState( string name ) : base( name )
		{

		}

		protected override GameHubMenuStates LastMainState 
		{
			get 
			{
				return GameHubMenuStates.RivalsModeSelect;
			}
		}

		protected override ExpansionsEnum Expansion 
		{
			get 
			{
				return ExpansionsEnum.RivalsBaseGame;
			}
		}

		protected override GameHubMenuStates LoadState 
		{
			get 
			{
				return GameHubMenuStates.RivalsLoadIngame;
			}
		}

		protected override GameHubMenuStates OptionsState
		{
			get 
			{
				return GameHubMenuStates.CyrevioSingleplayerOptions;
			}
		}

		protected override string ScreenName
		{
			get 
			{
				return "CommonScenarioSelect";
			}
		}

		protected override GameType GameType
		{
			get 
			{
				return GameType.Rivals;
			}
		}
			
		protected override void OpenScreen( System.Action onDone = null )
		{
			// override for rivals because scenario setups are still a bit different...

			screen.Show( onDone );
			// Removing before adding keeps the handler subscribed only once, however often the
			// screen is reopened. Since all three events share the handler, simply selecting an
			// entry already starts matchmaking.
			screen.StartScenarioClickEvent -= HandleRivalsScenarioClickEvent;
			screen.StartScenarioClickEvent += HandleRivalsScenarioClickEvent;
			screen.ContinueScenarioClickEvent -= HandleRivalsScenarioClickEvent;
			screen.ContinueScenarioClickEvent += HandleRivalsScenarioClickEvent;
			screen.SelectScenarioEntry -= HandleRivalsScenarioClickEvent;
			screen.SelectScenarioEntry += HandleRivalsScenarioClickEvent;

			// Add hard-coded Rivals Scenarios
			screen.ResetScenarios();
			// Assumes GetScenarios yields at least five setups, which are paired with the modes
			// and theme sets below purely by position.
			var scenarios = GetScenarios();
			screen.AddRivalsScenario(scenarios[0], GameType, RivalsGameMode.FirstCataner, RivalsThemeSetTypes.None, RivalsThemeSetTypes.None, RivalsThemeSetTypes.None, "First Catanians" );
			screen.AddRivalsScenario(scenarios[1], GameType, RivalsGameMode.ThemeSets, RivalsThemeSetTypes.EraOfProgress, RivalsThemeSetTypes.None, RivalsThemeSetTypes.None, "Era of Progress" );
			screen.AddRivalsScenario(scenarios[2], GameType, RivalsGameMode.ThemeSets, RivalsThemeSetTypes.EraOfGold, RivalsThemeSetTypes.None, RivalsThemeSetTypes.None, "Era of Gold" );
			screen.AddRivalsScenario(scenarios[3], GameType, RivalsGameMode.ThemeSets, RivalsThemeSetTypes.EraOfTurmoil, RivalsThemeSetTypes.None, RivalsThemeSetTypes.None, "Era of Turmoil" );
			screen.AddRivalsScenario(scenarios[4], GameType, RivalsGameMode.Duel, RivalsThemeSetTypes.None, RivalsThemeSetTypes.None, RivalsThemeSetTypes.None, "Duel of the Princes" );

			var entries = screen.GetAllEntries();
			// lastScenarioName comes from the base state; if no entry matches it, nothing is
			// toggled.
			var entry = entries.Find( obj => obj.ScenarioSetup.ScenarioName == lastScenarioName );
			if ( entry != null )
			{
				entry.SetToggle( true );
			}
		}

		protected override void CloseScreen( System.Action onDone = null ) 
		{
			screen.Hide( onDone );
			screen.StartScenarioClickEvent -= HandleRivalsScenarioClickEvent;
			screen.ContinueScenarioClickEvent -= HandleRivalsScenarioClickEvent;
			screen.SelectScenarioEntry -= HandleRivalsScenarioClickEvent;

		}

		protected void HandleRivalsScenarioClickEvent( Common.Unity.ScenarioSetup scenario )
		{
			RivalsGameMode gameMode;

			RivalsThemeSetTypes themeSet, forcedEvent, forcedHarbor;
			scenario.GetRivalsGameInfo( out gameMode, out themeSet, out forcedEvent, out forcedHarbor );

			// Resets every option an earlier request may have left in the shared connecting game
			// info: one scenario, no friend, guild or karma filters, two players and no turn
			// timer.
			CommonNetworking.Instance.MatchConnecting.GameInfo.SetAutoMatch( Expansion );
			CommonNetworking.Instance.MatchConnecting.GameInfo.SelectedScenarios.Clear();
			CommonNetworking.Instance.MatchConnecting.GameInfo.SelectedScenarios.Add( scenario.ScenarioName );
			CommonNetworking.Instance.MatchConnecting.GameInfo.GuildsOnly = false;
			CommonNetworking.Instance.MatchConnecting.GameInfo.FriendsOnly = false;
			CommonNetworking.Instance.MatchConnecting.GameInfo.Karma = false;
			CommonNetworking.Instance.MatchConnecting.GameInfo.SetPlayersCount( MultiplayerGameInformation.PlayersCountEnum.match_2_players );
			CommonNetworking.Instance.MatchConnecting.GameInfo.UseTurnTimer = false;
			CommonNetworking.Instance.MatchConnecting.GameInfo.SelectedGameMode = gameMode;

			// The wishlist is cleared each time and gets one entry only for a theme-set game with
			// a set chosen. For example, ThemeSets with EraOfGold gives [EraOfGold], while Duel or
			// FirstCataner leave it empty.
			CommonNetworking.Instance.MatchConnecting.GameInfo.rivalsAutoMatchThemeSetWishlist.Clear();
			if ( gameMode == RivalsGameMode.ThemeSets && themeSet != RivalsThemeSetTypes.None ) 
			{
				CommonNetworking.Instance.MatchConnecting.GameInfo.rivalsAutoMatchThemeSetWishlist.Add( themeSet );
			}

			// Matchmaking is started first; the state then returns to the main menu and shows its
			// games panel on desktop.
			MonoBehaviourSingleton<WaitForMultiplayerGameController>.Instance.StartMatchmaking( true );

			SetState( GameHubMenuStates.Main );
			Common.Unity.Utilities.MonoBehaviourSingleton<MainMenu>.Instance.ShowGamesPanelOnDesktop( true );
		}
	}
}
