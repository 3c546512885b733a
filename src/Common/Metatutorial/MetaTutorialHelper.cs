/*
 * Starts the tutorial and singleplayer games that the meta tutorial offers, then moves the game
 * hub to a menu state. Each start path sets up ScenarioSetupComponent.Instance with the expansion
 * and scenario, sets the loading-screen type and ends in GoToMenuState.
 * StartOrLoadSingleplayerGame first reads the save-game index asynchronously. It then resumes a
 * matching local save or falls through to StartSingleplayerGame, which builds the player list
 * through SetupSingleplayerGame.
 */
using Common.Filesystem.Model;
using Common.GameLogic.Model;
using Common.Net;
using Common.Tutorials;
using Common.Unity;
using GameHub.States;
using System.Collections.Generic;

namespace Common.Metatutorial
{
	public static class MetaTutorialHelper
	{
		/// <summary>
		/// Starts the scenario whose index equals the number of finished tutorials, so with two
		/// finished, scenario 2 starts. When the list is null or no index matches, scenario 0
		/// starts, so the expansion needs at least one scenario.
		/// </summary>
		public static void StartOrLoadTutorialGame(ExpansionsEnum expansion, GameHubMenuStates loadState, int playerCount = 3)
		{
			ScenarioSetup[] scenarios = ScenarioSetupCollection.Instance.GetScenariosForExpansion(expansion, true);
			List<bool> triggeredTutorials = TriggeredTutorials.Instance.GetFinishedTutorialList(expansion);

			for (int i = 0; i < scenarios.Length; i++)
			{
				ScenarioSetup setup = scenarios[i];
				if (triggeredTutorials != null && triggeredTutorials.Count == i)
				{
					StartTutorial(expansion, loadState, setup);
					return;
				}
			}

			ScenarioSetup firstTut = scenarios[0];
			StartTutorial(expansion, loadState, firstTut);
		}

		static void StartTutorial(Common.Net.ExpansionsEnum expansion, GameHubMenuStates loadState, ScenarioSetup startTut)
		{
			CyrevioLoadingScreen.Type = CyrevioLoadingScreen.LoadingType.MAINMENU;
			ScenarioSetupComponent.Instance.SetupSingleplayerGame(expansion, startTut);
			GoToMenuState(loadState);
		}

		public static void StartOrLoadSingleplayerGame(Common.Net.ExpansionsEnum expansion, ScenarioSetup setup, GameHubMenuStates loadState, List<PlayerDetails> aiChars)
		{
			CommonGameStateSerializer.LoadSaveGameIndex((SaveGames loadedSaveGames) =>
			{
				bool hasLocalSaveGames = loadedSaveGames != null && loadedSaveGames.SaveGameEntries.Count > 0;
				// A save matches only if its Id equals the scenario name and it is a local game. A
				// save without a version number counts as version 0. An outdated save is deleted,
				// so the scenario starts fresh instead of being resumed.
				SaveGameEntry existingGame = hasLocalSaveGames ? loadedSaveGames.SaveGameEntries.Find(p => p.Id == setup.ScenarioName && p.SaveGameType == SaveGameType.LocalGame) : null;
				bool outDated = existingGame == null ? false : existingGame.VersionNumber.GetValueOrDefault() < ScenarioSetupCollection.Instance.SavegameVersionNumber;

				if (outDated)
				{
					CommonGameStateSerializer.RemoveLocalGame(GameType.Cyrevio, existingGame.Id, null);
					existingGame = null;
				}

				if (existingGame == null)
				{
					StartSingleplayerGame(expansion, setup, loadState, aiChars);
				}
				else
				{
					GameType gt = Expansions.GetGameType(expansion);
					CommonGameStateSerializer.LoadLocalGame(gt, setup.ScenarioName, (CommonGameState loadedSaveGame) =>
					{
						// Player ids are copied in saved order for the first PlayerCount player
						// states. Unlike a new game, a resumed game skips the analytics event and
						// the PlayerCollection setup.
						List<string> sortedPlayerIds = new List<string>();
						for (int i = 0; i < loadedSaveGame.CyrevioGameState.StaticState.PlayerCount; i++)
						{
							sortedPlayerIds.Add(loadedSaveGame.CommonPlayerStates[i].CommunicationId);
						}
						CyrevioLoadingScreen.Type = CyrevioLoadingScreen.LoadingType.INGAME_SINGLEPLAYER;
						ScenarioSetupComponent.Instance.SetupSingleplayerGame(expansion, setup);
						ScenarioSetupComponent.Instance.GameInfo.SaveGameToLoad = setup.ScenarioName;
						ScenarioSetupComponent.Instance.GameInfo.SortedPlayerIds = sortedPlayerIds;
						GoToMenuState(loadState);
					});
				}
			});
		}

