/*
 * Stores, for each main menu state, which panels and tutorial elements are visible, with separate
 * flag sets for desktop and mobile. ScreenSettingsCollection maps GameHubMenuStates values to
 * ScreenSettings assets, falling back to a default asset for unlisted states, and also holds a
 * separate empty asset. The static Apply methods reach the collection through the game root's
 * mappings, pick desktop or mobile flags with GameRoot.IsDesktop(), and push them to the
 * background panels, the main menu and the chat controller. The tutorial flags are not applied;
 * they are read on demand through the CanShow methods.
 */
using System;
using System.Collections.Generic;

using GameHub.Controllers;
using GameHub.Misc;
using GameHub.States;

using UnityEngine;
using UnityEngine.Serialization;


namespace GameHub.Screens
{
    /// <summary>
    /// In EnableSettings every panel flag defaults to false and both tutorial flags default to
    /// true.
    /// </summary>
    [Serializable()]
    [CreateAssetMenu(menuName = "Cyrevio/Screen Settings")]
    public class ScreenSettings : ScriptableObject
	{
        [Serializable]
        public class EnableSettings 
        {
            /// <summary>
            /// FormerlySerializedAs lets assets saved under the older capitalised field names load
            /// into these fields.
            /// </summary>
            [FormerlySerializedAs("ShowBackgroundPanel")]
            public bool showBackgroundPanel = false;
            [FormerlySerializedAs("ShowBackgroundPanelSmallCentered")]
            public bool showBackgroundPanelSmallCentered = false;
            [FormerlySerializedAs("ShowBackgroundPanelFullCentered")]
            public bool showBackgroundPanelFullCentered = false;
            [FormerlySerializedAs("ShowGamesPanel")]
            public bool showGamesPanel = false;
            [FormerlySerializedAs("ShowAvatarPanel")]
            public bool showAvatarPanel = false;
            [FormerlySerializedAs("ShowShopPanel")]
            public bool showShopPanel = false;
            [FormerlySerializedAs("ShowChatPanel")]
            public bool showChatPanel = false;
            /// <summary>
            /// The data for this flag was previously serialized under ShowMetaTutorial, not under a
            /// name matching the field.
            /// </summary>
            [FormerlySerializedAs("ShowMetaTutorial")]
            public bool showMetaTutorialMessageBox = true;
            public bool showMetaTutorialCandamirBubble = true;
        }

        /// <summary>
        /// Only one of these two sets is read, chosen by GameRoot.IsDesktop().
        /// </summary>
        [SerializeField]
        public EnableSettings desktopSettings;
        [SerializeField]
        public EnableSettings mobileSettings;
    }

    [Serializable()]
    [CreateAssetMenu(menuName = "Cyrevio/Screen Settings Collection")]
    public class ScreenSettingsCollection : ScriptableObject
	{
        // ---------------------------------------------------------------------

        #region Methods

        public ScreenSettings GetEmptySettings()
        {

            return emptySettings;
        }

        public ScreenSettings GetScreenSettings(string menuState)
        {
            // This is a linear search comparing enum names as strings, so the first entry wins if
            // a state is listed twice, and an unknown name gets defaultSettings.
            SettingsMapping mapping = screenSettings.Find(s => s.screenState.ToString() == menuState);
            if (mapping == null)
            {
                return defaultSettings;
            }
            // This is null if the matching entry has no asset assigned; ApplyScreenSettings would
            // then throw, while the CanShow methods answer true.
            return mapping.screenSettings;
        }

        public ScreenSettings GetScreenSettings(GameHubMenuStates menuState)
        {
            // Because lookup goes through the enum's name, GameHubMenuStates.X and the string "X"
            // resolve to the same asset.
            return GetScreenSettings(menuState.ToString());
        }

        public static void ApplyScreenSettings(string menuState)
        {
            // This reads the game's registered collection rather than any instance, which is why
            // the method can be static.
            ScreenSettings settings = (UnityGameBase.Game.Instance as GameRoot).Mappings.ScreenSettings.GetScreenSettings(menuState);

            ApplyScreenSettings(settings);
        }

        public static void ApplyScreenSettings(ScreenSettings settingMapping)
        {
            ScreenSettings.EnableSettings settings = GameRoot.IsDesktop() ? settingMapping.desktopSettings : settingMapping.mobileSettings;
            ScreenBackgroundPanel.ShowLeftPanel(settings.showBackgroundPanel);
            ScreenBackgroundPanel.ShowSmallCenteredPanel(settings.showBackgroundPanelSmallCentered);
            ScreenBackgroundPanel.ShowFullCenteredPanel(settings.showBackgroundPanelFullCentered);

            MainMenu.Instance.ShowGamesPanel(settings.showGamesPanel);
            MainMenu.Instance.ShowAvatarButton(settings.showAvatarPanel);
            MainMenu.Instance.ShowShopButton(settings.showShopPanel);
            ChatMenuController.Instance.Show(settings.showChatPanel);
        }

        public static void ApplyCurrentStateSettings()
        {
            // Outside the main menu scene this does nothing.
            if (Common.SceneHelper.IsInMainMenu == true)
            {
                string state = (UnityGameBase.Game.Instance as GameRoot).GetActiveMenuState();
                ScreenSettingsCollection.ApplyScreenSettings(state);
            }
        }

        public static void ApplyEmptySettings()
        {
            ScreenSettings settings = (UnityGameBase.Game.Instance as GameRoot).Mappings.ScreenSettings.GetEmptySettings();

            ApplyScreenSettings(settings);
        }

        public bool CanShowMetaTutorialMessageBox(string menuState)
        {
            // This reads the collection registered on GameRoot, not this instance, so calling it
            // on a different collection asset gives the same answer.
            ScreenSettings settings = (UnityGameBase.Game.Instance as GameRoot).Mappings.ScreenSettings.GetScreenSettings(menuState);
            if (settings != null)
            {
                ScreenSettings.EnableSettings screenSettings = GameRoot.IsDesktop() ? settings.desktopSettings : settings.mobileSettings;
                return screenSettings.showMetaTutorialMessageBox;
            }

            // Tutorial elements are allowed when the state resolves to no asset at all.
            return true;
        }

        public bool CanShowMetaTutorialCandamirBubble(string menuState)
        {
            ScreenSettings settings = (UnityGameBase.Game.Instance as GameRoot).Mappings.ScreenSettings.GetScreenSettings(menuState);
            if (settings != null)
            {
                ScreenSettings.EnableSettings screenSettings = GameRoot.IsDesktop() ? settings.desktopSettings : settings.mobileSettings;
                return screenSettings.showMetaTutorialCandamirBubble;
            }

            return true;
        }

        #endregion

        // ---------------------------------------------------------------------

        [Serializable]
        public class SettingsMapping
        {
            /// <summary>
            /// This is the key matched by name in GetScreenSettings.
            /// </summary>
            [SerializeField]
            public GameHubMenuStates screenState;

            [SerializeField]
            public ScreenSettings screenSettings;
        }

        [SerializeField]
        private List<SettingsMapping> screenSettings;

        [SerializeField]
        private ScreenSettings defaultSettings;

        /// <summary>
        /// ApplyEmptySettings applies this asset regardless of the active menu state.
        /// </summary>
        [SerializeField]
        private ScreenSettings emptySettings;
    }
}
