/*
 * Toggles whether trade offers are shown, turning the indicator on while they are blocked and
 * notifying listeners through OnBlockTradeChange. Offers start out shown, and the button hides
 * itself once the win-game action has played. The tutorial controller can stop the toggle.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.Unity.UI.Buttons;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.ViewControllers;
using Common.Unity.UI;
using Common.Unity.Utilities;
using System;
using UnityEngine;

namespace Cyrevio.Unity.UI.Hud
{
    public class CyrevioBlockTradeButton : CyrevioButtonBase<CyrevioBlockTradeButton>
    {
        [SerializeField]
        private GameObject indicator;

        public bool ShowTradeoffers { get; private set; }

        public event Action OnBlockTradeChange;

        protected override void Awake()
        {
            base.Awake();

            ShowTradeoffers = true;
            indicator.SetActive(false);
        }

        protected override void Start()
        {
            base.Start();

            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_WinGame), this, OnWinGame);
        }

        private void OnWinGame(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            HideButton();
        }

        public override void InvokeButtonAction()
        {
            // While the tutorial marks the trade-block element unavailable, nothing changes and no
            // event is raised.
            if(!MonoBehaviourSingleton<IngameTutorialController>.Instance.IsButtonAvailable(TutorialUiReferences.UiElement.TRADE_BLOCK))
                return;

            ShowTradeoffers = !ShowTradeoffers;
            // The indicator is the inverse of the flag, so it is visible while offers are blocked.
            indicator.SetActive(!ShowTradeoffers);

            if(OnBlockTradeChange != null)
            {
                OnBlockTradeChange();
            }
        }
    }
}
