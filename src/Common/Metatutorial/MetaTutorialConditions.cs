/*
 * Evaluates the named starting conditions for tutorial steps against three things: the player's
 * authentication state, the active hub screen and the outcome of the last finished game.
 * CheckCondition is the only entry point. It maps each enum value either onto an account check or
 * onto a check of LastGameResult. Account checks also require that no register, login, password or
 * naming screen is active. LastGameResult is static state that the controller writes when a game
 * finishes and clears when a game scene is entered.
 */
using UnityEngine;

using Common.Unity;

using GameHub.States;

using Common.IngameMenu;
using Common.Net;
using GameHub;
using GameHub.Screens;
using UnityGameBase;

namespace Common.Metatutorial {
	public static class MetaTutorialConditions {
		/// <summary>
		/// Stays null until a game finishes; while it is null, every lost, won and
		/// tutorial-finished condition returns false.
		/// </summary>
		public static GameResult LastGameResult { get; set; }

		public static bool CheckCondition(MetaTutorialConditionEnum condition) {
			switch (condition) {
				case MetaTutorialConditionEnum.None:
					return true;
				case MetaTutorialConditionEnum.PlayerHasNoName:
				// Device authentication counts as unregistered, and these two cases split such
				// players by whether a profile name is set. For example, a device player with an
				// empty name matches PlayerHasNoName only.
				return CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Device && string.IsNullOrEmpty(CommonNetworking.Instance.LocalPlayer.Details.Name) && IsNotRegisteringOrNaming();
				case MetaTutorialConditionEnum.PlayerHasNameButNotRegistered:
				return CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Device && !string.IsNullOrEmpty(CommonNetworking.Instance.LocalPlayer.Details.Name) && IsNotRegisteringOrNaming();
				case MetaTutorialConditionEnum.PlayerIsRegistered:
					return PlayerIsRegistered() && IsNotRegisteringOrNaming();
				case MetaTutorialConditionEnum.PlayerIsNotRegistered:
					return !PlayerIsRegistered() && IsNotRegisteringOrNaming();
				case MetaTutorialConditionEnum.BaseGameLost:
					return HasSingleplayerGameWon(ExpansionsEnum.CyrevioBaseGame, false);
				case MetaTutorialConditionEnum.BaseGameWon:
					return HasSingleplayerGameWon(ExpansionsEnum.CyrevioBaseGame, true);
				case MetaTutorialConditionEnum.BaseGameTutorialFinished:
					return HasPlayedTutorial(ExpansionsEnum.CyrevioBaseGame);
				case MetaTutorialConditionEnum.SeafarerLost:
					// For seafarer, only these two scenarios count. The base game and cities cases
					// pass no names, so they accept any scenario.
					return HasSingleplayerGameWon(ExpansionsEnum.CyrevioSeafarer, false, "SfHeadingForNewShores3Players", "SfHeadingForNewShores4Players");
				case MetaTutorialConditionEnum.SeafarerWon:
					return HasSingleplayerGameWon(ExpansionsEnum.CyrevioSeafarer, true, "SfHeadingForNewShores3Players", "SfHeadingForNewShores4Players");
				case MetaTutorialConditionEnum.SeafarerTutorialFinished:
					return HasPlayedTutorial(ExpansionsEnum.CyrevioSeafarer);
				case MetaTutorialConditionEnum.CitiesAndKnightsLost:
					return HasSingleplayerGameWon(ExpansionsEnum.CyrevioCitiesAndKnights, false);
				case MetaTutorialConditionEnum.CitiesAndKnightsWon:
					return HasSingleplayerGameWon(ExpansionsEnum.CyrevioCitiesAndKnights, true);
				case MetaTutorialConditionEnum.CitiesAndKnightsTutorialFinished:
					return HasPlayedTutorial(ExpansionsEnum.CyrevioCitiesAndKnights);
				default:
					return false;
			}
		}

		/// <summary>
		/// Requires a result that is not a tutorial, not multiplayer and of the given expansion,
		/// with GameWon equal to hasWon. Passing false for hasWon turns this into a loss check.
		/// </summary>
		static bool HasSingleplayerGameWon(ExpansionsEnum expansion, bool hasWon, params string[] scenarios) {
			System.Collections.Generic.List<string> scenarioList = new System.Collections.Generic.List<string>(scenarios);
			return LastGameResult != null &&
			!LastGameResult.IsTutorial &&
			!LastGameResult.IsMultiplayer &&
			hasWon == LastGameResult.GameWon &&
			LastGameResult.Expansion == expansion &&
			(scenarioList.Count == 0 || scenarioList.Contains(LastGameResult.Scenario));
		}

		/// <summary>
		/// Counts any finished single-player tutorial of the expansion, whether it was won or not.
		/// </summary>
		static bool HasPlayedTutorial(ExpansionsEnum expansion) {
			return LastGameResult != null
			&& LastGameResult.IsTutorial
			&& !LastGameResult.IsMultiplayer
			&& LastGameResult.Expansion == expansion;
		}

		/// <summary>
		/// Returns false while any of these six screens is active. The controller also calls this
		/// when the connection drops.
		/// </summary>
		public static bool IsNotRegisteringOrNaming() {
			return
			!IsStateActive(GameHubMenuStates.Register) &&
			!IsStateActive(GameHubMenuStates.RegisterStep2) &&
			!IsStateActive(GameHubMenuStates.LostPassword) &&
			!IsStateActive(GameHubMenuStates.CreateNewPassword) &&
			!IsStateActive(GameHubMenuStates.MetaTutorialNamePlayerState) &&
			!IsStateActive(GameHubMenuStates.Login);
		}

		static bool PlayerIsRegistered() {
			return CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.Device &&
			CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.invalid;
		}

		static bool IsStateActive(GameHubMenuStates state) {
			GameRoot game = Game.Instance as GameRoot;
			UnityGameBase.Core.Utils.BaseState activeState = game.ScreenStateMachine.GetActiveState();
			// With no active screen, no state counts as active.
			if(activeState == null) {
				Debug.Log("MetaTutorialConditions.IsStateActive no active State");
				return false;
			}
			return activeState.Name == state.ToString();
		}
	}
}
