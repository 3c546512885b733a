/*
 * Keeps the client's view of a multiplayer lobby and sends lobby actions through the shared
 * sender. Server replies and pushed updates arrive as LobbyUpdate objects; SetFromUpdate copies
 * them into the player lists, owner, lobby id and the shared match game info. Listeners for pushed
 * lobby events are attached only after a lobby is created or joined, and Reset detaches them.
 * Reset also returns the state to a lobby holding just the local player. A pending invite is
 * tracked by its id until accepted or declined, and leaving runs automatically before logout.
 */
using System;
using System.Collections.Generic;

namespace Common.Net
{
    public class Lobby
    {
        /// <summary>
        /// Needs CommonNetworking.Instance with its listener, Authentication and local player in
        /// place, because Reset and the subscriptions read them.
        /// </summary>
        public Lobby()
        {
            Reset();
            CommonNetworking.Instance.GameSparksListener.LobbyInvite += OnLobbyInvited;
            CommonNetworking.Instance.Authentication.OnBeforeLogout += LeaveLobby;
        }

        ~Lobby()
        {
            CommonNetworking.Instance.GameSparksListener.LobbyInvite -= OnLobbyInvited;
            CommonNetworking.Instance.Authentication.OnBeforeLogout -= LeaveLobby;
        }

        private void Reset()
        {
            // Removing handlers that were never added does nothing for C# events, so Reset can run
            // in any state.
            CommonNetworking.Instance.GameSparksListener.LobbyStartGame -= OnLobbyGameStarted;
            CommonNetworking.Instance.GameSparksListener.LobbyPlayersUpdate -= OnPlayersUpdated;
            CommonNetworking.Instance.GameSparksListener.LobbyGameInfoUpdate -= OnGameInfoUpdated;
            CommonNetworking.Instance.GameSparksListener.LobbyGotKicked -= OnGotKicked;

            IsInLobby = false;
            LobbyId = string.Empty;
            invitedLobbyId = string.Empty;
            // If no local player is available, OwnerId keeps its previous value. Otherwise the
            // local player becomes owner, which also marks them ready through
            // ResetPlayersAreReady.
            if (LocalPlayer != null)
            {
                OwnerId = LocalPlayer.Id;
            }

            PlayersInLobby = new List<PlayerDetails>() { LocalPlayer };
            PlayersInvited = new List<PlayerDetails>();
            ResetPlayersAreReady();
        }

        private void ResetPlayersAreReady()
        {
            // The owner counts as ready from the start.
            PlayerIdsReady = new List<string>() { OwnerId };
        }

        public string OwnerId { get; private set; }
        public List<PlayerDetails> PlayersInLobby { get; private set; }
        public List<PlayerDetails> PlayersInvited { get; private set; }
        public List<string> PlayerIdsReady { get; private set; }
        /// <summary>
        /// Returns a new list on each call, with lobby members first and then invitees, so changing
        /// the result does not change the lobby.
        /// </summary>
        public List<PlayerDetails> AllPlayers
        {
            get
            {
                List<PlayerDetails> players = new List<PlayerDetails>(PlayersInLobby);
                players.AddRange(PlayersInvited);
                return players;
            }
        }

        public string LobbyId { get; private set; }
        /// <summary>
        /// The game info lives on the match-connecting component, so lobby edits change the
        /// settings the match will use.
        /// </summary>
        private MultiplayerGameInformation GameInfo
        {
            get
            {
                return CommonNetworking.Instance.MatchConnecting.GameInfo;
            }
            set
            {
                CommonNetworking.Instance.MatchConnecting.GameInfo = value;
            }
        }

        private PlayerDetails LocalPlayer
        {
            get
            {
                return CommonNetworking.Instance.LocalPlayer.Details;
            }
        }

        public bool IsLocalPlayerOwner
        {
            get
            {
                return (OwnerId == LocalPlayer.Id);
            }
        }

        public bool IsLocalPlayerReady
        {
            get
            {
                // The owner counts as ready even if their id is not in PlayerIdsReady.
                return ((IsLocalPlayerOwner)
                    || (PlayerIdsReady.Contains(LocalPlayer.Id)));
            }
        }

        public bool IsPlayerInvited(PlayerDetails player)
        {
            PlayerDetails foundPlayer = PlayersInvited.Find((p) =>
            {
                return (p.Id == player.Id);
            });

            return (foundPlayer != null);
        }

        public bool IsPlayerInLobby(PlayerDetails player)
        {
            PlayerDetails foundPlayer = PlayersInLobby.Find((p) =>
            {
                return (p.Id == player.Id);
            });

            return (foundPlayer != null);
        }

