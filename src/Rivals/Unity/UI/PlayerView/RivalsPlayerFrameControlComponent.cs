using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Common.Unity.UI.PlayerView;
using Rivals.GameLogic.Model;

namespace Rivals.Unity.UI.PlayerView
{
    /// <summary>
    /// Creates the player frames of a Rivals game (the local player's first, as the principalities are placed) and forwards the HUD calls to them.
    /// </summary>
    public class RivalsPlayerFrameControlComponent : PlayerFrameControlComponentBase<RivalsPlayerView>
    {
        // For third party access
        public static RivalsPlayerFrameControlComponent Instance { get; private set; }

        protected override void Awake()
        {
            // A later instance replaces the earlier one here, and this class never clears the
            // reference when its object is destroyed.
            Instance = this;
            base.Awake();
        }

        private void Start()
        {
            Reset();

            UnityPlayerController.Instance.WhenGameStarted(gameObject, OnStartDelegate);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_NextPlayer), this, OnNextRound);
        }

        protected override void OnStartDelegate(DelayedControllerEvent delayedEvent)
        {
            // Reset runs before any frame is created, and the ordering below runs only after every
            // frame exists, because it looks each frame up in playerViewsDict.
            Reset();
            foreach (CommonPlayerState playerState in delayedEvent.GameState.CommonPlayerStates)
            {
                CreatePlayerFrame(delayedEvent, playerState);
            }

            // Ordering is done before base.OnStartDelegate, so the base call already sees the
            // final sibling order.
            PlayerFrameOrderSetup(delayedEvent.GameState);
            base.OnStartDelegate(delayedEvent);
        }

        /// <summary>
        /// Puts the local player's frame first and the others after it in player order.
        /// </summary>
        public void PlayerFrameOrderSetup(CommonGameState gameState)
        {
            // Frames are keyed by player state Id, so this lookup assumes the local player's
            // Details.Index uses the same numbering.
            int localPlayerIndex = CommonNetworking.Instance.LocalPlayer.Details.Index;
            if (playerViewsDict.ContainsKey(localPlayerIndex))
            {
                // SetAsLastSibling moves a frame to the end. The local frame goes first, then each
                // other frame goes after it in turn. With the local player 2 and players 0 to 3,
                // the order becomes 2, 0, 1, 3. A missing local frame leaves only the others
                // reordered.
                playerViewsDict[localPlayerIndex].transform.SetAsLastSibling();
            }

            foreach (CommonPlayerState playerState in gameState.CommonPlayerStates)
            {
                if (playerState.Id != localPlayerIndex && playerViewsDict.ContainsKey(playerState.Id))
                {
                    playerViewsDict[playerState.Id].transform.SetAsLastSibling();
                }
            }
        }
    }
}
