/*
 * Reacts to players being kicked, the session being closed and vote results, through
 * GameSparksListener events subscribed in Start and removed in OnDestroy. Each handler first calls
 * AlreadyExitingGame. It then does nothing, or only clears overlays, when the user has quit, is in
 * the main menu, is on a result or win screen, or has chosen to exit. When another player is
 * kicked, play pauses and an overlay lets the local player vote to continue or to leave. The vote
 * goes out through GameSparksSender. HideOverlay restores play and the HUD before running an
 * optional follow-up action.
 */
using System.Collections.Generic;
using Common.Net;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity;
using Common.Unity.Audio;
using UnityEngine;
using Common.GameLogic.Unity;
using UnityGameBase.Core.Globalization;
using Common.Unity.UI;
using Common.Unity.Utilities;
using Cyrevio.Unity.Components;

namespace Common.IngameMenu.Handlers
{
    public class PlayerLeftHandler : MonoBehaviour
    {
        /// <summary>
        /// Set when the user chooses to exit from the kick overlay, so events arriving during the
        /// exit are ignored.
        /// </summary>
        private bool exitAfterPlayerLeft;

        protected virtual void Start()
        {
            CommonNetworking.Instance.GameSparksListener.PlayerWasKickedFromSessionEvent += OnPlayerWasKicked;
            CommonNetworking.Instance.GameSparksListener.ChallengeClosedEvent += OnChallengeClosed;
            CommonNetworking.Instance.GameSparksListener.PlayerVotedEvent += OnPlayerVoted;
        }

        protected virtual void OnDestroy()
        {
            CommonNetworking.Instance.GameSparksListener.PlayerWasKickedFromSessionEvent -= OnPlayerWasKicked;
            CommonNetworking.Instance.GameSparksListener.ChallengeClosedEvent -= OnChallengeClosed;
            CommonNetworking.Instance.GameSparksListener.PlayerVotedEvent -= OnPlayerVoted;
        }

        protected void OnChallengeClosed()
        {
            // If an exit is already under way, this handler's window overlays are cleared instead
            // of queuing the closed-session notice.
            if (AlreadyExitingGame())
            {
                OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
                return;
            }

            // The closed state is recorded on MatchConnecting before the notice is shown. OK hides
            // the overlay and then leaves the game.
            CommonNetworking.Instance.MatchConnecting.IsChallengeClosed = true;
            string header = new LString("network_session_was_closed_header");
            string message = new LString("network_session_was_closed_text");
            System.Action okCallback = () => HideOverlay(IngameUtils.ExitGame);

            var setup = OverlaySetup.CreateWithOrientation(OverlayType.INGAME_ERROR, message, header, okCallback);
            setup.ButtonNaming = ButtonNaming.OK_CANCEL;

            OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, setup);
        }

        protected void HideOverlay(System.Action onDone = null)
        {
            // onDone runs last, after the controller resumes and the HUD is enabled, so an exit
            // happens only after the overlay is gone.
            OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this, () =>
            {
                if (UnityPlayerController.Instance != null)
                {
                    UnityPlayerController.Instance.ContinueAfterPause();
                }

                if (IngameHudController.Instance != null)
                {
                    IngameHudController.Instance.SetHudInteractable(true);
                }

                if (onDone != null)
                {
                    onDone();
                }
            });
        }

        protected virtual void OnPlayerWasKicked(string playerId)
        {
            if (AlreadyExitingGame())
            {
                return;
            }

            // If the local player was the one kicked, the game exits at once with no overlay.
            if (playerId == CommonNetworking.Instance.LocalPlayer.Details.Id)
            {
                IngameUtils.ExitGame();
            }
            else
            {
                UnityPlayerController.Instance.Pause();
                IngameHudController.Instance.SetHudInteractable(false);

                string header = new LString("network_disconnected_leave_header");
                string message = new LString("network_disconnected_playerLeave");
                ButtonNaming buttonNaming = ButtonNaming.PLAY_EXIT;
                // Continue hides the overlay and sends a vote to keep playing. Exit sets
                // exitAfterPlayerLeft first, so later events are ignored, then votes to stop and
                // leaves.
                System.Action okCallback = () =>
                {
                    HideOverlay();
                    CommonNetworking.Instance.GameSparksSender.SendVoteForContinue(true);
                };

                System.Action cancelCallback = () =>
                {
                    exitAfterPlayerLeft = true;

                    HideOverlay(() =>
                    {
                        CommonNetworking.Instance.GameSparksSender.SendVoteForContinue(false);
                        IngameUtils.ExitGame();
                    });
                };
                // Replaces every kicked network player with an AI player.
                System.Action comingBackCallback = () => CommonGameComponent<CyrevioGameComponent>.Instance.ReplaceNetworkPlayerWithAIPlayer(PlayerCollection.Instance.KickedPlayerIds());

                // Custom matches skip the vote: the message says the player is now an AI, OK only
                // hides the overlay, and there is no cancel action.
                if (CommonNetworking.Instance.MatchConnecting.GameInfo.AnalyticsMatchType == MatchType.CUSTOM_MATCH)
                {
                    message = new LString("ingame_player_left_now_ai");
                    okCallback = () => HideOverlay();
                    cancelCallback = null;
                    buttonNaming = ButtonNaming.OK_CANCEL;
                }
                else if (PlayerCollection.Instance.IsLocalPlayerOnlyOneRemaining())
                {
                    // The last remaining player gets different text but keeps the same vote
                    // callbacks.
                    message = new LString("ingame_quit_multiplayer_description_as_last");
                    buttonNaming = ButtonNaming.PLAY_EXIT;
                }

                var setup = OverlaySetup.CreateWithOrientation(OverlayType.INGAME_ERROR, message, header, okCallback, cancelCallback, null, comingBackCallback);
                setup.ButtonNaming = buttonNaming;

                OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, setup);
            }
        }

        protected void OnPlayerVoted(List<string> ingamePlayerIds, List<string> kickedPlayerIds)
        {
            if (AlreadyExitingGame())
            {
                return;
            }

            // Players kicked by the vote are replaced by AI players.
            CommonGameComponent<CyrevioGameComponent>.Instance.ReplaceNetworkPlayerWithAIPlayer(kickedPlayerIds);
        }

        protected bool AlreadyExitingGame()
        {
            // Compares the active menu state name against the result, defeat and victory states.
            GameRoot gameRoot = UnityGameBase.Game.Instance as GameRoot;
            return UserQuitsGameHandler.UserHasQuit || SceneHelper.IsInMainMenu ||
                   gameRoot.GetActiveMenuState() == CyrevioMenuStates.ResultStatistics.ToString() ||
                   gameRoot.GetActiveMenuState() == CyrevioMenuStates.WinGameDefeat.ToString() ||
                   gameRoot.GetActiveMenuState() == CyrevioMenuStates.WinGameVictory.ToString() ||
                   exitAfterPlayerLeft;
        }
    }
}