        /// <summary>
        /// Any outstanding invite blocks the start. Among lobby members, the owner and AI players
        /// need no ready flag. For example, an owner, one AI player and one human not in
        /// PlayerIdsReady gives false; once that human's id is added, it gives true.
        /// </summary>
        public bool AreAllPlayersReady()
        {
            if (PlayersInvited.Count > 0)
            {
                return false;
            }

            List<PlayerDetails> playersNotReady = PlayersInLobby.FindAll((p) =>
            {
                return (!PlayerIdsReady.Contains(p.Id));
            });

            playersNotReady.RemoveAll((p) =>
            {
                return ((p.Id == OwnerId) || p.IsAiPlayer());
            });

            return (playersNotReady.Count == 0);
        }

        public bool IsInLobby { get; private set; }

        public event Action<MultiplayerGameInformation, PlayerDetails> LobbyInvite;
        public event Action GameInfoUpdated;
        public event Action PlayersUpdated;
        public event Action GameStarted;
        public event Action GotKicked;
        private string invitedLobbyId;
        private MultiplayerGameInformation oldGameInfo;

        public void CreateLobby(ExpansionsEnum exp, Action setupGameInfo, Action<bool> onDone)
        {
            GameInfo.SetCustomMatch(exp);
            // setupGameInfo runs before the player count is chosen, so any count it sets is
            // replaced. Cyrevio games get the 3-or-4-player option; all others get the 2-player
            // option.
            setupGameInfo();

            Common.GameLogic.Model.GameType gameType = GameInfo.GetGameType();
            if (gameType == Common.GameLogic.Model.GameType.Cyrevio)
            {
                GameInfo.PlayersCount = MultiplayerGameInformation.PlayersCountEnum.match_3_or_4_players;
            }
            else
            {
                GameInfo.PlayersCount = MultiplayerGameInformation.PlayersCountEnum.match_2_players;
            }

            // The creator becomes the only entry in the seat order.
            GameInfo.SortedPlayerIds.Clear();
            GameInfo.SortedPlayerIds.Add(LocalPlayer.Id);

            // Applied only when the lobby is for the base game and the creator does not own that
            // expansion.
            if ((exp == ExpansionsEnum.CyrevioBaseGame) && (!CommonNetworking.Instance.LocalPlayer.Details.HasExpansion(ExpansionsEnum.CyrevioBaseGame)))
            {
                GameInfo.ApplyArrivalAtCyrevioOptions();
            }

            CommonNetworking.Instance.GameSparksSender.SendCreateLobby(GameInfo, (update) =>
            {
                UpdateLobby(onDone, update);
            });
        }

        /// <summary>
        /// Success is judged by a non-empty LobbyId taken from the update. On success the push
        /// listeners are attached; otherwise Reset returns to the default state after onDone has
        /// run.
        /// </summary>
        private void UpdateLobby(Action<bool> onDone, LobbyUpdate update)
        {
            SetFromUpdate(update);
            IsInLobby = true;
            onDone(!string.IsNullOrEmpty(LobbyId));
            if (!string.IsNullOrEmpty(LobbyId))
            {
                AddListeners();
            }
            else
            {
                Reset();
            }
        }

        /// <summary>
        /// Restores the game info saved when the match started, marks the owner ready again, then
        /// reloads the lobby from the server.
        /// </summary>
        public void ReenterLobbyAfterMatch(Action<bool> onDone)
        {
            GameInfo = oldGameInfo;
            if (OwnerId == LocalPlayer.Id)
            {
                SetPlayerIsReady(true, null);
            }
            UpdateLobbyFromServer(onDone);
        }

        public void UpdateLobbyFromServer(Action<bool> onDone)
        {
            CommonNetworking.Instance.GameSparksSender.SendGetLobbyGameInfo(LobbyId, (update) =>
            {
                UpdateLobby(onDone, update);
            });
        }

        public void InvitePlayer(PlayerDetails player, List<PlayerDetails> sortedPlayers, Action<bool> onDone)
        {
            // The seat order is sent with the invite as part of the game info; onDone gets true
            // only for ErrorCode.None.
            GameInfo.SortedPlayerIds = PlayerDetails.GetIdList(sortedPlayers);
            CommonNetworking.Instance.GameSparksSender.SendInviteToLobby(LobbyId, player.Id, GameInfo, (error) =>
            {
                onDone(error == ErrorCode.None);
            });
        }

        public void KickPlayer(PlayerDetails player, List<PlayerDetails> sortedPlayers, Action<bool> onDone)
        {
            // Removes the kicked player from the caller's list in place, before the new seat order
            // is sent.
            sortedPlayers.RemoveAll((p) =>
            {
                return (p.Id == player.Id);
            });

            GameInfo.SortedPlayerIds = PlayerDetails.GetIdList(sortedPlayers);
            CommonNetworking.Instance.GameSparksSender.SendKickPlayerFromLobby(LobbyId, player.Id, GameInfo, (error) =>
            {
                onDone(error == ErrorCode.None);
            });
        }

