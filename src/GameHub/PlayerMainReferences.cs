/*
 * Holds the main menu's inspector-assigned widgets so that PlayerMainScreen can find them with
 * GetComponentInChildren when it is shown, then wire and recolor them. Each button sits with the
 * lock overlays, offline overlays, tooltips and labels that the screen switches by authentication
 * type and offline state. The two colors are what the screen gives to labels of usable and locked
 * buttons. No logic runs here; every value comes from the inspector or the field initializers.
 */
using Common.Unity.UI.ToolTips;
using GameHub.Screens;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.XUI;
using Button = UnityGameBase.Core.XUI.Button;
using Image = UnityEngine.UI.Image;
using LocalizedTextComponent = UnityGameBase.Core.XUI.LocalizedTextComponent;

namespace GameHub
{
        public class PlayerMainReferences : BaseMainMenuReferences
        {
            public Button optionsButton;
            public Button loginButton;
            public Button friendsButton;
            public Button mailButton;
            /// <summary>
            /// Shown only with Credentials authentication and at least one unread inbox message.
            /// </summary>
            public Image mailReceivedImage;
            /// <summary>
            /// May be left unassigned; the screen null-checks it before adding or removing its
            /// listener and before hiding it.
            /// </summary>
            public Button quitButton;
            public Button guildButton;
            public Button eloRanksButton;
            public Button tournamentButton;
            public Button almanacButton;
            public Button playerProfileButton;
            public LocalizedTextComponent loginText;

            /// <summary>
            /// Lock overlays that the screen shows or hides per authentication type; the friends
            /// overlay is always hidden on Show.
            /// </summary>
            public Transform friendsLockedTransform;
            public Transform guildLockedTransform;
            public Transform mailsLockedTransform;

            public Transform offlineFriendsTransform;
            public Transform offlineGuildTransform;
            public Transform offlineMailsTransform;
            public Transform offlineLoginTransform;

            public ToolTipComponent offlineFriendsTooltip;
            public ToolTipComponent offlineGuildTooltip;
            public ToolTipComponent offlineMailsTooltip;
            public ToolTipComponent offlineLoginTooltip;

            public Transform offlineShowLeaderboardTransform;
            public ToolTipComponent offlineShowLeaderboardTooltip;

            public Color normalButtonTextColor = Color.white;
            /// <summary>
            /// Mid grey: each channel is 150/255, about 0.59, while normalButtonTextColor defaults
            /// to white.
            /// </summary>
            public Color lockedButtonTextColor = new Color(150f / 255f, 150f / 255f, 150f / 255f);

            public LocalizedTextComponent playerNameLabel;
            public LocalizedTextComponent friendsLabel;
            public LocalizedTextComponent guildLabel;
            public LocalizedTextComponent mailsLabel;
            public LocalizedTextComponent playerProfileLabel;
        }
    
}
