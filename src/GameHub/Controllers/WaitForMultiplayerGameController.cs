/*
 * Drives the waiting phase of a multiplayer match. StartMatchmaking opens the wait screen,
 * subscribes to match events and asks MatchConnecting to start the match, and the match found, not
 * found and update messages keep the screen's player counter current. When GameSetupFinishedEvent
 * fires, the screen closes and, once the shop reports its exit, the menu state switches to the
 * ingame loader chosen from the selected expansions. The cancel button, a lost connection or an
 * imminent logout end matchmaking through CancelMatchmaking. A closed challenge in the main menu
 * restarts matchmaking from lastGameInfo unless that was a custom match.
 */
using System;
using System.Collections.Generic;
using GameSparks.Api.Messages;
using Common.Net;
using Common.Unity.Utilities;
using GameHub.Screens;
using UnityGameBase;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using Common;
using GameHub.States;
using Common.Screens;
using Common.Shop;

namespace GameHub.Controllers
{
    public class WaitForMultiplayerGameController : MonoBehaviourSingleton<WaitForMultiplayerGameController>
    {
        #region fields

        public static string BackToStateWithName { get; set; }

        /// <summary>
        /// These are the current and expected player numbers shown on the screen; the maximum is 0
        /// for random player counts and for match types other than auto and random.
        /// </summary>
        private int currentPlayersCount = 0;
        private int maxPlayersMatchCount = 0;

        /// <summary>
        /// Reset to false by each StartMatchmaking and set by OnSetupFinished; the show callback
        /// reads it, so a setup that is already done when showing completes still leads ingame.
        /// </summary>
        private bool gameSetupFinished = false;

        /// <summary>
        /// Game info of the most recent start, kept so OnChallengeClosed can put it back into
        /// MatchConnecting and search again.
        /// </summary>
        private MultiplayerGameInformation lastGameInfo;

        #endregion

        #region properties

        /// <summary>
        /// Not cached: every access reads whatever MatchConnecting holds at that moment.
        /// </summary>
        private MultiplayerGameInformation GameInfo
        {
            get
            {
                return CommonNetworking.Instance.MatchConnecting.GameInfo;
            }
        }

        /// <summary>
        /// True from StartMatchmaking until OnMatchFound or CancelMatchmaking; while it is false,
        /// CancelMatchmaking does nothing.
        /// </summary>
        public bool IsMakingMatch { get; private set; }

        private CommonWaitForMultiplayerGameScreen screen;

        /// <summary>
        /// Player names passed to the screen; all three lists are cleared on each start, and the
        /// join and decline handlers move a name out of the waiting list into their own list.
        /// </summary>
        private readonly List<string> joinedPlayers = new List<string>();
        private readonly List<string> waitingForPlayers = new List<string>();
        private readonly List<string> declinedPlayers = new List<string>();

        #endregion

        #region MonoBehaviourSingleton

        private void Start()
        {
            // OnAuthenticated serves as the pre-logout handler here; it cancels only while a match
            // is being made.
            CommonNetworking.Instance.Authentication.OnBeforeLogout += OnAuthenticated;
            CommonNetworking.Instance.Connection.OnConnectionChanged += OnConnectionChanged;
            CommonNetworking.Instance.GameSparksListener.ChallengeClosedEvent += OnChallengeClosed;
            CommonNetworking.Instance.GameSparksSender.ErrorEvent += OnError;
        }

        /// <summary>
        /// Removes the same four handlers that Start added.
        /// </summary>
        protected override void OnDestroy  ()
        {
            base.OnDestroy();
            CommonNetworking.Instance.Authentication.OnBeforeLogout -= OnAuthenticated;
            CommonNetworking.Instance.Connection.OnConnectionChanged -= OnConnectionChanged;
            CommonNetworking.Instance.GameSparksListener.ChallengeClosedEvent -= OnChallengeClosed;
            CommonNetworking.Instance.GameSparksSender.ErrorEvent -= OnError;
        }

        private void OnConnectionChanged(bool connected)
        {
            // CancelMatchmaking returns at once when no match is running, so no IsMakingMatch
            // check is needed here.
            if (!connected)
            {
                CancelMatchmaking();
            }
        }

