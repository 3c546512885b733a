/*
 * Renders one game log row with its text, a player-color background, and an almanac button shown
 * only when the entry names an almanac id. Clicking that button raises AlmanacButtonClicked with
 * the id.
 */
using Common.Unity.GameLog;
using System;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.Unity.UI.SocialLog
{
    public class GameLogEntryDisplay : UnityGameBase.GameComponent<GameRoot> {

        [SerializeField]
        private Image playerColorBg;

        [SerializeField]
        private UnityGameBase.Core.XUI.LocalizedTextComponent titleText;

        [SerializeField]
        private UnityGameBase.Core.XUI.Button showAlmanacButton;

        public event Action<string> AlmanacButtonClicked;

        /// <summary>
        /// Stored in Setup and reported by the click handler.
        /// </summary>
        private string almanacEntryId;

        public void Setup(GameLogEntryConfiguration entry, Color color) {
            titleText.text = entry.text;
            almanacEntryId = entry.almanacEntryId;

            playerColorBg.color = color;

            // Null and empty ids both hide the button.
            bool hasAlmanacEntry = !string.IsNullOrEmpty(entry.almanacEntryId);

           showAlmanacButton.gameObject.SetActive(hasAlmanacEntry);

            showAlmanacButton.onClick.AddListener(OnAlmanacButtonClicked);
        }

        private void OnAlmanacButtonClicked() {
            if (AlmanacButtonClicked != null) {
                AlmanacButtonClicked(almanacEntryId);
            }
        }
    }

}
