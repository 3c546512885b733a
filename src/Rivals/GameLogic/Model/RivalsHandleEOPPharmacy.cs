/*
 * When the pharmacy building action becomes available, asks the shared resource-choice singleton
 * for the action's target amount of resources. The chosen cards are then written into the action's
 * pharmacy regions and the action is played. The action is kept in a field because the choice
 * completes later in a callback.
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
	public class RivalsHandleEOPPharmacy : MonoBehaviour
	{
		private CommonGameActionState pharmacyAction;

		private void Start()
		{
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.EOP_BuildingCardPharmacy), this, OnPharmacyAvailable);
		}

		private void OnDestroy()
		{
			if (Application.isPlaying && UnityPlayerController.Instance != null)
			{
				UnityPlayerController.Instance.RemoveSubscriptions(this);
			}
		}

		private void OnPharmacyAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			pharmacyAction = action;
			// Only the amount is passed here, whereas the gold cache handler also passes a set of
			// allowed resource types.
			RivalsResourceChoice resourceChoice = new RivalsResourceChoice(action.RivalsGameActionState.EopPharmacyRegions.TargetAmount);
			MonoBehaviourSingleton<RivalsHandleResourceChoice>.Instance.StartResourceChoice(resourceChoice, delayedEvent.GameState, action.PlayerId.Value, OnChoiceDonePlayAction);
		}

		private void OnChoiceDonePlayAction(List<RivalsCardData> selectedResources)
		{
			// The selection list is assigned as given, replacing anything stored before.
			pharmacyAction.RivalsGameActionState.EopPharmacyRegions.ChosenRegions = selectedResources;
			UnityPlayerController.Instance.PlayAction(pharmacyAction);
		}
	}
}
