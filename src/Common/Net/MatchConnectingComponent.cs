/*
 * Drives one multiplayer match from matchmaking to its end, and keeps the match data on a single
 * static Instance that other code reads. StartMatch first hooks the challenge and game-state
 * listeners through WaitForMatch. It then registers for an auto or free match, or re-enters a
 * stored one, depending on GameInfo.Match. If the server asks for the opening state, this client
 * builds it from the first selected scenario, serializes it and uploads it. Challenge-issued and
 * challenge-started callbacks accept the challenge, fetch the game details and raise
 * GameSetupFinishedEvent before MultiplayerGameStartedEvent. After a network problem,
 * ApplyMissedGameActions replays missed actions into the saved game logic, and a timed check
 * reloads the scene if they did not all land; FinishGame and CancelMatch end in Reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.GamePieceManagement;
using Common.GameLogic;
using Common.GameLogic.Model;
using Common.Screens;
using GameHub.Handlers;
using GameSparks.Core;
using Rivals.GameLogic.Model;
using Thrift.Utilities;
using UnityEngine;
using UnityEngine.Analytics;
using UnityGameBase;

namespace Common.Net
{
    /// <summary>
    /// A Unity component that publishes itself as Instance in Start and does all server traffic
    /// through CommonNetworking.Instance's sender and listener.
    /// </summary>
    public class MatchConnectingComponent : GameComponent<GameRoot>
    {
        /// <summary>
        /// Seconds CheckSuccessfulReconnect waits after replaying missed actions before it checks
        /// whether the last played unique id has caught up.
        /// </summary>
        private const float RECONNECT_TIMEOUT = 20.0f;

        public bool IsMultiplayerRunning { get; private set; }
        public bool IsGamePaused { get; private set; }
        /// <summary>
        /// Has a public setter; within this class only Reset clears it.
        /// </summary>
        public bool IsChallengeClosed { get; set; }

        public string GameStateString { get; private set; }
        public List<string> GameActionsStringList { get; private set; }
        /// <summary>
        /// Filled by AddActionToReconnectList from the listener's action-played-while-reconnecting
        /// event; Reset leaves this list untouched.
        /// </summary>
        public List<string> ReconnectGameActionsStringList { get; private set; }
        public GameActionContextState CurrentGameContext { get; private set; }
        public MultiplayerGameInformation GameInfo { get; set; }
        /// <summary>
        /// Gets the same value as uniqueActionIdFromGameSparks each time the server reports an
        /// action id; its public setter lets other code change it as well.
        /// </summary>
        public int HighestUniqueActionId { get; set; }

        public List<string> ReportedPlayers { get; private set; }

        public static MatchConnectingComponent Instance { get; private set; }

        public MatchMakingState MatchMakingStatus { get; private set; }
        /// <summary>
        /// NotRunning after Reset, a cancel or a started challenge; InProgress while registered for
        /// matchmaking; Paused after PauseMatchMaking sent a cancel, from which ContinueMatchMaking
        /// can register again.
        /// </summary>
        public enum MatchMakingState { NotRunning, InProgress, Paused }

        public event Action GameSetupFinishedEvent;
        public event Action MultiplayerGameStartedEvent;
        public event Action MultiplayerGameFinishedEvent;
        public event Action<CommonGameState> ReconnectNetworkEvent;
        public event Action<List<string>> PlayerWasReplacedByAiEvent;
        public event Action UpdateUiAfterNetworkIssue;

        /// <summary>
        /// Makes OnGameStateRequested build and send the opening state at most once per match;
        /// Reset clears it.
        /// </summary>
        private bool gameStateSent;
        /// <summary>
        /// Alternates the pool for 3-or-4-player auto matches, because each StartAutoMatch flips
        /// it: starting from false, successive calls ask for 4, then 3, then 4 players. Reset does
        /// not clear it.
        /// </summary>
        private bool autoMatchSwitchPoolFlag;
        /// <summary>
        /// Set by SaveGameLogicForNetworkProblems and dereferenced by ConfigureMissedActions,
        /// CheckSuccessfulReconnect and ReloadScene, so it must be saved before missed actions are
        /// applied.
        /// </summary>
        private GameLogic.GameLogic gameLogicForNetworkProblems;

        /// <summary>
        /// The action id the server last reported while fetching state and actions;
        /// ConfigureMissedActions compares the local next id against it.
        /// </summary>
        private int uniqueActionIdFromGameSparks;

        /// <summary>
        /// Creates the objects that later calls rely on, GameInfo above all, since Reset calls
        /// GameInfo.Reset. It also hooks the listener events that OnDestroy unhooks.
        /// </summary>
        private void Start()
        {
            Instance = this;

            GameInfo = new MultiplayerGameInformation();
            ReportedPlayers = new List<string>();
            ReconnectGameActionsStringList = new List<string>();

            // A terminated session ends the match through FinishGame.
            CommonNetworking.Instance.GameSparksListener.SessionTerminatedEvent += FinishGame;
            CommonNetworking.Instance.GameSparksListener.RealTimeMatchFound += OnMatchFoundSetupRealTimeSession;
            CommonNetworking.Instance.GameSparksListener.ActionPlayedWhileReconnectEvent += AddActionToReconnectList;
            GS.GameSparksAvailable += OnGameSparksAvailable;
        }

        private void OnDestroy()
        {
            GS.GameSparksAvailable -= OnGameSparksAvailable;

            CommonNetworking.Instance.GameSparksListener.SessionTerminatedEvent -= FinishGame;
            CommonNetworking.Instance.GameSparksListener.RealTimeMatchFound -= OnMatchFoundSetupRealTimeSession;
            CommonNetworking.Instance.GameSparksListener.ActionPlayedWhileReconnectEvent -= AddActionToReconnectList;
        }

        /// <summary>
        /// When the connection comes back during a running match that the local player is still in,
        /// the server is told the player has returned; a null Details skips the message.
        /// </summary>
        private void OnGameSparksAvailable(bool available)
        {
            if (available && this.IsMultiplayerRunning && (CommonNetworking.Instance.LocalPlayer.Details != null && CommonNetworking.Instance.LocalPlayer.Details.IsLocallyInGame))
            {
                CommonNetworking.Instance.GameSparksSender.SendPlayerIsBackInGame();
            }
        }

        /// <summary>
        /// Marks matchmaking in progress and registers with the server. For the combined "3 or 4
        /// players" choice, each call registers for one concrete pool and switches pools for the
        /// next call.
        /// </summary>
        private void StartAutoMatch(
            Action<ErrorCode, List<string>, List<string>> onError = null)
        {
            this.MatchMakingStatus = MatchMakingState.InProgress;

            if (GameInfo.PlayersCount == MultiplayerGameInformation.PlayersCountEnum.match_3_or_4_players)
            {
                // Registering a copy keeps GameInfo's combined setting intact, so the next call
                // can choose again.
                MultiplayerGameInformation infoCopy = new MultiplayerGameInformation(GameInfo);
                if (this.autoMatchSwitchPoolFlag)
                {
                    infoCopy.PlayersCount = MultiplayerGameInformation.PlayersCountEnum.match_3_players;
                }
                else
                {
                    infoCopy.PlayersCount = MultiplayerGameInformation.PlayersCountEnum.match_4_players;
                }
                CommonNetworking.Instance.GameSparksSender.SendRegisterForAutoMatch(infoCopy, onError);
                this.autoMatchSwitchPoolFlag = !this.autoMatchSwitchPoolFlag;
            }
            else
            {
                CommonNetworking.Instance.GameSparksSender.SendRegisterForAutoMatch(GameInfo, onError);
            }
        }

        /// <summary>
        /// Sends a cancel but leaves the status Paused rather than NotRunning, so
        /// ContinueMatchMaking will register again. It does nothing unless matchmaking is in
        /// progress.
        /// </summary>
        public void PauseMatchMaking()
        {
            if (this.MatchMakingStatus == MatchMakingState.InProgress)
            {
                this.MatchMakingStatus = MatchMakingState.Paused;

                CommonNetworking.Instance.GameSparksSender.SendCancelMatch(GameInfo);
            }
        }

        /// <summary>
        /// Registers again while the status is InProgress or Paused; a re-enter or any other match
        /// type does nothing here.
        /// </summary>
        public void ContinueMatchMaking(
            Action<ErrorCode, List<string>, List<string>> onError = null)
        {
            if (this.MatchMakingStatus != MatchMakingState.NotRunning)
            {
                if (GameInfo.Match == MatchType.AUTO_MATCH)
                {
                    this.StartAutoMatch(
                        onError);
                }
                else if (GameInfo.Match == MatchType.FREE_MATCH)
                {
                    this.StartFreeMatch(
                        onError);
                }
            }
        }

        /// <summary>
        /// Has an effect only while InProgress; a Paused search keeps its Paused status.
        /// </summary>
        public void CancelMatchMaking()
        {
            if (this.MatchMakingStatus == MatchMakingState.InProgress)
            {
                this.MatchMakingStatus = MatchMakingState.NotRunning;
                CommonNetworking.Instance.GameSparksSender.SendCancelMatch(GameInfo);
            }
        }

        /// <summary>
        /// Handles the server's request for this client to supply the opening game state. It merges
        /// the received game infos, challenge id, start player and player list into GameInfo, then
        /// builds, serializes and sends the state.
        /// </summary>
        private void OnGameStateRequested(GSData data)
        {
            if (gameStateSent)
            {
                Debug.logger.LogError(nameof(MatchConnectingComponent),
                    "GameState event caught more than once. If this still occurs, we have to fix it. Nuff said.");
                return;
            }

            gameStateSent = true;

            // Unhooking right after the flag is set means later requests never reach this handler
            // again for this match.
            CommonNetworking.Instance.GameSparksListener.RemoveGameStateRequestedListener();

            var playerList = PlayerDetails.CreateListOfPlayerDetailsFromScriptData(data, "playerDetails");

            if (data.ContainsKey("gameInfos"))
            {
                var allGameInfos = new List<MultiplayerGameInformation>();
                var gameInfosGSData = data.GetGSDataList("gameInfos");
                foreach (GSData game in gameInfosGSData)
                {
                    var gameInfo = new MultiplayerGameInformation();
                    gameInfo.UpdateFromGSData(game);
                    allGameInfos.Add(gameInfo);
                }

                // If a game mode is already selected, only the three theme sets are copied from
                // the first received info; otherwise GameInfo is rebuilt from all of them.
                if (GameInfo.SelectedGameMode != RivalsGameMode.None)
                {
                    GameInfo.SelectedThemeSet1 = allGameInfos[0].SelectedThemeSet1;
                    GameInfo.SelectedThemeSet2 = allGameInfos[0].SelectedThemeSet2;
                    GameInfo.SelectedThemeSet3 = allGameInfos[0].SelectedThemeSet3;
                }
                else
                {
                    GameInfo.SetupFromListOfGameInfos(allGameInfos);
                }

                // For free and auto matches, the victory points are replaced by the default of the
                // first selected scenario.
                if (GameInfo.Match == MatchType.FREE_MATCH || GameInfo.Match == MatchType.AUTO_MATCH)
                {
                    var scenarioName = GameInfo.SelectedScenarios.First();
                    var scenario = ScenarioSetupCollection.Instance.GetScenarioByName(scenarioName);
                    GameInfo.VictoryPoints = scenario.DefaultVictoryPoints;
                }

            }
            else
            {
                Debug.logger.LogError(nameof(MatchConnectingComponent), "NO gameInfos found for game.");
            }

            if (data.ContainsKey("challengeId"))
            {
                this.GameInfo.ChallengeId = data.GetString("challengeId");
            }
            else
            {
                Debug.logger.LogError(nameof(MatchConnectingComponent), "NO ChallengeId found for game.");
            }

            if (data.ContainsKey("startPlayer"))
            {
                // A missing value falls back to player 0.
                int startPlayer = data.GetInt("startPlayer") ?? 0;
                this.GameInfo.StartPlayer = startPlayer;
            }

            // Appends every player in GameInfo's sorted list whose Id is not in the request's
            // list, so the state covers the whole roster. For example, a request with A and B and
            // a sorted list A, B, C adds C.
            foreach (var sortedPlayerEntry in this.GameInfo.GetSortedPlayerDetails())
            {
                bool contains = false;
                foreach (var playerEntry in playerList)
                {
                    if (sortedPlayerEntry.Id == playerEntry.Id)
                    {
                        contains = true;
                    }
                }

                if (!contains)
                {
                    playerList.Add(sortedPlayerEntry);
                }
            }


            // After the scenario loads and is configured, the binary state text goes to the server
            // with GameInfo, and a "gameStarted" analytics event records the settings.
            CreateGameStateString(playerList, ConfigureMatchGameState, (string stateString) =>
            {
                CommonNetworking.Instance.GameSparksSender.SendSetGameState(stateString, GameInfo);
                Analytics.CustomEvent("gameStarted", GameInfo.CreateUAnalyticsDict());
            });
        }

        /// <summary>
        /// Called from CreateGameStateString's scenario callback, which passes GameInfo back in.
        /// For Cyrevio games the match settings are copied into the static state; other game types
        /// only get the start player.
        /// </summary>
        private void ConfigureMatchGameState(CommonGameState gameState, MultiplayerGameInformation info,
           List<PlayerDetails> playerList, string scenarioName)
        {
            GameInfo = info;

            if (GameInfo.GetGameType() == GameType.Cyrevio)
            {
                // The count comes from the merged list, so it includes players added from
                // GameInfo.
                gameState.CyrevioGameState.StaticState.PlayerCount = playerList.Count;
                gameState.CyrevioGameState.StaticState.FriendlyRobberActive = GameInfo.FriendlyRobber;
                gameState.CyrevioGameState.StaticState.DiceStackActive = GameInfo.DiceMode;
                gameState.CyrevioGameState.StaticState.RoundTimerActive = GameInfo.UseTurnTimer;
                gameState.CyrevioGameState.StaticState.RoundTime = GameInfo.TurnTime;
                gameState.CyrevioGameState.StaticState.VictoryPoints = GameInfo.VictoryPoints;
                gameState.CyrevioGameState.StaticState.UseShuffleMap = this.GameInfo.GetRandomShouldShuffleMap();

                // The enumerator is advanced once so that Current holds the first selected
                // scenario, which becomes the text key.
                var scenariosEnumerator = GameInfo.SelectedScenarios.GetEnumerator();
                scenariosEnumerator.MoveNext();

                gameState.CyrevioGameState.StaticState.ScenarioTextKey = scenariosEnumerator.Current;


                // The map is shuffled only after UseShuffleMap is set, using the mode of the
                // scenario named by the caller.
                if (gameState.CyrevioGameState.StaticState.UseShuffleMap.GetValueOrDefault(false))
                {
                    var scenario = ScenarioSetupCollection.Instance.GetScenarioByName(scenarioName);
                    Cyrevio.GameLogic.Rules.BaseShuffleMapRule.ShuffleMap(gameState, scenario.MapShuffleMode);
                }

                gameState.CyrevioGameState.Match.StartPlayerId = GameInfo.StartPlayer;
            }
            else
            {
                gameState.RivalsGameState.MatchState.StartPlayerId = GameInfo.StartPlayer;
            }
        }

        /// <summary>
        /// Marks matchmaking in progress and registers GameInfo for a free match; onError is passed
        /// on to the sender.
        /// </summary>
        private void StartFreeMatch(Action<ErrorCode, List<string>, List<string>> onError = null)
        {
            this.MatchMakingStatus = MatchMakingState.InProgress;
            CommonNetworking.Instance.GameSparksSender.SendRegisterForFreeMatch(GameInfo, null, onError);
        }

        /// <summary>
        /// Restores re-enter data from the server response. It then loads the players reported by
        /// the local player from scriptData.reportedPlayers, keyed by the local player id, and
        /// falls back to an empty list. Without scriptData, ReportedPlayers keeps its old value.
        /// </summary>
        public void SetRunningGame(GSData infoData, string gameInfo)
        {
            CommonNetworking.Instance.MatchConnecting.GameInfo.SetReEnterMatch(infoData);
            GSData parsedGameInfo = infoData.GetGSData("scriptData");
            if (parsedGameInfo != null)
            {
                var reportedPlayersList = parsedGameInfo.GetGSData("reportedPlayers");
                string playerId = CommonNetworking.Instance.LocalPlayer.Details.Id;
                if (reportedPlayersList != null && reportedPlayersList.ContainsKey(playerId))
                {
                    this.ReportedPlayers = reportedPlayersList.GetStringList(playerId);
                }
                else
                {
                    this.ReportedPlayers = new List<string>();
                }
            }
        }

        /// <summary>
        /// Asks for the match details of the matchId inside scriptData; without scriptData nothing
        /// is sent.
        /// </summary>
        public void TryToReconnectToRealTimeSession(GSData infoData)
        {
            GSData parsedGameInfo = infoData.GetGSData("scriptData");
            if (parsedGameInfo != null)
            {
                string matchId = parsedGameInfo.GetString("matchId");
                CommonNetworking.Instance.GameSparksSender.SendMatchDetailsRequest(matchId);
            }
        }

        public void StartMatch(Action<ErrorCode, List<string>, List<string>> onError = null)
        {
            // Listeners are hooked before registering, so a challenge or state request that
            // arrives right after registration is handled. Custom and unknown match types only log
            // an error.
            WaitForMatch();

            if (GameInfo.Match == MatchType.AUTO_MATCH)
            {
                StartAutoMatch(onError);
            }
            else if (GameInfo.Match == MatchType.FREE_MATCH)
            {
                StartFreeMatch(onError);
            }
            else if (GameInfo.Match == MatchType.REENTER_MATCH)
            {
                ReEnterMatch(onError);
            }
            else if (GameInfo.Match == MatchType.CUSTOM_MATCH)
            {
                Debug.logger.LogError(nameof(MatchConnectingComponent), "Custommatch should not be started with this method.");
            }
            else if (GameInfo.Match == MatchType.UNKNOWN)
            {
                Debug.logger.LogError(nameof(MatchConnectingComponent), "Starting match... but MatchType is unknown...");
            }
        }

        /// <summary>
        /// Removing each handler before adding it keeps it subscribed at most once, even when
        /// WaitForMatch runs more than once.
        /// </summary>
        public void WaitForMatch()
        {
            CommonNetworking.Instance.GameSparksListener.SetGameStateRequestListener(OnGameStateRequested);

            CommonNetworking.Instance.GameSparksListener.ChallengeIssuedEvent -= OnChallengeIssued;
            CommonNetworking.Instance.GameSparksListener.ChallengeStartedEvent -= OnChallengeStarted;
            CommonNetworking.Instance.GameSparksListener.ChallengeIssuedEvent += OnChallengeIssued;
            CommonNetworking.Instance.GameSparksListener.ChallengeStartedEvent += OnChallengeStarted;
        }

        /// <summary>
        /// Loads the first selected scenario and works in its callback. There it seeds the random
        /// state, lets configureGameState adjust the state, orders the players, assigns colours and
        /// hands the binary text to onStateStringCreated.
        /// </summary>
        private void CreateGameStateString(List<PlayerDetails> playerList,
            Action<CommonGameState, MultiplayerGameInformation, List<PlayerDetails>, string> configureGameState,
            Action<string> onStateStringCreated)
        {
            var scenariosEnumerator = GameInfo.SelectedScenarios.GetEnumerator();
            scenariosEnumerator.MoveNext();

            var scenarioName = scenariosEnumerator.Current;
            var gameType = GameInfo.GetGameType();
            CommonGameStateSerializer.LoadScenario(gameType, scenarioName, (CommonGameState gameState) =>
            {
                // The seed is the current millisecond plus the day of the year; for example, 250
                // ms on day 40 gives 290.
                gameState.RandomNumberState = new FastRandom(DateTime.Now.Millisecond + DateTime.Now.DayOfYear).AsState();

                configureGameState(gameState, GameInfo, playerList, scenarioName);

                // Players are ordered before colours are generated, so the colour helper receives
                // the list in index order.
                SortAndAddPlayerDetailsByGameInfo(playerList);

                // (int)Time.time truncates the seconds since start-up to whole seconds.
                var colorRandom = gameState.CreateRNG((int)Time.time);
                gameState.ColorIdByPlayerId = ColorHelper.GeneratePlayerToColorDict(playerList, colorRandom);

                // The format is a shared static setting, so it is set right before each save or
                // load in this class.
                Serializer.CurrentFormat = Serializer.Format.binary;
                var gameStateText = Serializer.SaveAsText(gameState);
                onStateStringCreated(gameStateText);
            });
        }

        /// <summary>
        /// Fetches the stored state, actions and optional context for the current challenge. The
        /// first callback records the server's action id. On success the match is marked running,
        /// players are ordered, the strings are stored, the context is decoded or cleared, and
        /// setup-finished fires before game-started.
        /// </summary>
        private void ReEnterMatch(Action<ErrorCode, List<string>, List<string>> onError = null)
        {
            string challengeId = GameInfo.ChallengeId;
            CommonNetworking.Instance.GameSparksSender.SendGetGameStateAndActions(challengeId,
                 (actionId) => SetUniqueActionIdFromServer(actionId),
                (gameState, gameActions, context, playerDetails) =>
                {
                    IsMultiplayerRunning = true;
                    SortAndAddPlayerDetailsByGameInfo(playerDetails);
                    GameStateString = gameState;
                    this.GameActionsStringList = gameActions;

                    if (context != null)
                    {
                        this.CurrentGameContext = this.ReadContextFromThrift(context);
                    }
                    else
                    {
                        this.CurrentGameContext = null;
                    }

                    SendGameSetupFinishedEvent();

                    if (MultiplayerGameStartedEvent != null)
                    {
                        MultiplayerGameStartedEvent();
                    }
                }, onError);
        }

        /// <summary>
        /// Decodes a binary text into the action context, setting the shared format first.
        /// </summary>
        private GameActionContextState ReadContextFromThrift(string contextString)
        {
            Serializer.CurrentFormat = Serializer.Format.binary;
            return Serializer.LoadAsText<GameActionContextState>(contextString);
        }

        /// <summary>
        /// Unhooks everything WaitForMatch added, tells the server to cancel, then clears local
        /// state through Reset.
        /// </summary>
        public void CancelMatch()
        {
            CommonNetworking.Instance.GameSparksListener.RemoveGameStateRequestedListener();
            CommonNetworking.Instance.GameSparksListener.ChallengeStartedEvent -= OnChallengeStarted;
            CommonNetworking.Instance.GameSparksListener.ChallengeIssuedEvent -= OnChallengeIssued;

            CommonNetworking.Instance.GameSparksSender.SendCancelMatch(GameInfo);
            Reset();
        }

        public void ResetGameStrings()
        {
            GameStateString = null;
            GameActionsStringList = null;
        }

        /// <summary>
        /// Removes the setup-finished subscribers but keeps every other event. It needs GameInfo,
        /// which Start creates. The pool flag, the reconnect action list and HighestUniqueActionId
        /// are left as they are.
        /// </summary>
        public void Reset()
        {
            this.MatchMakingStatus = MatchMakingState.NotRunning;
            IsMultiplayerRunning = false;
            IsGamePaused = false;
            IsChallengeClosed = false;
            GameSetupFinishedEvent = null;
            CurrentGameContext = null;
            gameLogicForNetworkProblems = null;
            ResetGameStrings();
            GameInfo.Reset();
            gameStateSent = false;
            ReportedPlayers = new List<string>();
        }

        private void SendGameSetupFinishedEvent()
        {
            if (GameSetupFinishedEvent != null)
            {
                GameSetupFinishedEvent();
            }
        }

        /// <summary>
        /// Raises the finished event and resets the real-time session only when a match was
        /// running; Reset always runs. A terminated session also ends up here.
        /// </summary>
        public void FinishGame()
        {
            if (IsMultiplayerRunning && MultiplayerGameFinishedEvent != null)
            {
                MultiplayerGameFinishedEvent();
            }
            if (IsMultiplayerRunning)
            {
                OnMultiplayerGameFinishedResetRealTimeSession();
            }

            Reset();
        }

        /// <summary>
        /// Unsubscribes first, so only the first issued challenge is stored and accepted.
        /// </summary>
        private void OnChallengeIssued(string challengeId)
        {
            CommonNetworking.Instance.GameSparksListener.ChallengeIssuedEvent -= OnChallengeIssued;

            GameInfo.ChallengeId = challengeId;
            CommonNetworking.Instance.GameSparksSender.SendAcceptChallenge(challengeId);
        }

        /// <summary>
        /// Once a challenge starts, the listeners are removed, matchmaking is marked done and the
        /// game details are fetched. GameInfo is updated from the returned script data before
        /// players are ordered, because ordering reads GameInfo.SortedPlayerIds.
        /// </summary>
        private void OnChallengeStarted(string challengeId, float kickPlayerTime)
        {
            CommonNetworking.Instance.GameSparksListener.RemoveGameStateRequestedListener();
            CommonNetworking.Instance.GameSparksListener.ChallengeStartedEvent -= OnChallengeStarted;
            CommonNetworking.Instance.GameSparksListener.ChallengeIssuedEvent -= OnChallengeIssued;

            IsMultiplayerRunning = true;
            this.GameInfo.ChallengeId = challengeId;
            this.MatchMakingStatus = MatchMakingState.NotRunning;
            CommonNetworking.Instance.GameSparksSender.SendGetGameDetails(challengeId,
                (gameStateString, scriptData, playerDetails) =>
                {
                    GameInfo.UpdateFromGSData(scriptData);
                    SortAndAddPlayerDetailsByGameInfo(playerDetails);

                    GameStateString = gameStateString;

                    SendGameSetupFinishedEvent();

                    if (MultiplayerGameStartedEvent != null)
                    {
                        MultiplayerGameStartedEvent();
                    }
                });
        }

        /// <summary>
        /// Refills PlayerCollection in order and sorts the caller's list in place. With sorted ids,
        /// each Index is that player's position in the sorted list, and unknown ids get 0 with an
        /// error; otherwise the incoming order is kept. For example, sorted C, A, B and details A,
        /// B, C give indices 1, 2, 0 and are added as C, A, B.
        /// </summary>
        private void SortAndAddPlayerDetailsByGameInfo(List<PlayerDetails> playerDetails)
        {
            PlayerCollection.Instance.ResetCurrentPlayerList();

            if (GameInfo.SortedPlayerIds.Count > 0)
            {
                foreach (PlayerDetails details in playerDetails)
                {
                    int index = GameInfo.SortedPlayerIds.IndexOf(details.Id);
                    if (index < 0)
                    {
                        Debug.LogError("Player missing from GameInfo.SortedPlayerIds.");
                        index = 0;
                    }
                    details.Index = index;
                }
            }
            else
            {
                for (int index = 0; index < playerDetails.Count; index++)
                {
                    PlayerDetails details = playerDetails[index];
                    details.Index = index;
                }
            }
            playerDetails.Sort((a, b) => { return a.Index.CompareTo(b.Index); });

            // add ordered list of human player to playerCollection
            foreach (PlayerDetails entry in playerDetails)
            {
                PlayerCollection.Instance.AddPlayer(entry);
            }
        }

        /// <summary>
        /// Keeps the reference so the reconnect steps can reach the running game logic.
        /// </summary>
        public void SaveGameLogicForNetworkProblems(ref GameLogic.GameLogic gameLogic)
        {
            gameLogicForNetworkProblems = gameLogic;
        }

        /// <summary>
        /// Fetches state and actions again; only ConfigureMissedActions handles the result, and no
        /// error callback is passed.
        /// </summary>
        public void ApplyMissedGameActions()
        {
            string challengeId = GameInfo.ChallengeId;
            CommonNetworking.Instance.GameSparksSender.SendGetGameStateAndActions(challengeId,
               (actionId) => SetUniqueActionIdFromServer(actionId),
               ConfigureMissedActions, null);
        }

        private void SetUniqueActionIdFromServer(int actionId)
        {
            uniqueActionIdFromGameSparks = actionId;
            HighestUniqueActionId = actionId;
        }

        /// <summary>
        /// Replays actions only when the local next unique id is not ahead of the server's id. It
        /// applies each action newer than the last played one and tracks the highest id applied,
        /// then starts the timed check. For example, last played 12 and server actions 10 to 15
        /// apply 13, 14 and 15, with a highest id of 15.
        /// </summary>
        private void ConfigureMissedActions(string gameStateString,
            List<string> gameActionStrings, string contextString, List<PlayerDetails> details)
        {
            var gameState = gameLogicForNetworkProblems.GameState;
            // A null id counts as 0, here and for the last played id below.
            var serverNextActionId = gameState.ContextState.NextUniqueId ?? 0;
            if (serverNextActionId <= uniqueActionIdFromGameSparks)
            {
                List<CommonGameActionState> gameActions = CommonGameActionState.GenerateActionsFromStringList(
                    gameActionStrings);
                var lastPlayedActionId = gameState.ContextState.LastPlayedUniqueId ?? 0;
                int highestActionId = 0;
                foreach (CommonGameActionState gameAction in gameActions)
                {
                    if (gameAction.UniqueId > lastPlayedActionId)
                    {
                        highestActionId = (gameAction.UniqueId > highestActionId)
                            ? gameAction.UniqueId
                            : highestActionId;
                        gameLogicForNetworkProblems.OnReceivePlayActionAfterNetworkIssues(gameAction);
                    }
                }

                StartCoroutine(CheckSuccessfulReconnect(highestActionId));
            }

            // The player list is refreshed and the UI updated even when no actions were replayed.
            SortAndAddPlayerDetailsByGameInfo(details);
            // Players marked kicked in the refreshed collection are reported as replaced by AI.
            List<string> kickedPlayerIds = PlayerCollection.Instance.KickedPlayerIds();
            if (PlayerWasReplacedByAiEvent != null)
            {
                PlayerWasReplacedByAiEvent(kickedPlayerIds);
            }

            this.UpdateUiAfterNetworkIssue?.Invoke();
        }

        /// <summary>
        /// After the wait, a last played id still below the highest replayed id means the missed
        /// actions did not all land, so the scene is reloaded; a null last played id never triggers
        /// a reload.
        /// </summary>
        private IEnumerator CheckSuccessfulReconnect(int highestUniqueIdOnReconnect)
        {
            yield return new WaitForSeconds(RECONNECT_TIMEOUT);

            CommonGameState gameState = this.gameLogicForNetworkProblems.GameState;
            if (gameState.ContextState.LastPlayedUniqueId != null &&
                gameState.ContextState.LastPlayedUniqueId < highestUniqueIdOnReconnect)
            {
                ReloadScene();
            }
        }

        /// <summary>
        /// Tears down the saved logic's connections, hides the quick-build menu if it exists,
        /// clears overlay queues and reports the player as left, then reloads through the reconnect
        /// handler.
        /// </summary>
        public void ReloadScene()
        {
            this.gameLogicForNetworkProblems.DestroyPlayerConnections();
            if (QuickBuildMenu.Instance != null)
            {
                QuickBuildMenu.Instance.HideQuickBuild();
            }

            OverlayGenerator.Instance.ClearAllQueues();
            CommonNetworking.Instance.GameSparksSender.SendPlayerLeftGame(false);

            MatchReconnectHandler.Instance.ReloadScene();
        }

        /// <summary>
        /// returns a list of missed <see cref="CommonGameActionState"/> which need to be applied on the
        ///  <see cref="CommonGameState"/> cloned from the server.
        /// </summary>
        public List<CommonGameActionState> GenerateActionListAfterReconnect()
        {
            // Parses GameActionsStringList, which ReEnterMatch sets and ResetGameStrings nulls.
            List<CommonGameActionState> gameActions = CommonGameActionState.GenerateActionsFromStringList(
                GameActionsStringList);
            return gameActions;
        }

        private void AddActionToReconnectList(string action)
        {
            // Collects actions reported while reconnecting, appending them in the order they
            // arrive.
            ReconnectGameActionsStringList.Add(action);
        }

        /// <summary>
        /// A found real-time match starts a new session from its data; FinishGame resets that
        /// session through OnMultiplayerGameFinishedResetRealTimeSession.
        /// </summary>
        private void OnMatchFoundSetupRealTimeSession(RTMatchData rtMatchData)
        {
            CommonNetworking.Instance.RealTimeSessions.StartNewRealTimeSession(rtMatchData);
        }

        private void OnMultiplayerGameFinishedResetRealTimeSession()
        {
            CommonNetworking.Instance.RealTimeSessions.ResetRealTimeSession();
        }
    }
}
