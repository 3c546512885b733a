/*
 * Sets the animator's show flag to whether any child Toggle is on and raises OnToggled with the
 * same value. Enabling and disabling reset all those toggles to off and hide.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityGameBase.Core.XUI;

namespace Common.Unity.UI {
	public class AnimatorShowIfAnyToggleIsOn : MonoBehaviour {

		[SerializeField]
		private Animator animator;

		public event Action<bool> OnToggled;

		/// <summary>
		/// Toggles are reset before the listener is added, so the reset does not fire WasToggled.
		/// </summary>
		void OnEnable() {
			var toggles = GetComponentsInChildren<Toggle>();
			foreach (var toggle in toggles) {
				toggle.SetToggleIsOn(false, true);
				toggle.onValueChanged.AddListener(WasToggled);
			}
			animator.SetBool("show", false);
		}

		private void WasToggled(bool toggled) {
			CheckAnyToggleIsOn();
		}

		/// <summary>
		/// Listeners are removed first so the reset to off does not call back.
		/// </summary>
		void OnDisable() {
			var toggles = GetComponentsInChildren<Toggle>();
            foreach (var toggle in toggles) {
				toggle.onValueChanged.RemoveListener(WasToggled);
				toggle.SetToggleIsOn(false, true);
            }
            animator.SetBool("show", false);
		}

		void CheckAnyToggleIsOn() {
			bool isOn = false;
			var toggles = GetComponentsInChildren<Toggle>();
			foreach (var toggle in toggles) {
				if (toggle.isOn) {
					isOn = true;
					break;
				}
			}

			animator.SetBool("show", isOn);
			if (OnToggled != null) OnToggled(isOn);

			if (!isOn) {
				EventSystem.current.SetSelectedGameObject(null);
			}


		}
	}
}
