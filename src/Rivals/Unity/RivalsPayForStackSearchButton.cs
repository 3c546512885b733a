/*
 * Shows or hides its button according to whether the player controller reports the swap-hand-card
 * pay action as available. Clicks are forwarded to the static OnPayForStackSearchClicked event.
 * Subscriptions are made in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.Events;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.GameLogic.Controllers;

using UnityGameBase.Core.XUI;

namespace Rivals.Unity {
	[RequireComponent (typeof(Button))]
	public class RivalsPayForStackSearchButton : MonoBehaviour {
		#region Event

		public delegate void ClickEvent ();

		/// <summary>
		/// Static, so every instance raises the same event and listeners need no reference to a
		/// particular button.
		/// </summary>
		public static event ClickEvent OnPayForStackSearchClicked;

		#endregion

		#region Setup

		private void Start () {
			GetComponent<Button> ().onClick.AddListener (DoClick);

			CommonActionId actionId;
			actionId	= CommonActionId.AsRivalsId (RivalsGameActionId.Base_SwapHandCardPayResourcesEnter);
			UnityPlayerController.Instance.WhenActionIsAvailable (actionId,	 this, SwapHandCardEnterPayAvailable);
			UnityPlayerController.Instance.WhenActionIsNotAvailable (actionId, this, SwapHandCardEnterPayUnavailable);
		}

		private void OnDestroy () {
			// Runs only while playing and while the controller instance still exists.
			if (Application.isPlaying && UnityPlayerController.Instance != null) {
				UnityPlayerController.Instance.RemoveSubscriptions (this);
			}
		}

		private void DoClick () {
			if (OnPayForStackSearchClicked != null) {
				OnPayForStackSearchClicked ();
			}
		}

		#endregion

		#region Event Listener

		private void SwapHandCardEnterPayAvailable (CommonGameActionState action, DelayedControllerEvent delayedEvent) {
			gameObject.SetActive (true);
		}

		private void SwapHandCardEnterPayUnavailable (CommonGameActionState action, DelayedControllerEvent delayedEvent) {
			gameObject.SetActive (false);
		}

		#endregion
	}
}