        private void OnAuthenticated()
        {
            if (IsMakingMatch)
            {
                CancelMatchmaking();
            }
        }

        #endregion

        #region public functions

        public void StartMatchmaking(bool cancelPrevMatch = true)
        {
            // When restarting during a search, the current game info is saved, the old search is
            // cancelled, and the saved info is written back so the new search runs with the same
            // settings.
            if (IsMakingMatch && cancelPrevMatch)
            {
                var back = CommonNetworking.Instance.MatchConnecting.GameInfo;
                CancelMatchmaking();
                CommonNetworking.Instance.MatchConnecting.GameInfo = back;
            }
            IsMakingMatch = true;
            gameSetupFinished = false;

            // The screen and its cancel handler are taken up on each start and released in
            // CloseScreen.
            screen = ScreenManager.Instance.GetScreen<CommonWaitForMultiplayerGameScreen>("CommonWaitForMultiplayerGame");
            screen.CancelButtonClickEvent += CancelMatchmaking;
            // Runs when showing completes; if setup has already finished by then, the ingame
            // switch is started from here.
            screen.Show(delegate {
                if (gameSetupFinished)
                {
                    LoadIngameSceneState();
                } 
            });

            // Must follow the screen assignment, because clearing also pushes the empty lists to
            // the screen.
            ClearPlayerList();

            screen.GameInfo = GameInfo;

            CommonNetworking.Instance.MatchConnecting.GameSetupFinishedEvent += OnSetupFinished;

            // The loading screen uses the first expansion the set yields; HashSet gives no order
            // guarantee, so with several expansions the pick does not follow insertion order.
            ExpansionsEnum expansion;
            HashSet<ExpansionsEnum>.Enumerator exp = GameInfo.SelectedExpansions.GetEnumerator();
            exp.MoveNext();
            expansion = exp.Current;

            CyrevioLoadingScreen.Expansion = expansion;
            CyrevioLoadingScreen.Type = CyrevioLoadingScreen.LoadingType.INGAME_MULTIPLAYER;

            // Auto and random matches report progress through listener messages. The local player
            // counts as 1 and the maximum comes from PlayersCount, so match_3_players shows 1 of 3
            // while RANDOM shows a maximum of 0.
            if (GameInfo.Match == MatchType.AUTO_MATCH || GameInfo.Match == MatchType.RANDOM)
            {
                CommonNetworking.Instance.GameSparksListener.MatchUpdate += OnMatchUpdated;
                CommonNetworking.Instance.GameSparksListener.MatchNotFound += OnMatchNotFound;
                CommonNetworking.Instance.GameSparksListener.MatchFound += OnMatchFound;

                SetPlayersCount(1);
                if (GameInfo.PlayersCount != MultiplayerGameInformation.PlayersCountEnum.RANDOM)
                {
                    if (GameInfo.PlayersCount == MultiplayerGameInformation.PlayersCountEnum.match_2_players)
                    {
                        SetMaxPlayersMatchCount(2);
                    }
                    else if (GameInfo.PlayersCount == MultiplayerGameInformation.PlayersCountEnum.match_3_players)
                    {
                        SetMaxPlayersMatchCount(3);
                    }
                    else if (GameInfo.PlayersCount == MultiplayerGameInformation.PlayersCountEnum.match_4_players)
                    {
                        SetMaxPlayersMatchCount(4);
                    }
                }
                else
                {
                    SetMaxPlayersMatchCount(0);
                }
                screen.SetWaitingForPlayersText();
            }
            else
            {
                // Other match types show no counts: both numbers are 0.
                SetPlayersCount(0);
                SetMaxPlayersMatchCount(0);
            }

            // Snapshot taken before starting, for the restart in OnChallengeClosed.
            lastGameInfo = GameInfo;
            // Errors from the start request go to ShowError together with the offline and in-game
            // player IDs.
            CommonNetworking.Instance.MatchConnecting.StartMatch ((err, offlinePlayerIDs, ingamePlayerIDs) => ShowError(err, offlinePlayerIDs, ingamePlayerIDs));
        }
        #endregion

