/*
 * Handles the three-field-system action by opening the shared resource-choice dialog for the
 * acting player. The dialog is restricted to grain fields and the action's target amount. The
 * available action is kept in a field until the dialog's completion callback writes the chosen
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
    public class RivalsHandleThreeFieldSystemGrainSelection : MonoBehaviour
    {
        /// <summary>
        /// Assigned when the action becomes available and used by the completion callback, so the
        /// choice must start before it completes.
        /// </summary>
        private CommonGameActionState threeFieldSystemAction;
        /// <summary>
        /// Static, one-element set that limits the choice to grain fields; all instances share it.
        /// </summary>
        private static HashSet<RivalsCardAttribute> targetResources = new HashSet<RivalsCardAttribute>() { RivalsCardAttribute.Grain };

        private void Start()
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.EOP_ActionCardThreeFieldSystem), this, OnThreeFieldSystemSelectFieldsAvailable);
        }

        private void OnDestroy()
        {
            // Unsubscribes only in play mode while the controller singleton still exists.
            if (Application.isPlaying && UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        private void OnThreeFieldSystemSelectFieldsAvailable(CommonGameActionState action, Common.GameLogic.Controllers.DelayedControllerEvent delayedEvent)
        {
            threeFieldSystemAction = action;
            RivalsResourceChoice resourceChoice = new RivalsResourceChoice(targetResources, action.RivalsGameActionState.EopThreeFieldSystemRegions.TargetAmount);
            MonoBehaviourSingleton<RivalsHandleResourceChoice>.Instance.StartResourceChoice(resourceChoice, delayedEvent.GameState, action.PlayerId.Value, OnChoiceDonePlayAction);
        }

        private void OnChoiceDonePlayAction(List<RivalsCardData> selectedResources)
        {
            // The dialog's list becomes ChosenRegions just before the action is played.
            threeFieldSystemAction.RivalsGameActionState.EopThreeFieldSystemRegions.ChosenRegions = selectedResources;
            UnityPlayerController.Instance.PlayAction(threeFieldSystemAction);
        }
    }
}
