/*
 * Runs a card-picking step for a game action: once the action becomes available, the player
 * toggles cards from a list the subclass supplies until the target count is reached, and the
 * chosen cards are then passed to the subclass to play. Each change to the selection refreshes the
 * highlights and the action button, then checks for completion. Depending on the finished mode,
 * completion either shows a Confirm button or plays the action at once. Playing the action clears
 * highlights, the click handler, the view and the selection.
 */
using System.Collections.Generic;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Rivals.Unity;
using UnityEngine;

namespace Rivals.GameLogic.Model
{
    public abstract class RivalsHandleActionSelectFromListBase : RivalsHandleActionBase
    {
        /// <summary>
        /// Principality view of the owner of the first selectable card, used for highlighting; set
        /// when the action becomes available and nulled after playing.
        /// </summary>
        protected RivalsPrincipalityView principalityView;
        private List<RivalsCardData> selection = new List<RivalsCardData>();

        /// <summary>
        /// Called many times per step, so it should return the same cards throughout one selection.
        /// </summary>
        protected abstract List<RivalsCardData> GetSelectableCards();

        protected abstract int GetTargetAmount();

        protected abstract void PlayActionWithSelection(List<RivalsCardData> _selection);

        protected override void OnHandledActionAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            base.OnHandledActionAvailable(action, delayedEvent);

            principalityView = GetTargetPrincipalityView();

            StartSelection();
        }

        protected virtual RivalsHandleActionSelectFromListBaseMode GetFinishedMode()
        {
            return RivalsHandleActionSelectFromListBaseMode.ShowOkayButtonWhenSelectionFinished;
        }

        void StartSelection()
        {
            // With no cards or a non-positive target, the click handler is never registered, so
            // the player cannot select anything.
            if (GetSelectableCards() == null || GetSelectableCards().Count <= 0 || GetTargetAmount() <= 0)
            {
                Debug.LogErrorFormat("Selection has no valid elements to select from.");
                return;
            }

            selection.Clear();
            // Preselects every card when there are no more than needed. For example, with a target
            // of 3 and 2 cards, both are selected, the calculated target is 2, and the selection
            // counts as finished straight away.
            if (GetSelectableCards().Count <= GetTargetAmount())
            {
                selection.AddRange(GetSelectableCards());
            }

            // Removes any earlier registration of this handler before adding it.
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchSelection);
            RivalsCardClick.Instance.RegisterCardClick(HandleTouchSelection);
            UpdateHandler();
        }

        private void UpdateHandler()
        {
            UpdateHighlights();
            UpdateConfirmButtonState();

            if (IsSelectionFinished())
            {
                FinishSelection();
            }
        }


        private void UpdateHighlights()
        {
            RivalsPrincipalitysComponent.Instance.HideAllHighlights();

            if (GetSelectableCards() == null)
            {
                return;
            }

            foreach (RivalsCardData cardData in GetSelectableCards())
            {
                if (selection.Contains(cardData))
                {
                    principalityView.HighlightCardAtPosition(cardData.GridPosition, RivalsHighlightType.FeudCandidateSelected);
                }
                else
                {
                    principalityView.HighlightCardAtPosition(cardData.GridPosition, RivalsHighlightType.FeudCandidateUnselected);
                }
            }
        }

        private void UpdateConfirmButtonState()
        {
            // In modes other than ShowOkayButtonWhenSelectionFinished the button is never set to
            // Confirm; it is restored to the action's own state instead.
            bool finished = GetFinishedMode() == RivalsHandleActionSelectFromListBaseMode.ShowOkayButtonWhenSelectionFinished && IsSelectionFinished();
            if (finished)
            {
                RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.Confirm, ResetAndPlayAction);
            }
            else
            {
                RestoreActionButton(handledAction, handledEvent);
            }
        }

        private RivalsPrincipalityView GetTargetPrincipalityView()
        {
            if (GetSelectableCards() == null || GetSelectableCards().Count <= 0)
            {
                return null;
            }
            int? playerId = GetSelectableCards()[0].OwnerPlayerID;
            return RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(handledEvent.RivalsGameState, playerId.Value);
        }

        private void HandleTouchSelection(UnityGameBase.TouchInformation touchInfo)
        {
            RivalsGameCardComponent touchedCard = RivalsCardClick.Instance.GetTouchedCard();
            if (touchedCard == null)
            {
                return;
            }
            RivalsCardData cardData = touchedCard.currentState.CardData;
            // Touching a selected card always deselects it; a new card must pass the checks below.
            if (selection.Contains(cardData))
            {
                selection.Remove(cardData);
            }
            else
            {
                if (!IsCardSelectionAllowed(cardData))
                {
                    return;
                }
                selection.Add(cardData);
            }

            UpdateHandler();
        }

        private bool IsCardSelectionAllowed(RivalsCardData selectionCandidate)
        {
            if (GetSelectableCards() == null || !GetSelectableCards().Contains(selectionCandidate))
            {
                return false;
            }

            // A finished selection accepts no more cards, so the player must deselect one before
            // choosing another.
            if (IsSelectionFinished())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The target is capped at the number of selectable cards, so a target of 5 with 3 cards
        /// gives 3.
        /// </summary>
        protected int GetCalculatedTargetAmount()
        {
            if (GetSelectableCards() == null)
            {
                return GetTargetAmount();
            }
            int result = Mathf.Min(GetTargetAmount(), GetSelectableCards().Count);
            return result;
        }

        private bool IsSelectionFinished()
        {
            bool result = (selection.Count == GetCalculatedTargetAmount());
            return result;
        }

        private void FinishSelection()
        {
            if (GetFinishedMode() == RivalsHandleActionSelectFromListBaseMode.FinishSelectionImmediately)
            {
                ResetAndPlayAction();
            }
        }

        /// <summary>
        /// Clears the highlights, the click handler and the button before the subclass plays the
        /// action.
        /// </summary>
        private void ResetAndPlayAction()
        {
            RivalsPrincipalitysComponent.Instance.HideAllHighlights();
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchSelection);
            RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.Deactivated);

            // The subclass receives the same list instance that is cleared right after, so it must
            // copy the cards if it keeps them.
            PlayActionWithSelection(selection);
            principalityView = null;
            selection.Clear();
        }
    }
}
