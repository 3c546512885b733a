using Common.Net;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
    /// <summary>
    /// Elo panel.
    /// </summary>
    public class EloPanel : MonoBehaviour
    {
        /// <summary>
        /// The elo value label.
        /// </summary>
        [SerializeField] private LocalizedTextComponent eloValue = null;

        /// <summary>
        /// The label panel.
        /// </summary>
        [SerializeField] private GameObject labelPanel = null;

        /// <summary>
        /// Setup the specified player details.
        /// </summary>
        /// <param name="details">Player details.</param>
        public void Setup(PlayerDetails details, ExpansionsEnum exp)
        {
            // The label panel is hidden for AI players, but the value is still written below.
            labelPanel.SetActive(!details.IsAiPlayer());

            string result = "-";

            // With no rating stored for this expansion, the dash stays. The int cast drops any
            // fraction, so a rating of 1523.9 would show as 1523.
            if (details.Elos.ContainsKey(exp))
            {
                result = ((int)details.Elos[exp]).ToString();
            }

            this.eloValue.text = result;
        }
    }
}
