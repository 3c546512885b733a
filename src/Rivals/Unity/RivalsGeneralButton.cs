/*
 * Wraps the required Button so its interactable flag follows the object's visibility, and lets
 * callers add click callbacks. SetOnClickCallback adds a listener on every call, so callbacks pile
 * up until DeactivateButton removes them all and hides the button.
 */
using UnityEngine;
using UnityGameBase;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Localization;
using UnityGameBase.Core.Globalization;
using Common.GameLogic.Model;
using System;

namespace Rivals.Unity
{
    [RequireComponent(typeof(Button))]
    public class RivalsGeneralButton : GameComponent<GameRoot>
    {
        private Button button;
        void Awake()
        {
            // Cached once here. ShowButton and HideButton called before Awake skip the
            // interactable change, and SetOnClickCallback logs an error.
            button = gameObject.GetComponent<Button>();
        }

        public void ShowButton()
        {
            if(button != null)
            {
                button.interactable = true;
            }
            gameObject.SetActive(true);
        }

        public void HideButton()
        {
            if (button != null)
            {
                button.interactable = false;
            }
            gameObject.SetActive(false);
        }

        public void SetOnClickCallback(Action action)
        {
            if(this.button == null)
            {
                Debug.LogError("Button component not found!");
                return;
            }
            this.button.onClick.AddListener(() => { action(); });
        }

        public void DeactivateButton()
        {
            this.button.onClick.RemoveAllListeners();
            this.HideButton();
        }
    }

}