		public static void StartSingleplayerGame(ExpansionsEnum expansion, ScenarioSetup setup, GameHubMenuStates loadState, List<PlayerDetails> aiChars)
		{
			SetupSingleplayerGame(expansion, setup, aiChars);
			UnityEngine.Analytics.Analytics.CustomEvent("gameStarted", ScenarioSetupComponent.Instance.GameInfo.CreateUAnalyticsDict());
			CyrevioLoadingScreen.Expansion = expansion;
			CyrevioLoadingScreen.Type = CyrevioLoadingScreen.LoadingType.INGAME_SINGLEPLAYER;
			GoToMenuState(loadState);
		}

		public static void SetupSingleplayerGame(ExpansionsEnum expansion, ScenarioSetup setup, List<PlayerDetails> aiChars)
		{
			ScenarioSetupComponent.Instance.SetupSingleplayerGame(expansion, setup);

			PlayerDetails localPlayer = CommonNetworking.Instance.LocalPlayer.Details;
			// The local player is placed first, so its Index is 0. Each AI player's Index is later
			// looked up as the position of its id in this same list.
			ScenarioSetupComponent.Instance.GameInfo.SortedPlayerIds = new List<string>() { localPlayer.Id };
			ScenarioSetupComponent.Instance.GameInfo.SortedPlayerIds.AddRange(PlayerDetails.GetIdList(aiChars));
			localPlayer.Index = ScenarioSetupComponent.Instance.GameInfo.SortedPlayerIds.IndexOf(localPlayer.Id);


			// Players from an earlier game are cleared out. The AI PlayerDetails passed in get
			// their Index set in place.
			PlayerCollection.Instance.PlayersInCurrentGame.Clear();

			PlayerCollection.Instance.AddPlayer(localPlayer);
			foreach (PlayerDetails item in aiChars)
			{
				int idx = ScenarioSetupComponent.Instance.GameInfo.SortedPlayerIds.IndexOf(item.Id);
				item.Index = idx;
				PlayerCollection.Instance.AddPlayer(item);
			}

			ScenarioSetupComponent.Instance.GameInfo.UseTurnTimer = false;
		}

		public static List<PlayerDetails> GetEasyAiChars(int slotIdx = -1)
		{
			// Filters a copy so that PlayerCollection's template list is left untouched, keeping
			// only templates whose difficulty is Easy. The returned entries are the template
			// objects themselves.
			List<PlayerDetails> game6Ai = new List<PlayerDetails>(PlayerCollection.Instance.AIplayerTemplates);
			game6Ai.RemoveAll(p => p.AiDifficulty != AIDifficulty.Easy || p.AiDifficulty == null);
			return game6Ai;
		}


		public static bool GoToMenuState(GameHubMenuStates menuState)
		{
			// Returns false without changing state while the active state is an ingame loading
			// state. Otherwise it returns true only if the state machine, given the enum's name,
			// reports the transition as activated.
			bool isLoading = (UnityGameBase.Game.Instance as GameRoot).ScreenStateMachine.GetActiveState() is GameHub.States.BaseLoadIngameState;
			if (isLoading)
			{
				return false;
			}

			bool changedToTutorialState = (UnityGameBase.Game.Instance as GameRoot).ScreenStateMachine.SetActiveState(menuState.ToString()) == UnityGameBase.Core.Utils.BaseStateMachine.ResultCode.StateTransitionActivated;
			return changedToTutorialState;
		}
	}
}
