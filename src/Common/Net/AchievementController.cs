using UnityEngine;

namespace Common.Net
{
    /// <summary>
    /// The local player's achievements: counts progress on the server and keeps the answer in the player's details.
    /// </summary>
    public class AchievementController : MonoBehaviour
    {
        public void IncreaseAchievementProgress(AchievementId id, bool evenInTutorial = false)
        {
            // Nothing is counted locally. The details change only when the server answers with the
            // updated achievements.
            CommonNetworking.Instance.GameSparksSender.SendIncreaseAchievement(id, (achievements) =>
            {
                CommonNetworking.Instance.LocalPlayer.Details.UpdateAchievements(id, achievements);
            });
        }
    }
}
