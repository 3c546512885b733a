/*
 * Keeps the PlayerDetails of the running match, keyed by slot index, and answers lookups by id,
 * name, slot and kick state. It also holds the AI player templates: they are read from disk at
 * Start if a saved file exists, downloaded from GameSparks after a non-offline authentication, and
 * written back to disk after each download. Between the multiplayer start and finish events, it
 * listens to GameSparks connection, leave, return, kick and vote events, updates the matching
 * entries, and raises PlayerDetailsChangedEvent so listeners can refresh.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic.Model;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityGameBase;
using UnityGameBase.Core;

namespace Common.Net
{
    /// <summary>
    /// Manages the player details of the currently running game and acts as a singleton.
    ///
    /// Also listens for gamesparks events about player connections/disconnections and changes isPlayerOnline accordingly
    /// </summary>
    public class PlayerCollection : GameComponent<GameRoot>
    {
        /// <summary>
        /// Set only in Start, so it is null until this component has started.
        /// </summary>
        public static PlayerCollection Instance { get; private set; }

        /// <summary>
        /// Keys are PlayerDetails.Index values, which AddPlayer uses as slot ids.
        /// GetPlayersDetailsFromSlotIds and GetSlotIdByName rely on the same keys.
        /// </summary>
        [SerializeField]
        Dictionary<int, PlayerDetails> playersInCurrentGame = new Dictionary<int, PlayerDetails>();

        /// <summary>
        /// Makes sure the first authentication always triggers a template download. Later
        /// authentications download again only while the template list is empty.
        /// </summary>
        private bool wasAiUpdatedOnce = false;
        /// <summary>
        /// Null until a load or download completes. The two callbacks both assign it, so whichever
        /// finishes last wins.
        /// </summary>
        private AiPlayerCollection aiPlayerCollection;

        public event Action PlayerDetailsChangedEvent;

        public void Start()
        {
            Instance = this;
            // When MatchConnecting is null, the multiplayer start and finish events are never
            // subscribed, so none of the connection handlers below will run.
            if(CommonNetworking.Instance.MatchConnecting != null)
            {
                CommonNetworking.Instance.MatchConnecting.MultiplayerGameStartedEvent += HandleMultiplayerGameStartedEvent;
                CommonNetworking.Instance.MatchConnecting.MultiplayerGameFinishedEvent += HandleMultiplayerGameFinishedEvent;
            }
            
            CommonNetworking.Instance.Authentication.AuthenticationChanged += OnAuthenticated;
            
            if(AiPlayerCollectionSerializer.LocalAiPlayerCollectionExists())
            {
                AiPlayerCollectionSerializer.LoadAiPlayerCollection(OnAiPlayerDetailsLoaded);
            }
        }
        
        void OnAuthenticated()
        {
            // Offline sessions never download templates, so they depend on the copy that was
            // loaded from disk.
            if((AIplayerTemplates.Count == 0 || !wasAiUpdatedOnce) && CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.Offline)
            {
                wasAiUpdatedOnce = true;
                CommonNetworking.Instance.GameSparksSender.SendGetPlayerDetailsForAI(OnAiPlayerDetailsDownloaded);
            }
        }

        private void OnDestroy()
        {
            CommonNetworking.Instance.Authentication.AuthenticationChanged -= OnAuthenticated;
        }
        
        public bool IsAiPlayer(string id)
        {
            // Returns false whenever no templates are loaded, because AIplayerTemplates then
            // yields an empty list.
            PlayerDetails aiResult = AIplayerTemplates.Find(p => p.Id == id);
            return aiResult != null;
        }
        
        public void OnAiPlayerDetailsDownloaded(List<PlayerDetails> playerDetails)
        {
            // A null download is ignored, which keeps the current templates. A non-null list
            // replaces them and is saved to disk without a completion callback.
            if (playerDetails != null)
            {
                aiPlayerCollection = new AiPlayerCollection();
                aiPlayerCollection.AiPlayerTemplates = playerDetails;
                
                AiPlayerCollectionSerializer.SaveAiPlayersCollection(aiPlayerCollection, null);
            }
        }

        void OnAiPlayerDetailsLoaded(AiPlayerCollection collection)
        {
            aiPlayerCollection = collection;
        }
        
        
        public List<PlayerDetails> AIplayerTemplates {
            get
            {
                // This new empty list is not stored, so anything added to it is lost. When a
                // collection exists, the collection's own list is returned instead.
                if (aiPlayerCollection == null)
                    return new List<PlayerDetails>();

                return aiPlayerCollection.AiPlayerTemplates;
            }
        }

        public List<PlayerDetails> GetAiDetailsByIdList(List<string> aiPlayerIds)
        {
            List<PlayerDetails> aiPlayers = new List<PlayerDetails>();
            // Ids without a template are dropped, and the other results keep the input order.
            foreach (string aiPlayerId in aiPlayerIds)
            {
                PlayerDetails result = GetAiDetailsById(aiPlayerId);
                if (result != null)
                    aiPlayers.Add(result);
            }
            return aiPlayers;
        }
       
        public bool IsLocalPlayerOnlyOneRemaining()
        {
            // For example, with 4 players and 3 kicked, 3 == 4 - 1 holds. It returns true only if
            // the local player is not among the kicked.
            bool isOnlyRemaining = KickedPlayerIds().Count == (PlayersInCurrentGame.Count -1);
            bool hasNotBeenKicked = !WasLocalPlayerKicked();
            return isOnlyRemaining && hasNotBeenKicked;
        }

        public PlayerDetails GetPlayerDetailsByIndex(int playerIdx)
        {
            foreach (PlayerDetails pd in PlayersInCurrentGame.Values)
            {
                if(pd.Index == playerIdx)
                {
                    return pd;
                }
            }
            return null;
        }

        public PlayerDetails GetAiDetailsById(string id)
        {
            return AIplayerTemplates.Find(ai => ai.Id == id);
        }

        public Dictionary<int, PlayerDetails> PlayersInCurrentGame
        {
            get { return playersInCurrentGame; }
        }

        public List<string> KickedPlayerIds()
        {
            List<string> kickedPlayerIds = new List<string>();
            foreach (KeyValuePair<int,PlayerDetails> kvp in playersInCurrentGame)
            {
                if (kvp.Value.WasKicked)
                    kickedPlayerIds.Add(kvp.Value.Id);
            }
            return kickedPlayerIds;
        }

        public bool WasLocalPlayerKicked()
        {
            string localPlayerId = CommonNetworking.Instance.LocalPlayer.Details.Id;
            foreach (KeyValuePair<int, PlayerDetails> kvp in playersInCurrentGame)
            {
                if (kvp.Value.Id == localPlayerId)
                    return kvp.Value.WasKicked;
            }
            return false;
        }

        public void ResetCurrentPlayerList()
        {
            playersInCurrentGame.Clear();
        }

        public void AddPlayer(PlayerDetails player)
        {
            player.IsLocallyInGame = true;

            // IsLocallyInGame is set before this check, so a duplicate slot still changes the
            // passed object while the existing entry is kept.
            if (!playersInCurrentGame.ContainsKey(player.Index))
            {
                playersInCurrentGame.Add(player.Index, player);
            }
            else
            {
                Debug.LogError("Player already exists in PlayerCollection: " + player.Index);
            }
        }


        private void FirePlayerDetailsChangedEvent()
        {
            if (PlayerDetailsChangedEvent != null)
                PlayerDetailsChangedEvent();
        }

        public bool DoesPlayerWithIdExist(string id)
        {
            foreach (KeyValuePair<int,PlayerDetails> kvp in PlayersInCurrentGame)
            {
                if (kvp.Value.Id == id) return true;
            }
            return false;
        }

        public string GetNameById(string id)
        {
            // Checks existence first because GetPlayerDetailsById throws for unknown ids. This way
            // the method returns null instead of throwing.
            PlayerDetails playerDetails = DoesPlayerWithIdExist(id) ? GetPlayerDetailsById(id) : null;
            return playerDetails != null ? playerDetails.Name : null;
        }

        public List<PlayerDetails> GetPlayersDetailsFromSlotIds(List<int> playersList)
        {
            List<PlayerDetails> playerDetails = new List<PlayerDetails>();
            foreach (int slotId in playersList)
            {
                // A slot id that is not in the dictionary throws KeyNotFoundException.
                playerDetails.Add(PlayersInCurrentGame[slotId]);
            }
            return playerDetails;
        }

        public int GetPlayerIndexById(string playerId)
        {
            // Looks up keys 0 through Count - 1 directly, so it expects slot keys to be contiguous
            // from 0. The value returned is that key.
            for (int i = 0; i < playersInCurrentGame.Count; i++)
            {
                if (playersInCurrentGame[i].Id == playerId)
                    return i;
            }
            return -1;
        }

        public List<PlayerDetails> GetOpponentPlayerDetails()
        {
            List<PlayerDetails> opponentPlayerDetailsList = new List<PlayerDetails>();
            foreach (KeyValuePair<int, PlayerDetails> kvp in PlayersInCurrentGame)
            {
                // Opponents are chosen by slot index rather than by id. Any entry whose Index
                // differs from the local player's index counts as an opponent.
                if (kvp.Value.Index != CommonNetworking.Instance.LocalPlayer.Details.Index)
                {
                    opponentPlayerDetailsList.Add(kvp.Value);
                }
            }
            return opponentPlayerDetailsList;
        }

        /// <summary>
        /// Throws instead of returning null. Code paths that may receive unknown ids call
        /// DoesPlayerWithIdExist first.
        /// </summary>
        public PlayerDetails GetPlayerDetailsById(string playerId)
        {
            foreach (KeyValuePair<int, PlayerDetails> kvp in PlayersInCurrentGame)
            {
                if (kvp.Value.Id == playerId)
                {
                    return kvp.Value;
                }
            }
            //should never be used by AI
            throw new Exception("No PlayerDetails found for id: " + playerId);
        }
        public PlayerDetails GetPlayerDetailsByName(string playerName)
        {
            foreach (KeyValuePair<int, PlayerDetails> kvp in PlayersInCurrentGame)
            {
                if (kvp.Value.Name == playerName)
                    return kvp.Value;
            }
            //should never be used by AI
            throw new Exception("No PlayerDetails found for id: " + playerName);
        }
        /// <summary>
        /// Returns the dictionary key of the first entry with that name, or -1 when none matches.
        /// </summary>
        public int GetSlotIdByName(string playerName)
        {
            foreach (KeyValuePair<int, PlayerDetails> kvp in PlayersInCurrentGame)
            {
                if (kvp.Value.Name == playerName)
                    return kvp.Key;
            }
            return -1;
        }

        
        #region Connection to GameSparksListener
        /// <summary>
        /// Subscriptions made here must be matched by the removals in
        /// HandleMultiplayerGameFinishedEvent. Two starts without a finish would attach each
        /// handler twice.
        /// </summary>
        private void HandleMultiplayerGameStartedEvent() 
        {
            //GameSparks Listener
            CommonNetworking.Instance.GameSparksListener.PlayerConnectedEvent += HandlePlayerConnectedEvent;
            CommonNetworking.Instance.GameSparksListener.PlayerDisconnectedEvent += HandlePlayerDisconnectedEvent;
            CommonNetworking.Instance.GameSparksListener.PlayerLeaveGameEvent += HandlePlayerLeaveGame;
            CommonNetworking.Instance.GameSparksListener.PlayerReturnGameEvent += HandlePlayerReturnToGame;
            CommonNetworking.Instance.GameSparksListener.PlayerWasKickedFromSessionEvent += HandlePlayerWasKickedFromSession;
            CommonNetworking.Instance.GameSparksListener.PlayerVotedEvent += HandlePlayerVoted;
            //GameSparks
            GS.GameSparksAvailable += HandleLocalPlayerConnectionEvent;
        }

        private void HandleMultiplayerGameFinishedEvent()
        {
            //GameSparks Listener
            CommonNetworking.Instance.GameSparksListener.PlayerConnectedEvent -= HandlePlayerConnectedEvent;
            CommonNetworking.Instance.GameSparksListener.PlayerDisconnectedEvent -= HandlePlayerDisconnectedEvent;
            CommonNetworking.Instance.GameSparksListener.PlayerLeaveGameEvent -= HandlePlayerLeaveGame;
            CommonNetworking.Instance.GameSparksListener.PlayerReturnGameEvent -= HandlePlayerReturnToGame;
            CommonNetworking.Instance.GameSparksListener.PlayerWasKickedFromSessionEvent -= HandlePlayerWasKickedFromSession;
            CommonNetworking.Instance.GameSparksListener.PlayerVotedEvent -= HandlePlayerVoted;
            //GameSparks
            GS.GameSparksAvailable -= HandleLocalPlayerConnectionEvent;
        }

        private void HandlePlayerVoted(List<string> ingamePlayerIds, List<string> kickedPlayerIds)
        {
            FirePlayerDetailsChangedEvent();
        }

        private void HandlePlayerWasKickedFromSession(string playerId)
        {
            // Throws through GetPlayerDetailsById if the kicked id is not in the current game.
            PlayerDetails playerDetails = GetPlayerDetailsById(playerId);
            playerDetails.WasKicked = true;
        }

        private void HandleLocalPlayerConnectionEvent(bool isAvailable)
        {
            // GetPlayerDetailsById throws if the local user is not in playersInCurrentGame, for
            // example before the players have been added.
            string playerId = CommonNetworking.Instance.LocalPlayer.LoggedInUserId;
            PlayerDetails playerDetails = GetPlayerDetailsById(playerId);
            bool wasAvailable = playerDetails.IsOnline;
            playerDetails.IsOnline = isAvailable;
            playerDetails.IsLocallyInGame = SceneHelper.IsInGame;
            // Only when the local player is both in a game scene and reconnected are missed
            // actions replayed, and only then is the server told the player is back.
            if (playerDetails.IsLocallyInGame && isAvailable)
            {
                CommonNetworking.Instance.MatchConnecting.ApplyMissedGameActions();
                CommonNetworking.Instance.GameSparksSender.SendPlayerIsBackInGame();
            }
            // The event fires only when the online state changes. A change to IsLocallyInGame
            // alone does not raise it.
            if (wasAvailable != isAvailable)
            {
                FirePlayerDetailsChangedEvent();
            }
            
        }

        private void HandlePlayerLeaveGame(string playerId, List<PlayerKickTimerData> kickTimers)
        {
            SetPlayerDetailsInGame(playerId, false);
        }

        private void HandlePlayerReturnToGame(string playerId, List<PlayerKickTimerData> kickTimers)
        {
            SetPlayerDetailsInGame(playerId, true);
        }

        void HandlePlayerConnectedEvent(string playerId)
        {
            SetPlayerDetailsOnline(playerId, true);
        }

        void HandlePlayerDisconnectedEvent(string playerId)
        {
            SetPlayerDetailsOnline(playerId, false);
        }
        void SetPlayerDetailsOnline(string playerId, bool isOnline)
        {
            // Unknown ids only log a warning, because GameSparks can report players that are not
            // in this match. The event fires only when IsOnline actually changes.
            PlayerDetails playerDetails = DoesPlayerWithIdExist(playerId) ? GetPlayerDetailsById(playerId) : null;
            if (playerDetails != null)
            {
                bool wasOnline = playerDetails.IsOnline;
                playerDetails.IsOnline = isOnline;
                if (wasOnline != isOnline)
                {
                    FirePlayerDetailsChangedEvent();
                }
            }
            else
                Debug.LogWarning("Player with id " + playerId+" is not in current game, but GS sends Disconnected/connected.");
        }

        private void SetPlayerDetailsInGame(string playerId, bool isInGame)
        {
            // Same pattern as SetPlayerDetailsOnline, but for IsLocallyInGame. The warning text is
            // shared with the online case.
            PlayerDetails playerDetails = DoesPlayerWithIdExist(playerId) ? GetPlayerDetailsById(playerId) : null;
            if (playerDetails != null)
            {
                bool wasInGame = playerDetails.IsLocallyInGame;
                playerDetails.IsLocallyInGame = isInGame;
                if (wasInGame != isInGame)
                    FirePlayerDetailsChangedEvent();
            }
            else
                Debug.LogWarning("Player with id " + playerId + " is not in current game, but GS sends Disconnected/connected.");
        }

        public bool AreAllPlayersInGame
        {
            get
            {
                // Returns true for an empty dictionary. The local player counts only while the
                // connection is up and the game scene is active.
                foreach (PlayerDetails p in playersInCurrentGame.Values)
                {
                    if (p.Id == CommonNetworking.Instance.LocalPlayer.LoggedInUserId)
                    {
                        //check if we are still in the down payment process
                        if (!CommonNetworking.Instance.Connection.IsConnected || !SceneHelper.IsInGame)
                        {
                            return false;
                        }
                    }
                    else if (!p.IsAiPlayer() && !p.WasKicked) //we ignore ai players and kicked players, because they cant come back anyway
                    {
                        // A remote human who is not kicked must be both online and locally in the
                        // game. The first one who is not makes the whole check false.
                        if (!p.IsOnline || !p.IsLocallyInGame) //wait for the remote players to return
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }
        #endregion
    }
}
