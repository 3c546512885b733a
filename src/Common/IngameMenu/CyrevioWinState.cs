using Cyrevio.Unity.Components;
using Cyrevio.Unity.UI;
using Cyrevio.Unity.UI.Buttons;
using Common.GameLogic;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.IngameOptions;
using Common.IngameMenu.Screens;
using Common.IngameMenu.ViewControllers;
using Common.Net;
using Common.Net.PlayerStatistics;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity;
using Common.Unity.Audio;
using Common.Unity.UI;
using Common.Unity.UI.SocialLog;
using Common.Unity.Utilities;
using GameSparks.Core;
using System;
using System.Collections.Generic;
using Thrift.Utilities;
using UnityEngine;
using UnityEngine.Analytics;
using UnityGameBase.Core.Utils;
using UnityGameBase.Core.XUI;

namespace Common.IngameMenu {
	/// <summary>
	/// base class for the victory/defeat states, contains common methods and
	/// fields concerning what happens when the "Goto Statistics" button is triggered
	/// </summary>
	public abstract class CyrevioWinGameStateBase : BaseState {
		/// <summary>
		/// Called when a game is finished. the result will contain all important data
		/// </summary>
		public static event Action<GameResult> OnGameFinished;

		/// <summary>
		/// Assigned by each subclass constructor to its own screen; Start and End dereference it
		/// without a null check.
		/// </summary>
		protected ResultScreenBase resultScreen;

		protected CyrevioWinGameStateBase(string name) : base(name) {
        }

        /// <summary>
        /// onDone is not used here; subclasses pass it to their result screen instead.
        /// </summary>
        public override void Start(Action onDone = null) {
            // Clears any window overlay, such as a disconnect or quit dialog, so it does not sit
            // on top of the result screen.
            if (OverlayGenerator.Instance.IsShowingOverlay(OverlayLayer.WINDOW)) {
                OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this, null);
            }
            // Handlers added here are removed in End, so Start and End must stay paired to avoid
            // double subscriptions.
            resultScreen.StatsButtonEvent += GotoStatsScreen;
            CommonNetworking.Instance.GameSparksListener.MultiplayerResult += HandleGameResult;
        }

