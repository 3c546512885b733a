/*
 * Runs a tutorial quest that asks the player to select and play a development card of one given
 * type. Show sets up the quest, makes the development card button clickable and subscribes the
 * same two handlers to both the card panel and the event card fan. Hide finishes the quest and
 * removes those subscriptions. Selecting a card tells the tutorial controller whether it matches,
 * and playing a card runs the completion callback.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.Unity.UI.Cards;
using Common.Unity;
using Common.Unity.UI;
using System;
using Common.Unity.Utilities;
using UnityEngine;

namespace Common.IngameMenu.ViewControllers
{
    public class ShowTutorialQuestPlayDevCard : ShowTutorialQuestBase
    {
        private RectTransform elementToShow;
        private Transform oldUiElementParent;
        private System.Action onDoneAction;
        /// <summary>
        /// Card type that the selected card must have for the quest step to count as correct.
        /// </summary>
        private DevelopmentCardType questCardType;

        public ShowTutorialQuestPlayDevCard(string header, string text, DevelopmentCardType type, System.Action onDone) : base(header, text)
        {
            questCardType = type;
            onDoneAction = onDone;
        }

        public override void Show()
        {
            base.Show();
            Setup();
            IngameTutorialController.Instance.SetClickableButton(TutorialUiReferences.UiElement.DEVELOPMENTCARD);
            // Each card source is subscribed only when it is present, and Hide repeats the same
            // checks when it unsubscribes.
            if (CardPanelController.Instance != null)
            {
                CardPanelController.Instance.OnSelectCardAction += OnCardClicked;
                CardPanelController.Instance.OnPlayCardAction += OnCardPlayed;
            }
            var fan = Cyrevio.Unity.Components.CyrevioGameCardAnimationLayerComponent.Instance.EventCardFanInstance;
            if (fan != null)
            {
                fan.OnSelectCard  += OnCardClicked;
                fan.OnPlayCard += OnCardPlayed;
            }
        }

        private void OnCardPlayed()
        {
            if(onDoneAction != null)
            {
                onDoneAction();
            }
        }

        private void OnCardClicked(GameCard card)
        {
            // The card type is checked first, so AsDevelopmentCard is only read for development
            // cards; for example, a resource card yields false without touching it.
            bool rightCardSelected = card.Type == GameCardType.DevelopmentCard && card.AsDevelopmentCard.CardType == questCardType;
            IngameTutorialController.Instance.UpdateQuest(rightCardSelected);
        }

        public override void Hide()
        {
            base.Hide();
            IngameTutorialController.Instance.FinishQuest();
            IngameTutorialController.Instance.SetClickableButton(TutorialUiReferences.UiElement.NONE);
            // Shows the panel again after Setup hid it.
            ingameRefs.panelToMove.gameObject.SetActive(true);
            if (CardPanelController.Instance != null)
            {
                CardPanelController.Instance.OnSelectCardAction -= OnCardClicked;
                CardPanelController.Instance.OnPlayCardAction -= OnCardPlayed;
            }
            var fan = Cyrevio.Unity.Components.CyrevioGameCardAnimationLayerComponent.Instance.EventCardFanInstance;
            if (fan != null)
            {
                fan.OnSelectCard -= OnCardClicked;
                fan.OnPlayCard -= OnCardPlayed;
            }
        }

        protected override void Setup(bool showQuestPanel = true)
        {
            base.Setup(showQuestPanel);
            // Starts the quest with the stored callback and reports it as not yet satisfied, so
            // the hint stays in its starting state until a matching card is selected.
            IngameTutorialController.Instance.StartQuest(TutorialQuestType.Devcard_Play, onDoneAction);
            IngameTutorialController.Instance.UpdateQuest(false);
            ingameRefs.normalBackground.gameObject.SetActive(false);

            ingameRefs.panelToMove.gameObject.SetActive(false);
        }
    }
}
