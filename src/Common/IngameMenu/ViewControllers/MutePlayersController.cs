/*
 * Keeps the ids of players the local player has muted in the current multiplayer match and syncs
 * them with the server through the GameSparks sender. Once the game has started, the list is
 * cleared and replaced by the server's answer for the match's challenge id. That answer is also
 * turned into player indices for whichever player frame components exist. MutePlayer sends a
 * change to the server and edits the local list at once, so IsMuted and MutedPlayerIds reflect it
 * without waiting for a reply. Nothing is sent or changed when the challenge id is null or empty.
 */
#pragma warning disable 0649
#pragma warning disable 0108
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrevio.Unity.UI.PlayerView;
using Common.Net;
using UnityEngine;
using Cyrevio.Unity.UI.Trade;
using Common.GameLogic.Controllers;
using Common.Unity.Utilities;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Screens;
using Common.Shop;
using Common.Unity.UI;
using Common.Unity.UI.PlayerView;
using Rivals.Unity.UI.PlayerView;
using UnityGameBase.Core.XUI;

namespace Common.IngameMenu.ViewControllers
{
    public class MutePlayersController : MonoBehaviourSingleton<MutePlayersController>
    {
        // reference to the clicked player view
        private PlayerViewBase playerView;

        private PlayerDetails player;

        /// <summary>
        /// The server callback replaces this list wholesale. A caller that kept the list from
        /// MutedPlayerIds before the reply still holds the old, cleared instance.
        /// </summary>
        private List<string> mutedPlayerIds = new List<string>();

        public List<string> MutedPlayerIds
        {
            get { return mutedPlayerIds; }
        }

        public bool IsMuted(string playerId)
        {
            return mutedPlayerIds.Contains(playerId);
        }

        void Start()
        {
            // Outside multiplayer no start callback is registered, so the list stays empty.
            if (CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning)
            {
                UnityPlayerController.Instance.WhenGameStarted(this, OnStartDelegate);
            }
        }

        void OnStartDelegate(DelayedControllerEvent delayedEvent)
        {
            mutedPlayerIds.Clear();
            string challengeId = CommonNetworking.Instance.MatchConnecting.GameInfo.ChallengeId;
            if (!String.IsNullOrEmpty(challengeId)) {
                CommonNetworking.Instance.GameSparksSender.SendGetMutedPlayers(challengeId, (mutedIds) => {
                    mutedPlayerIds = mutedIds;
                    var mutedIndices = new List<int>();
                    // Ids are mapped to indices in server order, so mutedIndices lines up one to
                    // one with mutedIds.
                    foreach (var mutedId in mutedIds)
                    {
                        var playerIndex = PlayerCollection.Instance.GetPlayerIndexById(mutedId);
                        mutedIndices.Add(playerIndex);
                    }

                    if (CyrevioPlayerFrameControlComponent.Instance != null)
                    {
                        CyrevioPlayerFrameControlComponent.Instance.SetMutedPlayers(mutedIndices);
                    }

                    if (RivalsPlayerFrameControlComponent.Instance != null)
                    {
                        RivalsPlayerFrameControlComponent.Instance.SetMutedPlayers(mutedIndices);
                    }
                });
            }
        }

        public void MutePlayer(string playerId, bool mute)
        {
            string challengeId = CommonNetworking.Instance.MatchConnecting.GameInfo.ChallengeId;
            if (!String.IsNullOrEmpty(challengeId)) {
                // The request goes out before the local list changes, and no reply is awaited.
                CommonNetworking.Instance.GameSparksSender.SendMutePlayer(challengeId, playerId, mute); 
                if (mute && !MutedPlayerIds.Contains(playerId)) {
                    MutedPlayerIds.Add(playerId);
                }
                else
                {
                    MutedPlayerIds.Remove(playerId);
                }
            }
        }
    }
}
