/*
 * Drives a turn-timer fill ring and its border from the TurnTimer singleton every frame. Start
 * caches the two XUI images and hides them. Update computes the elapsed fraction and shows or
 * hides both images depending on whether the timer runs and which behavior this instance uses.
 * This lets one instance serve the passive-trade board and another the normal active view.
 */
using Common.GameLogic.Unity;
using UnityEngine;
using UnityEngine.UI;

using UnityGameBase.Core.XUI;
using UnityEngine.SceneManagement;
using Cyrevio.Unity.UI.Trade;
using Cyrevio.Unity.Components;

namespace Common.Unity.UI.PlayerView
{
    public class TurnTimerUpdate : MonoBehaviour {

        [SerializeField] protected GameObject turnTimerBorderObject;
        [SerializeField] protected GameObject turnTimerFillObject;
        protected UnityGameBase.Core.XUI.Image turnTimerFillImage;
        protected UnityGameBase.Core.XUI.Image turnTimerBorderImage;
        /// <summary>
        /// passiveTrade shows the timer only during a passive trade action while the trade board is
        /// visible; active shows it in every other running case, so the two never show at once.
        /// </summary>
        protected enum TurnTimerBehavior
        {
            passiveTrade,
            active
        }
        [SerializeField] protected TurnTimerBehavior turnTimerBehavior = TurnTimerBehavior.active;

        void Start () {

            if (turnTimerFillObject != null)
            {
                turnTimerFillImage = turnTimerFillObject.GetComponent<UnityGameBase.Core.XUI.Image>();
                turnTimerFillImage.gameObject.SetActive(false);
                turnTimerFillImage.fillAmount = 0f;
            }

            if (turnTimerBorderObject != null)
            {
                turnTimerBorderImage = turnTimerBorderObject.GetComponent<UnityGameBase.Core.XUI.Image>();
                turnTimerBorderImage.gameObject.SetActive(false);
            }
        }

        protected virtual void Update() {

            if (TurnTimer.Instance != null) {

                // Fraction of the turn elapsed, CurrentTime / TimeForTurn; for example, 15 of 60
                // seconds gives a fill of 0.25.
                float f = (1.0f / TurnTimer.Instance.TimeForTurn) * TurnTimer.Instance.CurrentTime;

                // A timer that is paused or disabled hides both images whatever the behavior is.
                bool check = TurnTimer.Instance.IsTimerRunning && TurnTimer.Instance.IsTimerEnabled;

                if (check) {

                    if(turnTimerBehavior == TurnTimerBehavior.passiveTrade && TurnTimer.Instance.IsPassiveTradeAction && TradeBoardController.Instance.Tradeboard.IsBoardVisible) {
                        turnTimerFillImage.gameObject.SetActive(true);
                        turnTimerBorderImage.gameObject.SetActive(true);
                        turnTimerFillImage.fillAmount = f;
                    }else if (turnTimerBehavior == TurnTimerBehavior.active && TurnTimer.Instance.IsPassiveTradeAction && !TradeBoardController.Instance.Tradeboard.IsBoardVisible || 
                        turnTimerBehavior == TurnTimerBehavior.active && !TurnTimer.Instance.IsPassiveTradeAction) {
                        turnTimerFillImage.gameObject.SetActive(true);
                        turnTimerBorderImage.gameObject.SetActive(true);
                        turnTimerFillImage.fillAmount = f;
                    } else {
                        turnTimerFillImage.gameObject.SetActive(false);
                        turnTimerBorderImage.gameObject.SetActive(false);
                    }
                } else {
                    turnTimerFillImage.gameObject.SetActive(false);
                    turnTimerBorderImage.gameObject.SetActive(false);
                }

            }
                
            
        }
        
        

    }
}
