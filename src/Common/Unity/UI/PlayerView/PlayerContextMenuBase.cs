/*
 * Builds and shows the context menu for another player's frame. The menu has a friendship action
 * that depends on the current FriendshipState, followed by mute or unmute, block or unblock,
 * report, and whisper. Setup must run first, because every action reads the stored player and
 * view. Subclasses call ShowContextMenu from their own input handling. Each action forwards to the
 * mute controller, blacklist, friends list, report screen or social log, and mute and block
 * actions also update the frame's icons through AddBlockMuteReport.
 */
using Cyrevio.GameLogic.Model;
using Common.IngameMenu.ViewControllers;
using Common.Net;
using Common.Net.Friends;
using Common.PlayerAccount.Blacklist;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity.UI.SocialLog;
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace Common.Unity.UI.PlayerView
{
    public class PlayerContextMenuBase : MonoBehaviour
    {
        /// <summary>
        /// Set by Setup; every menu action uses it to update icons on the frame the menu was opened
        /// from.
        /// </summary>
        private PlayerViewBase playerView;
        private PlayerDetails player;

        private bool IsMuted(string playerId)
        {
            return MutePlayersController.Instance.IsMuted(playerId);
        }

        public void Setup(PlayerViewBase pv, PlayerDetails f)
        {
            playerView = pv;
            player = f;
        }

        protected void ShowContextMenu()
        {
            // no context menu for my wonderful self
            if (player.Id == CommonNetworking.Instance.LocalPlayer.Details.Id)
            {
                return;
            }
            // IsAi is nullable; a player is skipped only if it is flagged as AI and
            // PlayerCollection also knows it as an AI player.
            if (player.IsAi != null && (bool)player.IsAi && PlayerCollection.Instance.IsAiPlayer(player.Id))
            {
                return;
            }

            ContextMenuController.Instance.ShowMenu(GetContextMenuEntries());
        }

        private System.Collections.Generic.List<ContextMenuEntryVO> GetContextMenuEntries()
        {
            var contextMenu = new System.Collections.Generic.List<ContextMenuEntryVO>();

            // Refreshes the friendship state first, so the switch below reflects the current
            // relationship and not a stale value.
            CommonNetworking.Instance.LocalPlayer.Friends.UpdatePlayerFriendshipState(player);

            // FRIENDS and I_REQUESTED_FRIENDSHIP_FROM each add one entry that leads to the cancel
            // dialogue. REQUESTING_FRIENDSHIP_FROM_ME adds accept and decline. UNKNOWN and NONE
            // add a request entry. Any other value adds no friendship entry.
            switch (player.Friendship)
            {
                case FriendshipState.FRIENDS:
                    {
                        contextMenu.Add(
                            new ContextMenuEntryVO("contextmenu_decline_friendship",
                                () => OnCancelFriendshipButtonClicked()));
                        break;
                    }

                case FriendshipState.I_REQUESTED_FRIENDSHIP_FROM:
                    {
                        contextMenu.Add(
                            new ContextMenuEntryVO("contextmenu_cancel_friendship_request",
                                () => OnCancelFriendshipButtonClicked()));
                        break;
                    }

                case FriendshipState.REQUESTING_FRIENDSHIP_FROM_ME:
                    {
                        contextMenu.Add(
                            new ContextMenuEntryVO("contextmenu_accept_friendship_request",
                                () => OnConfirmFriendshipButtonClicked()));
                        contextMenu.Add(
                            new ContextMenuEntryVO("contextmenu_decline_friendship_request",
                                () => OnCancelFriendshipButtonClicked()));
                        break;
                    }

                case FriendshipState.UNKNOWN:
                case FriendshipState.NONE:
                    {
                        contextMenu.Add(new ContextMenuEntryVO("contextmenu_request_friendship", () => OnAddClicked()));
                        break;
                    }
            }

            // The mute and block labels are fixed when the menu is built, from the state at that
            // moment.
            contextMenu.Add(new ContextMenuEntryVO(GetMuteStateString(), () => OnMuteClicked()));
            contextMenu.Add(new ContextMenuEntryVO(GetBlockStateString(), () => OnBlockClicked()));
            contextMenu.Add(new ContextMenuEntryVO("contextmenu_report_player", () => OnReportClicked()));
            contextMenu.Add(new ContextMenuEntryVO("chat_whisper", () => OnWhisperPlayer()));

            return contextMenu;
        }

        private void OnWhisperPlayer()
        {
            SocialLog.SocialLog.Instance.BeginWhisperChat(player.Id, player.Name, player.IsOnline);
            // On mobile, the chat panel is also opened so the whisper is visible.
            if (GameRoot.IsMobile())
            {
                IngameOptions.Instance.ShowChat();
            }
        }

        private string GetMuteStateString()
        {
            return IsMuted(player.Id) ? "ingame_unmute" : "ingame_mute";
        }

        private string GetBlockStateString()
        {
            return CommonNetworking.Instance.LocalPlayer.Blacklist.IsBlocked(player) ? "contextmenu_unblock_player" : "contextmenu_block_player";
        }

        private void OnMuteClicked()
        {
            var playerId = player.Id;
            // The mute state is read once, and both the icon and the controller are set to its
            // opposite, so they flip together.
            var isMuted = IsMuted(playerId);
            playerView.AddBlockMuteReport.SetPlayerMuted(!isMuted);
            MutePlayersController.Instance.MutePlayer(playerId, !isMuted);
        }

        private void OnBlockClicked()
        {
            var isBlocked = CommonNetworking.Instance.LocalPlayer.Blacklist.IsBlocked(player);
            // Both branches open a confirmation dialogue; CheckPlayerIsBlocked runs as its
            // callback and re-reads the blacklist instead of assuming what the dialogue did.
            if (isBlocked)
            {
                BlacklistCollection.UnblockPlayerDialogue(this, player, OverlayType.INGAME_BLOCKING, CheckPlayerIsBlocked);
            }
            else
            {
                BlacklistCollection.BlockPlayerDialogue(this, player, OverlayType.INGAME_BLOCKING, CheckPlayerIsBlocked);
            }
        }

        private void CheckPlayerIsBlocked()
        {
            bool isBlocked = CommonNetworking.Instance.LocalPlayer.Blacklist.IsBlocked(player);
            playerView.AddBlockMuteReport.SetPlayerBlocked(isBlocked);

            //when a player gets blocked, he should be also muted
            playerView.AddBlockMuteReport.SetPlayerMuted(isBlocked || IsMuted(player.Id));
        }

        private void OnReportClicked()
        {
            ReportScreenController.Instance.ShowReport(player);
        }

        private void OnAddClicked()
        {
            CommonNetworking.Instance.LocalPlayer.Friends.RequestFriendship(player);
        }
        
        private void OnCancelFriendshipButtonClicked()
        {
            var name = player.Name;
            string title;
            string message;
            // Pending requests in either direction get the decline wording; an existing friendship
            // gets the cancel wording. The player's name is formatted into the message.
            if (player.Friendship == FriendshipState.I_REQUESTED_FRIENDSHIP_FROM || player.Friendship == FriendshipState.REQUESTING_FRIENDSHIP_FROM_ME)
            {
                title = (string)new LString("friends_wanna_decline_friendship_request_header");
                message = string.Format((string)new LString("friends_wanna_decline_friendship_request"), name);
            }
            else
            {
                title = (string)new LString("friends_wanna_cancel_friendship_header");
                message = string.Format((string)new LString("friends_wanna_cancel_friendship"), name);
            }

            // Confirming cancels the friendship or request and closes this component's
            // window-layer overlays; cancelling only closes them.
            var okAction =
                new System.Action(() =>
                {
                    CommonNetworking.Instance.LocalPlayer.Friends.CancelFriendshipOrRequest(player);
                    OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
                }
        );

            var cancelAction = new System.Action(() => OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this));
            var setup =
                OverlaySetup.CreateSimpleWithConfirmCancel(
                    OverlayType.RIVALS_BLOCKING,
                    message,
                    title,
                    okAction,
                    cancelAction);
            // The confirm and cancel buttons are labelled yes and no.
            setup.ButtonNaming = ButtonNaming.YES_NO;

            OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, setup);
        }

        private void OnConfirmFriendshipButtonClicked()
        {
            CommonNetworking.Instance.LocalPlayer.Friends.AcceptFriendshipRequest(player);
        }
    }
}
