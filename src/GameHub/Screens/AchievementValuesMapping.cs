using System;
using System.Collections.Generic;
using Common.Net;
using Common.Unity.Utilities;
using UnityEngine;

namespace GameHub.Screens
{
    /// <summary>What the profile shows of one achievement: the progress that completes it and its icons.</summary>
    [Serializable]
    public class AchievementConfig
    {
        public AchievementId achievementId;
        public int maxProgress = 1;
        public Sprite sprite;
        public Sprite inProgressSprite;
    }

    /// <summary>
    /// The achievements' configs, in the order the profile lists them (AchievementId's order); an achievement
    /// without a config completes at 1.
    /// </summary>
    public class AchievementValuesMapping : MonoBehaviourSingleton<AchievementValuesMapping>
    {
        [SerializeField]
        private List<AchievementConfig> values = new List<AchievementConfig>();

        /// <summary>
        /// Returns one config per AchievementId, in enum declaration order, as a new list on every
        /// get. Ids without a config get defaults.
        /// </summary>
        public List<AchievementConfig> SortedValues
        {
            get
            {
                var sorted = new List<AchievementConfig>();
                foreach (AchievementId id in Enum.GetValues(typeof(AchievementId)))
                {
                    sorted.Add(GetConfig(id));
                }
                return sorted;
            }
        }

        public int GetMaxProgress(AchievementId id)
        {
            // Configured values of 0 or below are raised to 1.
            return Math.Max(1, GetConfig(id).maxProgress);
        }

        public Sprite GetSpriteForAchievement(AchievementId id, bool inProgress)
        {
            AchievementConfig config = GetConfig(id);
            // Falls back to the normal sprite when no in-progress sprite is set.
            return inProgress && config.inProgressSprite != null ? config.inProgressSprite : config.sprite;
        }

        private AchievementConfig GetConfig(AchievementId id)
        {
            // If several configs share an id, the first one wins.
            AchievementConfig config = values.Find(v => v.achievementId == id);
            // The default is not stored in values, so each call creates a fresh one.
            return config ?? new AchievementConfig { achievementId = id };
        }
    }
}
