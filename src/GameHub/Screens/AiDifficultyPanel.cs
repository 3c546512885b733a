using Common.Net;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
    /// <summary>
    /// AI difficulty panel.
    /// </summary>
    public class AiDifficultyPanel : MonoBehaviour
    {
        /// <summary>
        /// The AI difficulty label.
        /// </summary>
        [SerializeField] private LocalizedTextComponent aiDifficulty = null;

        /// <summary>
        /// Setup the specified details.
        /// </summary>
        /// <param name="d">Details.</param>
        public void Setup(PlayerDetails d)
        {
            // The label is hidden for human players, but its text is still set below.
            aiDifficulty.gameObject.SetActive(d.IsAiPlayer());
            // The key is built from the difficulty value, so a value of 2 looks up
            // ai_difficulty_2. A null difficulty shows a dash.
            aiDifficulty.text = d.AiDifficulty != null
                ? new LString("ai_difficulty_" + d.AiDifficulty.Value).ToString()
                : "-";
        }
    }
}
