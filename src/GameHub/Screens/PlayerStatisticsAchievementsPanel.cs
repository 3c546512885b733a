/*
 * Lists every configured achievement for a player: Setup destroys the previous entries, then
 * clones the hidden template once per config in AchievementValuesMapping.SortedValues order and
 * lets each clone fill itself from the player details.
 */
using System.Collections.Generic;
using Common.Unity;
using Common.Unity.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace GameHub.Screens
{
    public class PlayerStatisticsAchievementsPanel : BasePanel
    {
        [SerializeField]
        private AchievementEntry entryTemplate;

        private List<AchievementEntry> entries = new List<AchievementEntry>();

        protected override void Awake()
        {
            base.Awake();

            // The template stays hidden; only the clones are activated.
            this.entryTemplate.gameObject.SetActive(false);
        }

        public void Setup(Common.Net.PlayerDetails details)
        {
            Clear();

            foreach (AchievementConfig achievement in MonoBehaviourSingleton<AchievementValuesMapping>.Instance.SortedValues)
            {
                AchievementEntry entry = Instantiate(entryTemplate);
                entry.transform.SetParent(entryTemplate.transform.parent);
                entry.transform.localScale = Vector3.one;
                entry.gameObject.SetActive(true);
                // The achievement id in the object name tells the clones apart in the hierarchy.
                entry.name = "Achievement Entry: " + achievement.achievementId.ToString();
                entry.Setup(achievement.achievementId, details);

                entries.Add(entry);
            }
        }

        private void Clear()
        {
            foreach (AchievementEntry entry in entries)
            {
                Destroy(entry.gameObject);
            }
            entries.Clear();
        }
    }
}
