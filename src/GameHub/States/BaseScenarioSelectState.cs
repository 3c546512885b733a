/*
 * Drives the singleplayer scenario list on the "CommonScenarioSelect" screen for one expansion and
 * game type. Opening it fills the screen with every scenario of the expansion, marking those from
 * GetAvailableScenarios, which defaults to the same list. It then reselects the last chosen
 * scenario by name and starts the scenario-selection tutorial stage. Starting or continuing a
 * scenario configures the ScenarioSetupComponent singleton captured at construction, then moves to
 * LoadState or OptionsState. Continuing a non-tutorial scenario first loads the local save
 * asynchronously and changes state only from that callback.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic.Model;
using Common.Net;
using Common.Tutorials;
using Common.Unity;
using GameHub.Screens;
using UnityEngine;

namespace GameHub.States
{
	public abstract class BaseScenarioSelectState : BaseGameHubState<CommonScenarioSelectScreen>
	{
		protected ScenarioSetupComponent scenarioSettings;
		protected abstract GameHubMenuStates LoadState { get; }
		protected abstract GameHubMenuStates OptionsState { get; }
		protected abstract string ScreenName { get; }
		/// <summary>
		/// Kept on the state object, so the choice survives closing and reopening the screen.
		/// </summary>
		protected string lastScenarioName = String.Empty;
		protected abstract GameType GameType { get; }
		protected abstract ExpansionsEnum Expansion { get; }

		protected BaseScenarioSelectState(string name)
			: base(name, "CommonScenarioSelect")
		{
			this.scenarioSettings = ScenarioSetupComponent.Instance;
		}

		protected virtual ScenarioSetup[] GetAvailableScenarios()
		{
			return GetScenarios();
		}

		protected virtual ScenarioSetup[] GetScenarios()
		{
			return ScenarioSetupCollection.Instance.GetScenariosForExpansion(this.Expansion);
		}

		protected override void OpenScreen(Action onDone = null)
		{
			this.screen.Show(onDone);
			this.screen.StartScenarioClickEvent += HandleStartScenarioClickEvent;
			this.screen.ContinueScenarioClickEvent += HandleContinueGameClickEvent;
			this.screen.SelectScenarioEntry += HandleSelectScenarioEntry;
			// Entries are reset before being added again on every open.
			this.screen.ResetScenarios();
			this.screen.AddScenarios(GetScenarios(), this.GameType, GetAvailableScenarios());

			var entries = this.screen.GetAllEntries();
			// Find returns null when no entry has the remembered name, and then no entry is
			// toggled.
			var entry = entries.Find(obj => obj.ScenarioSetup.ScenarioName == lastScenarioName);
			if (entry != null)
			{
				entry.SetToggle(true);
			}

			StartTutorial(TriggeredTutorialStage.ScenarioSelection);
		}

		protected void HandleSelectScenarioEntry(ScenarioSetup scenarioSetup)
		{
			// A null selection leaves the previously remembered name in place.
			if (scenarioSetup != null)
			{
				this.lastScenarioName = scenarioSetup.ScenarioName;
			}
		}

		protected virtual void HandleStartScenarioClickEvent(ScenarioSetup scenario)
		{
			// Both branches set up the game identically; tutorials skip the options state and go
			// straight to loading.
			if (scenario.IsTutorial)
			{
				this.scenarioSettings.SetupSingleplayerGame(this.Expansion, scenario);
				SetState(LoadState);
			}
			else
			{
				this.scenarioSettings.SetupSingleplayerGame(this.Expansion, scenario);
				SetState(OptionsState);
			}
		}

		protected virtual void HandleContinueGameClickEvent(ScenarioSetup scenario)
		{
			// The loading screen's expansion is set up front for both branches; only the loading
			// type differs.
			CyrevioLoadingScreen.Expansion = this.Expansion;
			if (scenario.IsTutorial)
			{
				CyrevioLoadingScreen.Type = CyrevioLoadingScreen.LoadingType.MAINMENU;
				this.scenarioSettings.SetupSingleplayerGame(this.Expansion, scenario);
				SetState(this.LoadState);
			}
			else
			{
				// No state change happens until the save has loaded and this callback runs.
				CommonGameStateSerializer.LoadLocalGame(this.GameType, scenario.ScenarioName, loadedSaveGame =>
				{
					List<string> sortedPlayerIds = new List<string>();
					// Collects the CommunicationId of the first PlayerCount player states in
					// order; a PlayerCount of 2 takes entries 0 and 1.
					for (int i = 0; i < loadedSaveGame.CyrevioGameState.StaticState.PlayerCount; i++)
					{
						sortedPlayerIds.Add(loadedSaveGame.CommonPlayerStates[i].CommunicationId);
					}

					CyrevioLoadingScreen.Type = CyrevioLoadingScreen.LoadingType.INGAME_SINGLEPLAYER;
					this.scenarioSettings.SetupSingleplayerGame(this.Expansion, scenario);
					// The save name and player order are written to the GameInfo after
					// SetupSingleplayerGame has run.
					this.scenarioSettings.GameInfo.SaveGameToLoad = scenario.ScenarioName;
					this.scenarioSettings.GameInfo.SortedPlayerIds = sortedPlayerIds;
					SetState(this.LoadState);
				});
			}
		}

		private void InitialPlayerInGameAfterLoad(CommonGameState loadedSaveGame)
		{
		}

		protected override void CloseScreen(Action onDone = null)
		{
			this.screen.Hide(onDone);
			this.screen.StartScenarioClickEvent -= HandleStartScenarioClickEvent;
			this.screen.ContinueScenarioClickEvent -= HandleContinueGameClickEvent;
		}

		public override void Dispose()
		{
		}
	}
}
