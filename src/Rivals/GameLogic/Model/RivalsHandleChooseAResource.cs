/*
 * Turns two actions into one board card choice: choosing any single resource, and the marketplace
 * bonus resource. Both handlers store the action and delayed event in shared fields and open the
 * shared resource choice flow for one resource. The marketplace variant limits the choice to
 * resource types found on the action's selected fields. Both paths end in the same callback, which
 * maps the picked card data back to the player's board card by grid position and plays the stored
 * action.
 */
namespace Rivals.GameLogic.Model
{
    using Common.GameLogic.Model;
    using Common.Unity.Utilities;
    using Common.GameLogic.Controllers;
    using Common.GameLogic.Unity;
    using Rivals.GameLogic.Model;
    using Rivals.Unity;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityGameBase;
    using Rivals.GameLogic.View;

    public class RivalsHandleChooseAResource : GameComponent<GameRoot>
    {

        /// <summary>
        /// Both handlers overwrite these fields, so the callback always plays whichever action
        /// arrived last.
        /// </summary>
        private CommonGameActionState chooseResourceAction;
        private DelayedControllerEvent chooseResourceDelayedEvent;

        /// <summary>
        /// Reused across marketplace actions and cleared each time, so only the current action's
        /// types are allowed.
        /// </summary>
        private HashSet<RivalsCardAttribute> allowedResourcesMarketplace = new HashSet<RivalsCardAttribute>();

        private void Start()
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ChooseAResource), this, OnResourceSelectionAvailable);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_MarketplaceBonusResource), this, OnMarketplaceBonusResourceAvailable);

        }

        private void OnDestroy()
        {
            if (Application.isPlaying)
                if (UnityPlayerController.Instance != null)
                    UnityPlayerController.Instance.RemoveSubscriptions(this);
        }

        private void OnResourceSelectionAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            this.chooseResourceAction = action;
            this.chooseResourceDelayedEvent = delayedEvent;

            // A choice of exactly one resource, with no restriction on its type.
            RivalsResourceChoice choice = new RivalsResourceChoice(1);

            MonoBehaviourSingleton<RivalsHandleResourceChoice>.Instance.StartResourceChoice(choice, delayedEvent.GameState, action.PlayerId.Value, OnChoiceDonePlayAction);
        }

        private void OnMarketplaceBonusResourceAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            this.chooseResourceAction = action;
            this.chooseResourceDelayedEvent = delayedEvent;

            this.allowedResourcesMarketplace.Clear();

            // Fields with no resource type are skipped, and repeated types collapse in the set.
            // For example, two fields of the same type allow just that one type.
            foreach (RivalsGameCardState fieldCard in action.RivalsGameActionState.TargetFields.SelectedFields)
            {
                RivalsCardAttribute type = fieldCard.CardData.GetResourceType();
                if (type == RivalsCardAttribute.invalide)
                {
                    continue;
                }
                this.allowedResourcesMarketplace.Add(type);
            }

            RivalsResourceChoice choice = new RivalsResourceChoice(this.allowedResourcesMarketplace, 1);
 
            MonoBehaviourSingleton<RivalsHandleResourceChoice>.Instance.StartResourceChoice(choice, delayedEvent.GameState, action.PlayerId.Value, OnChoiceDonePlayAction);
        }

        private void OnChoiceDonePlayAction(List<RivalsCardData> selectedResources)
        {
            // Uses the game state captured when the action became available, not a fresh one.
            RivalsPrincipalityState principalityState = this.chooseResourceDelayedEvent.RivalsGameState.GetPrincipalityStateForPlayer(this.chooseResourceAction.PlayerId.Value);

            // Only the first selection is used. Its grid position finds the matching card in the
            // player's principality, and that card becomes the action's chosen board card.
            RivalsGameCardState selectedResource = RivalsPrincipalityManager.cards.GetCardAtPosition(principalityState, selectedResources[0].GridPosition);

            this.chooseResourceAction.RivalsGameActionState.ChosenBoardCard = selectedResource;

            UnityPlayerController.Instance.PlayAction(this.chooseResourceAction);
        }

    }
}
