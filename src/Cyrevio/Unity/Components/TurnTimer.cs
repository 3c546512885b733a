/*
 * Runs a per-turn countdown that plays an action automatically when time runs out. Once the game
 * starts, the timer reads its settings, restores elapsed time saved for the same challenge, scales
 * the passive and start-phase limits from the round time, and subscribes to action events. Each
 * batch of available actions is stored and, if the timer is idle, starts it with a limit chosen by
 * whose turn it is. Update counts time unless a player is missing or the local player has just
 * acted, saving progress every half second. At expiry it plays an autobot action, a trade response
 * or an AI controller choice, then may raise LocalPlayerNextRoundTriggered.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Controllers;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu;
using Common.Net;
using UnityEngine;
using UnityGameBase;

namespace Cyrevio.Unity.Components
{
    public class TurnTimer : GameComponent<GameRoot>
    {
        /// <summary>
        /// Raised by HandlePSPPunishment after an automatic play, under the conditions listed
        /// there.
        /// </summary>
        public event Action LocalPlayerNextRoundTriggered;

        // in s
        public const float DEFAULT_ROUND_TIMER = 90;
        // in s
        const float DEFAULT_STARTPHASE_TIMER = 90;
        // in s
        const float DEFAULT_PASSIVE_TIMER = 30;
        // in s
        const float DEFAULT_AI_PASSIVE = 15;
        /// <summary>
        /// The challenge id is saved next to the time so ReadTurnTimer can reject a time saved
        /// during another match.
        /// </summary>
        const string playerPrefsTurnTimer = "TurnTimerCurrentTime";
        const string playerPrefsChallengeID = "TurnTimerChallengeID";
        /// <summary>
        /// Seconds of counted time between PlayerPrefs writes.
        /// </summary>
        const float storeTurnTimerStep = 0.5f;

        /// <summary>
        /// The field target exposes the property's backing field to the Unity inspector;
        /// OnGameStarted overwrites it when the timer is enabled.
        /// </summary>
        [field: SerializeField]
        public float RoundTimer { get; private set; }
        public bool IsTimerEnabled { get; private set; }
        public float CurrentTime { get; private set; }
        public float TimeForTurn { get; private set; }
        public bool IsTimerRunning { get; private set; }
        /// <summary>
        /// Update checks this even while counting is paused, so a time already at the limit ends
        /// the turn on the next frame.
        /// </summary>
        public bool IsTimeUp { get { return CurrentTime >= TimeForTurn; } }
        public bool IsPassiveTradeAction { get; private set; }
        public bool IsPassiveBoardAction { get; private set; }
        public static TurnTimer Instance { get; private set; }

        /// <summary>
        /// Latest actions offered to the local player; CheckPlayCurrentAction chooses from these.
        /// </summary>
        List<CommonGameActionState> actionList = new List<CommonGameActionState>();
        CommonGameState gameState;
        int playerId;

        /// <summary>
        /// These three limits are set only in OnGameStarted and stay 0 when the timer is disabled.
        /// </summary>
        float relativeStartphaseTimer = 0;
        float relativePassiveTimer = 0;
        float relativeAIPassiveTimer = 0;
        float storeTurnTimerDataTimer = 0;
        /// <summary>
        /// True while any player is not in the game; Update stops adding time while it holds.
        /// </summary>
        bool disconnected = false;

        bool isLocalPlayerActive = false;
        /// <summary>
        /// Set when the local player plays an action so counting stops; cleared by a new action
        /// batch, by a next-player action, or by a trade cancel or finish while another player is
        /// active.
        /// </summary>
        bool activePlayerPaused = false;
        int actionPlayed;

        /// <summary>
        /// Created on the first action batch and used when neither an autobot nor a trade action is
        /// available at expiry.
        /// </summary>
        CyrevioAIPlayerController controller;

        void Awake()
        {
            // Instance always refers to the most recently awakened TurnTimer.
            Instance = this;
        }

        void Start()
        {
            TimeForTurn = DEFAULT_ROUND_TIMER;
            IsPassiveTradeAction = false;
            IsPassiveBoardAction = false;

            isLocalPlayerActive = false;
            IsTimerEnabled = false;

            // Game-specific values (enabled flag, round time, restored time) are only known once
            // the game starts.
            UnityPlayerController.Instance.WhenGameStarted(this, OnGameStarted);

            PlayerCollection.Instance.PlayerDetailsChangedEvent += CheckAllPlayersInGame;
            CommonNetworking.Instance.GameSparksListener.PlayerWasKickedFromSessionEvent += OnPlayerWasKicked;
            // Called once here so disconnected is correct before the first change event arrives.
            CheckAllPlayersInGame();
        }

        void Destroy()
        {
            UnityPlayerController.Instance.RemoveSubscriptions(this);
            PlayerCollection.Instance.PlayerDetailsChangedEvent -= CheckAllPlayersInGame;
            CommonNetworking.Instance.GameSparksListener.PlayerWasKickedFromSessionEvent -= OnPlayerWasKicked;
        }

        /// <summary>
        /// Removes only the controller subscriptions; the player collection and kick handlers stay
        /// attached.
        /// </summary>
        public void Stop()
        {
            UnityPlayerController.Instance.RemoveSubscriptions(this);
            IsTimerEnabled = false;
            IsTimerRunning = false;
        }

        void CheckAllPlayersInGame()
        {
            disconnected = !PlayerCollection.Instance.AreAllPlayersInGame;
        }

        void OnPlayerWasKicked(string obj)
        {
            CheckAllPlayersInGame();
        }

        /// <summary>
        /// Nothing is written when the challenge id is null or empty.
        /// </summary>
        void StoreTurnTimer(float timerTime)
        {
            string challengeId = CommonNetworking.Instance.MatchConnecting.GameInfo.ChallengeId;
            if (string.IsNullOrEmpty(challengeId))
            {
                return;
            }
            PlayerPrefs.SetString(playerPrefsChallengeID, challengeId);
            PlayerPrefs.SetFloat(playerPrefsTurnTimer, timerTime);
        }

        /// <summary>
        /// Returns the saved time only for the same challenge: save 42.5 during challenge A and
        /// read during A gives 42.5, during challenge B gives 0.
        /// </summary>
        float ReadTurnTimer()
        {
            string challengeId = CommonNetworking.Instance.MatchConnecting.GameInfo.ChallengeId;
            if (string.IsNullOrEmpty(challengeId))
            {
                return 0;
            }
            string readChallengeID = PlayerPrefs.GetString(playerPrefsChallengeID, string.Empty);

            if (!challengeId.Equals(readChallengeID))
            {
                return 0;
            }

            return PlayerPrefs.GetFloat(playerPrefsTurnTimer, 0);
        }

        /// <summary>
        /// Accumulated frame time triggers a write once it reaches 0.5 s: with 0.2 s frames the
        /// third frame writes (0.6), then the counter restarts at 0 and the 0.1 s excess is
        /// dropped.
        /// </summary>
        void TurnTimerStoreStep(float deltaTime)
        {
            storeTurnTimerDataTimer += deltaTime;
            if (storeTurnTimerDataTimer >= storeTurnTimerStep)
            {
                storeTurnTimerDataTimer = 0;
                StoreTurnTimer(CurrentTime);
            }
        }

        void OnGameStarted(DelayedControllerEvent delayedEvent)
        {
            // A missing RoundTimerActive setting counts as disabled.
            IsTimerEnabled = delayedEvent.CyrevioGameState.StaticState.RoundTimerActive.GetValueOrDefault(false);

            // Read even when the timer is disabled, so CurrentTime reflects any saved value for
            // this challenge.
            CurrentTime = ReadTurnTimer();

            if (IsTimerEnabled)
            {
                // RoundTime must have a value whenever the timer is active, since .Value on a null
                // Nullable throws.
                RoundTimer = delayedEvent.CyrevioGameState.StaticState.RoundTime.Value;

                // Limits scale with the round time: RoundTimer 60 gives passive 30*60/90 = 20 s
                // and start phase 90*60/90 = 60 s, while the AI passive limit stays 15 s.
                relativePassiveTimer = DEFAULT_PASSIVE_TIMER * (RoundTimer / DEFAULT_ROUND_TIMER);
                relativeAIPassiveTimer = DEFAULT_AI_PASSIVE;
                relativeStartphaseTimer = DEFAULT_STARTPHASE_TIMER * (RoundTimer / DEFAULT_ROUND_TIMER);

                // Subscribing only here means a disabled timer never receives actions and never
                // starts running.
                UnityPlayerController.Instance.WhenAnyActionAvailable(this, OnAnyActionsAvailable);
                UnityPlayerController.Instance.WhenAnyActionForLocalPlayerPlayed(this, OnAnyActionPlayed);
                // Trade cancel and finish reset the timer only while another player is active; the
                // two next-player actions below reset it unconditionally.
                UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_CancelTrade), this, OtherPlayerPlayAction);
                UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_FinishTrade), this, OtherPlayerPlayAction);
                UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_NextPlayer), this, StartTurnTimerForPlayer);
                UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartPhase_NextPlayer), this, StartTurnTimerForPlayer);
            }
        }

        void OnAnyActionsAvailable(List<CommonGameActionState> actions, DelayedControllerEvent delayedEvent)
        {
            // Stored on every batch so an expiry always plays from the newest set of actions.
            actionList = actions;
            gameState = delayedEvent.GameState;
            playerId = delayedEvent.PlayerId;
            activePlayerPaused = false;

            if (controller == null)
            {
                controller = new CyrevioAIPlayerController();
                // The controller is initialised with the first batch's state and player only;
                // later expiries pass the current state to HandleActions.
                controller.InitForHandleTurn(gameState, playerId);
                controller.IsHumanOrTurnTimer = true;
            }

            // A running timer keeps its elapsed time when further batches arrive during the same
            // turn.
            if (!IsTimerRunning)
            {
                OnLocalPlayerHasActions(delayedEvent);
            }
        }

        /// <summary>
        /// Resetting and stopping lets the next action batch start a fresh count for the new
        /// player.
        /// </summary>
        void StartTurnTimerForPlayer(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            CurrentTime = 0;
            IsTimerRunning = false;
            activePlayerPaused = false;
        }

        void OtherPlayerPlayAction(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if (!IsLocalPlayerActive(delayedEvent))
            {
                CurrentTime = 0;
                IsTimerRunning = false;
                activePlayerPaused = false;
            }
        }

        /// <summary>
        /// The local player's own action pauses counting; when someone else is active, the timer
        /// also stops so the next batch restarts it from 0.
        /// </summary>
        void OnAnyActionPlayed(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if (CommonNetworking.Instance.LocalPlayer.Details.Index == action.PlayerId.GetValueOrDefault(-1))
            {
                activePlayerPaused = true;
            }

            if (!IsLocalPlayerActive(delayedEvent))
            {
                IsTimerRunning = false;
            }
        }

        void Update()
        {
            if (IsTimerEnabled && IsTimerRunning)
            {
                // Time-up is checked outside this block, so expiry is still handled while counting
                // is paused.
                if (!disconnected && !activePlayerPaused)
                {
                    CurrentTime += Time.deltaTime;
                    TurnTimerStoreStep(Time.deltaTime);
                }

                if (IsTimeUp)
                {
                    // Stopping first means the automatic play runs once per expiry.
                    IsTimerRunning = false;
                    CheckPlayCurrentAction();
                }
            }
        }

        /// <summary>
        /// On its own turn the local player keeps CurrentTime, which may have been restored; when
        /// another player is active, the count restarts at 0 with the passive limit.
        /// </summary>
        void OnLocalPlayerHasActions(DelayedControllerEvent delayedEvent)
        {
            CyrevioGameState cyrevioGameState = delayedEvent.GameState.CyrevioGameState;
            Dictionary<int, PlayerDetails> currentPlayers = PlayerCollection.Instance.PlayersInCurrentGame;
            int activePlayerId = cyrevioGameState.Match.GetActivePlayerId(cyrevioGameState);

            isLocalPlayerActive = IsLocalPlayerActive(delayedEvent);

            if (isLocalPlayerActive)
            {
                TimeForTurn = delayedEvent.CyrevioGameState.Match.IsStartPhase(delayedEvent.CyrevioGameState) ? relativeStartphaseTimer : RoundTimer;
                Debug.logger.Log("TurnTimer", "Players turn: starting timer.");
                IsPassiveTradeAction = false;
                IsPassiveBoardAction = false;
            }
            else
            {
                TimeForTurn = relativePassiveTimer;
                Debug.logger.Log("TurnTimer", "*Not* local players turn: ignore.");
                CurrentTime = 0;

                // Responding to a trade offer from an AI or kicked active player gets the shorter
                // fixed AI limit.
                if ((currentPlayers[activePlayerId].IsAiPlayer() || currentPlayers[activePlayerId].WasKicked)
                    && delayedEvent.Actions.Find(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Trade_HandleOffer) != null)
                    TimeForTurn = relativeAIPassiveTimer;

                IsPassiveTradeAction = true;
                IsPassiveBoardAction = false;

                // Passive waits count as trade actions unless a barbarian city loss, deserter
                // choice, knight move or progress-card discard is pending, which makes them board
                // actions.
                if (delayedEvent.Actions.Find(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Cak_BarbariansLoseCity ||
                                                    a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Cak_Deserter_SelectKnight ||
                                                    a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Cak_MoveKnight) != null
                    || delayedEvent.Actions.Find(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Cak_DiscardProgressCards) != null)
                {
                    IsPassiveTradeAction = false;
                    IsPassiveBoardAction = true;
                }
            }

            // Runs in both branches, so any batch handled here starts the count.
            IsTimerRunning = true;
        }

        /// <summary>
        /// Priority at expiry: an action flagged as autobot, then a trade offer response, otherwise
        /// the AI controller chooses from the stored list; nothing happens on an empty list.
        /// </summary>
        void CheckPlayCurrentAction()
        {
            if (actionList.Count > 0)
            {
                CommonGameActionState autobotAction = actionList.Find(a => a.CyrevioGameActionState.IsAutoBotAction.GetValueOrDefault());
                CommonGameActionState tradeAction = actionList.Find(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Trade_HandleOffer);
                // Found before playing so HandlePSPPunishment can tell whether the expired turn
                // could have ended.
                CommonGameActionState endPhaseTurnAction = actionList.Find(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_EndTurn || a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_StartPhase_BuildRoad
                                                                                  || a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Cak_StartPhase_BuildRoad || a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Seafarer_StartPhase_BuildRoadShip);

                // Candidate choice, popping the pending delayed event and restoring the ingame
                // menu all happen before any action is played.
                CyrevioCandidateControllerComponent.Instance.ChooseCandidatesFromAutoBot();

                UnityPlayerController.Instance.PlayerController.PopCurrentDelayedEvent();

                Game.SetActiveMenuState(CyrevioMenuStates.CyrevioIngame.ToString());

                Debug.logger.Log("TurnTimer", "Autobot: Played action!");

                if (autobotAction != null)
                {
                    UnityPlayerController.Instance.PlayAction(autobotAction);
                }
                else if (tradeAction != null)
                {
                    UnityPlayerController.Instance.PlayAction(tradeAction);
                }
                else
                {
                    controller.HandleActions(actionList, gameState, playerId);
                }

                // Called after the action is played.
                CyrevioCandidateControllerComponent.Instance.BuildCanceled();

                HandlePSPPunishment(endPhaseTurnAction, tradeAction);
            }
        }

        /// <summary>
        /// The event fires in two cases: the local player is active with an end-turn or start-phase
        /// road action pending, or the local player is not active; in both, only when no trade
        /// offer was pending. In multiplayer a timeout message is sent first.
        /// </summary>
        void HandlePSPPunishment(CommonGameActionState endPhaseTurnAction, CommonGameActionState handleOfferAction)
        {
            if (endPhaseTurnAction != null && isLocalPlayerActive)
            {
                if (handleOfferAction == null && LocalPlayerNextRoundTriggered != null)
                {
                    if (CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning)
                    {
                        CommonNetworking.Instance.GameSparksSender.SendPlayerTurnTimerRanOut();
                    }
                    LocalPlayerNextRoundTriggered();
                }
            }
            else if (!isLocalPlayerActive && handleOfferAction == null && LocalPlayerNextRoundTriggered != null)
            {
                if (CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning)
                {
                    CommonNetworking.Instance.GameSparksSender.SendPlayerTurnTimerRanOut();
                }
                LocalPlayerNextRoundTriggered();
            }
        }

        /// <summary>
        /// During the start phase the active player comes from GetActiveStartPhasePlayerId instead
        /// of the regular turn order.
        /// </summary>
        bool IsLocalPlayerActive(DelayedControllerEvent delayedEvent)
        {
            int activePlayerId = delayedEvent.CyrevioGameState.Match.GetActivePlayerId(delayedEvent.CyrevioGameState);
            if (delayedEvent.CyrevioGameState.Match.IsStartPhase(delayedEvent.CyrevioGameState))
            {
                activePlayerId = delayedEvent.CyrevioGameState.Match.GetActiveStartPhasePlayerId(delayedEvent.CyrevioGameState);
            }
            return CommonNetworking.Instance.LocalPlayer.Details.Index == activePlayerId;
        }
    }
}
