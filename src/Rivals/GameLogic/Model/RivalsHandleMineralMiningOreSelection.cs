/*
 * Handles the mineral-mining action by opening the shared resource-choice dialog for the acting
 * player. The dialog is restricted to ore fields and the action's target amount. The component
 * keeps the available action in a field until the dialog's completion callback writes the chosen
 * regions into it and plays it. OnDestroy removes the controller subscriptions made in Start.
 */
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Unity.Utilities;
using Rivals.GameLogic;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.GameLogic.View;
using System.Collections.Generic;
using UnityEngine;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleMineralMiningOreSelection : MonoBehaviour
    {
        /// <summary>
        /// Set in the availability callback and read when the choice completes, so the callback
        /// must run first.
        /// </summary>
        private CommonGameActionState mineralMiningAction;
        /// <summary>
        /// Static, one-element set that limits the choice to ore fields; all instances share it.
        /// </summary>
        private static HashSet<RivalsCardAttribute> targetResources = new HashSet<RivalsCardAttribute>() { RivalsCardAttribute.Ore };

        private void Start()
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.EOP_ActionCardMineralMining), this, OnMineralMiningSelectFieldsAvailable);
        }

        private void OnDestroy()
        {
            // Skips unsubscribing outside play mode or when the controller singleton is already
            // gone.
            if (Application.isPlaying && UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        private void OnMineralMiningSelectFieldsAvailable(CommonGameActionState action, Common.GameLogic.Controllers.DelayedControllerEvent delayedEvent)
        {
            mineralMiningAction = action;
            RivalsResourceChoice resourceChoice = new RivalsResourceChoice(targetResources, action.RivalsGameActionState.EopMineralMiningRegions.TargetAmount);
            MonoBehaviourSingleton<RivalsHandleResourceChoice>.Instance.StartResourceChoice(resourceChoice, delayedEvent.GameState, action.PlayerId.Value, OnChoiceDonePlayAction);
        }

        private void OnChoiceDonePlayAction(List<RivalsCardData> selectedResources)
        {
            // The dialog's list is stored as ChosenRegions before the action is sent.
            mineralMiningAction.RivalsGameActionState.EopMineralMiningRegions.ChosenRegions = selectedResources;
            UnityPlayerController.Instance.PlayAction(mineralMiningAction);
        }
    }
}
