/*
 * Handles level-up events from the server. It refreshes the local player's details, then builds a
 * ticker message from the new level, an optional product name and any tickets earned, and adds an
 * extra localized line for selected levels. The message is shown through the ticker overlay
 * singleton only when that singleton exists.
 */
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Common.Net
{
    public class LevelProgressHandler : MonoBehaviour
    {
        [SerializeField]
        private Sprite levelProgressSprite;

        private void Start()
        {
            CommonNetworking.Instance.GameSparksListener.LevelProgressEvent += OnLevelProgress;
        }

        private void OnLevelProgress(int level, Shop.Product p, int ticketsEarned)
        {
            // Passes null as the completion argument, so no result is handled here.
            CommonNetworking.Instance.LocalPlayer.UpdateDetailsFromServer(null);

            if (Common.Unity.Utilities.MonoBehaviourSingleton<Common.Screens.TickerOverlayGenerator>.Instance != null)
            {
                // Levels listed here have special behavior, like stopping ticker messages back-to-back
                bool levelMessage = false;

                string title = new LString("level_progress_header").ToString();

                string message = new LString("level_progress_text1").Params(level).ToString();

                if (p != null)
                {
                    message += "\n\n";
                    message += new LString("level_progress_text2").Params(p.Name);
                }

                if (ticketsEarned > 0)
                {
                    message += "\n\n";
                    message += new LString("level_progress_text3").Params(ticketsEarned);
                }

                // Levels with an extra localized line. The key is built from the level, so level 7
                // reads "level_progress_message_7". The levelMessage flag is passed on to
                // ShowOverlay.
                System.Collections.Generic.List<long> levelMessageIds = new System.Collections.Generic.List<long>() { 2, 3, 4, 5, 7, 10, 12, 15, 20 };
                if (levelMessageIds.Contains(level))
                {
                    message += "\n\n";
                    message += new LString("level_progress_message_" + level).ToString();
                    levelMessage = true;
                }

                Common.Unity.Utilities.MonoBehaviourSingleton<Common.Screens.TickerOverlayGenerator>.Instance.ShowOverlay(
                    title, message, levelProgressSprite, true, levelMessage);
            }
        }
    }
}
