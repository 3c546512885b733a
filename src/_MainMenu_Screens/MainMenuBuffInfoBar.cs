using System.Collections.Generic;
using Common.Promotion;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace GameHub
{
    /// <summary>
    /// The main menu's bar that names the running buffs (the player's XP boost promotions); hidden while offline
    /// or without a buff.
    /// </summary>
    public class MainMenuBuffInfoBar : MonoBehaviour
    {
        [SerializeField]
        private GameObject barPanel;
        [SerializeField]
        private LocalizedTextComponent buffText;

        private bool isConnected = true;
        private bool isActive;

        public void Activate()
        {
            if (!isActive && PromotionManager.Instance != null)
            {
                PromotionManager.Instance.PromotionsUpdated += UpdateBar;
                isActive = true;
            }
            UpdateBar();
        }

        public void SetIsConnected(bool connected)
        {
            isConnected = connected;
            UpdateBar();
        }

        private void OnDestroy()
        {
            if (isActive && PromotionManager.Instance != null)
                PromotionManager.Instance.PromotionsUpdated -= UpdateBar;
        }

        private void UpdateBar()
        {
            List<Promotion> boosts = PromotionManager.Instance != null ? PromotionManager.Instance.XpBoosts : null;
            bool show = isConnected && boosts != null && boosts.Count > 0;
            barPanel.SetActive(show);
            if (show)
                buffText.text = string.Join(", ", boosts.ConvertAll(b => b.Name).ToArray());
        }
    }
}
