/*
 * Shows the trade-start button only while the player controller reports the start-trade-resource
 * action as available, and broadcasts clicks through the static OnTradeStartClicked event. The
 * availability subscriptions made in Start are removed in OnDestroy.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Rivals.Unity
{
    [RequireComponent(typeof(Button))]
    public class RivalsTradeStartButton : MonoBehaviour
    {
        /// <summary>
        /// Because the event is static, subscribers stay referenced by the class until they remove
        /// themselves, independent of any button instance.
        /// </summary>
        public static event ClickEvent OnTradeStartClicked;

        // Use this for initialization
        void Start()
        {
            this.GetComponent<Button>().onClick.AddListener(DoClick);

            UnityPlayerController.Instance.WhenActionIsAvailable(
                CommonActionId.AsRivalsId(GameLogic.Model.RivalsGameActionId.Base_StartTradeResource), 
                this, 
                this.StartTradeResourceAvailable);

            UnityPlayerController.Instance.WhenActionIsNotAvailable(
                CommonActionId.AsRivalsId(GameLogic.Model.RivalsGameActionId.Base_StartTradeResource), 
                this, 
                this.StartTradeResourceUnavailable);
        }

        void OnDestroy()
        {
            // Skips cleanup outside play mode or when the controller no longer exists.
            if (Application.isPlaying && UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        private void DoClick()
        {
            // Clicks do nothing when the event has no subscribers.
            if (OnTradeStartClicked != null)
            {
                OnTradeStartClicked();
            }
        }

        private void StartTradeResourceAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            this.gameObject.SetActive(true);
        }

        private void StartTradeResourceUnavailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            this.gameObject.SetActive(false);
        }

        public delegate void ClickEvent();
    }
}
