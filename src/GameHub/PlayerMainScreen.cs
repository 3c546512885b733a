/*
 * Drives the player main menu. Show looks up the PlayerMainReferences under the screen instance,
 * sets the name and login texts, hooks each button to a handler that raises the matching public
 * event, and locks or unlocks guild and mail by authentication type. Hide removes the same
 * listeners before calling the base Hide, and SetupButtons can run in between to reapply lock,
 * offline and tooltip state. The refs field is shared by all three but is only set in Show, so
 * Show has to run before Hide or SetupButtons.
 */
using System;
using Common;
using Common.Net;
using Common.Unity.UI.ToolTips;
using UnityEngine;
using UnityEngine.UI;

namespace GameHub
{
    public class PlayerMainScreen : GameHub.Screens.BaseMainMenuScreen
    {
        /// <summary>
        /// Each event is raised from the click handler of its button while the screen is shown;
        /// AmanacClickEvent belongs to the almanac button.
        /// </summary>
        public event Action LogInOutClickEvent;
        public event Action MailClickEvent;
        public event Action FriendsClickEvent;
        public event Action OptionClickEvent;
        public event Action QuitClickEvent;
        public event Action GuildsClickEvent;
        public event Action TournamentsClickEvent;
        public event Action AmanacClickEvent;
        public event Action PlayerProfileClickEvent;
        public event Action EloRanksClickEvent;

        private PlayerMainReferences refs;

        public enum ButtonType
        {
            FRIENDS,
            MAIL,
            LOGIN,
            GUILDCHAT,
        }

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);
            // Looked up after base.Show, from screenInstance; this is the only place refs is
            // assigned.
            this.refs = screenInstance.GetComponentInChildren<PlayerMainReferences>();

            SetupTexts();

            // Every listener added here is removed in Hide; calling Show twice without Hide
            // between them would register each handler twice, and one click would then raise its
            // event twice.
            refs.optionsButton.onClick.AddListener(HandleOnOptionClicked);
            refs.loginButton.onClick.AddListener(HandleOnLogInOutClicked);
            refs.mailButton.onClick.AddListener(HandleOnMailClicked);
            refs.friendsButton.onClick.AddListener(HandleOnFriendsClicked);
            refs.guildButton.onClick.AddListener(HandleOnGuildsClicked);
            refs.tournamentButton.onClick.AddListener(HandleOnTournamentsClicked);
            refs.almanacButton.onClick.AddListener(HandleOnAlmanacClicked);
            refs.playerProfileButton.onClick.AddListener(HandleOnPlayerProfileClicked);
            refs.eloRanksButton.onClick.AddListener(HandleOnEloRanksClicked);

            // Friends is unlocked for every authentication type; only guild and mail depend on it
            // below.
            refs.friendsLockedTransform.gameObject.SetActive(false);
            refs.friendsLabel.color = refs.normalButtonTextColor;

            // Credentials login unlocks guild and mail; any other authentication type shows their
            // lock overlays and greys their labels with lockedButtonTextColor.
            if (CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Credentials)
            {
                refs.mailsLabel.color = refs.normalButtonTextColor;

                refs.guildLockedTransform.gameObject.SetActive(false);
                refs.mailsLockedTransform.gameObject.SetActive(false);

                refs.guildLabel.color = refs.normalButtonTextColor;
                refs.playerProfileLabel.color = refs.normalButtonTextColor;
                // The badge needs a non-null Mails object and at least one unread inbox message;
                // the null check comes first so GetUnreadInbox is never called on null.
                refs.mailReceivedImage.gameObject.SetActive(CommonNetworking.Instance.LocalPlayer.Mails != null && CommonNetworking.Instance.LocalPlayer.Mails.GetUnreadInbox().Count > 0);
            }
            else
            {
                refs.guildLockedTransform.gameObject.SetActive(true);
                refs.mailsLockedTransform.gameObject.SetActive(true);

                refs.guildLabel.color = refs.lockedButtonTextColor;
                refs.mailsLabel.color = refs.lockedButtonTextColor;
                refs.playerProfileLabel.color = refs.normalButtonTextColor;
                refs.mailReceivedImage.gameObject.SetActive(false);
            }