        #region private functions

        /// <summary>
        /// Continues the current search instead of starting a new one, with the same error handling
        /// as StartMatch.
        /// </summary>
        private void RestartMatchMaking()
        {
            CommonNetworking.Instance.MatchConnecting.ContinueMatchMaking((err, offlinePlayerIDs, ingamePlayerIDs) => ShowError(err, offlinePlayerIDs, ingamePlayerIDs));
        }

        private void OnMatchFound(List<PlayerDetails> players)
        {
            // All three match handlers are removed so later messages no longer change the count.
            // Clearing IsMakingMatch makes CancelMatchmaking return without action, so within this
            // class the screen then closes only through OnSetupFinished.
            CommonNetworking.Instance.GameSparksListener.MatchFound -= OnMatchFound;
            CommonNetworking.Instance.GameSparksListener.MatchUpdate -= OnMatchUpdated;
            CommonNetworking.Instance.GameSparksListener.MatchNotFound -= OnMatchNotFound;

            PlayerCollection.Instance.ResetCurrentPlayerList();

            SetPlayersCount(players.Count);
            IsMakingMatch = false;
        }

        private void OnMatchNotFound(MatchNotFoundMessage obj)
        {
            // Drops back to 1, the local player alone, before the search continues.
            SetPlayersCount(1);
            RestartMatchMaking();
        }

        private void OnMatchUpdated(MatchUpdatedMessage obj)
        {
            // The copy is used only for its count; the counter shows every participant listed in
            // the update.
            List<MatchUpdatedMessage._Participant> oldParticipants = new List<MatchUpdatedMessage._Participant>(obj.Participants);
            SetPlayersCount(oldParticipants.Count);
        }

        /// <summary>
        /// Closes the screen first, then tells MatchConnecting to cancel and clears the flag.
        /// </summary>
        public void CancelMatchmaking()
        {
            if (!IsMakingMatch)
            {
                return;
            }
            CloseScreen();
            CommonNetworking.Instance.MatchConnecting.CancelMatch ();
            IsMakingMatch = false;
        }

        private void CloseScreen()
        {
            // Removes every handler StartMatchmaking can subscribe, plus the join, decline and
            // cancel-button handlers, before the screen is hidden.
            CommonNetworking.Instance.MatchConnecting.GameSetupFinishedEvent -= OnSetupFinished;
            CommonNetworking.Instance.GameSparksListener.PlayerJoinedEvent -= OnPlayerJoined;
            CommonNetworking.Instance.GameSparksListener.PlayerDeclinedEvent -= OnPlayerDeclined;

            CommonNetworking.Instance.GameSparksListener.MatchFound -= OnMatchFound;
            CommonNetworking.Instance.GameSparksListener.MatchUpdate -= OnMatchUpdated;
            CommonNetworking.Instance.GameSparksListener.MatchNotFound -= OnMatchNotFound;

            screen.CancelButtonClickEvent -= CancelMatchmaking;
            screen.Hide();
        }

        private void ShowError(ErrorCode err, List<string> offlinePlayerIds, List<string> ingamePlayerIds)
        {
            // Only offline and already-in-game errors are shown, together with the affected player
            // lists; any other code is ignored here.
            if (err == ErrorCode.PlayerOffline || err == ErrorCode.PlayerIsIngame)
            {
                screen.SetError(new Error(err).Description, offlinePlayerIds, ingamePlayerIds);
            }
        }

        private void UpdateWaitingForAndJoinedPlayers()
        {
            screen.SetWaitingForAndJoinedPlayers(joinedPlayers, waitingForPlayers, declinedPlayers);
        }

        private void ClearPlayerList ()
        {
            joinedPlayers.Clear();
            waitingForPlayers.Clear();
            declinedPlayers.Clear();
            
            UpdateWaitingForAndJoinedPlayers();
        }

        private void OnPlayerJoined (string player)
        {
            // List.Remove does nothing when the name is absent, so a join from a player who is not
            // in the waiting list only adds them to the joined list.
            waitingForPlayers.Remove(player);
            joinedPlayers.Add(player);
            UpdateWaitingForAndJoinedPlayers();
        }