        public void AcceptInvite(Action<bool> onDone)
        {
            CommonNetworking.Instance.GameSparksSender.SendAcceptLobby(invitedLobbyId, (error, update) =>
            {
                // The update is applied before the error is checked, and a failed accept resets
                // the lobby afterwards.
                SetFromUpdate(update);
                IsInLobby = (error == ErrorCode.None);
                onDone(error == ErrorCode.None);

                if (error == ErrorCode.None)
                {
                    AddListeners();
                }
                else
                {
                    Reset();
                }
            });
        }

        public void DeclineInvite()
        {
            CommonNetworking.Instance.GameSparksSender.SendDeclineLobby(invitedLobbyId);
            // Cleared without waiting for a reply, so a later AcceptInvite sends an empty id.
            invitedLobbyId = string.Empty;
        }

        public void LeaveLobby()
        {
            // Does nothing outside a lobby, so the logout hook can call it at any time. Local
            // state is reset immediately, without waiting for a reply.
            if (IsInLobby)
            {
                CommonNetworking.Instance.GameSparksSender.SendLeaveLobby(LobbyId);
                Reset();
            }
        }

        public void UpdateGameInfo()
        {
            CommonNetworking.Instance.GameSparksSender.SendUpdateLobby(LobbyId, GameInfo);
        }

        public void SetPlayerIsReady(bool ready, Action onDone = null)
        {
            CommonNetworking.Instance.GameSparksSender.SendSetLobbyPlayerReady(LobbyId, ready, onDone);
        }

        public void StartGame(Action<bool> onDone)
        {
            CommonNetworking.Instance.GameSparksSender.SendLobbyStartGame(LobbyId, (error) =>
            {
                onDone(error == ErrorCode.None);
            });
        }

        private void AddListeners()
        {
            // Removing before adding keeps each handler registered once, even when a lobby is
            // joined or reloaded repeatedly.
            CommonNetworking.Instance.GameSparksListener.LobbyStartGame -= OnLobbyGameStarted;
            CommonNetworking.Instance.GameSparksListener.LobbyGameInfoUpdate -= OnGameInfoUpdated;
            CommonNetworking.Instance.GameSparksListener.LobbyPlayersUpdate -= OnPlayersUpdated;
            CommonNetworking.Instance.GameSparksListener.LobbyGotKicked -= OnGotKicked;

            CommonNetworking.Instance.GameSparksListener.LobbyStartGame += OnLobbyGameStarted;
            CommonNetworking.Instance.GameSparksListener.LobbyGameInfoUpdate += OnGameInfoUpdated;
            CommonNetworking.Instance.GameSparksListener.LobbyPlayersUpdate += OnPlayersUpdated;
            CommonNetworking.Instance.GameSparksListener.LobbyGotKicked += OnGotKicked;
        }

        private void OnGameInfoUpdated(LobbyUpdate update)
        {
            UpdateAndSendAction(update, GameInfoUpdated);
        }

        private void OnPlayersUpdated(LobbyUpdate update)
        {
            UpdateAndSendAction(update, PlayersUpdated);
        }

        private void UpdateAndSendAction(LobbyUpdate update, Action action)
        {
            SetFromUpdate(update);
            TrySend(action);
        }

        private void SetFromUpdate(LobbyUpdate update)
        {
            //Lobby is obsolete during game
            if (SceneHelper.IsInGame)
            {
                return;
            }

            // A null update resets the lobby. Otherwise the lists are replaced by the update's
            // lists rather than merged.
            if (update != null)
            {
                CommonNetworking.Instance.MatchConnecting.GameInfo = update.GameInfo;
                PlayersInLobby = update.PlayersInLobby;
                PlayersInvited = update.PlayersInvited;
                PlayerIdsReady = update.ReadyPlayerIds;
                OwnerId = update.OwnerId;
                LobbyId = update.LobbyId;
            }
            else
            {
                Reset();
            }
        }

        void OnLobbyInvited(MultiplayerGameInformation gameInfo, PlayerDetails details, string lobbyId)
        {
            // Only the latest invite is kept; a second invite replaces the id stored for the
            // first.
            invitedLobbyId = lobbyId;
            if (LobbyInvite != null)
            {
                LobbyInvite(gameInfo, details);
            }
        }

        private void OnLobbyGameStarted()
        {
            // A copy is stored so ReenterLobbyAfterMatch can restore these settings after the
            // match.
            oldGameInfo = GameInfo.Copy();
            TrySend(GameStarted);
        }

        private void OnGotKicked()
        {
            // Reset runs before subscribers are told, so their handlers already see the lobby as
            // left.
            Reset();
            TrySend(GotKicked);
        }

        private void TrySend(Action action)
        {
            // A null delegate means nobody subscribed.
            if (action != null)
            {
                action();
            }
        }
    }
}
