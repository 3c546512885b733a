/*
 * Builds and starts a game session's logic from one of four sources: a local save, the multiplayer
 * match state, a tutorial, or a scenario. StartLogic calls LoadGameState, which picks the source,
 * prepares the loaded state, and passes it to SetupGameLogic. SetupGameLogic asks the subclass to
 * create the logic, creates player connections for a network or local game, applies the colour
 * mapping, and starts the logic. For a new network game the start waits for a network start
 * callback; in all other cases it happens during the call. It then registers the win and
 * game-started handlers. Subclasses supply mode-specific steps through the abstract hooks and
 * assign Instance.
 */
using UnityEngine;
using Common.GameLogic.Controllers;
using Common.GameLogic.Unity;
using UnityGameBase;
using Common.Net;
using System.Collections.Generic;
using Common.GameLogic.Communication;
using Common.GameLogic.Model;
using Common.GameLogic;
using Thrift.Utilities;
using GameLogicBase = Common.GameLogic.GameLogic;

namespace Common.Unity
{
    public abstract class CommonGameComponent<GAMETYPE> : GameComponent<GameRoot>
    {
        public UnityPlayerController uiPlayerController;
        /// <summary>
        /// Scales Time.time into an integer seed for the scenario RNG: for example, 12.3456 s
        /// becomes 12345600.
        /// </summary>
        private const float rngtimeSeedFix = 1000000f;

        /// <summary>
        /// Static members of a generic class are separate for each closed type, so every GAMETYPE
        /// has its own Instance slot; the loading screen relies on this to tell the game modes
        /// apart.
        /// </summary>
        public static GAMETYPE Instance { get; protected set; }
        /// <summary>
        /// If nothing assigned this, LoadGameState fills it from ScenarioSetupComponent.Instance
        /// before it is read.
        /// </summary>
        protected ScenarioSetupComponent scenarioSettings;
        protected bool isServer;

        /// <summary>
        /// Raised by SendGameStartedEvent, through OnLoadedGameStarted for resumed games or
        /// OnGameStarted; the loading screen listens to it to know when it may hide.
        /// </summary>
        public event System.Action<DelayedControllerEvent> GameStartedEvent;

        public bool IsServer
        {
            get { return isServer; }
        }

        public UnityPlayerController GetUiPlayerController()
        {
            return uiPlayerController;
        }

        protected abstract void InitializeGamemodeSpecifics(CommonGameState gameState, GameInformation gameInfo);
        protected abstract void ConfigureGame(CommonGameState gameState, GameInformation gameInfo);
        protected abstract GameType GetGameType();
        protected abstract void CreateAIPlayer(PlayerDetails player, GameLogicBase gameLogic, bool asResumedGameState, bool isTutorial);
        public abstract void ReplaceNetworkPlayerWithAIPlayer(List<string> communicationId);
        protected abstract void CreateNetworkAiPlayer(GameLogicBase gameLogic, string id, int index, bool asResumedGameState, AIDifficulty aiDifficulty);
        protected abstract GameLogicBase CreateGameLogic(CommonGameState gameState, bool asResumedGameState);
        protected abstract void RegisterOnNewGameStarted();
        protected abstract void ReplaceHumanCommunicationId(CommonGameState gameState);
        protected abstract void SetStartPlayer(CommonGameState gameState);

        public void StartLogic()
        {
            LoadGameState();
        }

        /// <summary>
        /// Removes the subscriptions made in SetupGameLogic so the singletons stop calling into a
        /// destroyed component.
        /// </summary>
        private void OnDestroy()
        {
            UnityPlayerController.Instance.RemoveSubscriptions(this);
            CommonNetworking.Instance.MatchConnecting.PlayerWasReplacedByAiEvent -= ReplaceNetworkPlayerWithAIPlayer;
        }

