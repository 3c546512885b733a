/*
 * Reacts when the barbarians-lose-city action becomes available. If the action belongs to the
 * local player, it records that player's name and switches to this state. Start then shows a
 * barbarian badge with a localized headline and the recorded name, and End only forwards onDone.
 */
using System;

using UnityGameBase.Core.Utils;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Globalization;

using Common.GameLogic.Controllers;
using Common.GameLogic.Unity;
using Common.GameLogic.Model;
using Cyrevio.IngameMenu.Screens;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Common.Net;

using UnityEngine;
using Common.Unity.Utilities;
using Common.IngameMenu.ViewControllers;
using Cyrevio.IngameMenu.ViewControllers;
using Common.Unity.UI;

namespace Common.IngameMenu
{
	public class SelectBarbarianLoseCityState : BaseState
	{
		protected DelayedControllerEvent delayedCall;
		protected CommonGameActionState currentAction;
        string playerName;

		public SelectBarbarianLoseCityState(string name): base(name)
		{
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BarbariansLoseCity), this, SelectCityToDestroy);
		}

		private void SelectCityToDestroy(CommonGameActionState actionState, DelayedControllerEvent delayedEvent)
		{
			if (CommonNetworking.Instance.LocalPlayer.Details.Index == actionState.PlayerId)
			{
                // The equality check above fails for a null PlayerId, so the -1 fallback is not
                // reached here.
                int playerIndex = actionState.PlayerId ?? -1;
                playerName = PlayerCollection.Instance.PlayersInCurrentGame[playerIndex].Name;
				Statemachine.SetActiveState(CyrevioMenuStates.SelectBarbarianLoseCity.ToString());
			}
		}

		public override void Dispose()
		{
			// Skipped when no controller instance exists.
			if (UnityPlayerController.Instance != null)
			{
				UnityPlayerController.Instance.RemoveSubscriptions(this);
			}
		}

		public override void Start(Action onDone = null)
		{
			LString header = new LString("cak_barbar_select_city_to_destroy_headline");
			// onDone is handed to the badge rather than called here, so completion of the
			// transition goes through the badge.
			MonoBehaviourSingleton<BadgeGenerator>.Instance.ShowBadge(BadgeConfiguration.ConfigType.Barbarians, (string)header, playerName, onDone);
		}

		public override void End(Action onDone = null)
		{
			if (onDone != null)
			{
				onDone();
			}
		}

		public override void Update()
		{
		}
	}
}
