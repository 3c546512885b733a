/*
 * Waits for the game-start event and looks up the player state whose Id equals the local player's
 * index. It hands that state and the game state to bubbleLogic.Setup.
 */
using System;
using UnityEngine;
using Cyrevio.GameLogic.Model;

namespace Cyrevio.Unity.UI.BubbleSystem
{
	public class BubbleLocalPlayer : MonoBehaviour
	{
		[SerializeField]
		private BubbleLogic bubbleLogic;

		private void Start()
		{
			Common.GameLogic.Unity.UnityPlayerController.Instance.WhenGameStarted(this.gameObject, OnStartDelegate);
		}

		private void OnStartDelegate(Common.GameLogic.Controllers.DelayedControllerEvent delayedEvent)
		{
			// List.Find returns null when no state matches the local index.
			Common.GameLogic.Model.CommonPlayerState playerState = delayedEvent.GameState.CommonPlayerStates.Find(p => p.Id == Common.Net.CommonNetworking.Instance.LocalPlayer.Details.Index);
			bubbleLogic.Setup(delayedEvent.GameState, playerState);
		}
	}
}