        private void LoadGameState()
        {
            bool isMultiplayerGame = CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning;

            if (scenarioSettings == null)
            {
                scenarioSettings = ScenarioSetupComponent.Instance;
            }

            // A save is only used outside multiplayer, and a running match takes precedence over
            // both the tutorial and the scenario branches.
            if (!isMultiplayerGame && !string.IsNullOrEmpty(scenarioSettings.GameInfo.SaveGameToLoad))
            {
                // Load SavedGame
                LoadSavedGame(scenarioSettings.GameInfo.SaveGameToLoad);
            }
            else if (isMultiplayerGame)
            {
                // Load from MatchConnecting
                string gamestate = CommonNetworking.Instance.MatchConnecting.GameStateString;
                // The serializer format is a shared static setting, so it is set to binary right
                // before the match state string is parsed.
                Thrift.Utilities.Serializer.CurrentFormat = Serializer.Format.binary;
                CommonGameState loadedGameState = Thrift.Utilities.Serializer.LoadAsText<CommonGameState>(gamestate);
                InitializeGamemodeSpecifics(loadedGameState, CommonNetworking.Instance.MatchConnecting.GameInfo);
                // The reconnect action list is taken from the match before the match's stored game
                // strings are reset.
                var actions = CommonNetworking.Instance.MatchConnecting.GenerateActionListAfterReconnect();
                CommonNetworking.Instance.MatchConnecting.ResetGameStrings();
                // The state counts as resumed if there are actions to replay or the match is a
                // re-entry. A fresh match with zero actions is a new game, so the logic creates
                // its players.
                bool isResumedGameState = (actions.Count > 0 || Common.Net.CommonNetworking.Instance.MatchConnecting.GameInfo.Match == Common.Net.MatchType.REENTER_MATCH);
                SetupGameLogic(loadedGameState, isResumedGameState, isMultiplayerGame, actions);
            }
            else if (scenarioSettings.Scenario.IsTutorial)
            {
                // The tutorial is always set up as resumed, so the players already in the file are
                // kept and the start player is not reassigned. Colours are cleared first so
                // InitialDefaultColorsAfterLoad regenerates them.
                CommonGameStateSerializer.LoadTutorial(GetGameType(),scenarioSettings.Scenario.ScenarioName, delegate (CommonGameState loadedTutorial)
                {
                    ReplaceLocalPlayerCommunicationInGameState(loadedTutorial);
                    loadedTutorial.ColorIdByPlayerId = null;
                    InitialDefaultColorsAfterLoad(loadedTutorial);
                    InitialPlayerInGameAfterLoad(loadedTutorial);
                    loadedTutorial.GameStateInfo.Reset();
                    CyrevioBoardCache.Reset();
                    SetupGameLogic(loadedTutorial, true, false);
                });
            }
            else
            {
                CommonGameStateSerializer.LoadScenario(GetGameType(), scenarioSettings.Scenario.ScenarioName, delegate (CommonGameState loadedScenario)
                {
                    InitializeGamemodeSpecifics(loadedScenario, scenarioSettings.GameInfo);
                    // Seeds a new RNG from the time since startup, so each scenario start differs.
                    // The float-to-long-to-int cast is unchecked: past about 2147 s the product
                    // exceeds int range and the low 32 bits wrap.
                    loadedScenario.RandomNumberState = new Cyrevio.GameLogic.Utilities.FastRandom(unchecked((int)(long)(Time.time * rngtimeSeedFix))).AsState();
                    ConfigureGame(loadedScenario, scenarioSettings.GameInfo);
                    // Passed as not resumed, so CreateGameLogic and the player-creation steps
                    // build new players.
                    SetupGameLogic(loadedScenario, false, isMultiplayerGame);
                });
            }
        }

        /// <summary>
        /// Loading is asynchronous; setup runs in the callback and treats the save as a resumed
        /// local game.
        /// </summary>
        public void LoadSavedGame(string saveGameToLoad)
        {
            CommonGameStateSerializer.LoadLocalGame(GetGameType(), saveGameToLoad, delegate (CommonGameState loadedSaveGame)
            {
                InitialDefaultColorsAfterLoad(loadedSaveGame);
                InitialPlayerInGameAfterLoad(loadedSaveGame);
                SetupGameLogic(loadedSaveGame, true, false);
            });
        }

        /// <summary>
        /// Counts players from whichever of the two mode-specific states is present, and reads
        /// CommonPlayerStates up to that count. It only acts when no colour mapping exists. Only
        /// slots whose communication id matches AI details go into the list, and the
        /// frame-count-seeded RNG assigns their colours.
        /// </summary>
        private void InitialDefaultColorsAfterLoad(CommonGameState loadedSaveGame)
        {
            var playerCount = (loadedSaveGame.CyrevioGameState != null ?
                (loadedSaveGame.CyrevioGameState.StaticState.PlayerCount) : loadedSaveGame.RivalsGameState.PlayerState.Count);

            if (loadedSaveGame.ColorIdByPlayerId == null)
            {
                List<string> communicationIds = new List<string>();
                for (int index = 0; index < playerCount; index++)
                {
                    PlayerDetails fakePlayer = PlayerCollection.Instance.GetAiDetailsById(loadedSaveGame.CommonPlayerStates[index].CommunicationId);
                    if (fakePlayer != null)
                    {
                        communicationIds.Add(loadedSaveGame.CommonPlayerStates[index].CommunicationId);
                    }
                }

                var randomColorMapping = Cyrevio.GameLogic.Utilities.ColorHelper.GenerateSinglePlayerColors(loadedSaveGame.CreateRNG(Time.frameCount), communicationIds);
                loadedSaveGame.ColorIdByPlayerId = randomColorMapping;
            }
        }

