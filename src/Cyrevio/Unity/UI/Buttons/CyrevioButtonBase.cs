/*
 * Base for UI buttons that each register a static per-type Instance in Awake. Start wires the
 * first child Button's click to the abstract InvokeButtonAction, and OnDestroy clears that
 * Button's click listeners. Showing and hiding toggle the Button's GameObject, while the
 * interactable setters toggle its interactable flag. Every one of these changes raises
 * OnButtonSetActive or OnButtonSetInactive.
 */
namespace Cyrevio.Unity.UI.Buttons
{
    using System;
    using Common.GameLogic.Controllers;
    using Common.GameLogic.Model;
    using UnityEngine;
    using UnityGameBase;
    using UnityGameBase.Core.XUI;
    // ReSharper disable once ClassNeverInstantiated.Global
    public abstract class CyrevioButtonBase<T> : GameComponent<GameRoot> where T : MonoBehaviour
    {
        private Button myButton;

        protected CyrevioButtonBase()
        {
        }

        public event Action OnButtonSetActive;
        public event Action OnButtonSetInactive;

        public bool IsButtonEnabled
        {
            // True only when the button is both active in the hierarchy and interactable; a
            // visible but disabled button reports false.
            get { return MyButton.gameObject.activeInHierarchy && MyButton.interactable; }
        }

        protected Button MyButton
        {
            get
            {
                // Cached after the first successful lookup; if no child Button exists, the search
                // repeats on every access.
                if (myButton == null)
                {
                    if (gameObject != null)
                    {
                        myButton = gameObject.GetComponentInChildren<Button>();
                    }
                    else
                    {
                        throw new UnityException("CyrevioButtonBase<T> :: gameObject == null.");
                    }
                }

                return myButton;
            }
        }

        /// <summary>
        /// Static on a generic type, so each closed T has its own Instance, and the last T to run
        /// Awake overwrites it.
        /// </summary>
        public static T Instance { get; private set; }

        protected virtual void Awake()
        {
            Instance = gameObject.GetComponent<T>();
        }

        protected virtual void Start()
        {
            if (MyButton != null)
            {
                MyButton.onClick.AddListener(this.InvokeButtonAction);
            }
            else
            {
                throw new UnityException("CyrevioButtonBase<T> :: Could not find a button in children.");
            }
        }

        protected virtual void OnDestroy()
        {
            // Removes every click listener on the Button, including any that other code added.
            this.MyButton.onClick.RemoveAllListeners();
        }

        public virtual void ShowButton()
        {
            MyButton.gameObject.SetActive(true);
            this.TrySend(this.OnButtonSetActive);
        }

        public virtual void HideButton()
        {
            MyButton.gameObject.SetActive(false);
            this.TrySend(this.OnButtonSetInactive);
        }

        protected virtual void SetButtonInteractable()
        {
            this.MyButton.interactable = true;
            this.TrySend(this.OnButtonSetActive);
        }

        protected virtual void SetButtonNotInteractable()
        {
            this.MyButton.interactable = false;
            this.TrySend(this.OnButtonSetInactive);
        }

        /// <summary>
        /// Both overloads ignore their arguments and defer to the parameterless versions, so
        /// subclasses can override either form.
        /// </summary>
        protected virtual void SetButtonInteractable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            this.SetButtonInteractable();
        }

        protected virtual void SetButtonNotInteractable(CommonGameActionState actionState, DelayedControllerEvent delayedEvent)
        {
            this.SetButtonNotInteractable();
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        protected void TrySend(Action action)
        {
            // An event with no subscribers is null, so this check keeps Show, Hide and the
            // interactable setters from throwing.
            if (action != null)
            {
                action();
            }
        }

        public abstract void InvokeButtonAction();
    }
}
