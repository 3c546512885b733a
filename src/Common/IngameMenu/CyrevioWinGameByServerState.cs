/*
 * Shows the victory result screen after a server-declared win, then lets the player either keep
 * playing against AI or exit. A subscription to every played action keeps the latest delayed
 * event, so Start can build player statistics from it. Start pauses the controller and turn timer,
 * disables the HUD, hands all opponents to AI control, fills and shows the result screen, and
 * queues a window overlay with play and exit buttons. Choosing play sets restartGameLogic, so End
 * re-enables the HUD and resumes the controller. Choosing exit leaves the game, and the screen's
 * OK button returns to CyrevioIngame.
 */
using Cyrevio.Unity.Components;
using Cyrevio.Unity.UI.PlayerView;
using Common.GameLogic;
using Common.GameLogic.Unity;
using Common.Net;
using Common.Net.PlayerStatistics;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity.Audio;
using System.Collections.Generic;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace Common.IngameMenu
{
    public class CyrevioWinGameByServerState : CyrevioWinGameStateBase
    {
        /// <summary>
        /// Set only by Confirm and reset on every Start, so End resumes play only after the player
        /// chose to continue.
        /// </summary>
        private bool restartGameLogic;

        /// <summary>
        /// Overwritten by every played action, so it holds the most recent delayed event, or null
        /// if no action has played yet.
        /// </summary>
        private Common.GameLogic.Controllers.DelayedControllerEvent delayed;

        public CyrevioWinGameByServerState(string name) : base(name)
        {
            resultScreen = ScreenManager.Instance.GetScreen<Common.IngameMenu.Screens.ResultScreenBase>("WinGameVictory");

            UnityPlayerController.Instance.WhenAnyActionPlayed(this, SaveDelayedEvent);
        }

        public override void Start(System.Action onDone = null)
        {
            // The base gets null because onDone is passed to resultScreen.Show further down.
            base.Start(null);

            restartGameLogic = false;
            UnityPlayerController.Instance.Pause();
            TurnTimer.Instance.Stop();
            DisableHUD();

            List<PlayerDetails> opponentPlayerDetails = PlayerCollection.Instance.GetOpponentPlayerDetails();

            List<string> aiPlayerIds = new List<string>();

            // Every opponent's id is collected. The same list is handed to both the game component
            // and the player frames, so both switch those players to AI.
            foreach (PlayerDetails details in opponentPlayerDetails)
            {
                aiPlayerIds.Add(details.Id);
            }

            CyrevioGameComponent.Instance.ReplaceNetworkPlayerWithAIPlayer(aiPlayerIds);
            CyrevioPlayerFrameControlComponent.Instance.SetAiPlayers(aiPlayerIds);

            // Statistics are built only once at least one action has played.
            if (delayed != null)
            {
                CreatePlayerStatistics(delayed);
            }

            resultScreen.Show(onDone);

            string playerName = CommonNetworking.Instance.LocalPlayer.GetLoggedInUserName();
            resultScreen.SetPlayerName(playerName);
            resultScreen.SetupAvatar();
            resultScreen.SetOkButton();
            // Subscribed here and removed in End, so repeated visits do not stack handlers.
            resultScreen.OkButtonEvent += OnOk;
            resultScreen.SetGameStatistics(ServerStatistics.CurrentServerStats, PlayerStatistics.CurrentPlayerStatistics);
            AudioResources.Play(FX.Win);

            LString message = new LString("ingame_quit_multiplayer_description_as_last");
            LString header = new LString("network_disconnected_leave_header");

            OverlaySetup setup = OverlaySetup.CreateWithOrientation(
                OverlayType.INGAME_ERROR,
                message,
                header,
                Confirm,
                Cancel);
            setup.ButtonNaming = ButtonNaming.PLAY_EXIT;

            // Any window overlay already showing is hidden before the play/exit overlay is queued.
            HideOverlay();
            OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, setup, false);
        }

        public override void End(System.Action onDone = null)
        {
            resultScreen.OkButtonEvent -= OnOk;
            resultScreen.Hide(onDone);

            // Play resumes only after Confirm. Otherwise the controller stays paused and the HUD
            // stays disabled.
            if (restartGameLogic)
            {
                EnableHUD();

                UnityPlayerController.Instance.ContinueAfterPause();
            }

            // The base gets null because onDone was already passed to Hide.
            base.End(null);
        }

        public override void Update() { }

        public override bool IsTransitionAllowed(UnityGameBase.Core.Utils.BaseState target)
        {
            // Refuses a transition from this state to itself. Any other target is allowed.
            return target != this;
        }

        public override void Dispose()
        {
        }

        private void SaveDelayedEvent(Common.GameLogic.Model.CommonGameActionState state, Common.GameLogic.Controllers.DelayedControllerEvent delayedEvent)
        {
            delayed = delayedEvent;
        }

        private void OnOk()
        {
            // Leaving through OK runs End, which resumes play only if Confirm set
            // restartGameLogic.
            Statemachine.SetActiveState(CyrevioMenuStates.CyrevioIngame.ToString());
        }

        private void HideOverlay()
        {
            if (OverlayGenerator.Instance.IsShowingOverlay(OverlayLayer.WINDOW))
            {
                OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
            }
        }

        private void Cancel()
        {
            HideOverlay();
            // The overlay is hidden before the game is exited.
            IngameUtils.ExitGame();
        }

        private void Confirm()
        {
            HideOverlay();
            // Only sets the flag. Resuming happens later, in End.
            restartGameLogic = true;
        }
    }
}
