/*
 * Shows "+n" or "-n" victory-point popups at one player's frame. Setup stores the player index,
 * clears the first-event flag and subscribes to every played action. Each action recomputes the
 * points with the current expansion's rules and compares them with the previous value. The first
 * event after Setup only records a baseline, since there is nothing earlier to compare with.
 */
using Cyrevio.GameLogic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.Unity.UI.PlayerView;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Common.Unity;
using System;
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Cyrevio.Unity.UI.Resources {
	public class VictoryPointEventOverlay : MonoBehaviour {
		[SerializeField] private EventOverlayQueue eventOverlayQueue;

		private int lastVictoryPoints;
		bool notFirstEvent = false;
		public int PlayerIdx { get; private set; }
		[SerializeField] private Color green = Color.green;
		[SerializeField] private Color red = Color.red;

		public void Setup (int playerIdx) {
			this.PlayerIdx = playerIdx;
			// Clearing the flag stops a repeated Setup from comparing against a count recorded
			// before it.
			notFirstEvent = false;
			UnityPlayerController.Instance.WhenAnyActionPlayed (this, OnActionPlayed);
		}

		void OnActionPlayed (CommonGameActionState state, DelayedControllerEvent delayedEvent) {
			UpdateVictoryPoints (delayedEvent.CyrevioGameState, true);
		}

		void UpdateVictoryPoints (CyrevioGameState cyrevioGameState, bool fireAnimation) {

            int loggedInPlayerIndex = CommonNetworking.Instance.LocalPlayer.Details.Index;
			int victoryPoints = CyrevioGameUtils.GetVictoryPointsForCurrentExpansion (PlayerIdx, cyrevioGameState, false, loggedInPlayerIndex);
			// A popup needs an earlier value, animation enabled, and a real change.
			if (notFirstEvent && fireAnimation && victoryPoints != lastVictoryPoints) {
				Color color = victoryPoints > lastVictoryPoints ? green : red;
				int difference = Math.Abs (victoryPoints - lastVictoryPoints);
				string sign = victoryPoints > lastVictoryPoints ? "+" : "-";
				sign += difference.ToString ();
				sign += " ";
				// For example, 4 to 5 gives "+1 " followed by the singular key's text, and 5 to 8
				// gives "+3 " followed by the plural key's text.
				sign += new LString (difference == 1 ? "event_1_victorypoint" : "event_n_victorypoints");
				RectTransform targetTx = CyrevioPlayerFrameControlComponent.Instance.GetDistributeTarget (PlayerIdx);
				// Without a target the popup is dropped, but the new count is still stored below.
				if (targetTx != null) {
					eventOverlayQueue.QueueText (targetTx.transform, sign, color);
				}
			}
			// The flag is set after the comparison, so the first call never shows a popup.
			notFirstEvent = true;
			lastVictoryPoints = victoryPoints;
		}
	}
}
