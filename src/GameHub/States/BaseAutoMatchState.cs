/*
 * Drives the auto-match screen: opening it cancels any running matchmaking, switches GameInfo to
 * auto-match for the current expansion, restores saved filter values and fills the screen from
 * them, then asks the server for running tournaments. Screen events copy checkbox and player-count
 * values into the networking GameInfo and redraw the filter label. Starting a match first ensures
 * at least one scenario is selected. Closing saves settings, removes every handler added on open
 * and cancels the pending match unless OK was clicked.
 */
namespace GameHub.States {
	using Common.Net;
	using Common.Tutorials;
	using Common.Unity;
	using GameHub.Screens;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using Common.Unity.Utilities;
	using GameHub.Controllers;
	using UnityGameBase.Core.Globalization;


	public abstract class BaseAutoMatchState : BaseMatchState<CommonAutoMatchScreen> {

		private int currentPlayersCount;
		private int currentReadyPlayersCount;

		protected BaseAutoMatchState(string name) : base(name, "CommonAutoMatch") {}


		protected override string ScreenName => "CommonAutoMatch";
		protected override bool ExclusiveScenarioSelection => false;

		protected override void OpenScreen(Action onDone = null) {
			WaitForMultiplayerGameController.Instance.CancelMatchmaking();

			base.OpenScreen(onDone);

			// Order matters: auto-match mode is set, saved values are loaded onto GameInfo, and
			// only then is the screen filled from it, so the controls show the restored values.
			GameInfo.SetAutoMatch(Expansion);
			LoadGameInfo();

			screen.SetupFromGameInfo(GameInfo);

			// Each handler added here is removed in CloseScreen; both lists must be kept in step
			// or handlers pile up across visits.
			screen.AutoMatchValueChanged += SetGameInfoValuesFromScreenAndReRegister;
			screen.TournamentSelectedEvent += OnTournamentSelected;
			screen.AllScenariosSelected += OnAllScenariosSelected;
			screen.SetSearchingForPlayersText();
			UpdateFilterText();
			CommonNetworking.Instance.GameSparksSender.SendGetMyRunningTournaments(OnTournamentsReceived);
			StartTutorial(TriggeredTutorialStage.Automatch);
		}

		protected override void CloseScreen(Action onDone = null) {
			SaveGameInfo();

			screen.AutoMatchValueChanged -= SetGameInfoValuesFromScreenAndReRegister;
			screen.TournamentSelectedEvent -= OnTournamentSelected;
			screen.AllScenariosSelected -= OnAllScenariosSelected;
			
			// Leaving without confirming cancels the match request that was being searched for.
			if (!OkClicked) {
				CommonNetworking.Instance.MatchConnecting.CancelMatch();
			}
			base.CloseScreen(onDone);
		}

		private void LoadGameInfo() {
			// Settings are keyed by "AutoMatch" plus the expansion, so each expansion keeps its
			// own saved filters; SaveGameInfo builds the same key.
			var autoMatchKey = new MatchSaveValues("AutoMatch", Expansion, string.Empty);
			autoMatchKey.LoadGuildOnlyIfPossible(GameInfo);
			autoMatchKey.LoadKarmaIfPossible(GameInfo);
			autoMatchKey.LoadFriendsOnlyIfPossible(GameInfo);
			autoMatchKey.LoadSelectedScenariosIfPossible(GameInfo);
			autoMatchKey.LoadPlayersCount(GameInfo);
		}

		private void SaveGameInfo() {
			var autoMatchKey = new MatchSaveValues("AutoMatch", Expansion, string.Empty);

			autoMatchKey.SaveDiceMode(GameInfo);
			autoMatchKey.SaveUseShuffleMap(GameInfo);
			autoMatchKey.SaveFriendlyRobber(GameInfo);
			autoMatchKey.SaveSelectedScenarios(GameInfo);
			autoMatchKey.SavePlayersCount(GameInfo);
		}

		private void OnTournamentsReceived(List<TournamentInformation> tournaments) {
			// Removes, in place on the received list, every tournament the local player cannot
			// join before the screen shows them.
			tournaments.RemoveAll(t => !t.CanLocalPlayerPlay());
			screen.SetupTournaments(tournaments);
		}

		protected override List<ExpansionsEnum> GetExclusiveExpansions() {
			return null;
		}

		protected override void OnConnectionChanged(bool connected) {
			base.OnConnectionChanged(connected);
			if (!connected) {
				BackToLastState();
			}
		}

		protected override void HandleScenariosSelectedEvent(List<string> scenarios) {
			base.HandleScenariosSelectedEvent(scenarios);

			SetGameInfoValuesFromScreenAndReRegister();
			UpdateFilterText();
		}

		protected override void HandleExpansionsSelectedEvent(List<ExpansionsEnum> expansions) {
			base.HandleExpansionsSelectedEvent(expansions);

			SetGameInfoValuesFromScreenAndReRegister();
			UpdateFilterText();
		}

		/// <summary>
		/// Fills an empty scenario set before the base handler runs, so it never sees zero
		/// scenarios.
		/// </summary>
		protected override void HandleScenarioButtonClickEvent() {
			CheckAtLeastOneScenarioSelected();
			base.HandleScenarioButtonClickEvent();
		}

