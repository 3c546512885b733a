/*
 * Carries out the action attached to a tutorial step or button, such as opening the shop,
 * collapsing the tutorial to its bubble, preparing a scenario, or starting a normal or tutorial
 * game of one expansion. After a button's effect, the button's target menu screen is opened,
 * except for effects that start a game. Scenario games use a fixed scenario with map shuffling off
 * and random distinct easy AI opponents.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Common.Net;
using Common.IngameMenu;
using Common.Unity;
using Common.Unity.Utilities;
using Common.Shop;

using GameHub;
using GameHub.Screens;
using GameHub.States;

namespace Common.Metatutorial {
	public static class MetaTutorialEffects {

		/// <summary>
		/// These effects start a game with its own loading screen, so a button's gotoState is
		/// ignored for them.
		/// </summary>
		static readonly MetaTutorialEffectsEnum[] dontApplyMenuStateSwitch = {
			MetaTutorialEffectsEnum.StartBaseGame,
			MetaTutorialEffectsEnum.StartCaK,
			MetaTutorialEffectsEnum.StartSeafarer,
			MetaTutorialEffectsEnum.StartTutorialBaseGame,
			MetaTutorialEffectsEnum.StartTutorialCaK,
			MetaTutorialEffectsEnum.StartTutorialSeafarer
		};

		/// <summary>
		/// Step effects never switch the menu state.
		/// </summary>
		public static void HandleEffect(MetaTutorialStep step) {
			HandleEffect(step.effect);
		}

		public static void HandleEffect(MetaTutorialButtonData buttonData) {
			HandleEffect(buttonData.effect);
			GotoMenuState(buttonData);
		}

		static void HandleEffect(MetaTutorialEffectsEnum effect) {
			switch (effect) {
				case MetaTutorialEffectsEnum.None:
					break;
				case MetaTutorialEffectsEnum.GotoShop:
					MonoBehaviourSingleton<ShopController>.Instance.Show();
					break;
				case MetaTutorialEffectsEnum.CloseMetaTutorial:
					MonoBehaviourSingleton<MetaTutorialController>.Instance.CloseToBubble();
					break;
				case MetaTutorialEffectsEnum.StartBaseGame:
					StartSingleplayerGame(ExpansionsEnum.CyrevioBaseGame, "firstisland", GameHubMenuStates.CyrevioLoadIngame);
					break;
				case MetaTutorialEffectsEnum.StartSeafarer:
					StartSingleplayerGame(ExpansionsEnum.CyrevioSeafarer, "SfHeadingForNewShores4Players", GameHubMenuStates.SeafarerLoadIngame, 4);
					break;
				case MetaTutorialEffectsEnum.StartCaK:
					StartSingleplayerGame(ExpansionsEnum.CyrevioCitiesAndKnights, "cakfirstisland", GameHubMenuStates.CakLoadIngame);
					break;
				case MetaTutorialEffectsEnum.StartTutorialBaseGame:
					MetaTutorialHelper.StartOrLoadTutorialGame(ExpansionsEnum.CyrevioBaseGame, GameHubMenuStates.CyrevioLoadIngame);
					break;
				case MetaTutorialEffectsEnum.StartTutorialSeafarer:
					MetaTutorialHelper.StartOrLoadTutorialGame(ExpansionsEnum.CyrevioSeafarer, GameHubMenuStates.SeafarerLoadIngame);
					break;
				case MetaTutorialEffectsEnum.StartTutorialCaK:
					MetaTutorialHelper.StartOrLoadTutorialGame(ExpansionsEnum.CyrevioCitiesAndKnights, GameHubMenuStates.CakLoadIngame);
					break;
				case MetaTutorialEffectsEnum.SetupSeafarer:
					SetupSingleplayerGame(ExpansionsEnum.CyrevioSeafarer, "SfHeadingForNewShores4Players", 4);
					break;
				default:
					break;
			}
		}

		public static bool ShouldSwitchToNextState(MetaTutorialEffectsEnum effect) {
			// For example, GotoShop is not in the list, so this returns true; StartSeafarer is in
			// the list, so it returns false.
			bool shouldSwitch = !Array.Exists(dontApplyMenuStateSwitch, (d) => d == effect);
			return shouldSwitch;
		}


		static void GotoMenuState(MetaTutorialButtonData buttonData) {
			if (ShouldSwitchToNextState(buttonData.effect) && buttonData.gotoState != GameHubMenuStates.Invalid) {
				// The statistics screen reads this static field, so it is pointed at the local
				// player before switching.
				if (buttonData.gotoState == GameHubMenuStates.PlayerStatistics) {
					PlayerStatisticsState.PlayerDetails = CommonNetworking.Instance.LocalPlayer.Details;
				}
				MetaTutorialHelper.GoToMenuState(buttonData.gotoState);
			}
		}

		static void SetupSingleplayerGame(ExpansionsEnum exp, string scenario, int playerCount) {
			List<PlayerDetails> aiChars = GetAiChars(playerCount);
			ScenarioSetup scenarioSetup = GetScenarioSetup(scenario);

			MetaTutorialHelper.SetupSingleplayerGame(exp, scenarioSetup, aiChars);
		}

		/// <summary>
		/// The default of 3 players gives 2 AI opponents; the seafarer start passes 4, which gives
		/// 3.
		/// </summary>
		static void StartSingleplayerGame(ExpansionsEnum expansion, string scenario, GameHubMenuStates loadState, int playerCount = 3) {
			List<PlayerDetails> aiChars = GetAiChars(playerCount);
			ScenarioSetup scenarioSetup = GetScenarioSetup(scenario);

			MetaTutorialHelper.StartOrLoadSingleplayerGame(expansion, scenarioSetup, loadState, aiChars);
		}

		static ScenarioSetup GetScenarioSetup(string scenario) {
			ScenarioSetup scenarioSetup = ScenarioSetupCollection.Instance.GetScenarioByName(scenario);
			// Turns off map shuffling on the scenario object returned by the collection.
			scenarioSetup.MapShuffleMode = ShuffleMode.NoShuffeling;
			return scenarioSetup;
		}

		static List<PlayerDetails> GetAiChars(int playerCount) {
			List<PlayerDetails> aiChars = new List<PlayerDetails>();
			List<PlayerDetails> easyAis = MetaTutorialHelper.GetEasyAiChars();
			// Draws until playerCount - 1 distinct AIs are collected, redrawing duplicates.
			// Range's exclusive upper bound keeps the index in range. The loop ends only if the
			// easy list holds at least that many different entries.
			while (aiChars.Count < playerCount - 1) {
				PlayerDetails player = easyAis[UnityEngine.Random.Range(0, easyAis.Count)];
				if (!aiChars.Contains(player)) {
					aiChars.Add(player);
				}
			}
			return aiChars;
		}
	}
}
