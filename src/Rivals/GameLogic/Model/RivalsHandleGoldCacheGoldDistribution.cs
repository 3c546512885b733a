/*
 * When the gold cache distribution action becomes available, opens the shared resource choice
 * limited to gold for the action's target amount. The selected regions are stored on the action
 * and the action is then played. The action is held in a field between the availability callback
 * and the completion callback.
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
	public class RivalsHandleGoldCacheGoldDistribution : MonoBehaviour
	{
		/// <summary>
		/// One static set holding only Gold; every choice this component starts is restricted to
		/// gold fields.
		/// </summary>
		private static readonly HashSet<RivalsCardAttribute> targetResources = new HashSet<RivalsCardAttribute> { RivalsCardAttribute.Gold };

		private CommonGameActionState actionState;

		private void Start()
		{
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.EOG_GoldCacheDistributeGold), this, OnGoldCacheGoldDistributionAvailable);
		}

		private void OnDestroy()
		{
			if (Application.isPlaying && UnityPlayerController.Instance != null)
			{
				UnityPlayerController.Instance.RemoveSubscriptions(this);
			}
		}

		private void OnGoldCacheGoldDistributionAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			actionState = action;
			// The resource set and the target amount together define what the choice UI will
			// accept.
			RivalsResourceChoice resourceChoice = new RivalsResourceChoice(targetResources, action.RivalsGameActionState.EogGoldCacheDistributeGold.TargetAmount);
			MonoBehaviourSingleton<RivalsHandleResourceChoice>.Instance.StartResourceChoice(resourceChoice, delayedEvent.GameState, action.PlayerId.Value, OnChoiceDonePlayAction);
		}

		private void OnChoiceDonePlayAction(List<RivalsCardData> selectedResources)
		{
			actionState.RivalsGameActionState.EogGoldCacheDistributeGold.ChosenRegions = selectedResources;
			UnityPlayerController.Instance.PlayAction(actionState);
		}
	}
}
