/*
 * Lets the player choose regions in their own principality for an action. Start registers with the
 * player controller for the subclass's action id; when that action is offered, OnActionInputStart
 * stores the action and event, asks the subclass for selectable regions, highlights them and
 * registers a card-click callback. Each click on an own, listed, non-blacklisted card sets
 * IsAnimationRunning and is passed to PerformSelection, and a subclass has to clear the flag
 * before further clicks count. CompleteAction clears highlights and the click callback, then plays
 * the stored action. The blacklist lets subclasses exclude positions without rebuilding the region
 * list.
 */
using System.Collections.Generic;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.Unity;
using UnityEngine;

namespace Rivals.GameLogic.Model
{
    public abstract class RivalsHandleBaseRegionSelection : MonoBehaviour
    {
        protected CommonGameActionState ActionState;
        protected DelayedControllerEvent DelayedEvent;
        protected List<RivalsCardData> ListRegions;
        protected RivalsPrincipalityView PrincipalityComponent;
        /// <summary>
        /// True from an accepted click until a subclass clears it; clicks in between are ignored.
        /// </summary>
        protected bool IsAnimationRunning;

        protected abstract List<RivalsCardData> GetSelectableRegions(CommonGameActionState actionState);

        protected abstract void SaveChosenRegion(RivalsGameActionState action, RivalsCardData data);

        protected abstract bool IsSelectionComplete(RivalsGameActionState action);

        protected abstract RivalsGameActionId GetRivalsGameActionId();

        /// <summary>
        /// Holds GainResources until OnActionInputStart overwrites it with GetSelectionType.
        /// </summary>
        protected RivalsHandleBaseRegionSelectionType SelectionType = RivalsHandleBaseRegionSelectionType.GainResources;

        protected abstract RivalsHandleBaseRegionSelectionType GetSelectionType();

        /// <summary>
        /// Positions excluded from selection; only ResetBlacklist clears them, and this class's
        /// Reset does not call it.
        /// </summary>
        private List<CardGridPosition> SelectionBlacklist = new List<CardGridPosition>();

        protected abstract void PerformSelection(RivalsGameCardComponent cardComponent);

        void Start()
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(GetRivalsGameActionId()), this, OnActionInputStart);
        }

        void OnDestroy()
        {
            // Reset null-checks the singletons because they may already be gone during teardown.
            Reset();
            if (Application.isPlaying && UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        protected virtual void Reset()
        {
            if (RivalsPrincipalitysComponent.Instance != null)
            {
                RivalsPrincipalitysComponent.Instance.HideAllHighlights();
            }
            if (RivalsCardClick.Instance != null)
            {
                RivalsCardClick.Instance.DeregisterCardClick(OnClickRegion);
            }
        }

        protected void CompleteAction()
        {
            Reset();
            // Reset runs first so highlights and the click callback are gone before the action is
            // played.
            UnityPlayerController.Instance.PlayAction(ActionState);
        }

        protected void OnActionInputStart(CommonGameActionState actionState, DelayedControllerEvent delayedEvent)
        {
            ActionState = actionState;
            ListRegions = GetSelectableRegions(ActionState);
            SelectionType = GetSelectionType();
            DelayedEvent = delayedEvent;
            PrincipalityComponent = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(delayedEvent.RivalsGameState, actionState.PlayerId.Value);
            // GainResources uses the feud-up highlight; every other selection type uses feud-down.
            RivalsHighlightType highlightType = SelectionType == RivalsHandleBaseRegionSelectionType.GainResources ? RivalsHighlightType.FeudUpHighlight : RivalsHighlightType.FeudDownHighlight;

            for (int i = 0; i < ListRegions.Count; i++)
            {
                PrincipalityComponent.HighlightCardAtPosition(ListRegions[i].GridPosition, highlightType);
            }
            // Deregistering first prevents a duplicate callback if the action is offered again.
            RivalsCardClick.Instance.DeregisterCardClick(OnClickRegion);
            RivalsCardClick.Instance.RegisterCardClick(OnClickRegion);
        }

        protected void OnClickRegion(UnityGameBase.TouchInformation touchInfo)
        {
            if (!IsAnimationRunning)
            {
                RivalsGameCardComponent card = RivalsCardClick.Instance.GetTouchedCard();
                // Only cards owned by the acting player and passing IsSelectableCard start a
                // selection.
                if (card != null && card.currentState.CardData.OwnerPlayerID == ActionState.PlayerId && IsSelectableCard(card.currentState))
                {
                    IsAnimationRunning = true;
                    PerformSelection(card);
                }
            }
        }

        private bool IsSelectableCard(RivalsGameCardState card)
        {
            int count = ListRegions.Count;
            for (int i = 0; i < count; i++)
            {
                // Regions are matched by grid position, so a card counts as selectable when its
                // position is in the list and not blacklisted.
                if ((ListRegions[i].GridPosition.Equals(card.CardData.GridPosition)) && !IsOnBlacklist(card.CardData.GridPosition))
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsOnBlacklist(CardGridPosition position)
        {
            if (SelectionBlacklist.Count > 0 && SelectionBlacklist.Contains(position))
            {
                return true;
            }
            return false;
        }

        protected void AddToBlacklist(CardGridPosition position)
        {
            SelectionBlacklist.Add(position);
        }

        protected void ResetBlacklist()
        {
            SelectionBlacklist.Clear();
        }
    }
}
