/*
 * Abstract base for a per-player HUD view. Setup takes one player's state from the shared game
 * state and resolves the display name and details through PlayerCollection by the player's
 * communication id. It passes the slot, name and AI flag on to the serialized PlayerInfo,
 * PlayerStatus and context menu children. Short taps from any of the serialized tap handlers are
 * forwarded through the single OnTap event. ShowFullView switches the optional fade group between
 * its two states.
 */
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using GameSparks.Core;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.Extensions;
using UnityGameBase.Core.XUI;

namespace Common.Unity.UI.PlayerView {
    public abstract class PlayerViewBase : MonoBehaviour {

        [SerializeField]
        protected PlayerInfo playerInfo;
        [SerializeField]
        protected PlayerStatus playerStatus;
        [SerializeField]
        protected PlayerAddBlockMuteReport addBlockMuteReport;
        public PlayerInfo PlayerInfo { get { return playerInfo; } }
        public PlayerStatus PlayerStatus { get { return playerStatus; } }
        public PlayerAddBlockMuteReport AddBlockMuteReport { get { return addBlockMuteReport; } }
        /// <summary>
        /// Set from the player's Id in Setup, and kept apart from slotIdx, which is what indexes
        /// the per-game player arrays below.
        /// </summary>
        public int PlayerIdx { get; protected set; }
        [SerializeField] protected PlayerContextMenuBase contextMenu;

        public event Action OnTap;

        [SerializeField] private SwitchFadeCanvasGroups switchFadeCanvasGroup;
        [SerializeField] private TapLongTapHandler[] tapHandlers;
        protected string playerName;
        protected int slotIdx;

        public virtual void Setup(CommonGameState gameState, CommonPlayerState player) {
            PlayerIdx = player.Id;
            slotIdx = player.SlotIdx;
            playerName = PlayerCollection.Instance.GetNameById(player.CommunicationId);
            PlayerStatus.Setup(slotIdx);
            PlayerStatus.SetOnline(true);
            playerInfo.Setup(slotIdx, playerName, player);
            bool AI = false;
            // Only the game state that is non-null decides the AI flag: any PlayerType other than
            // Human counts as AI, and with neither state set the flag stays false.
            if (gameState.CyrevioGameState != null) {
                AI = gameState.CyrevioGameState.Player[player.SlotIdx].PlayerType != PlayerType.Human;
            }
            else if (gameState.RivalsGameState != null) {
                AI = gameState.RivalsGameState.PlayerState[player.SlotIdx].PlayerType != PlayerType.Human;
            }
            playerStatus.SetIsAI(AI);
            transform.localScale = new Vector3(1,1,1);
            contextMenu.Setup(this, PlayerCollection.Instance.GetPlayerDetailsById(player.CommunicationId));
            foreach (var handler in tapHandlers) {
                handler.OnShortTap += () => {
                    if (OnTap != null) OnTap();
                };
            }
        }
        public void ShowFullView(bool full) {
            if (switchFadeCanvasGroup != null) {
                switchFadeCanvasGroup.ShowFirst(full);
            }
        }
    }
}
