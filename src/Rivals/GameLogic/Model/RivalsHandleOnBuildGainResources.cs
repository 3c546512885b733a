/*
 * Handles the OnBuild gain-resources action: it opens the shared resource-choice dialog for the
 * target amount and plays the action with the regions the player picked.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Unity.Utilities;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.View;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleOnBuildGainResources : RivalsHandleActionBase
    {
        protected override RivalsGameActionId GetHandledGameActionID()
        {
            return RivalsGameActionId.Theme_OnBuild_GainResources;
        }

        protected override void OnHandledActionAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Runs first because the lines below read handledAction and handledEvent.
            base.OnHandledActionAvailable(action, delayedEvent);

            RivalsResourceChoice info = new RivalsResourceChoice(handledAction.RivalsGameActionState.ThemeOnBuildGainResources.TargetAmount);
            MonoBehaviourSingleton<RivalsHandleResourceChoice>.Instance.StartResourceChoice(info, handledEvent.GameState, handledAction.PlayerId.Value, OnChoiceDonePlayAction);
        }

        /// <summary>
        /// The selected list is assigned as-is to ChosenRegions, and the action is then played.
        /// </summary>
        private void OnChoiceDonePlayAction(List<RivalsCardData> selectedResources){
            handledAction.RivalsGameActionState.ThemeOnBuildGainResources.ChosenRegions = selectedResources;
            UnityPlayerController.Instance.PlayAction(handledAction);
        }
    }
}
