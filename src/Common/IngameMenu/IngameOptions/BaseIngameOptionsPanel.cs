/*
 * Base for in-game option panels. Each panel reports its OptionsState and relays its toggle's
 * value changes through ActivateButtonClickEvent, tagged with that state. Setup must be called to
 * attach the toggle listener, and Deregister removes it. Show and Hide only switch the game
 * object's active state.
 */
using System;

using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.IngameMenu.IngameOptions
{
    public abstract class BaseIngameOptionsPanel : MonoBehaviour
    {
        [SerializeField] protected Toggle activateToggle;

        public Toggle Toggle
        {
            get { return this.activateToggle; }
        }

        public abstract OptionsState ScreenState { get; }

        public event Action<OptionsState, bool> ActivateButtonClickEvent;

        public virtual void Setup()
        {
			this.activateToggle.onValueChanged.AddListener(OnActivateButtonClicked);
        }

        public virtual void Deregister()
        {
			this.activateToggle.onValueChanged.RemoveListener(OnActivateButtonClicked);
        }

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The event carries the panel's ScreenState, so one listener can tell panels apart.
        /// Nothing happens when there are no subscribers.
        /// </summary>
        private void OnActivateButtonClicked(bool selected)
        {
            if(this.ActivateButtonClickEvent != null)
            {
                this.ActivateButtonClickEvent(this.ScreenState, selected);
            }
        }
    }
}
