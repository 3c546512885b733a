/*
 * Manages one frame view of type T per player in a match. Awake takes the first child T as a
 * hidden template, and CreatePlayerFrame clones it for each player. Each clone is stored in
 * playerViewsDict and given its online, mute and block state. OnStartDelegate subscribes to
 * network events for kicks, connects, disconnects and replacements after network issues, raises
 * PlayerFramesCreated and sets up the optional CollapsePlayerView. The event handlers map a player
 * id string to an index through PlayerCollection and update the matching frame. OnDestroy removes
 * those subscriptions.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using UnityEngine;

namespace Common.Unity.UI.PlayerView
{
    public class PlayerFrameControlComponentBase<T> : MonoBehaviour where T : PlayerViewBase
    {
        public event Action<T> PlayerAvatarClicked;

        public event Action PlayerFramesCreated;

        [SerializeField][TooltipAttribute("Optional.")] private CollapsePlayerView collapseView;

        protected GameObject playerFramePrefab;
        /// <summary>
        /// Keyed by CommonPlayerState.Id, but the handlers look frames up with GetPlayerIndexById,
        /// so the two are expected to match. An id with no frame throws KeyNotFoundException from
        /// the indexer.
        /// </summary>
        protected Dictionary<int, T> playerViewsDict = new Dictionary<int, T>();

        protected virtual void Awake()
        {
            // The first active T under this object becomes the template; it is deactivated so it
            // never shows, and it is not stored in the dictionary.
            var comp = GetComponentInChildren<T>();
            playerFramePrefab = comp.gameObject;
            playerFramePrefab.SetActive(false);
        }

        /// <summary>
        /// Destroys only the cloned frames, so the template survives and can be cloned again.
        /// </summary>
        protected void Reset()
        {
            foreach (var item in playerViewsDict.Values)
            {
                Destroy(item.gameObject);
            }

            playerViewsDict.Clear();
        }

        public void ShowFullView(bool full)
        {
            foreach (var item in playerViewsDict.Values)
            {
                item.ShowFullView(full);
            }
        }

        /// <summary>
        /// Each id is handled like a kick: AI marker shown, name replaced on mobile, mute and block
        /// icons cleared.
        /// </summary>
        public void SetAiPlayers(List<string> playerIds)
        {
            foreach (var playerId in playerIds)
            {
                HandlePlayerWasKicked(playerId);
            }
        }

        /// <summary>
        /// Matches by dictionary key, so the list must hold the same indices the frames are stored
        /// under.
        /// </summary>
        public void SetMutedPlayers(List<int> mutedPlayerIdx)
        {
            foreach (var item in playerViewsDict)
            {
                var idx = item.Key;
                item.Value.AddBlockMuteReport.SetPlayerMuted(mutedPlayerIdx.Contains(idx));
            }
        }

        protected virtual void OnStartDelegate(DelayedControllerEvent delayedEvent)
        {
            CommonNetworking.Instance.GameSparksListener.PlayerWasKickedFromSessionEvent += HandlePlayerWasKicked;
            CommonNetworking.Instance.GameSparksListener.PlayerConnectedEvent += HandlePlayerConnected;
            CommonNetworking.Instance.GameSparksListener.PlayerDisconnectedEvent += HandlePlayerDisconnected;
            CommonNetworking.Instance.MatchConnecting.UpdateUiAfterNetworkIssue += HandlePlayerReplaced;

            if (PlayerFramesCreated != null)
                PlayerFramesCreated();

            if (collapseView != null)
            {
                collapseView.Setup();
            }
        }

        protected void OnNextRound(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            int myPlayerIndex = CommonNetworking.Instance.LocalPlayer.Details.Index;
            // Stays -66 when neither a Cyrevio nor a Rivals game state is present; the sound plays
            // only when the active id equals the local player's Index.
            int activePlayerId = -66;

            if (delayedEvent.CyrevioGameState != null)
            {
                activePlayerId = delayedEvent.CyrevioGameState.Match.GetActivePlayerId(delayedEvent.CyrevioGameState);
            }
            else if (delayedEvent.RivalsGameState != null)
            {
                activePlayerId = delayedEvent.PlayerId;
            }

            if (activePlayerId == myPlayerIndex)
            {
                Unity.Audio.AudioResources.Play(Unity.Audio.FX.OnNextPlayer);
            }
        }

        protected void CreatePlayerFrame(DelayedControllerEvent delayedEvent, CommonPlayerState player)
        {
            // Returns without creating a frame if the player list is missing or does not contain
            // this player.
            if ((PlayerCollection.Instance.PlayersInCurrentGame ?? null) == null || !PlayerCollection.Instance.PlayersInCurrentGame.ContainsKey(player.Id))
            {
                Debug.LogWarning("PlayerCollection.Instance.PlayersInCurrentGame is empty");
                return;
            }

            var pd = PlayerCollection.Instance.PlayersInCurrentGame[player.Id];

            var obj = Instantiate(playerFramePrefab);
            obj.SetActive(true);
            obj.transform.SetParent(transform, false);
            T frameView = obj.GetComponent<T>();
            frameView.Setup(delayedEvent.GameState, player);
            // AI players always show as online.
            frameView.PlayerStatus.SetOnline(pd.IsOnline || pd.IsAiPlayer());
            frameView.AddBlockMuteReport.SetPlayerMuted(false); //reset playerframe for new frames, as player mute state does not get automatically cleared
            // The lambda captures this frame, so each clone reports itself in PlayerAvatarClicked.
            frameView.OnTap += () => OnPlayerFrameClicked(frameView);

            //block state check
            var p = PlayerCollection.Instance.PlayersInCurrentGame[player.Id];
            bool blocked = CommonNetworking.Instance.LocalPlayer.Blacklist.IsBlocked(p);
            frameView.AddBlockMuteReport.SetPlayerBlocked(blocked);

            // Add throws if a frame already exists for this Id, so Reset must run before frames
            // are built again for the same players.
            playerViewsDict.Add(player.Id, frameView);
        }

        protected void OnPlayerFrameClicked(T view)
        {
            if (PlayerAvatarClicked != null)
                PlayerAvatarClicked(view);
        }

        private void HandlePlayerConnected(string playerId)
        {
            var idx = PlayerCollection.Instance.GetPlayerIndexById(playerId);
            playerViewsDict[idx].PlayerStatus.SetOnline(true);
        }

        private void HandlePlayerDisconnected(string playerId)
        {
            var idx = PlayerCollection.Instance.GetPlayerIndexById(playerId);
            playerViewsDict[idx].PlayerStatus.SetOnline(false);
        }

        private void HandlePlayerWasKicked(string playerId)
        {
            var idx = PlayerCollection.Instance.GetPlayerIndexById(playerId);
            // SetPlayerKicked shows the AI images and also clears the offline images through
            // PlayerStatus.SetIsAI.
            playerViewsDict[idx].PlayerStatus.SetPlayerKicked();
            if (GameRoot.IsMobile())
            {
                playerViewsDict[idx].PlayerInfo.SetNameAsAI();
            }

            // A replaced player's mute and block icons are cleared.
            playerViewsDict[idx].AddBlockMuteReport.SetPlayerMuted(false);
            playerViewsDict[idx].AddBlockMuteReport.SetPlayerBlocked(false);
        }

        private void HandlePlayerReplaced()
        {
            // Unlike a direct kick, this leaves the mute and block icons unchanged.
            var ids = PlayerCollection.Instance.KickedPlayerIds();
            foreach (var id in ids)
            {
                var idx = PlayerCollection.Instance.GetPlayerIndexById(id);
                playerViewsDict[idx].PlayerStatus.SetPlayerKicked();
                if (GameRoot.IsMobile())
                {
                    playerViewsDict[idx].PlayerInfo.SetNameAsAI();
                }
            }
        }

        private void OnDestroy()
        {
            if (UnityPlayerController.Instance != null)
            {
                // Also drops any subscriptions UnityPlayerController holds for this game object.
                UnityPlayerController.Instance.RemoveSubscriptions(gameObject);
            }

            CommonNetworking.Instance.GameSparksListener.PlayerWasKickedFromSessionEvent -= HandlePlayerWasKicked;
            CommonNetworking.Instance.GameSparksListener.PlayerConnectedEvent -= HandlePlayerConnected;
            CommonNetworking.Instance.GameSparksListener.PlayerDisconnectedEvent -= HandlePlayerDisconnected;
            CommonNetworking.Instance.MatchConnecting.UpdateUiAfterNetworkIssue -= HandlePlayerReplaced;
        }
    }
}
