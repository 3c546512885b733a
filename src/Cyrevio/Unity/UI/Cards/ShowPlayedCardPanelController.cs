/*
 * Shows a panel with the progress or development card another player has just played. Handlers are
 * registered in Start, and the panel is hidden at once. It is hidden again on the next player's
 * turn, on a game win, on any action by the local player, or after maxShowCard seconds. isShowing
 * tracks whether a preview is on screen. A new preview that arrives while one is showing waits for
 * the hide animation to finish before replacing the content.
 */
using System.Collections;
using Cyrevio.Unity.UI.PlayerView;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using UnityEngine;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Unity.Audio;
using GameHub.Misc.ScreenAnimation;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace Cyrevio.Unity.UI.Cards
{

    public class ShowPlayedCardPanelController : MonoBehaviour
    {
        [SerializeField] private ScreenElementsAnimationController animationsController;
        [SerializeField] private Image backgroundImage;
        [SerializeField] private LocalizedTextComponent header;
        [SerializeField] private LocalizedTextComponent description;
        /// <summary>
        /// Seconds a preview stays visible before WaitForEndOfShow removes it.
        /// </summary>
        [SerializeField] private float maxShowCard = 10f;

        private GameCard gameCard;
        private bool isShowing;

        void Start ()
	    {
        UnityPlayerController.Instance.WhenActionPlayed(CyrevioGameActionId.Cak_PlayProgressCard.AsCyrevioId(), this,
                OnPlayProgressCard);
	        UnityPlayerController.Instance.WhenActionPlayed(CyrevioGameActionId.Base_PlayDevelopmentCard.AsCyrevioId(), this,
                OnPlayDevelopmentCard);
	        UnityPlayerController.Instance.WhenActionPlayed(CyrevioGameActionId.Base_NextPlayer.AsCyrevioId(), this,
                RemoveCardPreview);
	        UnityPlayerController.Instance.WhenActionPlayed(CyrevioGameActionId.Base_WinGame.AsCyrevioId(), this,
                RemoveCardPreview);
	        UnityPlayerController.Instance.WhenAnyActionForLocalPlayerPlayed(this, RemoveCardPreview);
	        RemoveCardPreview();
        }
        
        private void OnPlayProgressCard(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            // A preview is shown only when the acting player differs from the event's PlayerId.
            if (state.PlayerId.Value != delayedEvent.PlayerId)
			{
				// A progress card is read from the intermediate game state, while a development
				// card comes from the action itself.
				GameCard card = delayedEvent.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard;
				ShowCardPreview(card);
            }
        }

        private void OnPlayDevelopmentCard(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if (action.PlayerId.Value != delayedEvent.PlayerId)
			{
				GameCard card = action.CyrevioGameActionState.AsPlayCard.Card;
				ShowCardPreview(card);
            }
        }

        private void ShowCardPreview(GameCard card)
        {
            // Kept as a delegate so it can run either at once or as the completion callback of a
            // hide.
            System.Action finalizeShow = () =>
            {
                isShowing = true;
                gameCard = card;
                var mapping = (UnityGameBase.Game.Instance as GameRoot).Mappings.CardSpriteMapping;
                backgroundImage.sprite = mapping.GetDevProgressCardSprite(gameCard);
                header.text = new LString(gameCard.GetLabelKey());
                description.text = new LString(gameCard.GetDescKey());
                AudioResources.Play(FX.OnProgressCard);
                animationsController.Show(null, false);
                // Cancels the previous preview's timer. Without this, an old countdown could hide
                // the new preview early.
                StopAllCoroutines();
                StartCoroutine(WaitForEndOfShow());
            };
            // Hiding first means the old card's image and text are not swapped while it is still
            // visible.
            if (isShowing)
            {
                animationsController.Hide(finalizeShow);
            }
            else
            {
                finalizeShow();
            }

        }

        private IEnumerator WaitForEndOfShow()
        {
            yield return new WaitForSeconds(maxShowCard);
            RemoveCardPreview();
        }
        private void RemoveCardPreview()
        {
            // isShowing is cleared only once the hide animation completes.
            animationsController.Hide(() => { isShowing = false; });
        }
        /// <summary>
        /// Overload matching the action-callback signature, so the same hide can be registered for
        /// game actions.
        /// </summary>
        private void RemoveCardPreview(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            RemoveCardPreview();

        }
    }
}
