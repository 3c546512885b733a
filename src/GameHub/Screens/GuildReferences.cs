/*
 * Holds the scene references for the guild screen: its four guild panels, the create and
 * go-to-my-guild buttons with their tooltip, the guild label, the locked-state transform and two
 * button text colours.
 */
using Common.Unity.UI.ToolTips;
using UnityEngine;
using Common.Unity.Utilities;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
    public class GuildReferences : BaseMainMenuReferences
    {
        public GuildListPanel guildListPanel;
        public GuildCreatePanel guildCreatePanel;
        public GuildOverviewPanel guildOverviewPanel;
        public GuildEditPanel guildEditPanel;
        public GameObject createButtonPanel;
        public LocalizedTextComponent guildLabel;
        public Button createGuildButton;
        public Button gotoMyGuildButton;
        public ToolTipComponent buttonToolTip;
        public Color normalButtonTextColor = Color.white;
        /// <summary>
        /// Red, green and blue are equal, so the locked text colour is a mid grey next to the
        /// default white.
        /// </summary>
        public Color lockedButtonTextColor = new Color(0.5882353f, 0.5882353f, 0.5882353f);
        public Transform guildLockedTransform;
    }
}
