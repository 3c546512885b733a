/*
 * Keeps one player's frame current. Setup marks it active from the starting state, and after every
 * played action it marks it again and refreshes the resource panel from that action's delayed
 * event.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Unity.UI.PlayerView;
using Rivals.GameLogic.Model;
using UnityEngine;

namespace Rivals.Unity.UI.PlayerView
{
    /// <summary>
    /// The HUD frame of one Rivals player: name, avatar and status (from PlayerViewBase), the active player marker and the resource panel.
    /// </summary>
    public class RivalsPlayerView : PlayerViewBase
    {
        [SerializeField] private RivalsResourcePanel resourcePanel;

        private void Start()
        {
            // Registered with this view as owner, which is what RemoveSubscriptions(this) in
            // OnDestroy clears.
            UnityPlayerController.Instance.WhenAnyActionPlayed(this, OnAnyAction);
        }

        private void OnDestroy()
        {
            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        public override void Setup(CommonGameState gameState, CommonPlayerState player)
        {
            base.Setup(gameState, player);
            UpdateActivePlayer(gameState.RivalsGameState);
        }

        private void OnAnyAction(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            UpdateActivePlayer(delayedEvent.RivalsGameState);

            // The panel is an optional serialized reference; without it, only the active marker
            // updates.
            if (resourcePanel != null)
            {
                resourcePanel.UpdateResources(delayedEvent, PlayerIdx);
            }
        }

        private void UpdateActivePlayer(RivalsGameState gameState)
        {
            // Every frame runs this on each action, so a frame whose player stopped being active
            // is cleared. For example, active id 2 sets only the frame whose PlayerIdx is 2.
            PlayerStatus.SetIsActive(gameState.MatchState.GetActivePlayerId(gameState) == PlayerIdx);
        }
    }
}
