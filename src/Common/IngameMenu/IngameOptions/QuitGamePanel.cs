/*
 * The quit confirmation panel of the in-game options. Between Setup and Deregister its two
 * buttons, which are UnityGameBase XUI buttons, forward their clicks as QuitButtonClickEvent and
 * CancelQuitButtonClickEvent.
 */
using System;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.IngameMenu.IngameOptions
{
    /// <summary>The quit panel of the in-game options: asks whether to leave the game.</summary>
    public class QuitGamePanel : BaseIngameOptionsPanel
    {
        [SerializeField] private Button quitButton;
        [SerializeField] private Button cancelButton;

        public event Action QuitButtonClickEvent;
        public event Action CancelQuitButtonClickEvent;

        /// <summary>
        /// Tells the options screen that this panel is the QUITGAME state.
        /// </summary>
        public override OptionsState ScreenState
        {
            get { return OptionsState.QUITGAME; }
        }

        /// <summary>
        /// Setup must be paired with Deregister; calling Setup twice adds the click listeners
        /// twice.
        /// </summary>
        public override void Setup()
        {
            base.Setup();
            quitButton.onClick.AddListener(OnQuitClicked);
            cancelButton.onClick.AddListener(OnCancelClicked);
        }

        public override void Deregister()
        {
            base.Deregister();
            quitButton.onClick.RemoveListener(OnQuitClicked);
            cancelButton.onClick.RemoveListener(OnCancelClicked);
        }

        private void OnQuitClicked()
        {
            // A click with no subscriber does nothing.
            if (QuitButtonClickEvent != null)
                QuitButtonClickEvent();
        }

        private void OnCancelClicked()
        {
            if (CancelQuitButtonClickEvent != null)
                CancelQuitButtonClickEvent();
        }
    }
}
