/*
 * Answers the bonus-resources-after-plentiful-harvest action by starting a resource choice limited
 * to gold, sized by the action's target amount. When the choice completes, the chosen cards are
 * stored on the action and the action is played.
 */
using System.Collections.Generic;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Unity.Utilities;
using Rivals.GameLogic.View;
using UnityEngine;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleTollBridge : MonoBehaviour
    {
        private CommonGameActionState tollBridgeAction;

        /// <summary>
        /// Static set shared by all instances; Gold is its only member, so only gold can be chosen.
        /// </summary>
        private static HashSet<RivalsCardAttribute> targetResources = new HashSet<RivalsCardAttribute>(new RivalsCardAttribute[] {
            RivalsCardAttribute.Gold
        });

        private void Start()
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(
                CommonActionId.AsRivalsId(RivalsGameActionId.Base_BonusResourcesAfterPlentifulHarvest), this, OnTollBridgeAvailable);
        }
        private void OnDestroy()
        {
            if (Application.isPlaying && UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        private void OnTollBridgeAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            tollBridgeAction = action;
            // The amount to choose comes from the action's GoldOnPlentifulHarvest state.
            var resourceChoice = new RivalsResourceChoice(targetResources, action.RivalsGameActionState.GoldOnPlentifulHarvest.TargetAmount);

            MonoBehaviourSingleton<RivalsHandleResourceChoice>.Instance.StartResourceChoice(
                resourceChoice, delayedEvent.GameState, action.PlayerId.Value,
                OnChoiceDonePlayAction);
        }

        private void OnChoiceDonePlayAction(List<RivalsCardData> selectedResources)
        {
            // The chosen resource cards are stored as ChosenRegions before the cached action is
            // played.
            tollBridgeAction.RivalsGameActionState.GoldOnPlentifulHarvest.ChosenRegions = selectedResources;
            UnityPlayerController.Instance.PlayAction(tollBridgeAction);
        }
    }
}
