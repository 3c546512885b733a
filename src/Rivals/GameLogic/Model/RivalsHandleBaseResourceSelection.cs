/*
 * Resource selection on top of region selection: each accepted click turns the card's resource
 * field up for GainResources or down otherwise, and the animation callback saves the choice. After
 * saving, the action completes if the subclass says so; otherwise, for gain or pay, cards that can
 * no longer be chosen are unhighlighted and blacklisted, singly or by resource type. Reset also
 * clears the blacklist.
 */
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.GameLogic.Rules;
using Rivals.Unity;

namespace Rivals.GameLogic.Model
{
    public abstract class RivalsHandleBaseResourceSelection : RivalsHandleBaseRegionSelection
    {
        /// <summary>
        /// Carries the clicked card from PerformSelection to the animation callback, which clears
        /// it.
        /// </summary>
        private RivalsGameCardState CurrentCardState;

        protected enum InvalidCardType
        {
            None,
            SingleInvalidCard,
            MultiInvalidCards
        }

        protected override void Reset()
        {
            base.Reset();
            // Clearing the blacklist lets the next offered action start with every region
            // selectable again.
            ResetBlacklist();
        }

        protected override void PerformSelection(RivalsGameCardComponent cardComponent)
        {
            CurrentCardState = cardComponent.currentState;
            if (SelectionType == RivalsHandleBaseRegionSelectionType.GainResources) 
            {
                RivalsHandleResourcePayment.ViewTurnResourceFieldUp(cardComponent, OnTurnResourceFinished);
            }
            else
            {
                RivalsHandleResourcePayment.ViewTurnResourceFieldDown(cardComponent, OnTurnResourceFinished);
            }
        }

        /// <summary>
        /// Order matters: the choice is saved before the completion check, and IsAnimationRunning
        /// is cleared only at the end, so the next click is accepted after highlighting is updated.
        /// </summary>
        protected void OnTurnResourceFinished(AbstractGoTween tween)
        {
            SaveChosenRegion(ActionState.RivalsGameActionState, CurrentCardState.CardData);

            if (IsSelectionComplete(ActionState.RivalsGameActionState))
            {
                CompleteAction();
            }
            else if ((SelectionType == RivalsHandleBaseRegionSelectionType.GainResources) ||
                     (SelectionType == RivalsHandleBaseRegionSelectionType.PayResources))
            {
                UpdateSelectionHighlighting(CurrentCardState);
            }

            IsAnimationRunning = false;
            CurrentCardState = null;
        }

        /// <summary>
        /// Gain rejects a card whose rotation total is 3 or more; pay rejects one at 0 or less. For
        /// example, gaining on a card already at 3 gives SingleInvalidCard.
        /// </summary>
        protected InvalidCardType IsCardStillValid(RivalsGameCardState cardState)
        {
            if ((SelectionType == RivalsHandleBaseRegionSelectionType.GainResources) && (cardState.GetTotalAttributeAmountFromRotation() >= 3))
            {
                return InvalidCardType.SingleInvalidCard;
            }
            else if ((SelectionType == RivalsHandleBaseRegionSelectionType.PayResources) && (cardState.GetTotalAttributeAmountFromRotation() <= 0))
            {
                return InvalidCardType.SingleInvalidCard;
            }

            // For any selection type, if the rule reports none of this card's resource left for
            // the opponent, every region of that resource is invalid.
            RivalsPrincipalityState opponentPrincipality = this.DelayedEvent.RivalsGameState.GetPrincipalityStateForOtherPlayer(ActionState.PlayerId.Value);
            if (!BaseActionCardResourceSelectionRule.HasOpponentResourceLeft(opponentPrincipality, cardState.CardData.GetResourceType()))
            {
                return InvalidCardType.MultiInvalidCards;
            }

            return InvalidCardType.None;
        }


        /// <summary>
        /// MultiInvalidCards disables every listed region with the same resource type, this card
        /// included; SingleInvalidCard disables only this card.
        /// </summary>
        private void UpdateSelectionHighlighting(RivalsGameCardState card)
        {

            InvalidCardType invalidCardType = IsCardStillValid(card);
            if (invalidCardType == InvalidCardType.MultiInvalidCards)
            {
                RivalsCardAttribute resource = card.CardData.GetResourceType();
                for (int i = 0; i < ListRegions.Count; i++)
                {
                    if (ListRegions[i].GetResourceType() == resource)
                    {
                        DisableCard(ListRegions[i]);
                    }
                }
            }
            else if (invalidCardType == InvalidCardType.SingleInvalidCard)
            {
                DisableCard(card.CardData);
            }
        }

        /// <summary>
        /// Hiding the highlight and blacklisting the position makes IsSelectableCard reject later
        /// clicks on it.
        /// </summary>
        private void DisableCard(RivalsCardData card)
        {
            PrincipalityComponent.HideCardHighlight(card);
            AddToBlacklist(card.GridPosition);
        }
    }
}
