/*
 * Owns the main-menu chat screen for the component's lifetime: Start picks the desktop or mobile
 * chat screen and shows it, and Show toggles its visibility while subscribing the open-chat key
 * handler on desktop only. The showing flag makes Show act only on a change of state, so the
 * handler is not added twice. On destruction the handler is removed and the screen hidden.
 */
using GameSparks.Api.Messages;
using Common.Net;
using Common.Screens.Chat;
using Common.Unity;
using Common.Unity.Utilities;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Globalization;

namespace GameHub.Controllers
{
    public class ChatMenuController : MonoBehaviourSingleton<ChatMenuController>
    {
        #region properties

        MainMenuBaseChatScreen chatScreen;
        /// <summary>
        /// Last value passed to Show; false until Start's first call.
        /// </summary>
        bool showing;

        #endregion

        #region overrides

        void Start()
        {
            if (GameRoot.IsDesktop())
            {
                chatScreen = ScreenManager.Instance.GetScreen<ChatScreen>("ChatScreen");
            }
            else
            {
                chatScreen = ScreenManager.Instance.GetScreen<MainMenuChatScreenMobile>("ChatScreen");
            }

            Show();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            DetachKeyboardHandler();
            chatScreen.Hide(null);
        }

        #endregion

        #region private methods

        void AttachKeyboardHandler()
        {
            // ChatScreen
            if (GameRoot.IsDesktop())
            {
                KeyboardInputHandler.Instance.OnOpenChatWindow += OpenChat;
            }
        }

        void DetachKeyboardHandler()
        {
            // ChatScreen
            if (GameRoot.IsDesktop())
            {
                KeyboardInputHandler.Instance.OnOpenChatWindow -= OpenChat;
            }
        }

        void OpenChat()
        {
            // Pressing the open-chat key while the input already has focus does nothing.
            if (!chatScreen.IsInputFocused)
            {
                chatScreen.ActivateInput();
            }
        }

        #endregion

        #region public methods

        public void BeginExternalWhisper(string playerID, string displayName, bool isOnline)
        {
            chatScreen.BeginWhisperChat(playerID, displayName, isOnline);
        }

        public void Show(bool show = true)
        {
            // Repeated Show(true) or Show(false) calls fall through both branches and leave the
            // subscription unchanged.
            if (!showing && show)
            {
                chatScreen.Show(null);
                AttachKeyboardHandler();
            }
            else if (showing && !show)
            {
                chatScreen.Hide(null);
                DetachKeyboardHandler();
            }

            showing = show;
        }

        #endregion
    }
}
