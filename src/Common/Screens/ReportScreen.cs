/*
 * A screen where the user reports a player. Show looks up the references on the instantiated
 * screen, wires the button and input listeners and resets the form, and Hide removes those
 * listeners. Setup stores the player name and writes it to the header whenever references exist,
 * so it can be called before or after Show. Pressing send raises SendClicked with a reason taken
 * from the toggles and the typed text.
 */
using Common.PlayerAccount.Blacklist;
using GameHub.Screens;
using System;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace Common.Screens
{
    /// <summary>
    /// Scene-side references found on the screen instance. backButtons comes from the base class.
    /// </summary>
    public class ReportReferences : BaseMainMenuReferences
    {
        public LocalizedTextComponent headerText;
        public InputField descriptionInput;
        public Toggle antisocialToggle;
        public Toggle unsportsmanlikeToggle;
        public Button sendButton;
        public UnityEngine.UI.Text lettersLeftText;
        public GameObject reportInfo;
    }

    public class ReportScreen : BaseMainMenuScreen
    {
        ReportReferences refs;
        string playerName;

        public event Action<ReportReason, string> SendClicked;
        public event Action CancelClicked;

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);
            // Looked up again on each Show. Before the first Show refs is null, and Setup only
            // stores the name.
            refs = screenInstance.gameObject.GetComponentInChildren<ReportReferences>();

            refs.sendButton.onClick.AddListener(OnSendClicked);

            foreach (var button in refs.backButtons)
            {
                button.onClick.AddListener(OnBackClicked);
            }

            refs.descriptionInput.text = string.Empty;
            refs.descriptionInput.onValueChanged.AddListener(OnDescriptionEntered);
            // Called by hand with an empty string so the counter resets and the send button starts
            // disabled.
            OnDescriptionEntered(string.Empty);

            // Cleared first, then SetupInternal writes back any name stored by an earlier Setup.
            refs.headerText.text = string.Empty;
            // The extra info block is shown only while in game.
            refs.reportInfo.SetActive(SceneHelper.IsInGame);

            SetupInternal();
        }

        public override void Hide(Action onDone = null)
        {
            base.Hide(onDone);

            refs.sendButton.onClick.RemoveListener(OnSendClicked);

            foreach (var button in refs.backButtons)
            {
                button.onClick.RemoveListener(OnBackClicked);
            }

            refs.descriptionInput.onValueChanged.RemoveListener(OnDescriptionEntered);
        }

        public void Setup(string playerName)
        {
            this.playerName = playerName;
            SetupInternal();
        }

        private void SetupInternal()
        {
            if (refs != null)
            {

                refs.headerText.text = playerName;
            }
        }

        /// <summary>
        /// The counter is 360 minus the current text length; for example, 12 typed characters show
        /// 348. The send button is enabled only when the new text is non-empty.
        /// </summary>
        private void OnDescriptionEntered(string description)
        {
            var lettersLeft = 360 - refs.descriptionInput.text.Length;
            refs.lettersLeftText.text = new LString("mainmenu_guild_create_nameLeft").Params(lettersLeft);
            refs.sendButton.interactable = !string.IsNullOrEmpty(description);
        }

        private void OnSendClicked()
        {
            // With no subscriber, nothing is read from the form.
            if (SendClicked != null)
            {
                // Antisocial wins when both toggles are on. With neither on, the reason stays
                // UNKNOWN.
                ReportReason reason = ReportReason.UNKNOWN;
                if (refs.antisocialToggle.isOn)
                {
                    reason = ReportReason.ANTI_SOCIAL;
                }
                else if (refs.unsportsmanlikeToggle.isOn)
                {
                    reason = ReportReason.UNSPORTSMANLIKE;
                }

                SendClicked(reason, refs.descriptionInput.text);
            }
        }

        private void OnBackClicked()
        {
            if (CancelClicked != null)
                CancelClicked();
        }
    }
}
