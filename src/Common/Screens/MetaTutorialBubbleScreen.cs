/*
 * Shows a tutorial bubble and turns clicks on its button into the OnBubbleButton event, while
 * IsShowing tracks visibility. Show attaches the click listener and Hide removes it, so each Show
 * should be matched by one Hide.
 */
using System;
using UnityGameBase.Core.XUI;

namespace Common.Screens
{
    public class MetaTutorialBubbleScreen : BaseScreen
    {
        public event Action OnBubbleButton;

        public bool IsShowing { get; private set; }

        public override void Show(Action onDone = null)
        {
            // Set before base.Show, and cleared only in Hide's completion callback, so IsShowing
            // stays true for the whole hide transition.
            IsShowing = true;
            base.Show(onDone);
            // The first Button under the screen instance is used here and again in Hide, so both
            // lookups must find the same button for the listener to be removed.
            Button button = screenInstance.gameObject.GetComponentInChildren<Button>();
            button.onClick.AddListener(OnClick);
        }

        public override void Hide(Action onDone = null)
        {
            Button button = screenInstance.gameObject.GetComponentInChildren<Button>();
            button.onClick.RemoveListener(OnClick);
            base.Hide(() =>
            {
                IsShowing = false;
                if (onDone != null)
                {
                    onDone();
                }
            });
        }

        private void OnClick()
        {
            if (OnBubbleButton != null)
            {
                OnBubbleButton();
            }
        }
    }
}