        /// <summary>
        /// Rebuilds the current player list from the state's slots. A slot with matching AI details
        /// uses those details; any other slot uses the local player's details. Each entry's Index
        /// is set to its SlotIdx, which modifies the shared details object.
        /// </summary>
        private void InitialPlayerInGameAfterLoad(CommonGameState loadedSaveGame)
        {
            var playerCount = (loadedSaveGame.CyrevioGameState != null ?
                (loadedSaveGame.CyrevioGameState.StaticState.PlayerCount) : loadedSaveGame.RivalsGameState.PlayerState.Count);

            PlayerCollection.Instance.ResetCurrentPlayerList();

            for (int index = 0; index < playerCount; index++)
            {
                PlayerDetails fakePlayer = PlayerCollection.Instance.GetAiDetailsById(loadedSaveGame.CommonPlayerStates[index].CommunicationId);
                if (fakePlayer == null)
                {
                    fakePlayer = CommonNetworking.Instance.LocalPlayer.Details;
                }
                fakePlayer.Index = loadedSaveGame.CommonPlayerStates[index].SlotIdx;
                PlayerCollection.Instance.AddPlayer(fakePlayer);
            }
        }

        /// <summary>
        /// Expects a player with Id 0. If its communication id differs from the logged-in user, it
        /// is rewritten to that user, so a tutorial file plays as whoever is logged in.
        /// </summary>
        private void ReplaceLocalPlayerCommunicationInGameState(CommonGameState gameState)
        {
            CommonPlayerState player = gameState.CommonPlayerStates.Find(x => x.Id == 0);
            string communicationId = player.CommunicationId;

            if (CommonNetworking.Instance.LocalPlayer.LoggedInUserId != player.CommunicationId)
            {
                communicationId = CommonNetworking.Instance.LocalPlayer.LoggedInUserId;
                player.CommunicationId = communicationId;
            }
        }

        /// <summary>
        /// Copies the Index of the entry that is explicitly non-AI and matches the logged-in user
        /// onto the local player details. Entries with a null IsAi never match.
        /// </summary>
        private void SetLocalPlayerIndex()
        {
            Dictionary<int, Common.Net.PlayerDetails> currentPlayerInGame = PlayerCollection.Instance.PlayersInCurrentGame;
            foreach (var player in currentPlayerInGame.Values)
            {
                if (player.IsAi == false && player.IsAi != null && player.Id == CommonNetworking.Instance.LocalPlayer.LoggedInUserId)
                {
                    CommonNetworking.Instance.LocalPlayer.Details.Index = player.Index;
                }
            }
        }

