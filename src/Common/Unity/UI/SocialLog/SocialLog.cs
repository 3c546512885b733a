/*
 * Links the social log on the "IngameOptions" screen (game log panel and chat) to keyboard input,
 * and exposes it to other code through a static Instance. Start registers the instance, subscribes
 * to the keyboard handler's open-chat and cancel events, and starts a coroutine that waits for the
 * ScreenManager and that screen to exist. Only then are the game log panel cleared, game chat
 * started, a GameLog component added and initialized, and the chat cheating logger initialized.
 * The remaining methods forward to the screen, which is fetched through ScreenManager on every
 * access rather than cached. OnDestroy removes the keyboard subscriptions and hides the screen.
 */
using System.Collections;
using System.Collections.Generic;

using Common.IngameMenu.IngameOptions;
using Common.Net;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Screens.SocialLog;
using Common.Unity.UI.SocialLog;
using Common.Unity.Utilities;
using UnityEngine;

using UnityEngine.EventSystems;
using UnityGameBase;
using UnityGameBase.Core;
using UnityGameBase.Core.Extensions;
using UnityGameBase.Core.XUI;

using Utilities = Common.Unity.Utilities.Utilities;

namespace Common.Unity.UI.SocialLog
{
    public class SocialLog : GameComponent<GameRoot>
    {
        private GameLog gameLog;

        /// <summary>
        /// Assigned in Start, so it stays null until this component's first Start has run.
        /// </summary>
        public static SocialLog Instance { get; private set; }

        private IngameOptionsScreen IngameOptionsScreen
        {
            get { return ScreenManager.Instance.GetScreen<IngameOptionsScreen>("IngameOptions"); }
        }

        /// <summary>
        /// Read-only view of the screen's state; change it through SetScreenState.
        /// </summary>
        public SocialLogState CurrentState
        {
            get { return IngameOptionsScreen.CurrentSocialLogState; }
        }

        #region MonoBehaviour methods
        private void Start()
        {
            Instance = this;

            MonoBehaviourSingleton<KeyboardInputHandler>.Instance.OnOpenChatWindow += this.OpenChatWindow;
            MonoBehaviourSingleton<KeyboardInputHandler>.Instance.OnCancelCommand += this.CloseChatWindow;

            StartCoroutine(WaitForSocialLogScreen());
        }

        /// <summary>
        /// Polls once per frame because the screen may not exist yet when Start runs, and the setup
        /// below needs its panels.
        /// </summary>
        private IEnumerator WaitForSocialLogScreen()
        {
            while (ScreenManager.Instance == null || IngameOptionsScreen == null)
            {
                yield return new WaitForEndOfFrame();
            }

            IngameOptionsScreen.GameLogPanel.Clear();
            IngameOptionsScreen.ChatPanel.BeginGameChat();
            gameLog = this.AddComponentIfNotExists<GameLog>();
            gameLog.Init();

            // init cheating logger
            MonoBehaviourSingleton<ChatCheatingComponent>.Instance.Init(IngameOptionsScreen);
        }

        private void OnDestroy()
        {
            MonoBehaviourSingleton<KeyboardInputHandler>.Instance.OnOpenChatWindow -= this.OpenChatWindow;
            MonoBehaviourSingleton<KeyboardInputHandler>.Instance.OnCancelCommand -= this.CloseChatWindow;

            IngameOptionsScreen.Hide();
        }
        #endregion

        #region public methods
        public void ShowLog(bool show)
        {
            if (show)
            {
                ShowLog();
            }
            else
            {
                HideLog();
            }
        }

        /// <summary>
        /// setOtherHudsVisibility is passed through unchanged; the screen decides what it affects.
        /// </summary>
        public void SetScreenState(SocialLogState state, bool setOtherHudsVisibility = true)
        {
            IngameOptionsScreen.SetSocialLogState(state, setOtherHudsVisibility);
        }

        /// <summary>
        /// True when there is no event system, nothing is selected, or the selected object has no
        /// InputField, so the chat hotkey is ignored while the player is typing into a field.
        /// </summary>
        private bool IsNoInputFieldSelected()
        {
            return EventSystem.current == null || EventSystem.current.currentSelectedGameObject == null || EventSystem.current.currentSelectedGameObject.GetComponent<InputField>() == null;
        }

        #endregion

        #region private methods

        private void OpenChatWindow()
        {
            // Chat opens only when no window-layer overlay is showing and no input field has
            // focus.
            if (!OverlayGenerator.Instance.IsShowingOverlay(OverlayLayer.WINDOW) && IsNoInputFieldSelected())
            {
                IngameOptionsScreen.SetSocialLogState(SocialLogState.CHAT);
            }
        }

        public void BeginWhisperChat(string playerID, string displayName, bool isOnline)
        {
            IngameOptionsScreen.BeginWhisperChat(playerID, displayName, isOnline);
        }

        private void CloseChatWindow()
        {
            // Cancel acts only when the log is not already OFF, so repeated cancel presses set the
            // state once.
            if (IngameOptionsScreen.CurrentSocialLogState != SocialLogState.OFF)
            {
                IngameOptionsScreen.SetSocialLogState(SocialLogState.OFF);
            }
        }

        private bool IsInGuild()
        {
            // The && stops at an Invalid authentication type, so the local player's details are
            // read only after a valid login.
            return CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.Invalid && CommonNetworking.Instance.LocalPlayer.Details.IsInGuild();
        }

        private void ShowLog()
        {
            IngameOptionsScreen.Show();
        }

        private void HideLog()
        {
            IngameOptionsScreen.Hide();
        }
        #endregion

        /// <summary>
        /// Returns the game log panel's accumulated text.
        /// </summary>
        public string GetGameLog()
        {
            return IngameOptionsScreen.GameLogPanel.GameLog;
        }

        /// <summary>
        /// Returns the chat panel's current text.
        /// </summary>
        public string GetGameChat()
        {
            return IngameOptionsScreen.ChatPanel.GetText();
        }
    }
}
