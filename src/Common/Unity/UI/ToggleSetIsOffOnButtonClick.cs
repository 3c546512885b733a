/*
 * Turns the assigned Toggle off whenever the assigned Button is clicked; both must be set in the
 * Inspector, as neither is null-checked.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityGameBase.Core.XUI;

namespace Common.Unity.UI
{
    public class ToggleSetIsOffOnButtonClick : MonoBehaviour
    {
        [SerializeField]
        private Button button;
        [SerializeField]
        private Toggle toggle;

        private void Start()
        {
            this.button.onClick.AddListener(this.SetToggleIsOff);
        }

        private void SetToggleIsOff()
        {
            this.toggle.SetToggleIsOn(false);
        }
    }
}
