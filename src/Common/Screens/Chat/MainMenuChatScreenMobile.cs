/*
 * The mobile main-menu chat, which lives in an expandable panel. Its three tab toggles (all,
 * guild, whisper) drive the guild and whisper panel display toggles. Show wires the panel's expand
 * event and the tab listeners after base Show has set refs. Hide unwires them, collapses an
 * expanded panel and then calls base Hide. Opening a whisper first expands the chat and selects a
 * tab if none was chosen, then starts the whisper through the base class.
 */
using Common.Unity.UI;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.Screens.Chat
{
    public class MainMenuChatScreenMobile : MainMenuBaseChatScreen
    {
        private MainMenuChatScreenMobileReferences mRefs;
        private Toggle lastSelectedChatTabToggle;

        public override void Show(System.Action onDone = null)
        {
            base.Show(onDone);
            // With `as`, a ChatReferences that is not the mobile subclass yields null and the next
            // lines throw, so the screen's references must be MainMenuChatScreenMobileReferences.
            mRefs = refs as MainMenuChatScreenMobileReferences;
            mRefs.exPanelChat.PanelExpandStarted += OnShowChatButtonClicked;
            // Each lambda passes its own toggle, so one handler serves all three tabs.
            mRefs.toggleChatTabAll.onValueChanged.AddListener(isActive => OnChatTabToggleClicked(mRefs.toggleChatTabAll, isActive));
            mRefs.toggleChatTabGuild.onValueChanged.AddListener(isActive => OnChatTabToggleClicked(mRefs.toggleChatTabGuild, isActive));
            mRefs.toggleChatTabWhisper.onValueChanged.AddListener(isActive => OnChatTabToggleClicked(mRefs.toggleChatTabWhisper, isActive));
        }

        public override void Hide(System.Action onDone = null)
        {
            mRefs.exPanelChat.PanelExpandStarted -= OnShowChatButtonClicked;
            // The lambdas added in Show cannot be removed one by one, so every runtime listener on
            // these toggles is cleared, including any added elsewhere.
            mRefs.toggleChatTabAll.onValueChanged.RemoveAllListeners();
            mRefs.toggleChatTabGuild.onValueChanged.RemoveAllListeners();
            mRefs.toggleChatTabWhisper.onValueChanged.RemoveAllListeners();

            // The panel is collapsed before base Hide de-initializes the chat panel.
            if (mRefs.exPanelChat.IsExpanded)
            {
                mRefs.exPanelChat.Show(false);
            }
            
            base.Hide(onDone);
        }

        public override void ActivateInput()
        {
            refs.chatPanel.ActivateInputField();
        }

        public override void BeginWhisperChat(string playerID, string displayName, bool isOnline)
        {
            ShowChat(true);
            base.BeginWhisperChat(playerID, displayName, isOnline);
        }

        /// <summary>
        /// Runs when the panel starts to expand. If IsExpanded is already true at that point, a
        /// temporary empty screen setting with the chat panel enabled for desktop and mobile is
        /// applied; otherwise the current state's settings are applied again.
        /// </summary>
        private void OnShowChatButtonClicked(ExpandablePanel panel)
        {
            var hide = mRefs.exPanelChat.IsExpanded;

            if (hide)
            {
                var tempScreenSettings = (UnityGameBase.Game.Instance as GameRoot).Mappings.ScreenSettings.GetEmptySettings();
                tempScreenSettings.desktopSettings.showChatPanel = true;
                tempScreenSettings.mobileSettings.showChatPanel = true;

                GameHub.Screens.ScreenSettingsCollection.ApplyScreenSettings(tempScreenSettings);

                tempScreenSettings.desktopSettings.showChatPanel = false;
                tempScreenSettings.mobileSettings.showChatPanel = false;
            }
            else
            {
                GameHub.Screens.ScreenSettingsCollection.ApplyCurrentStateSettings();
            }
        }

        /// <summary>
        /// Only called with true here. On showing, it selects the All tab if no tab was picked yet
        /// and clears the new-message indicator.
        /// </summary>
        private void ShowChat(bool show)
        {
            mRefs.exPanelChat.Show(show);

            if (show)
            {
                if (lastSelectedChatTabToggle == null)
                {
                    SelectChatTabToggle(mRefs.toggleChatTabAll);
                }

                mRefs.chatPanel.DeactivateNewMessageIndicator();
            }
        }

        private void OnChatTabToggleClicked(Toggle selectedToggle, bool isActive)
        {
            // onValueChanged also fires when a toggle turns off; only the toggle that turns on
            // selects a tab.
            if (isActive)
            {
                SelectChatTabToggle(selectedToggle);
            }
        }

        /// <summary>
        /// All turns on both the guild and whisper display toggles, Guild turns on only guild, and
        /// Whisper turns on only whisper.
        /// </summary>
        private void SelectChatTabToggle(Toggle selectedToggle)
        {
            lastSelectedChatTabToggle = selectedToggle;

            var guildToggleActive = selectedToggle == mRefs.toggleChatTabAll || selectedToggle == mRefs.toggleChatTabGuild;
            var whisperToggleActive = selectedToggle == mRefs.toggleChatTabAll || selectedToggle == mRefs.toggleChatTabWhisper;
            
            mRefs.toggleChatPanelGuild.SetToggleIsOn(guildToggleActive, sendNotification: true);
            mRefs.toggleChatPanelWhisper.SetToggleIsOn(whisperToggleActive, sendNotification: true);
        }
    }
}
