/*
 * Keeps up to two GameObjects in step with the Toggle on the same object: one is active while the
 * toggle is on, the other while it is off. Awake can force the toggle off, applies the current
 * state once, then listens for value changes. Either object may be left empty.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityGameBase.Core.XUI;

namespace Common.Unity.UI
{
    public class ToggleEnableGameObject : MonoBehaviour
    {
        /// <summary>
        /// FormerlySerializedAs keeps values that were saved under the old field name.
        /// </summary>
        [SerializeField, FormerlySerializedAs("disableGO")]
        private GameObject gameObjectWhenToggledOn;
        [SerializeField]
        private GameObject gameObjectWhenToggledOff;

        private Toggle toggle;
        [FormerlySerializedAs("disableToggleAndGoOnStart")]
        [SerializeField]
        private bool disableToggleOnStart = true;

        private void Awake()
        {
            this.toggle = GetComponent<Toggle>();

            if (this.disableToggleOnStart)
            {
                // Forced off before the first sync, so both objects start in the off layout.
                this.toggle.SetToggleIsOn(false);
            }

            this.SetGameObjects();

            // Added after the initial sync; OnToggled ignores the event value and reads isOn
            // again.
            this.toggle.onValueChanged.AddListener(this.OnToggled);
        }

        private void SetGameObjects()
        {
            if(this.gameObjectWhenToggledOn != null){
                this.gameObjectWhenToggledOn.SetActive(this.toggle.isOn);
            }

            if (this.gameObjectWhenToggledOff != null)
            {
                this.gameObjectWhenToggledOff.SetActive(!this.toggle.isOn);
            }
        }

        private void OnToggled(bool arg0)
        {
            this.SetGameObjects();
        }
    }
}
