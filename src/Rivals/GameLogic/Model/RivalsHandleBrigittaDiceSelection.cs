/*
 * Lets the local player pick one die value for the Brigitta action card. When the action becomes
 * available, the handler stores the action and its delayed event, deactivates the action button,
 * wires the value and confirm callbacks into the dice selection panel, and shows the panel. Each
 * click writes the value into the action's rolled dice. The confirm button appears once the rule
 * accepts the selection. Confirming hides the panel and plays the stored action, so the
 * availability callback must have run first.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.Unity;
using System;
using System.Linq;
using UnityEngine;

namespace Rivals.GameLogic.Model
{
	public class RivalsHandleBrigittaDiceSelection : MonoBehaviour
	{
		private DiceSelectionUI diceSelectionUI = null;
		private CommonGameActionState brigittaAction = null;
		private DelayedControllerEvent brigittaEvent = null;

		private void Start()
		{
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActionCardBrigitta), this, BrigittaSelectDiceAvailable);
			UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActionCardBrigitta), this, BrigittaSelectDiceUnavailable);
		}
		
		/// <summary>
		/// The instance check skips unsubscribing when the controller singleton no longer exists.
		/// </summary>
		private void OnDestroy()
		{
            if (Application.isPlaying)
                if (UnityPlayerController.Instance != null)
				    UnityPlayerController.Instance.RemoveSubscriptions(this);
		}

		/// <summary>
		/// Caches the scene lookup. If no component is found, the method logs an error and returns
		/// null, and the field stays null so each later call searches again.
		/// </summary>
		private DiceSelectionUI GetDiceSelectionUI()
		{
			if (diceSelectionUI == null)
			{
				diceSelectionUI = GameObject.FindObjectOfType(typeof(DiceSelectionUI)) as DiceSelectionUI;
				if (diceSelectionUI == null)
				{
					UnityEngine.Debug.LogErrorFormat("DiceSelectionUI component is not added (or deactivated) in the Rivals ingame scene.");
				}
			}

			return diceSelectionUI;
		}

        private void BrigittaSelectDiceAvailable(
			CommonGameActionState action,
			DelayedControllerEvent delayedEvent)
		{

			brigittaAction = action;
			brigittaEvent = delayedEvent;

			RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.Deactivated);
			GetDiceSelectionUI().SetupButtons(ClickedSelectValue, ConfirmBrigittaPlayAction);
			GetDiceSelectionUI().DisplayUI(true);
		}
		
		private void BrigittaSelectDiceUnavailable(
			CommonGameActionState action,
			DelayedControllerEvent delayedEvent)
		{
			GetDiceSelectionUI().DisplayUI(false);
		}

        private void ClickedSelectValue(int buttonValue)
        {
            // Values outside 1 to 6 are ignored and leave the dice unchanged.
            if (buttonValue < 1 || buttonValue > 6)
            {
                return;
            }

            // Only the first slot is used: an empty list gets the value appended, otherwise slot 0
            // is overwritten. For example, clicking 3 and then 5 leaves [5].
            if (brigittaAction.RivalsGameActionState.RolledDice.DiceValues.Count <= 0)
            {
                brigittaAction.RivalsGameActionState.RolledDice.DiceValues.Add(buttonValue);
            }
            else
            {
                brigittaAction.RivalsGameActionState.RolledDice.DiceValues[0] = buttonValue;
            }

            if (BaseActionCardBrigittaRule.IsBrigittaDiceSelectionValid(brigittaAction.RivalsGameActionState))
            {
               GetDiceSelectionUI().ShowConfirmButton();
            }
        }

		private void ConfirmBrigittaPlayAction()
		{
			// The panel is hidden before the action is played, so it is closed whatever the
			// controller does next.
			ResetBrigittaUI();
			UnityPlayerController.Instance.PlayAction(brigittaAction);
		}

		private void ResetBrigittaUI()
		{
			GetDiceSelectionUI().DisplayUI(false);
		}
		
    }
}
