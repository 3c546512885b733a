/*
 * Handles the celebration resource choice for the local player. When the action becomes available
 * and belongs to this player, the handler keeps the action and starts the shared resource choice
 * flow with the action's target amount. When the player finishes, the chosen regions are written
 * back into the action and the action is played.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Common.Unity.Utilities;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.View;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityGameBase;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleCelebrationResourceChoice : MonoBehaviour
    {
        private CommonGameActionState handledAction;

        private void Start()
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_CelebrationResourceChoice), this, OnHandledActionAvailable);
        }

        private void OnDestroy()
        {
            if (Application.isPlaying)
                if (UnityPlayerController.Instance != null)
                    UnityPlayerController.Instance.RemoveSubscriptions(this);
        }

        /// <summary>
        /// Actions for other players are ignored and leave handledAction as it was.
        /// </summary>
        private void OnHandledActionAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // make sure that it's the local players action first
            if ((action.PlayerId ?? -1) == CommonNetworking.Instance.LocalPlayer.Details.Index)
            {
                handledAction = action;
                // store off the action
                RivalsResourceChoice choice = new RivalsResourceChoice(action.RivalsGameActionState.CelebrationResourceChoice.TargetAmount);

                // The player's game state comes from the delayed event, and OnChoiceDonePlayAction
                // is invoked when the selection ends.
                MonoBehaviourSingleton<RivalsHandleResourceChoice>.Instance.StartResourceChoice(choice, delayedEvent.GameState, action.PlayerId.Value, OnChoiceDonePlayAction);
            }
        }

        private void OnChoiceDonePlayAction(List<RivalsCardData> selectedResources)
        {
            // The selected list is assigned to the action as is before the action is sent.
            handledAction.RivalsGameActionState.CelebrationResourceChoice.ChosenRegions = selectedResources;

            UnityPlayerController.Instance.PlayAction(handledAction);
        }

    }
}
