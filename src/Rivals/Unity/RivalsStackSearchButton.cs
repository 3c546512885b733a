/*
 * Relays a click on its Button to the handler set by SetOnClickHandler, passing the stored
 * selectionIndex. ButtonType tells RivalsStackSearchBaseUIDesktop which handler to assign.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

using UnityGameBase.Core.XUI;

namespace Rivals.Unity {
	public class RivalsStackSearchButton : MonoBehaviour {
		#region Enums

		public enum ButtonType {
			None,
			CancelButton,
			ConfirmButton,
			ArrowLeftButton,
			ArrowRightButton,
			HideButton
		};

		#endregion

		#region Fields & Properties

		public ButtonType buttonType;

		private Action<int> clickHandler				= null;
		private int selectionIndex						= -1;

		#endregion

		#region Setup

		private void Start () {
			GetComponent<Button> ().onClick.AddListener (DoClick);
		}

		public void SetOnClickHandler (Action<int> _clickHandler, int _selectionIndex = -1) {
			selectionIndex				= _selectionIndex;
			clickHandler				= _clickHandler;
		}

		#endregion

		#region Event Listener

		private void DoClick () {
			// Clicks before a handler is set are ignored.
			if (clickHandler == null) {
				return;
			}

			clickHandler (selectionIndex);
		}

		#endregion
	}
}
