/*
 * Shows "+n" or "-n" popups with a resource icon at another player's frame when that player's
 * resources change. Setup does this only for players other than the local one. It records their
 * current amounts without popups, then subscribes to every played action. On each action, every
 * resource's integer amount is compared with the stored one, and a changed amount queues a green
 * or red overlay at the player's distribute target.
 */
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.Unity.UI.PlayerView;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Common.Unity;
using Common.Unity.Utilities;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Cyrevio.Unity.UI.Resources {
	public class ResourceEventOverlays : MonoBehaviour {

		[SerializeField] private EventOverlayQueue eventOverlayQueue;

		public int PlayerIdx { get; private set; }
		private Dictionary<ResourceIndex, int> resources = new Dictionary<ResourceIndex, int> ();

		[SerializeField] private Color green = Color.green;
		[SerializeField] private Color red = Color.red;

		public void Setup (CommonGameState gameState, int playerIdx) {
			this.PlayerIdx = playerIdx;
			int playerIndexOfLocalPlayer = CommonNetworking.Instance.LocalPlayer.Details.Index;
			// The local player is skipped entirely, so no subscription is made and no popups
			// appear for them here.
			if (PlayerIdx != playerIndexOfLocalPlayer) {
				ResourceVector resourcesVector = gameState.CyrevioGameState.Player [PlayerIdx].Inventory.Resources.ToResourceVector ();
				// Passing false seeds the stored amounts without popups, so the first action shows
				// only real changes.
				UpdateResources (resourcesVector, false);
				UnityPlayerController.Instance.WhenAnyActionPlayed (this, OnAnyAction);
			}
		}

		void OnAnyAction (CommonGameActionState state, DelayedControllerEvent delayedEvent) {
			ResourceVector resourcesVector = delayedEvent.CyrevioGameState.Player [PlayerIdx].Inventory.Resources.ToResourceVector ();
			UpdateResources (resourcesVector);
		}

		void UpdateResources (ResourceVector resources, bool fireAnimation = true) {
			foreach (ResourceIndex res in Enum.GetValues (typeof(ResourceIndex))) {
				double amount = resources [res];
				SetAmount (res, amount, fireAnimation);
			}
		}

		void SetAmount (ResourceIndex idx, double amount, bool fireAnimation = true) {
			// A resource seen for the first time counts as 0.
			int lastValue = 0;
			if (resources.ContainsKey (idx)) {
				lastValue = resources [idx];
			} else {
				lastValue = 0;
			}
			int intAmount = (int)amount;
			// For example, stored 3 and new 1 gives red "-2" with that resource's icon. Stored 1
			// and new 4 gives green "+3".
			if (fireAnimation && intAmount != lastValue) {
				Color color = intAmount > lastValue ? green : red;
				string sign = intAmount > lastValue ? "+" : "-";
				Sprite sprite = MonoBehaviourSingleton<ResourceToIconMapping>.Instance.GetIconForResourceIndex (idx);
				sign += Math.Abs (intAmount - lastValue).ToString ();
				RectTransform targetTx = CyrevioPlayerFrameControlComponent.Instance.GetDistributeTarget (PlayerIdx);
				// Without a target the popup is dropped, but the new amount is still stored below,
				// so that change is not shown later.
				if (targetTx != null) {
					eventOverlayQueue.QueueText (targetTx.transform, sign, color, sprite);
				}
			}
			// Remove then Add replaces the entry; Add alone would throw if the key already exists.
			resources.Remove (idx);
			resources.Add (idx, intAmount);
		}
	}
}