        public void SetupGameLogic(CommonGameState gameState, bool asResumedGameState, bool isMultiplayer, List<CommonGameActionState> actions = null)
        {
            // Makes sure GameStateInfo exists before its play times are updated.
            if (gameState.GameStateInfo == null)
            {
                gameState.GameStateInfo = GameStateInfo.CreateEmpty();
            }

            gameState.GameStateInfo.UpdatePlayTimes();
            SetLocalPlayerIndex();

            var gameLogic = CreateGameLogic(gameState, asResumedGameState);
            // The board cache is built from the state held by the created logic, not from the
            // gameState argument.
            CyrevioBoardCache.Init(gameLogic.GameState.CyrevioGameState);
            uiPlayerController.AvailableGameActionsIds = gameLogic.EnabledGameActions;

            if (isMultiplayer)
            {
                SetStartPlayer(gameLogic.GameState);
                CreatePlayersForNetworkGame(gameLogic, asResumedGameState);
                Cyrevio.GameLogic.Utilities.ColorHelper.SetColorMapping(gameLogic.GameState);

                // Stops coroutines, replays the reconnect history, starts the logic and hands it
                // to match connecting. It runs at once for a resumed game, or later when the
                // network start event fires.
                var onFinishedSetup = new System.Action(() =>
                {
                    StopAllCoroutines();
                    var gameContext = CommonNetworking.Instance.MatchConnecting.CurrentGameContext;
                    CommonGameState.ApplyHistory(gameLogic.GameState, actions, gameContext);
                    gameLogic.Start();

                    CommonNetworking.Instance.MatchConnecting.SaveGameLogicForNetworkProblems(ref gameLogic);
                });

                // Order for a resumed game: the subclass hook, then start, then kicked players are
                // swapped for AI, then return is announced. Buffered reconnect actions are applied
                // only after the logic has started.
                if (asResumedGameState)
                {
                    PrepareResumedGameState(gameLogic.GameState);
                    onFinishedSetup();
                    List<string> kickedPlayerIds = PlayerCollection.Instance.KickedPlayerIds();
                    ReplaceNetworkPlayerWithAIPlayer(kickedPlayerIds);
                    CommonNetworking.Instance.GameSparksSender.SendPlayerIsBackInGame();
                    CommonGameComponent<GAMETYPE>.ApplyMissingReconnectActions(gameLogic);
                }
                else
                {
                    // The start callback is registered before "setup ready" is sent, so a start
                    // event that arrives quickly is not missed.
                    CommonNetworking.Instance.GameSparksListener.SetGameLogicStartEvent(onFinishedSetup);
                    CommonNetworking.Instance.GameSparksSender.SendPlayerSetupReady(gameLogic.GameState);
                }

                // Removing before adding keeps one subscription when setup runs more than once;
                // removing an absent handler does nothing.
                CommonNetworking.Instance.MatchConnecting.PlayerWasReplacedByAiEvent -= ReplaceNetworkPlayerWithAIPlayer;
                CommonNetworking.Instance.MatchConnecting.PlayerWasReplacedByAiEvent += ReplaceNetworkPlayerWithAIPlayer;
            }
            else
            {
                // A resumed local game keeps the start player it was saved with.
                if (!asResumedGameState)
                {
                    SetStartPlayer(gameLogic.GameState);
                }

                CreatePlayersForLocalGame(asResumedGameState, gameLogic);
                Cyrevio.GameLogic.Utilities.ColorHelper.SetColorMapping(gameLogic.GameState);
                gameLogic.Start();
            }

            // Clears this component's earlier controller subscriptions before registering new
            // ones, so repeated setup does not double the handlers.
            UnityPlayerController.Instance.RemoveSubscriptions(this);

            // When the win action is played, OnWinGame deletes the local save of that game.
            uiPlayerController.WhenActionPlayed(CommonActionId.AsCyrevioId(Cyrevio.GameLogic.Model.CyrevioGameActionId.Base_WinGame), this, OnWinGame);

            if (asResumedGameState)
            {
                UnityPlayerController.Instance.WhenGameStarted(this, OnLoadedGameStarted);
            }
            else
            {
                RegisterOnNewGameStarted();
            }
        }

        /// <summary>
        /// Parses the buffered reconnect strings, feeds each action to the logic in order, then
        /// clears the buffer so the actions are not applied twice.
        /// </summary>
        private static void ApplyMissingReconnectActions(GameLogicBase gameLogic)
        {
            List<CommonGameActionState> actions = CommonGameActionState.GenerateActionsFromStringList(
                MatchConnectingComponent.Instance.ReconnectGameActionsStringList);

            foreach (CommonGameActionState action in actions)
            {
                gameLogic.OnReceivePlayActionAfterNetworkIssues(action);
            }
            MatchConnectingComponent.Instance.ReconnectGameActionsStringList.Clear();
        }

        /// <summary>
        /// No-op by default; runs for resumed network games before the logic starts.
        /// </summary>
        protected virtual void PrepareResumedGameState(CommonGameState gameState)
        {
        }

        /// <summary>
        /// Has the action-played handler shape (action plus delayed event) and raises the same
        /// event as OnLoadedGameStarted.
        /// </summary>
        protected void OnGameStarted(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            SendGameStartedEvent(delayedEvent);
        }

        private void OnLoadedGameStarted(DelayedControllerEvent delayedEvent)
        {
            SendGameStartedEvent(delayedEvent);
        }

        private void SendGameStartedEvent(DelayedControllerEvent delayedEvent)
        {
            if (GameStartedEvent != null)
            {
                GameStartedEvent(delayedEvent);
            }
        }

        /// <summary>
        /// Walks the current players. Those explicitly marked non-AI become network humans, and the
        /// one matching the logged-in user is flagged local. All others, including a null IsAi, are
        /// created through the subclass as AI.
        /// </summary>
        void CreatePlayersForNetworkGame(GameLogicBase gameLogic, bool asResumedGameState)
        {
            int playerNumber = 1;
            Dictionary<int, Common.Net.PlayerDetails> currentPlayerInGame = PlayerCollection.Instance.PlayersInCurrentGame;

            foreach (var player in currentPlayerInGame.Values)
            {
                if (player.IsAi == false && player.IsAi != null)
                {
                    bool isLocalPlayer = false;

                    if (player.Id == CommonNetworking.Instance.LocalPlayer.LoggedInUserId)
                    {
                        isLocalPlayer = true;
                    }

                    string playerName = player.Name;

                    if (string.IsNullOrEmpty(playerName))
                    {
                        playerName = "Nobody " + playerNumber;
                        playerNumber++;
                    }

                    CreateNetworkPlayer(gameLogic, player.Id, player.Index, isLocalPlayer, asResumedGameState);
                }
                else
                {
                    // A missing difficulty becomes the enum's default value.
                    CreateNetworkAiPlayer(gameLogic, player.Id, player.Index, asResumedGameState, player.AiDifficulty.GetValueOrDefault());
                }
            }
        }

