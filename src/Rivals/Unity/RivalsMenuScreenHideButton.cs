using System;
using UnityEngine;
using UnityEngine.UI;

namespace Rivals.Unity
{
    /// <summary>
    /// used on the back button of the RivalsSettingsScreen.
    /// The callback handles its own process. The object that registers as callback has to manage everything so that it
    /// functions properly after showing again.
    /// If this functionality is needed in other screens, this might have to be adapted.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class RivalsMenuScreenHideButton : MonoBehaviour
    {
        private Action onButtonClickedCallback;

        // needs to register callback on awake in case multiple instances are present
        void Awake()
        {
            this.GetComponent<Button>().onClick.AddListener(this.OnButtonClicked);
        }

        void OnDestroy()
        {
            Button button = this.GetComponent<Button>();
            if (button != null)
            {
                // Removes every listener on this button, not only the one added in Awake.
                button.onClick.RemoveAllListeners();
            }
        }

        private void OnButtonClicked()
        {
            // Until a callback is set, clicks do nothing.
            if(this.onButtonClickedCallback == null)
                return;

            this.onButtonClickedCallback.Invoke();
        }

        /// <summary>
        /// Only one callback is held; a new one replaces the previous, and null disables the
        /// button's effect.
        /// </summary>
        public void SetOnClickCallback(Action callback)
        {
            this.onButtonClickedCallback = callback;
        }
    }
}
