/*
 * Queues event badges and shows them one at a time on the ingame event overlay screen. ShowBadge
 * looks up the BadgeConfiguration asset for the requested type and enqueues a Badge. Update takes
 * the next badge only while none is showing, and the overlay's completion callback clears that
 * flag. The caller's onDone travels with the badge to the overlay instead of being called here.
 */
using System;
using System.Collections.Generic;
using Common.Unity.Utilities;
using GameHub.Screens;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.IngameMenu.ViewControllers
{
    /// <summary>
    /// Asset that pairs one badge type with its background, banner and icon sprites.
    /// </summary>
    [CreateAssetMenu(menuName = "Cyrevio/Badge Configuration")]
    [Serializable]
    public class BadgeConfiguration : ScriptableObject
    {
        public enum ConfigType
        {
            HarbourMaster,
            LongestRoad,
            LargestArmy,
            Robber,
            Barbarians,
            BarbariansWin,
            BarbariansLose,
            SaviourOfCyrevio,
            MetropolBlue,
            MetropolYellow,
            MetropolGreen,
            MetropolLost,
        }
        public ConfigType type;
        
        public Sprite background;
        public Sprite banner;
        public Sprite icon;
    }

    public class BadgeGenerator: MonoBehaviourSingleton<BadgeGenerator>
    {
        public class Badge
        {
            public BadgeConfiguration config;
            public string text1;
            public string text2;
            public Action onDone;
        }

        [SerializeField]
        List<BadgeConfiguration> configs;

        /// <summary>
        /// Set when a badge goes to the overlay and cleared only by the overlay's completion
        /// callback; if that callback never runs, the queue stops draining.
        /// </summary>
        bool isShowing;
        Queue<Badge> badgeQueue = new Queue<Badge>();

        public void ShowBadge(BadgeConfiguration.ConfigType type, string text1, string text2, Action onDone = null)
        {
            // List.Find returns the first config with this type, so later duplicates are ignored;
            // with no match the badge is dropped and an error is logged.
            var config = configs.Find(c => c.type == type);

            if (config != null)
            {
                var badge = new Badge();
                badge.config = config;
                badge.text1 = text1;
                badge.text2 = text2;
                badge.onDone = onDone;
                badgeQueue.Enqueue(badge);
            }
            else
            {
                Debug.logger.LogError("BadgeGenerator", "No config found for ConfigType: " + type);
            }
        }

        private void Update()
        {
            if (!isShowing && badgeQueue.Count > 0)
            {
                isShowing = true;

                var badge = badgeQueue.Dequeue();
                var screen = ScreenManager.Instance.GetScreen<IngameEventOverlayScreen>("IngameEventOverlay");
                screen.SetupOverlay(badge, () =>
                {
                    isShowing = false;
                });
                screen.Show(null);
            }
        }
    }
}
