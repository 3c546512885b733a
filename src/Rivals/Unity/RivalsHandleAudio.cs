/*
 * Plays sound effects for game events and card interactions. Awake publishes the component as a
 * static instance for other code to call. Start ties handlers to played actions through the player
 * controller and to tooltip show and hide events from both the card tooltip and the card fan's
 * zoom display. OnDestroy removes them. Each handler plays one effect, apart from
 * OnActionCardPlayed, which plays two.
 */
using UnityEngine;
using Rivals.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.GameLogic.Model;
using Common.GameLogic.Controllers;
using Common.Unity.Audio;

namespace Rivals.Unity
{
    public class RivalsHandleAudio : MonoBehaviour
	{
        /// <summary>
        /// Holds the component that ran Awake most recently; it is set before any Start runs, so
        /// other components can call it from their own Start.
        /// </summary>
        public static RivalsHandleAudio Instance
        {
            get;
            private set;
        }

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // Several actions share one handler: both start-card draws, discarding and dropping a
            // swapped card onto a stack, and trading or using the large trade ship skill.
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.FC_DrawStartCard), this, OnDrawStartCards);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_DrawStartCardStackSearch), this, OnDrawStartCards);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_RollDice), this, OnRollDice);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_DiscardACard), this, OnDiscardACard);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_SwapHandCardDropToStack), this, OnDiscardACard);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ResourceDistribution), this, OnResourceDistribution);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_TradeResource), this, OnTradeResource);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActiveSkillLargeTradeShip), this, OnTradeResource);
            RivalsHandleCardToolTip.Instance.OnToolTipShow += OnToolTipShow;
            RivalsHandleCardToolTip.Instance.OnToolTipHide += OnToolTipHide;
            RivalsCardFanComponent.Instance.displayAndZoom.OnToolTipShow += OnToolTipShow;
            RivalsCardFanComponent.Instance.displayAndZoom.OnToolTipHide += OnToolTipHide;
        }

        private void OnDestroy()
        {
            // These singletons may already be gone during teardown, so each one is checked before
            // unsubscribing.
            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }

            if (RivalsHandleCardToolTip.Instance != null)
            {
                RivalsHandleCardToolTip.Instance.OnToolTipShow -= OnToolTipShow;
                RivalsHandleCardToolTip.Instance.OnToolTipHide -= OnToolTipHide;
            }

            if (RivalsCardFanComponent.Instance != null)
            {
                RivalsCardFanComponent.Instance.displayAndZoom.OnToolTipShow -= OnToolTipShow;
                RivalsCardFanComponent.Instance.displayAndZoom.OnToolTipHide -= OnToolTipHide;
            }
        }

        /// <summary>
        /// The action handlers ignore their arguments; only the fact that the action was played
        /// matters.
        /// </summary>
        private void OnDrawStartCards(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			AudioResources.Play(FX.RivalsDrawStartCards);
		}

        private void OnRollDice(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            AudioResources.Play(FX.RivalsRollDice);
        }

        private void OnDiscardACard(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            AudioResources.Play(FX.RivalsCardPlay);
        }

        private void OnResourceDistribution(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            AudioResources.Play(FX.RivalsCardIncreaseRotation);
        }

        private void OnTradeResource(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            AudioResources.Play(FX.RivalsTradeFinished);
        }

        /// <summary>
        /// Shown and hidden tooltips from both sources subscribed in Start share these two effects.
        /// </summary>
        private void OnToolTipShow()
        {
            AudioResources.Play(FX.RivalsCardZoomIn);
        }

        private void OnToolTipHide()
        {
            AudioResources.Play(FX.RivalsCardZoomBack);
        }

        /// <summary>
        /// The card sound and the dissolve sound start together.
        /// </summary>
        public void OnActionCardPlayed()
        {
            AudioResources.Play(FX.RivalsCardPlay);
            AudioResources.Play(FX.Dissolve);
        }

        public void OnCardPositionSwapped()
        {
            AudioResources.Play(FX.RivalsCardPlay);
        }

        public void OnHandCardSnapToBuildPosition()
		{
			AudioResources.Play(FX.RivalsCardSnapToBuildPosition);
        }

        public void OnCardNotPlayedReturnToOrigin()
		{
			AudioResources.Play(FX.RivalsCardReturnToOrigin);
        }

        public void OnCardTurnAroundInHand()
        {
            AudioResources.Play(FX.RivalsCardTurnAroundInHand);
        }

        public void OnCardViewTurnedDown()
        {
            AudioResources.Play(FX.RivalsCardDecreaseRotation);
        }

        /// <summary>
        /// Uses the same effect as resource distribution.
        /// </summary>
        public void OnCardViewTurnedUp()
        {
            AudioResources.Play(FX.RivalsCardIncreaseRotation);
        }

        public void OnGainAdvantageToken()
        {
            AudioResources.Play(FX.RivalsGainAdvantageToken);
        }

        public void OnGameEndVictory()
        {
            AudioResources.Play(FX.RivalsGameEndVictory);
        }

        public void OnGameEndLose()
        {
            AudioResources.Play(FX.RivalsGameEndLose);
        }
    }
}