            // quitButton is optional, so it is only wired when present.
            if (refs.quitButton != null)
            {
                refs.quitButton.onClick.AddListener(HandleOnQuitClicked);
            }
        }

        public override void Hide(Action onDone = null)
        {
            refs.optionsButton.onClick.RemoveListener(HandleOnOptionClicked);
            refs.loginButton.onClick.RemoveListener(HandleOnLogInOutClicked);
            refs.mailButton.onClick.RemoveListener(HandleOnMailClicked);
            refs.friendsButton.onClick.RemoveListener(HandleOnFriendsClicked);
            refs.guildButton.onClick.RemoveListener(HandleOnGuildsClicked);
            refs.tournamentButton.onClick.RemoveListener(HandleOnTournamentsClicked);
            refs.almanacButton.onClick.RemoveListener(HandleOnAlmanacClicked);
            refs.playerProfileButton.onClick.RemoveListener(HandleOnPlayerProfileClicked);
            refs.eloRanksButton.onClick.RemoveListener(HandleOnEloRanksClicked);

            if (refs.quitButton != null)
            {
                refs.quitButton.onClick.RemoveListener(HandleOnQuitClicked);
            }

            base.Hide(onDone);
        }

        /// <summary>
        /// Reapplies overlays, tooltips and label colors for a given authentication type and
        /// connectivity flag, using the refs set by Show.
        /// </summary>
        public void SetupButtons(AuthenticationType authType, bool isOffline)
        {
            // hasAccount is true for every type except Credentials, the case in which Show locks
            // guild and mail. Example: non-Credentials online shows the guild and mail locks and
            // no offline overlays; non-Credentials offline shows only the mail lock; Credentials
            // offline shows no locks but the offline guild and friends overlays.
            bool hasAccount = authType != AuthenticationType.Credentials;

            refs.guildLockedTransform.gameObject.SetActive(hasAccount && !isOffline);
            refs.mailsLockedTransform.gameObject.SetActive(hasAccount);

            refs.offlineGuildTransform.gameObject.SetActive(!hasAccount && isOffline);
            refs.offlineFriendsTransform.gameObject.SetActive(!hasAccount && isOffline);
            // The offline mail overlay is hidden in every case.
            refs.offlineMailsTransform.gameObject.SetActive(false);
            refs.offlineShowLeaderboardTransform.gameObject.SetActive(isOffline);
            refs.offlineLoginTransform.gameObject.SetActive(isOffline);

            // On desktop the guild, friends, mail and leaderboard tooltips stay enabled; elsewhere
            // they depend on the offline conditions, and the mail tooltip stays off. The login
            // tooltip follows isOffline on every platform.
            refs.offlineGuildTooltip.enabled = GameRoot.IsDesktop() || (!hasAccount && isOffline);
            refs.offlineFriendsTooltip.enabled = GameRoot.IsDesktop() || isOffline;
            refs.offlineMailsTooltip.enabled = GameRoot.IsDesktop();
            refs.offlineShowLeaderboardTooltip.enabled = GameRoot.IsDesktop() || (!hasAccount && isOffline);
            refs.offlineLoginTooltip.enabled = isOffline;

            // Offline, three tooltips share the offline_not_available key; online each gets its
            // own key back, so both branches are needed for the keys to follow a change in
            // connectivity.
            if(isOffline)
            {
                refs.offlineGuildTooltip.TextLocaKey = "offline_not_available";
                refs.offlineFriendsTooltip.TextLocaKey = "offline_not_available";
                refs.offlineShowLeaderboardTooltip.TextLocaKey = "offline_not_available";
            }
            else
            {
                refs.offlineGuildTooltip.TextLocaKey = "tooltip_guild";
                refs.offlineFriendsTooltip.TextLocaKey = "tooltip_friends";
                refs.offlineShowLeaderboardTooltip.TextLocaKey = "tooltip_profile";
            }

            refs.offlineMailsTooltip.TextLocaKey = "tooltip_mail";

            refs.playerProfileLabel.color = refs.normalButtonTextColor;
            refs.friendsLabel.color = refs.normalButtonTextColor;

            if (authType == AuthenticationType.Credentials)
            {
                refs.guildLabel.color = refs.normalButtonTextColor;
                refs.mailsLabel.color = refs.normalButtonTextColor;
                // Unlike Show, the unread badge is also hidden while offline.
                refs.mailReceivedImage.gameObject.SetActive(!isOffline && CommonNetworking.Instance.LocalPlayer.Mails != null && CommonNetworking.Instance.LocalPlayer.Mails.GetUnreadInbox().Count > 0);
            }
            else
            {
                refs.guildLabel.color = refs.lockedButtonTextColor;
                refs.mailsLabel.color = refs.lockedButtonTextColor;
                refs.mailReceivedImage.gameObject.SetActive(false);
            }

            // The quit button is hidden whenever this method runs, whatever the arguments.
            if (refs.quitButton != null)
            {
                refs.quitButton.gameObject.SetActive(false);
            }
        }

        private void HandleOnQuitClicked()
        {
            TrySend(QuitClickEvent);
        }

        private void HandleOnEloRanksClicked()
        {
            TrySend(EloRanksClickEvent);
        }

        private void HandleOnGuildsClicked()
        {
            TrySend(GuildsClickEvent);
        }

        private void SetupTexts()
        {
            SetPlayerName();
            SetLogInOutButtonText();
        }

        private void SetPlayerName()
        {
            // playerNameLabel is optional; without it the name is not shown.
            if (refs.playerNameLabel != null) refs.playerNameLabel.text = CommonNetworking.Instance.LocalPlayer.GetLoggedInUserName();
        }

        private void SetLogInOutButtonText()
        {
            // With Credentials authentication the button gets the logout text key; any other type
            // gets the login key.
            if (CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Credentials)
            {
                refs.loginText.Key = "mainmenu_logout_btn";
            }
            else
            {
                refs.loginText.Key = "mainmenu_login_btn";
            }
        }

        private void HandleOnFriendsClicked()
        {
            TrySend(FriendsClickEvent);
        }

        private void HandleOnTournamentsClicked()
        {
            TrySend(TournamentsClickEvent);
        }

        private void HandleOnMailClicked()
        {
            TrySend(MailClickEvent);
        }

        private void HandleOnLogInOutClicked()
        {
            TrySend(LogInOutClickEvent);
        }

        /// <summary>
        /// These three handlers raise their events directly instead of through TrySend; the null
        /// check skips the call when nothing is subscribed.
        /// </summary>
        private void HandleOnOptionClicked()
        {
            if (OptionClickEvent != null)
            {
                OptionClickEvent();
            }
        }

        private void HandleOnAlmanacClicked()
        {
            if (AmanacClickEvent != null)
            {
                AmanacClickEvent();
            }
        }

        private void HandleOnPlayerProfileClicked()
        {
            if (PlayerProfileClickEvent != null)
            {
                PlayerProfileClickEvent();
            }
        }    
    }

}
