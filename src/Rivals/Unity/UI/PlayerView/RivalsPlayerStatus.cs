/*
 * Rivals variant of the player status panel. Setup stores the slot, hides every turn timer text
 * and tints the vs texts with the slot's HUD color, while SetIsActive toggles the active-player
 * highlight objects.
 */
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic;
using Common.Unity.UI.PlayerView;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.XUI;

namespace Rivals.Unity.UI.PlayerView
{
    public class RivalsPlayerStatus : PlayerStatus
    {
        [SerializeField] private GameObject[] activePlayerMarkerHighlights;

        [SerializeField] private LocalizedTextComponent[] turnTimerTexts;
        [SerializeField] private LocalizedTextComponent[] vsTexts;

        protected bool isAI = false;

        public override void Setup(int slotIdx)
        {
            idx = slotIdx;

            foreach (var turnTimerText in turnTimerTexts)
            {
                turnTimerText.gameObject.SetActive(false);
            }

            foreach (var vsText in vsTexts)
            {
                vsText.color = ColorHelper.GetHudColorBySlotId(slotIdx);
            }
        }

        public override void SetIsActive(bool isActive)
        {
            foreach (var highlight in activePlayerMarkerHighlights)
            {
                highlight.SetActive(isActive);
            }
        }

        /// <summary>
        /// Kicking a player changes nothing in this view.
        /// </summary>
        public override void SetPlayerKicked()
        {
        }

        public override void SetIsAI(bool show = true)
        {
            isAI = show;
            base.SetIsAI(show);
        }

        public override void SetOnline(bool isOnline)
        {
            // An AI player never gets the offline state; the flag comes from SetIsAI, so SetIsAI
            // must run before SetOnline for this to apply.
            if (isAI && !isOnline)
            {
                return;
            }

            base.SetOnline(isOnline);
        }
    }
}