		/// <summary>
		/// Select-all adds every scenario available for the current expansion selection; deselect
		/// clears the set, but the following HandleScenarioButtonClickEvent then picks one random
		/// scenario, so the set never stays empty.
		/// </summary>
		private void OnAllScenariosSelected(bool selectAll) {
			if (selectAll) {
				var availableScenariosForSelection = GameInfo.GetAvailableScenariosForExpansionSelection(null);
				GameInfo.SelectedScenarios.UnionWith(availableScenariosForSelection);
			} else {
				GameInfo.SelectedScenarios.Clear();
			}
			HandleScenarioButtonClickEvent();
			UpdateFilterText();
		}

		/// <summary>
		/// The scenario label has three cases: more than one selected shows the "all" text flagged
		/// by whether every available scenario is chosen; exactly one, e.g. {"A"}, shows A's
		/// localized header text; none shows "-".
		/// </summary>
		private void UpdateFilterText() {
			screen.ShowExpansionFilterTextAll(Expansion);
			if (GameInfo.SelectedScenarios.Count > 1) {
				bool allSelected = GameInfo.AreAllAvailableScenariosSelected();
				screen.ShowScenarioFilterTextAll(allSelected);
			} else {
				string scenarioString = "-";
				if (GameInfo.SelectedScenarios.Count == 1) {
					// With exactly one element, the first item the enumerator yields is the only
					// selected scenario.
					var scenarioCollection = GameInfo.SelectedScenarios.GetEnumerator();
					scenarioCollection.MoveNext();
					var ScenarioName = scenarioCollection.Current;
					var scenarioSetup = ScenarioSetupCollection.Instance.GetScenarioByName(ScenarioName);
					scenarioString = (string)new LString(scenarioSetup.HeaderTextKey);
				}
				screen.ShowScenarioFilterText(scenarioString);
			}
		}

		private void OnTournamentSelected(TournamentInformation ti) {
			CommonNetworking.Instance.GameSparksSender.SendGetTournamentDetails(ti.Id, OnTournamentInfoLoaded);
		}

		/// <summary>
		/// Calls the base start handler directly, skipping this class's override, so the
		/// tournament's expansions and scenarios are used instead of the screen's filters and the
		/// random-scenario fallback.
		/// </summary>
		private void OnTournamentInfoLoaded(TournamentInformation ti) {
			var selectedExpansions = ti.SelectedExpansions;
			var scenarios = ti.SelectedScenarios;
			var tournamentId = ti.Id;
			CommonNetworking.Instance.MatchConnecting.GameInfo.SetAutoMatch(selectedExpansions, scenarios, tournamentId);
			base.HandleStartGameButtonClickEvent();
		}

		private void SetGameInfoValuesFromScreenAndReRegister() {
			SetGameInfoValuesFromScreen();
			
			screen.SetSearchingForPlayersText();
		}

		/// <summary>
		/// Guild, friends, karma and player count come from the screen; shuffle map, turn timer and
		/// turn time are fixed values not taken from the screen.
		/// </summary>
		private void SetGameInfoValuesFromScreen() {
			var guildsOnly = screen.GetGuildCheckbox();
			CommonNetworking.Instance.MatchConnecting.GameInfo.GuildsOnly = guildsOnly;

			var friendlyOnly = screen.GetFriendsCheckbox();
			CommonNetworking.Instance.MatchConnecting.GameInfo.FriendsOnly = friendlyOnly;

			var karma = screen.GetKarmaCheckbox();
			CommonNetworking.Instance.MatchConnecting.GameInfo.Karma = karma;

			var playersCount = screen.PlayersCountFilter;
			CommonNetworking.Instance.MatchConnecting.GameInfo.SetPlayersCount(playersCount);

			CommonNetworking.Instance.MatchConnecting.GameInfo.SetShuffleMapPossibilities(new[] { true });

			CommonNetworking.Instance.MatchConnecting.GameInfo.UseTurnTimer = true;
			CommonNetworking.Instance.MatchConnecting.GameInfo.TurnTime = 90;
		}

		protected override void HandleStartGameButtonClickEvent() {
			CheckAtLeastOneScenarioSelected();

			SetGameInfoValuesFromScreen();
			base.HandleStartGameButtonClickEvent();
		}

		/// <summary>
		/// Relies on at least one available scenario; Random.Range with integers excludes the upper
		/// bound, so with 3 available the index is 0, 1 or 2.
		/// </summary>
		private void CheckAtLeastOneScenarioSelected() {
			if (GameInfo.SelectedScenarios.Count == 0) {
				var availableScenariosForSelection = GameInfo.GetAvailableScenariosForExpansionSelection(null);
				var randomList = new List<string>(availableScenariosForSelection);
				var randomIndex = UnityEngine.Random.Range(0, randomList.Count);
				var randomScenario = randomList[randomIndex];
				GameInfo.SelectedScenarios.Add(randomScenario);

				UpdateFilterText();
			}
		}
	}
}
