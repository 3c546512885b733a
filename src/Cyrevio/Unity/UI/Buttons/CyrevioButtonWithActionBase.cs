/*
 * Button that runs one assignable callback when clicked and then hides itself. Assigning a
 * non-null callback shows the button, and assigning null hides it.
 */
namespace Cyrevio.Unity.UI.Buttons
{
    using System;
    using UnityEngine;

    // ReSharper disable once ClassNeverInstantiated.Global
    public abstract class CyrevioButtonWithActionBase<T> : CyrevioButtonBase<T> where T : MonoBehaviour
    {
        public event Action OnButtonClicked; 

        protected CyrevioButtonWithActionBase()
        {
        }

        /// <summary>
        /// Does not call the base Start, so it skips the missing-button exception; it registers the
        /// click itself and starts hidden.
        /// </summary>
        protected override void Start()
        {
            MyButton.onClick.AddListener(InvokeButtonAction);
            this.HideButton();
        }

        public override void InvokeButtonAction()
        {
            this.InvokeButtonActionInternal();
            this.HideButton();
        }

        protected void InvokeButtonActionInternal()
        {
            if (OnButtonClicked != null)
            {
                OnButtonClicked();
            }
        }

        public virtual void SetAction(Action confirmDelegate)
        {
            this.SetActionInternal(confirmDelegate);
            if (confirmDelegate != null)
            {
                this.ShowButton();
            }
            else
            {
                this.HideButton();
            }
        }

        protected void SetActionInternal(Action confirmDelegate)
        {
            // Assignment replaces any earlier subscribers rather than adding to them, so only the
            // latest callback runs.
            OnButtonClicked = confirmDelegate;
        }
    }
}