        /// <summary>
        /// Reads the dictionary by keys 0 to Count-1, so it expects contiguous keys from zero, and
        /// overwrites each Index with that key. IsAi true creates an AI; false or null creates a
        /// human.
        /// </summary>
        private void CreatePlayersForLocalGame(bool asResumedGameState, GameLogicBase gameLogic)
        {
            for (int playerIndex = 0; playerIndex < PlayerCollection.Instance.PlayersInCurrentGame.Count; playerIndex++)
            {
                Common.Net.PlayerDetails info = PlayerCollection.Instance.PlayersInCurrentGame[playerIndex];
                info.Index = playerIndex;

                if (info.IsAi == true)
                {
                    CreateAIPlayer(info, gameLogic, asResumedGameState, scenarioSettings.Scenario.IsTutorial);
                }
                else
                {
                    CreateHumanPlayer(info, asResumedGameState, gameLogic);
                }
            }
        }

        /// <summary>
        /// Always uses the logged-in user's id, whatever player.Id is. For a new game the player's
        /// index is the user's position in SortedPlayerIds; FindIndex gives -1 if the user is
        /// absent.
        /// </summary>
        private void CreateHumanPlayer(PlayerDetails player, bool asResumedGameState, GameLogicBase gameLogic)
        {
            Common.GameLogic.Controllers.PlayerController playerController = CreateUIControllerComponent();
            uiPlayerController.LocalTransport = new LocalPlayerConnectionTransport();

            string communicationId = CommonNetworking.Instance.LocalPlayer.LoggedInUserId;
            CommonNetworking.Instance.LocalPlayer.Details.Index = player.Index;

            if (!asResumedGameState)
            {
                int index = scenarioSettings.GameInfo.SortedPlayerIds.FindIndex(delegate(string id)
                {
                    return communicationId == id;
                });

                gameLogic.CreateNewPlayer(communicationId, index, PlayerType.Human, AIDifficulty.Normal);
            }

            CreateAndAttachPlayerConnection(communicationId, uiPlayerController.LocalTransport, playerController, gameLogic);
        }

        private void CreateAndAttachPlayerConnection(string communicationId, PlayerConnectionTransport transport, Common.GameLogic.Controllers.PlayerController playerController, GameLogicBase gameLogic)
        {
            PlayerConnection.CreateAndAttach(communicationId, transport, playerController, gameLogic);
        }

        /// <summary>
        /// The playerId parameter receives the player's index. Only the local player gets the
        /// network transport, with its listener initialised, and a UI controller. Remote players
        /// get a local transport driven by a NetworkPlayerController.
        /// </summary>
        private void CreateNetworkPlayer(GameLogicBase gameLogic, string communicationId, int playerId, bool isLocalPlayer, bool asResumedGameState)
        {
            if (!asResumedGameState)
            {
                gameLogic.CreateNewPlayer(communicationId, playerId, PlayerType.Human, AIDifficulty.Normal);
            }

            if (isLocalPlayer)
            {
                GameSparksConnectionTransport t = new GameSparksConnectionTransport();
                t.InitializeListener();
                uiPlayerController.LocalTransport = t;
                PlayerConnection.CreateAndAttach(communicationId, uiPlayerController.LocalTransport, CreateUIControllerComponent(), gameLogic);
            }
            else
            {
                PlayerConnection.CreateAndAttach(communicationId, new LocalPlayerConnectionTransport(), new NetworkPlayerController(), gameLogic);
            }
        }

        /// <summary>
        /// Each call creates a new delayed controller on the UI player controller.
        /// </summary>
        private Common.GameLogic.Controllers.PlayerController CreateUIControllerComponent()
        {
            return uiPlayerController.CreateAndSetDelayedPlayerController();
        }

        /// <summary>
        /// Removes the finished game's local save, identified by type and id, with no completion
        /// callback.
        /// </summary>
        private void OnWinGame(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            var gameState = delayedEvent.GameState;
            CommonGameStateSerializer.RemoveLocalGame(gameState.GameType, gameState.Id, null);
        }
    }
}
