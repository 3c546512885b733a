/*
 * Runs a multiplayer match-setup screen for one expansion. Opening it cancels any matchmaking in
 * progress, clears OkClicked, hooks five screen events to the handlers and tints the main menu for
 * Expansion. Closing unhooks the same handlers before hiding the screen. Expansion and scenario
 * choices are written into the game info held by the networking match connection, and the filter
 * panels read their current selection back from that same object. The start button marks
 * OkClicked, sets up the loading screen, starts matchmaking and returns the hub to Main.
 */
using System;
using System.Collections.Generic;
using Common.Net;
using Common.Unity;
using Common.Unity.Utilities;
using GameHub.Controllers;
using GameHub.Screens;
using UnityGameBase.Core.Globalization;

namespace GameHub.States
{
	public abstract class BaseMatchState<T> : BaseGameHubState<T> where T : BaseMatchScreen
	{
		protected abstract ExpansionsEnum Expansion { get; }
		protected abstract string ScreenName { get; }
		protected abstract bool ExclusiveScenarioSelection { get; }
		protected abstract List<ExpansionsEnum> GetExclusiveExpansions();

		protected BaseMatchState(string name, string screenName)
			: base(name, screenName)
		{
		}

		protected bool OkClicked { get; private set; }

		protected MultiplayerGameInformation GameInfo
		{ 
			// Read through on every access, so each handler sees whatever game info the match
			// connection holds at that moment.
			get { return CommonNetworking.Instance.MatchConnecting.GameInfo; }
		}

		protected override void OpenScreen(Action onDone = null)
		{
			// Matchmaking started earlier, for example by the start button below, is cancelled
			// before the screen is shown again.
			WaitForMultiplayerGameController.Instance.CancelMatchmaking();
			this.OkClicked = false;
			this.screen.StartButtonClickEvent += HandleStartGameButtonClickEvent;
			this.screen.ExpansionsSelectedEvent += HandleExpansionsSelectedEvent;
			this.screen.ScenariosSelectedEvent += HandleScenariosSelectedEvent;
			this.screen.ExpansionButtonClickEvent += HandleExpansionButtonClickEvent;
			this.screen.ScenarioButtonClickEvent += HandleScenarioButtonClickEvent;
			this.screen.Show(onDone);
			if (MainMenu.Instance.Colors != null)
			{
				// Colors is null-checked here, so opening the screen works even when the main menu
				// has no color component.
				MainMenu.Instance.Colors.SetColor(Expansion);
			}
		}

		protected override void CloseScreen(Action onDone = null)
		{
			this.screen.ExpansionsSelectedEvent -= HandleExpansionsSelectedEvent;
			this.screen.ScenariosSelectedEvent -= HandleScenariosSelectedEvent;
			this.screen.ExpansionButtonClickEvent -= HandleExpansionButtonClickEvent;
			this.screen.ScenarioButtonClickEvent -= HandleScenarioButtonClickEvent;
			this.screen.StartButtonClickEvent -= HandleStartGameButtonClickEvent;
			this.screen.Hide(onDone);
		}

		protected virtual void HandleScenariosSelectedEvent(List<string> scenarios)
		{
			this.GameInfo.SetScenarios(scenarios);
		}

		protected virtual void HandleExpansionsSelectedEvent(List<ExpansionsEnum> expansions)
		{
			// The membership test must run before SetExpansions, or the newly chosen expansions
			// would already count as selected. Example: selected {A}, incoming [A, B] adds only
			// B's scenarios. Expansions left out of the incoming list do not remove their
			// scenarios here.
			foreach (var id in expansions)
			{
				if (!this.GameInfo.SelectedExpansions.Contains(id))
				{
					var newScenarios = ScenarioSetupCollection.Instance.GetScenariosForExpansion(id);
					foreach (var scenario in newScenarios)
					{
						this.GameInfo.SelectedScenarios.Add(scenario.ScenarioName);
					}
				}
			}
			this.GameInfo.SetExpansions(expansions);
		}

		protected virtual void HandleStartGameButtonClickEvent()
		{
			// Set before the state change, so code reading OkClicked after leaving this state can
			// tell a start from a cancel.
			this.OkClicked = true;
			CyrevioLoadingScreen.Expansion = this.Expansion;
			CyrevioLoadingScreen.Type = CyrevioLoadingScreen.LoadingType.INGAME_MULTIPLAYER;
			WaitForMultiplayerGameController.Instance.StartMatchmaking(true);
			this.SetState(GameHubMenuStates.Main);
		}

		protected virtual void HandleScenarioButtonClickEvent()
		{
			HashSet<string> selected = this.GameInfo.SelectedScenarios;
			HashSet<string> available = GetAvailableScenarios();
			// The scenario panel offers every scenario available for the current expansion
			// selection, with the current selection pre-marked.
			this.screen.ShowFilterPanel(available, selected, ExclusiveScenarioSelection);
		}

		protected virtual HashSet<string> GetAvailableScenarios()
		{
			return this.GameInfo.GetAvailableScenariosForExpansionSelection(null);
		}

		protected virtual void HandleExpansionButtonClickEvent()
		{
			// Only this state's own expansion is offered, whatever else is in SelectedExpansions.
			HashSet<ExpansionsEnum> available = new HashSet<ExpansionsEnum> { this.Expansion };
			HashSet<ExpansionsEnum> selected = this.GameInfo.SelectedExpansions;
			this.screen.ShowFilterPanel(available, selected, GetExclusiveExpansions());
		}

		public override void Dispose()
		{
		}
	}
}
