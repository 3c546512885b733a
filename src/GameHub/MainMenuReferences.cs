/*
 * Holds references to the main menu's buttons, texts, avatar portrait, animation controllers, buff
 * bar and highlight animators, with no logic of its own. Unity serializes the public fields, so
 * they are normally set on the component, and other code reads them through this component.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Globalization;
using Common.Unity.PlayerPortrait;

namespace GameHub
{
    public class MainMenuReferences : MonoBehaviour
    {
        public Button shopButton;
        public Button avatarButton;
        public LocalizedTextComponent goldText;
        public LocalizedTextComponent ticketsText;
        public LocalizedTextComponent playerNameText;
        public LocalizedTextComponent playerGuildText;
        public LocalizedTextComponent playerLevelText;
        public PlayerPortraitConnection avatarPortrait;

        public Misc.ScreenAnimation.ScreenElementsAnimationController avatarAnimationController;
        public Misc.ScreenAnimation.ScreenElementsAnimationController shopAnimationController;

        public MainMenuBuffInfoBar buffInfoBar;

        /// <summary>
        /// Gold and scrolls highlight animators are kept apart from the text fields so the
        /// highlight can be played without touching the displayed values.
        /// </summary>
        public Animator goldHighlight;
        public Animator scrollsHighlight;

        public Button playernameButton;
        public Button guildButton;
    }
}
