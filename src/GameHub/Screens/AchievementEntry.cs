/*
 * Fills one achievement row: the player's stored progress for the id, or zero when none is earned,
 * is set against the maximum from AchievementValuesMapping to drive the slider, the counter text,
 * the localized header and description and the icon.
 */
using Common.Net;
using Common.Unity;
using Common.Unity.Utilities;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.XUI;
using Slider = UnityEngine.UI.Slider;

namespace GameHub.Screens
{
    public class AchievementEntry : MonoBehaviour
    {
        [SerializeField]
        private GameObject progressPanel;
        [SerializeField]
        private Slider progressSlider;
        [SerializeField]
        private LocalizedTextComponent progressText;
        [SerializeField]
        private LocalizedTextComponent headerText;
        [SerializeField]
        private LocalizedTextComponent descriptionText;
        [SerializeField]
        private UnityGameBase.Core.XUI.Image icon;

        private AchievementId achievementId;

        /// <summary>
        /// Setup the achievement entry with an achievement.
        /// </summary>
        /// <param name="id">Id of the achievement</param>
        /// <param name="details">Player whose progress is shown</param>
        public void Setup(AchievementId id, PlayerDetails details)
        {
            achievementId = id;

            // Earned achievements are matched by the string form of the id; a null details or
            // achievement list counts as no progress.
            Achievement achievement = details != null && details.EarnedAchievements != null ? details.EarnedAchievements.Find(a => a.Id == achievementId.ToString()) : null;
            int achievementProgress = 0;
            if (achievement != null)
            {
                achievementProgress = achievement.Progress;
            }
            int maxProgress = MonoBehaviourSingleton<AchievementValuesMapping>.Instance.GetMaxProgress(achievementId);

            // Cast to float before dividing so 3 of 10 gives 0.3 on the slider instead of integer
            // 0.
            float progress = (float)achievementProgress / maxProgress;

            // Achievements with a maximum of 1 show no progress panel, only the icon state.
            progressPanel.SetActive(maxProgress > 1);
            progressSlider.value = progress;
            progressText.text = achievementProgress + " / " + maxProgress;

            descriptionText.text = new global::UnityGameBase.Core.Globalization.LString("achievement_description_" + achievementId.ToString());
            headerText.text = new global::UnityGameBase.Core.Globalization.LString("achievement_header_" + achievementId.ToString());
            // The second argument is true while progress differs from the maximum, e.g. 3 of 10,
            // and false once it equals it.
            icon.sprite = MonoBehaviourSingleton<AchievementValuesMapping>.Instance.GetSpriteForAchievement(achievementId, achievementProgress != maxProgress);

        }
    }
}
