/*
 * Shows and hides three background panels, each looked up by name through ScreenManager every time
 * it is accessed. Each panel has a static flag, and Show or Hide is called only when the requested
 * state differs from that flag. Repeated requests are therefore no-ops: calling ShowLeftPanel()
 * twice shows the left panel once. The flags change only inside these methods, so they record what
 * this class last asked for, not what another caller did to the same screens.
 */
using GameHub.Screens;
using UnityGameBase.Core.XUI;

namespace GameHub.Misc
{
    public static class ScreenBackgroundPanel
    {
        /// <summary>
        /// True after ShowLeftPanel(true) has shown the panel, and false again after
        /// ShowLeftPanel(false) has hidden it.
        /// </summary>
        private static bool isShowingLeft = false;

        private static MainMenuBackgroundPanel ScreenLeft
        {
            get { return ScreenManager.Instance.GetScreen<MainMenuBackgroundPanel>("MainMenuBackgroundPanel"); }
        }

        /// <summary>
        /// Asking to hide a panel this class never showed does nothing, and asking to show it again
        /// while its flag is set does nothing.
        /// </summary>
        public static void ShowLeftPanel(bool show = true)
        {
            if (show && !isShowingLeft)
            {
                ScreenLeft.Show();
                isShowingLeft = true;
            }
            else if (isShowingLeft && !show)
            {
                ScreenLeft.Hide();
                isShowingLeft = false;
            }
        }

        private static bool isShowingSmallCentered = false;

        private static MainMenuBackgroundPanel ScreenSmallCentered
        {
            get { return ScreenManager.Instance.GetScreen<MainMenuBackgroundPanel>("MainMenuBackgroundPanelTwo"); }
        }

        /// <summary>
        /// On non-desktop platforms this skips the call entirely, so even a hide request leaves the
        /// small centered panel and its flag unchanged.
        /// </summary>
        public static void ShowSmallCenteredPanelOnDesktop(bool show = true)
        {
            if (GameRoot.IsDesktop())
                ShowSmallCenteredPanel(show);
        }

        public static void ShowSmallCenteredPanel(bool show = true)
        {
            if (show && !isShowingSmallCentered)
            {
                ScreenSmallCentered.Show();
                isShowingSmallCentered = true;
            }
            else if (isShowingSmallCentered && !show)
            {
                ScreenSmallCentered.Hide();
                isShowingSmallCentered = false;
            }
        }

        private static bool isShowingFullCentered = false;

        private static MainMenuBackgroundPanel ScreenFullCentered
        {
            get { return ScreenManager.Instance.GetScreen<MainMenuBackgroundPanel>("MainMenuBackgroundPanelThree"); }
        }

        public static void ShowFullCenteredPanel(bool show = true)
        {
            if (show && !isShowingFullCentered)
            {
                ScreenFullCentered.Show();
                isShowingFullCentered = true;
            }
            else if (isShowingFullCentered && !show)
            {
                ScreenFullCentered.Hide();
                isShowingFullCentered = false;
            }
        }
    }
}
