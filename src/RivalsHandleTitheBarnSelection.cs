/*
 * Handles the tithe barn action, where the player taps their own grain or wool fields to gain
 * resources. On availability it highlights every possible grain and wool region and registers a
 * tap handler. The first accepted tap fixes the resource type and clears the other type's
 * candidate list, so later taps and highlights cover only that type. Each tap adds the region,
 * refreshes the highlights and animates the field turning up. Once the chosen count equals that
 * type's target amount, highlights are hidden, the handler is removed and the action is played.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Unity.Utilities;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.GameLogic.View;
using Rivals.Unity;
using UnityGameBase;
using UnityGameBase.Core.Input.TouchDetection;

public class RivalsHandleTitheBarnSelection : RivalsHandleActionBase
{
    /// <summary>
    /// Set while a turn-up animation runs so that taps during it are ignored.
    /// </summary>
    private bool isAnimating;
    /// <summary>
    /// The acting player's id, captured on availability and used to reject fields owned by anyone
    /// else.
    /// </summary>
    private int playerID;
    /// <summary>
    /// Set on each accepted tap from the tapped card's type: TargetAmountWool for wool, otherwise
    /// TargetAmountGrain.
    /// </summary>
    private int targetResourceAmount;

    protected override void OnDestroy()
    {
        // The click singleton may already be gone during teardown, so it is checked before
        // deregistering.
        if (RivalsCardClick.Instance != null)
        {
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchResource);
        }
        base.OnDestroy();
    }

    protected override RivalsGameActionId GetHandledGameActionID()
    {
        return RivalsGameActionId.EOT_BuildingCardTitheBarn;
    }

    protected override void OnHandledActionAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
    {
        base.OnHandledActionAvailable(action, delayedEvent);
        playerID = action.PlayerId.Value;
        // The highlights go on the acting player's principality.
        RivalsPrincipalityView principality = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(delayedEvent.RivalsGameState, playerID);
        foreach (RivalsCardData card in action.RivalsGameActionState.EotTitheBarnContainer.PossibleRegionsGrain)
        {
            principality.HighlightCardAtPosition(card.GridPosition, RivalsHighlightType.GainResources, true);
        }
        foreach (RivalsCardData card in action.RivalsGameActionState.EotTitheBarnContainer.PossibleRegionsWool)
        {
            principality.HighlightCardAtPosition(card.GridPosition, RivalsHighlightType.GainResources, true);
        }

        // Deregistering first keeps the handler from being registered twice if the action becomes
        // available again.
        RivalsCardClick.Instance.DeregisterCardClick(HandleTouchResource);
        RivalsCardClick.Instance.RegisterCardClick(HandleTouchResource);
    }

    private void HandleTouchResource(TouchInformation touchInfo)
    {
        if (isAnimating)
        {
            return;
        }

        RivalsGameCardComponent card = RivalsCardClick.Instance.GetTouchedCard();
        if (card == null)
        {
            return;
        }

        RivalsGameCardState cardState = card.currentState;
        RivalsCardAttribute cardType = cardState.CardData.GetResourceType();
        // Cards with no owner, or owned by another player, are ignored.
        if (!cardState.CardData.OwnerPlayerID.HasValue || playerID != cardState.CardData.OwnerPlayerID.Value)
        {
            return;
        }
        // Only wool and grain fields count.
        if ((cardType != RivalsCardAttribute.Wool) && (cardType != RivalsCardAttribute.Grain))
        {
            return;
        }
        // After the first pick fixes the type, taps on the other type are rejected; while
        // ChosenResourceType matches neither, both types pass.
        if ((cardType == RivalsCardAttribute.Wool) && (handledAction.RivalsGameActionState.EotTitheBarnContainer.ChosenResourceType == RivalsCardAttribute.Grain))
        {
            return;
        }
        if ((cardType == RivalsCardAttribute.Grain) && (handledAction.RivalsGameActionState.EotTitheBarnContainer.ChosenResourceType == RivalsCardAttribute.Wool))
        {
            return;
        }

        targetResourceAmount = (cardType == RivalsCardAttribute.Wool) ? handledAction.RivalsGameActionState.EotTitheBarnContainer.TargetAmountWool : handledAction.RivalsGameActionState.EotTitheBarnContainer.TargetAmountGrain;

        // Rejects the tap if the target is already met or the field is full.
        if (!IsCardViewSelectable(cardState))
        {
            return;
        }


        // The first pick of a type empties the other type's candidate list, so the highlight pass
        // below shows only matching fields.
        if (cardType == RivalsCardAttribute.Wool)
        {
            handledAction.RivalsGameActionState.EotTitheBarnContainer.PossibleRegionsGrain.Clear();
            handledAction.RivalsGameActionState.EotTitheBarnContainer.ChosenResourceType = cardType;
        }
        if (cardType == RivalsCardAttribute.Grain)
        {
            handledAction.RivalsGameActionState.EotTitheBarnContainer.PossibleRegionsWool.Clear();
            handledAction.RivalsGameActionState.EotTitheBarnContainer.ChosenResourceType = cardType;
        }


        // Each accepted tap adds one region, so the chosen count is what AreEnoughResourcesChosen
        // compares against the target.
        handledAction.RivalsGameActionState.EotTitheBarnContainer.ChosenRegions.Add(cardState.CardData);

        isAnimating = true;
        // All highlights are cleared and redrawn from the updated candidate lists.
        RivalsPrincipalitysComponent.Instance.HideAllHighlights();

        // handledEvent supplies the game state used to find the player's principality.
        RivalsPrincipalityView principality = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(handledEvent.RivalsGameState, playerID);
        foreach (RivalsCardData cardData in handledAction.RivalsGameActionState.EotTitheBarnContainer.PossibleRegionsGrain)
        {
            principality.HighlightCardAtPosition(cardData.GridPosition, RivalsHighlightType.GainResources, true);
        }
        foreach (RivalsCardData cardData in handledAction.RivalsGameActionState.EotTitheBarnContainer.PossibleRegionsWool)
        {
            principality.HighlightCardAtPosition(cardData.GridPosition, RivalsHighlightType.GainResources, true);
        }

        RivalsHandleResourcePayment.ViewTurnResourceFieldUp(card, (tween) =>
        {
            // Checked after the animation, with the region just added. Example: if
            // TargetAmountWool is 2, the second wool tap brings the count to 2 and the action is
            // played.
            if (AreEnoughResourcesChosen())
            {
                ResetAndPlayAction();
            }
            // Cleared after any play, so when the target is not yet met the next tap is accepted.
            isAnimating = false;
        });
    }

    private void ResetAndPlayAction()
    {
        RivalsPrincipalitysComponent.Instance.HideAllHighlights();
        RivalsCardClick.Instance.DeregisterCardClick(HandleTouchResource);
        UnityPlayerController.Instance.PlayAction(handledAction);
    }

    public bool IsCardViewSelectable(RivalsGameCardState card)
    {
        if (AreEnoughResourcesChosen())
        {
            return false;
        }
        // A null card, or a field whose rotation-based amount is already 3 or more, cannot be
        // chosen. Example: a field at 2 is selectable, one at 3 is not.
        if ((card == null) || (card.GetTotalAttributeAmountFromRotation() >= 3))
        {
            return false;
        }
        return true;
    }

    private bool AreEnoughResourcesChosen()
    {
        // Uses equality, so the check is true only when the count exactly matches the target
        // amount set by the latest tap.
        if (handledAction.RivalsGameActionState.EotTitheBarnContainer.ChosenRegions.Count == targetResourceAmount)
        {
            return true;
        }
        return false;
    }
}