        public override void End(Action onDone = null) {
            if (OverlayGenerator.Instance.IsShowingOverlay(OverlayLayer.WINDOW)) {
                OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this, null);
            }
            resultScreen.StatsButtonEvent -= GotoStatsScreen;
            CommonNetworking.Instance.GameSparksListener.MultiplayerResult -= HandleGameResult;
            // Only interactivity is restored here; visibility and the other HUD elements are left
            // to EnableHUD.
            IngameHudController.Instance.SetHudInteractable(true);
        }

        /// <summary>
        /// The Statistics button always leads to the ResultStatistics state, whether the game was
        /// won or lost.
        /// </summary>
        protected virtual void GotoStatsScreen() {
            Statemachine.SetActiveState(CyrevioMenuStates.ResultStatistics.ToString());
        }

        /// <summary>
        /// Sends the OnGameFinished event with the result
        /// </summary>
        protected void SendOnGameFinished(ExpansionsEnum exp, string scenario, bool wonGame, bool isTutorial, bool isMultiplayer) {
            // With no subscribers, no GameResult is created.
            if (OnGameFinished != null) {
                var result = new GameResult(exp, scenario, wonGame, isTutorial, isMultiplayer);
                OnGameFinished(result);
            }
        }

        protected void EnableHUD() {
            IngameHudController.Instance.SetHudVisible(true);
            IngameHudController.Instance.SetHudInteractable(true);
            CyrevioInTurnButtonGroup.Instance.Show();
            CyrevioConfirmButtonGroup.Instance.Show();

            // The dice component is found by scene search and may be absent, so it is skipped when
            // null.
            CyrevioDicesComponent diceComponent = UnityEngine.Object.FindObjectOfType<CyrevioDicesComponent>();
            if (diceComponent != null) {
                diceComponent.ShowDice();
            }

            foreach (var fan in BaseCardFanComponent.Instances) {
				fan.ShowCards();
            }
            SocialLog.Instance.ShowLog(true);
        }

        protected void DisableHUD() {
            IngameHudController.Instance.SetHudVisible(false);
            IngameHudController.Instance.SetHudInteractable(false);
            CyrevioInTurnButtonGroup.Instance.Hide();
            CyrevioConfirmButtonGroup.Instance.Hide();

            CyrevioDicesComponent diceComponent = UnityEngine.Object.FindObjectOfType<CyrevioDicesComponent>();
            if (diceComponent != null) {
                diceComponent.HideDice();
            }

            // Unlike EnableHUD, this also hides the options screen, and EnableHUD does not show it
            // again.
            IngameOptionsScreen option_screen = ScreenManager.Instance.GetScreen<IngameOptionsScreen>("IngameOptions");
            option_screen.Hide();

			foreach (var fan in BaseCardFanComponent.Instances) {
				fan.HideCards();
            }
            SocialLog.Instance.ShowLog(false);
        }

        /// <summary>
        /// Called with the multiplayer result from the server; the achievement and item flags are
        /// always false here.
        /// </summary>
        protected void HandleGameResult(GSData scriptData) {
            bool earnedAchievements = false;						
			resultScreen.SetAchievements(earnedAchievements);
            
			bool gameImHaveItems = false;
			resultScreen.SetItems(gameImHaveItems);

            ServerStatistics serverStats = ServerStatistics.CreatePlayerStatsListFromScriptData(scriptData);
            var localStats = PlayerStatistics.CurrentPlayerStatistics;
			resultScreen.SetGameStatistics(serverStats, localStats);
        }

        /// <summary>
        /// since the player statistics are updated only by the server, but the server does not send any statistics
        /// concerning a tutorial game to the client, these statistic can not be updated after a tutorial game.
        /// this method updates the statistics for a tutorial game.
        /// </summary>
        protected void SetTutorialGameStatistics() {
            var newServerStats = ServerStatistics.CreateEmpty();
            var newLocalStats = PlayerStatistics.CurrentPlayerStatistics;
            resultScreen.SetGameStatistics(newServerStats, newLocalStats);
        }

        /// <summary>
        /// Copies the players of the current game into a list before it is handed on.
        /// </summary>
        protected void CreatePlayerStatistics(DelayedControllerEvent delayedEvent) {
            var playersList = new List<PlayerDetails>(PlayerCollection.Instance.PlayersInCurrentGame.Values);
            PlayerStatistics.CreatePlayerStatistics(delayedEvent, playersList);
        }
    }



	/// <summary>
	/// this is the victory state for the Cyrevio game. When the local player won the game, this state will be put into the statemachine and 
	/// its corresponding screen will be shown
	/// </summary>
    public class CyrevioWinGameVictoryState : CyrevioWinGameStateBase {

        public CyrevioWinGameVictoryState(string name) : base(name) {
            // Looks up the screen registered as "WinGameVictory".
            resultScreen = ScreenManager.Instance.GetScreen<ResultScreenBase>("WinGameVictory");

            // Both the victory and defeat states listen for the same Base_WinGame action, and each
            // decides in its handler whether it applies to the local player.
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(Cyrevio.GameLogic.Model.CyrevioGameActionId.Base_WinGame), this, OnWinGame);
        }

        public override void Start(Action onDone = null) {

            // base.Start is called without onDone, so only the result screen's Show reports
            // completion.
            base.Start();
			DisableHUD();
			resultScreen.Show(onDone);
			AudioResources.Play(FX.Win);
			MonoBehaviourSingleton<IngameTutorialController>.Instance.ShowTutorialStepWithButton(CyrevioMenuStates.WinGameVictory, resultScreen.Refs.statisticButton);
        }

        public override void Update() {

        }

        public override void End(Action onDone = null) {
            // The screen is hidden before base.End unsubscribes and restores HUD interactivity.
            resultScreen.Hide(onDone);
			base.End();
        }

        public override bool IsTransitionAllowed(BaseState target) {
            return base.IsTransitionAllowed(target);
        }

        /// <summary>
        /// Subscriptions are keyed by this state; the controller may already be gone at teardown.
        /// </summary>
        public override void Dispose() {
            if (UnityPlayerController.Instance != null) {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

		private void OnWinGame(CommonGameActionState action, DelayedControllerEvent delayedEvent) {
            CreatePlayerStatistics(delayedEvent);

            // In a multiplayer game that the server declared won, the victory screen is shown even
            // when the action does not list the local player as a winner.
            bool isMutiplayerGameWonByServer = CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning && CyrevioIngameState.GameWonByServer;
            // Looks up the local player's index in the action's winner list.
            bool isMyWinningAction = action.CyrevioGameActionState.AsWinLosePlayers.Winners.Contains(CommonNetworking.Instance.LocalPlayer.Details.Index);
            if (isMutiplayerGameWonByServer || isMyWinningAction) {
                Statemachine.SetActiveState(CyrevioMenuStates.WinGameVictory.ToString());
                string localPlayerName = CommonNetworking.Instance.LocalPlayer.GetLoggedInUserName();

                resultScreen.SetPlayerName(localPlayerName);
				resultScreen.SetStatisticsButton();
                resultScreen.SetupAvatar();
                delayedEvent.GameState.GameStateInfo.UpdatePlayTimes();

                ExpansionsEnum finishedGameExpansion = StatisticsUtils.GetExpansionFromDelayedEvent(delayedEvent);
                string finishedGameScenario = StatisticsUtils.GetCurrentMapName();

                // ShouldSendGameIsOver also fills the tutorial statistics when a tutorial is
                // running, so it must run before OnGameFinished is raised.
                if (ShouldSendGameIsOver(action)) {
                    // The serializer format is a global setting and stays binary after this call.
                    Serializer.CurrentFormat = Serializer.Format.binary;
                    string savedState = Serializer.SaveAsText(delayedEvent.GameState);
                    var existingPlayers = new List<PlayerDetails>(PlayerCollection.Instance.PlayersInCurrentGame.Values);
                    GSData winLoseStats = StatisticsUtils.GetWinLoseStatsFromCommonGameActionState(delayedEvent, existingPlayers);
                    CommonNetworking.Instance.GameSparksSender.SendGameIsOver(finishedGameExpansion, finishedGameScenario, true, winLoseStats, savedState);
                    SendAnalyticsGameFinished();
                    // Here the challenge is closed only when this client sent the game-over
                    // message.
                    CommonNetworking.Instance.MatchConnecting.IsChallengeClosed = true;
                }

				bool isTutorialRunning = IngameTutorialController.Instance.IsTutorialRunning;
				bool isMultiplayer = CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning;

                SendOnGameFinished(finishedGameExpansion, finishedGameScenario, true, isTutorialRunning, isMultiplayer);
            }
        }

        /// <summary>
        /// Only the local player who is the first human winner in the action's order sends the
        /// message. For example, winners [2 (AI), 0 (Human)] with local index 0 returns true, while
        /// local index 1 returns false.
        /// </summary>
        private bool ShouldSendGameIsOver(CommonGameActionState action) {
            if (IngameTutorialController.Instance.IsTutorialRunning) {
                SetTutorialGameStatistics();
                return false;
            }

            // if the user is winning in a multiplayer game, all other players are losing
            // in that case the gamestate should only be sent by the winning player, otherwise the server would receive
            // a GameIsOverMessage twice. this can be determined by checking whether the winning player is owned by the user
            if (action.CyrevioGameActionState != null) {
                for (int winner = 0; winner < action.CyrevioGameActionState.AsWinLosePlayers.Winners.Count; winner++) {
                    int winningPlayerIndex = action.CyrevioGameActionState.AsWinLosePlayers.Winners[winner];
                    // AI winners are skipped; the first human winner decides the result, and the
                    // remaining winners are not checked.
                    if (CyrevioGameComponent.Instance.CyrevioServer.gameLogic.GameState.CyrevioGameState.Player[winningPlayerIndex].PlayerType == PlayerType.Human) {
                        if (CommonNetworking.Instance.LocalPlayer.Details.Index == winningPlayerIndex) {
                            return true;
                        }

                        // if this action is a winning action, but the user is not winning, we won't send any gameIsOver message.
                        return false;
                    }
                }
            }

            // if the action is not a win-action, the user shouldn't be sending a gameIsOver message
            return false;
        }

        private void SendAnalyticsGameFinished() {
            GameInformation gameInfo = null;
            if (CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning) {
                gameInfo = CommonNetworking.Instance.MatchConnecting.GameInfo;
            } else {
                gameInfo = ScenarioSetupComponent.Instance.GameInfo;
            }

            // The game info comes from the match in multiplayer and from the scenario setup
            // otherwise.
            Analytics.CustomEvent("gameFinished", gameInfo.CreateUAnalyticsDict());
        }
    }

	/// <summary>
	/// this is the defeat state for the Cyrevio game. When the local player lost the game, this state will be put into the statemachine and 
	/// its corresponding screen will be shown
	/// </summary>
    public class CyrevioWinGameDefeatState : CyrevioWinGameStateBase {

        public CyrevioWinGameDefeatState(string name) : base(name) {
            // Looks up the screen registered as "WinGameDefeat".
            resultScreen = ScreenManager.Instance.GetScreen<ResultScreenBase>("WinGameDefeat");

            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(Cyrevio.GameLogic.Model.CyrevioGameActionId.Base_WinGame), this, OnLostGame);
        }

		public override void Start(Action onDone = null) {
			base.Start();
			DisableHUD();
			resultScreen.Show(onDone);
			AudioResources.Play(FX.Lose);
		}

        public override void End(Action onDone = null) {
            resultScreen.Hide(onDone);
            base.End();
        }

        public override bool IsTransitionAllowed(BaseState target) {
            return base.IsTransitionAllowed(target);
        }

        public override void Update() {

        }

        public override void Dispose() {
            if (UnityPlayerController.Instance != null) {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        /// <summary>
        /// Shows the defeat screen only when the local player is listed as a loser and the server
        /// did not declare the multiplayer game won.
        /// </summary>
        private void OnLostGame(CommonGameActionState action, DelayedControllerEvent delayedEvent) {
            CreatePlayerStatistics(delayedEvent);

            bool isMutiplayerGameWonByServer = CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning && CyrevioIngameState.GameWonByServer;
            bool isMyLosingAction = action.CyrevioGameActionState.AsWinLosePlayers.Losers.Contains(CommonNetworking.Instance.LocalPlayer.Details.Index);
            if (!isMutiplayerGameWonByServer && isMyLosingAction) {
                Statemachine.SetActiveState(CyrevioMenuStates.WinGameDefeat.ToString());
                string localPlayerName = CommonNetworking.Instance.LocalPlayer.GetLoggedInUserName();

                resultScreen.SetPlayerName(localPlayerName);
                // The lose animation starts before the button and avatar are set up.
                resultScreen.StartLoseAnimation();
				resultScreen.SetStatisticsButton();
                resultScreen.SetupAvatar();
                delayedEvent.GameState.GameStateInfo.UpdatePlayTimes();


                ExpansionsEnum finishedGameExpansion = StatisticsUtils.GetExpansionFromDelayedEvent(delayedEvent);
                string finishedGameScenario = StatisticsUtils.GetCurrentMapName();

                if (ShouldSendGameIsOver(action)) {
                    // The serializer format is a global setting and stays binary after this call.
                    Serializer.CurrentFormat = Serializer.Format.binary;
                    string savedState = Serializer.SaveAsText(delayedEvent.GameState);
                    var existingPlayers = new List<PlayerDetails>(PlayerCollection.Instance.PlayersInCurrentGame.Values);
                    GSData winLoseStats = StatisticsUtils.GetWinLoseStatsFromCommonGameActionState(delayedEvent, existingPlayers);
                    CommonNetworking.Instance.GameSparksSender.SendGameIsOver(finishedGameExpansion, finishedGameScenario, false, winLoseStats,
						savedState);
                    SendAnalyticsGameFinished(action, delayedEvent);
                }
                // Unlike the victory path, the challenge is closed whether or not this client sent
                // the message.
                CommonNetworking.Instance.MatchConnecting.IsChallengeClosed = true;
				bool isTutorialRunning = IngameTutorialController.Instance.IsTutorialRunning;
				bool isMultiplayer = CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning;
                SendOnGameFinished(finishedGameExpansion, finishedGameScenario, false, isTutorialRunning, isMultiplayer);
            }
        }

        /// <summary>
        /// A human winner always sends the message themselves, so this returns false. When every
        /// winner is an AI, or there are no winners, the first human in the loser list sends
        /// instead. For example, winners [1 (AI)] and losers [3 (AI), 0 (Human), 2 (Human)]: local
        /// index 0 sends, and local index 2 does not.
        /// </summary>
        private bool ShouldSendGameIsOver(CommonGameActionState action) {
            if (IngameTutorialController.Instance.IsTutorialRunning) {
                SetTutorialGameStatistics();
                return false;
            }

            if (action.CyrevioGameActionState == null) {
                return false;
            }

            // test if there is a winner in the action. 
            // if yes and its a human player: only the human player of the action should send the gameIsOver message
            // if not: is there a losing human player with the same player index as the local human player?
            //  if yes: the local player is supposed to send the gameIsOverMessage
            //  if not: the local player should wait for the next action and therefor shouldn't send anything
            var cyrevioGameState = CyrevioGameComponent.Instance.CyrevioServer.gameLogic.GameState.CyrevioGameState;
            bool hasWinner = false;
            for (int winner = 0; winner < action.CyrevioGameActionState.AsWinLosePlayers.Winners.Count; winner++) {
                int winningPlayerIndex = action.CyrevioGameActionState.AsWinLosePlayers.Winners[winner];
                if (action.CyrevioGameActionState.AsWinLosePlayers.Winners.Count > 0 &&
                    cyrevioGameState.Player[winningPlayerIndex].PlayerType == PlayerType.Human) {
                    hasWinner = true;
                    break;
                }
            }
            // if hasWinner is false, all winners are AIs. The local player should send the gameIsOverMessage
            if (!hasWinner) {
                for (int loser = 0; loser < action.CyrevioGameActionState.AsWinLosePlayers.Losers.Count; loser++) {
                    int losingPlayerIndex = action.CyrevioGameActionState.AsWinLosePlayers.Losers[loser];
                    // if the local player has the same index as the losing human player, he IS the human player
                    if (cyrevioGameState.Player[losingPlayerIndex].PlayerType == PlayerType.Human) {
                        return losingPlayerIndex == CommonNetworking.Instance.LocalPlayer.Details.Index;
                    }
                }
                return false;
            } else {
                return false;
            }
        }

        private void SendAnalyticsGameFinished(CommonGameActionState action, DelayedControllerEvent delayedEvent) {
            GameInformation gameInfo = null;
            if (CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning) {
                gameInfo = CommonNetworking.Instance.MatchConnecting.GameInfo;
            } else {
                gameInfo = ScenarioSetupComponent.Instance.GameInfo;
            }

            Analytics.CustomEvent("gameFinished", gameInfo.CreateUAnalyticsDict());
        }
    }

    /// <summary>
    /// Payload of OnGameFinished. Setters are internal, so handlers in other assemblies can only
    /// read the values.
    /// </summary>
    public class GameResult {
        public GameResult(ExpansionsEnum expansion, string scenario, bool gameWon, bool wasTutorial, bool wasMultiplayer) {
            this.Expansion = expansion;
            this.Scenario = scenario;
            this.GameWon = gameWon;
            this.IsTutorial = wasTutorial;
            this.IsMultiplayer = wasMultiplayer;
        }

        public ExpansionsEnum Expansion { get; internal set; }

        public bool GameWon { get; internal set; }

        public bool IsTutorial { get; internal set; }

        public bool IsMultiplayer { get; internal set; }

        public string Scenario { get; internal set; }
    }
}