        private void OnPlayerDeclined (string player)
        {
            waitingForPlayers.Remove(player);
            declinedPlayers.Add(player);
            UpdateWaitingForAndJoinedPlayers();
        }

        private void SetPlayersCountInitially(int playersCount)
        {
            // Auto matches show a searching text instead of a count.
            if (GameInfo.Match == MatchType.AUTO_MATCH)
            {
                screen.SetWaitingForText(new LString("match_searching_for"));
            }
            else
            {
                SetPlayersCount(playersCount);
            }
        }

        private void SetPlayersReadyCountInitially(int playersReadyCount)
        {
            // Only non-auto matches use the ready count as the maximum.
            if (GameInfo.Match != MatchType.AUTO_MATCH)
            {
                SetMaxPlayersMatchCount(playersReadyCount);
            }
        }

        private void SetPlayersCount(int playersCount)
        {
            // Both setters store their value and redraw the pair, so the screen shows the latest
            // current and maximum together.
            currentPlayersCount = playersCount;
            screen.SetPlayerNumbers(currentPlayersCount, maxPlayersMatchCount);
        }

        private void SetMaxPlayersMatchCount(int matchPlayersCount)
        {
            maxPlayersMatchCount = matchPlayersCount;
            screen.SetPlayerNumbers(currentPlayersCount, matchPlayersCount);
        }

        #endregion

        #region private functions -> Multiplayer IngameState changes

        private void OnSetupFinished()
        {
            // The flag is set before the screen closes so that the show callback, if it still
            // runs, sees setup as done.
            gameSetupFinished = true;

            CloseScreen();
            LoadIngameSceneState();
        }

        private void LoadIngameSceneState()
        {
            // The state switch waits for the shop to exit: GoIngame is hooked to the exit callback
            // before the shop is hidden.
            ShopController.Instance.shopExitCallback += GoIngame;
            ShopController.Instance.Hide();
        }

        private void GoIngame()
        {
            // Unhooks itself first so a later shop exit does not switch the state again; the state
            // is passed by its enum name.
            ShopController.Instance.shopExitCallback -= GoIngame;
            GameHubMenuStates state = GetLoadIngameState();
            (Game.Instance as GameRoot).SetActiveMenuState(state.ToString());
        }

        private GameHubMenuStates GetLoadIngameState()
        {
            // Checked in a fixed priority: CyrevioBaseGame, then CyrevioCitiesAndKnights, then
            // CyrevioSeafarer, and Rivals otherwise. For example, a set holding CyrevioSeafarer
            // and CyrevioCitiesAndKnights yields CakLoadIngame.
            if (GameInfo.SelectedExpansions.Contains(ExpansionsEnum.CyrevioBaseGame))
            {
                return GameHubMenuStates.CyrevioLoadIngame;
            }
            else if (GameInfo.SelectedExpansions.Contains(ExpansionsEnum.CyrevioCitiesAndKnights))
            {
                return GameHubMenuStates.CakLoadIngame;
            }
            else if (GameInfo.SelectedExpansions.Contains(ExpansionsEnum.CyrevioSeafarer))
            {
                return GameHubMenuStates.SeafarerLoadIngame;
            }
            else
            {
                return GameHubMenuStates.RivalsLoadIngame;
            }
        }

        #endregion

        #region PlayerChallengeTimedOut

        private void OnChallengeClosed()
        {
            // Restarts only in the main menu, only after a previous start, and never for custom
            // matches. StartMatchmaking cancels any running search first because cancelPrevMatch
            // defaults to true.
            if (SceneHelper.IsInMainMenu && lastGameInfo != null && lastGameInfo.Match != MatchType.CUSTOM_MATCH)
            {
                CommonNetworking.Instance.MatchConnecting.GameInfo = lastGameInfo;
                StartMatchmaking ();
            }
        }

        private void OnError(Error error)
        {
            // A ChallengeClosed error from the sender gets the same handling as the listener's
            // closed event.
            if (error.Code == ErrorCode.ChallengeClosed)
            {
                OnChallengeClosed();
            }
        }

        #endregion
    }
}
