/*
 * Keeps the main menu's mail button highlight in step with the unread inbox. Each incoming mail
 * shows a ticker overlay and refreshes the highlight, and loading the main menu refreshes it as
 * well. The highlight is on only while unread mail exists and the mail screen is not visible.
 */
using Common;
using Common.Net;
using Common.Screens;
using Common.Unity.Utilities;
using GameHub.Screens;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.XUI;
using MailSystem = Common.Net.MailSystem;

namespace GameHub.Handlers
{
    public class MailReceivedHandler : MonoBehaviour
    {
        #region Fields

        private MainMenuScreen mainMenuScreen;
        private MailScreen mailScreen;
        private bool hasMail;

        #endregion

        #region Unity Lifecycle

        private void Start()
        {
            // Both screens are looked up once here; the handlers and OnDestroy rely on these
            // references.
            mainMenuScreen = ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");
            mailScreen = ScreenManager.Instance.GetScreen<MailScreen>("Mail");
            CommonNetworking.Instance.LocalPlayer.Mails.IncomingMailEvent += OnIncomingMail;
            mainMenuScreen.MainMenuLoaded += OnMainMenuLoaded;
        }

        private void OnDestroy()
        {
            CommonNetworking.Instance.LocalPlayer.Mails.IncomingMailEvent -= OnIncomingMail;
            mainMenuScreen.MainMenuLoaded -= OnMainMenuLoaded;
        }

        #endregion

        #region Event Callbacks

        private void OnIncomingMail()
        {
            MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlayWithLoca("mainmenu_message_message", "mail_new_mail_text", null);
            UpdateFlashlight();
        }

        private void OnMainMenuLoaded()
        {
            UpdateFlashlight();
        }

        #endregion

        #region Handle Flashlight

        private void ShowFlashlight(bool show)
        {
            mainMenuScreen.EnableFlashlightForButton(MainMenuScreen.ButtonType.MAIL, show);
        }

        private void UpdateFlashlight()
        {
            List<MailSystem.Mail> unreadInbox = CommonNetworking.Instance.LocalPlayer.Mails.GetUnreadInbox();
            hasMail = unreadInbox.Count > 0;
            // For example, two unread mails with the mail screen open turn the highlight off, and
            // closing that screen does not turn it back on until the next mail or main menu load.
            ShowFlashlight(hasMail && !mailScreen.IsScreenVisible);
        }

        #endregion
    }
}
