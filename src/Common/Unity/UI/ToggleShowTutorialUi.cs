/*
 * Hides the in-game tutorial while the Toggle on this object is on and shows it again when the
 * toggle is turned off. Nothing happens when no IngameTutorialController instance exists.
 */
using Common.IngameMenu.ViewControllers;
using Common.Unity.Utilities;
using UnityEngine;
using UnityEngine.Events;
using UnityGameBase.Core.XUI;

namespace Common.Unity.UI
{
    public class ToggleShowTutorialUi : MonoBehaviour
    {
        private Toggle toggle;

        private void Awake()
        {
            this.toggle = GetComponent<Toggle>();

            this.toggle.onValueChanged.AddListener(this.OnToggled);
        }

        /// <summary>
        /// The event value is ignored; the toggle's isOn is read at the time of the change.
        /// </summary>
        private void OnToggled(bool arg0)
        {
            if (MonoBehaviourSingleton<IngameTutorialController>.Instance != null)
            {
                if (this.toggle.isOn)
                {
                    MonoBehaviourSingleton<IngameTutorialController>.Instance.HideWhileMenuIsOpen();
                }
                else
                {
                    MonoBehaviourSingleton<IngameTutorialController>.Instance.ShowAfterMenuIsClosed();
                }
            }
        }
    }
}
