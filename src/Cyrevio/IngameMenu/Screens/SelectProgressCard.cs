/*
 * Shows three buttons for the trade, politics and science progress card kinds and raises one event
 * per button when it is clicked. Callers fill the header and description through the exposed text
 * components. SelectProgressCardReferences holds the scene objects the screen looks up in Show.
 */
using System;
using UnityEngine;
using UnityGameBase.Core.XUI;
using Cyrevio.Unity.UI.Hud;
using Common.GameLogic.Model;
using Common.GameLogic.Controllers;
using UnityGameBase.Core.Utils;
using Common.Net;
using Common.GameLogic.Unity;
using GameSparks.RT;

namespace Cyrevio.IngameMenu.Screens
{
    public class SelectProgressCardReferences : MonoBehaviour
    {
        public Button tradeProgressButton;
        public Button politicsProgressButton;
        public Button scienceProgressButton;
        public LocalizedTextComponent header;
        public LocalizedTextComponent description;
              
    }

    public class SelectProgressCardScreen : BaseScreen
    {
        public event Action PressTradeButton;
        public event Action PressPoliticButton;
        public event Action PressScienceButton;
        SelectProgressCardReferences refs;

        /// <summary>
        /// Valid only after Show has fetched the references.
        /// </summary>
        public LocalizedTextComponent Header { get { return refs.header; } }
        public LocalizedTextComponent Description { get { return refs.description; } }

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);
            refs = screenInstance.GetComponentInChildren<SelectProgressCardReferences>();

            // Listeners are attached on each Show and removed on Hide, so they do not stack across
            // reopenings.
            refs.tradeProgressButton.onClick.AddListener(OnClickTrade);
            refs.politicsProgressButton.onClick.AddListener(OnClickPolitic);
            refs.scienceProgressButton.onClick.AddListener(OnClickScience);
        }

        public override void Hide(Action onDone = null)
        {
            // Unlike Show, the base call comes first here, and the listeners are removed right
            // after it.
            base.Hide(onDone);
            refs.tradeProgressButton.onClick.RemoveListener(OnClickTrade);
            refs.politicsProgressButton.onClick.RemoveListener(OnClickPolitic);
            refs.scienceProgressButton.onClick.RemoveListener(OnClickScience);
        }

        /// <summary>
        /// Each handler raises its event only when something is subscribed.
        /// </summary>
        private void OnClickTrade()
        {
            if (PressTradeButton != null)
                PressTradeButton();
        }

        private void OnClickPolitic()
        {
            if (PressPoliticButton != null)
                PressPoliticButton();
        }

        private void OnClickScience()
        {
            if (PressScienceButton != null)
                PressScienceButton();
        }

    }
}
