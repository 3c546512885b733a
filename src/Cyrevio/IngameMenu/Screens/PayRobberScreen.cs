/*
 * Lets the player pick a set number of cards from their hand to hand over, moving cards one at a
 * time between a hand row and a selected row. Show must run first, because it fetches the
 * references and hooks each card's click to OnAddResource or OnRemoveResource. Setup and
 * SetupHandover then fill the rows. Every click changes both vectors by one and recomputes card
 * states, the confirm button and the remaining-count text. Hide unhooks the clicks and zeroes all
 * card entries once the base hide completes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Cyrevio.GameLogic.Model.Advanced;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using Common.Unity.UI;
using UnityGameBase.Core.Utils;
using Common.GameLogic.Controllers;
using Cyrevio.GameLogic.Utilities;

namespace Cyrevio.IngameMenu.Screens
{
    public class PayRobberScreen : BaseScreen
    {
        private PayRobberReferences refs;
        /// <summary>
        /// Exact number of cards that must be selected before confirm becomes interactable.
        /// </summary>
        private int resourcesNeeded;
        /// <summary>
        /// Localization key whose text is formatted with the remaining count.
        /// </summary>
        private string descriptionTextKey;

        [SerializeField]
        private Color green = Color.green;
        [SerializeField]
        private Color red = Color.red;

        public UnityEngine.UI.Button ConfirmButton { get { return refs.confirmButton; } }

        public ResourceVector PlayerCardsSelected { get; private set; }

        public ResourceVector PlayerHandCards { get; private set; }

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);
            refs = screenInstance.GetComponentInChildren<PayRobberReferences>();
            // Starts disabled until SetupHandover evaluates the selection through UpdateCards.
            refs.confirmButton.interactable = false;
            foreach (var card in refs.playerCards)
            {
                card.OnClick += OnAddResource;
            }
            foreach (var card in refs.playerCardsSelected)
            {
                card.OnClick += OnRemoveResource;
            }
        }

        public override void Hide(Action onDone = null)
        {
            if (refs.eyeExpandablePanel.IsExpanded)
            {
                refs.eyeExpandablePanel.Show(false);
            }
            // Reset runs inside the completion callback, before the caller's onDone.
            base.Hide(() => { Reset(); if (onDone != null) onDone(); });
            foreach (var card in refs.playerCards)
            {
                card.OnClick -= OnAddResource;
            }
            foreach (var card in refs.playerCardsSelected)
            {
                card.OnClick -= OnRemoveResource;
            }
        }

        /// <summary>
        /// The card entries at positions 5 to 7 of both rows are shown only when the rule's
        /// expansion id passes IsCakOrCakSfExpansion, and are hidden otherwise.
        /// </summary>
        public void Setup(DelayedControllerEvent delayed)
        {
            var expansionId = CyrevioGameUtils.GetExpansionId(delayed.CyrevioGameState.StaticState.RuleId);
            bool isNewBuilding = CyrevioGameUtils.IsCakOrCakSfExpansion(expansionId);
            refs.playerCards[7].gameObject.SetActive(isNewBuilding);
            refs.playerCards[6].gameObject.SetActive(isNewBuilding);
            refs.playerCards[5].gameObject.SetActive(isNewBuilding);

            refs.playerCardsSelected[7].gameObject.SetActive(isNewBuilding);
            refs.playerCardsSelected[6].gameObject.SetActive(isNewBuilding);
            refs.playerCardsSelected[5].gameObject.SetActive(isNewBuilding);
        }

        /// <summary>
        /// Stores the vectors and the target, applies the color scheme to the selected row only,
        /// then draws both rows and the remaining count.
        /// </summary>
        public void SetupHandover(ResourceVector possibleSelectableResources, ResourceVector playerCardsSelected, int handoverAmount, string description, string headlineTextKey, PayRobberCardEntry.ColorScheme colorScheme = PayRobberCardEntry.ColorScheme.DEFAULT)
        {
            resourcesNeeded = handoverAmount;
            PlayerCardsSelected = playerCardsSelected;
            PlayerHandCards = possibleSelectableResources;
            descriptionTextKey = description;
            SetupCards(colorScheme);
            UpdateCards();
            SetAmount();
        }

        private void SetupCards(PayRobberCardEntry.ColorScheme colorScheme)
        {
            foreach (PayRobberCardEntry entry in refs.playerCards)
            {
                entry.SetScheme(PayRobberCardEntry.ColorScheme.DEFAULT);
            }
            foreach (PayRobberCardEntry entry in refs.playerCardsSelected)
            {
                entry.SetScheme(colorScheme);
            }

        }

        /// <summary>
        /// A hand card stays clickable only while it has cards left and the target is not yet
        /// reached. A selected card stays clickable only while it is above zero, which keeps both
        /// counts from going negative. Example: with 3 needed and 2 selected, hand cards with stock
        /// stay clickable; one more click makes the sum 3, disables every hand card and enables
        /// confirm.
        /// </summary>
        private void UpdateCards()
        {
            foreach (var entry in refs.playerCards)
            {
                var id = entry.ResourceIndex;

                int amount = (int)PlayerHandCards[id];

                entry.SetAmount(amount);
                entry.SetInteractable(amount > 0 && PlayerCardsSelected.Sum < resourcesNeeded);
            }

            foreach (var entry in refs.playerCardsSelected)
            {
                var id = entry.ResourceIndex;

                int amount = (int)PlayerCardsSelected[id];

                entry.SetAmount(amount);
                entry.SetInteractable(amount > 0);
            }

            refs.confirmButton.interactable = (PlayerCardsSelected.Sum == resourcesNeeded);
        }

        private void Reset()
        {
            foreach (var entry in refs.playerCardsSelected)
            {
                entry.SetAmount(0);
                entry.SetInteractable(false);
            }
            foreach (var entry in refs.playerCards)
            {
                entry.SetAmount(0);
                entry.SetInteractable(false);
            }
        }

        /// <summary>
        /// Moves one card of the clicked resource from hand to selection. The counts stay
        /// consistent only because UpdateCards disables entries that would go below zero or past
        /// the target.
        /// </summary>
        void OnAddResource(ResourceIndex idx)
        {
            PlayerCardsSelected[idx]++;
            PlayerHandCards[idx]--;
            UpdateCards();
            SetAmount();
        }

        private void OnRemoveResource(ResourceIndex idx)
        {
            PlayerCardsSelected[idx]--;
            PlayerHandCards[idx]++;
            UpdateCards();
            SetAmount();
        }

        private void SetAmount()
        {
            // Example: 4 needed with 1 selected gives 3, shown in red. At 0 the text turns green.
            int missingAmount = resourcesNeeded - (int)PlayerCardsSelected.Sum;

            refs.amount.text = missingAmount.ToString();
            refs.amount.color = missingAmount == 0 ? green : red;

            refs.description.text = new LString(descriptionTextKey).Params(missingAmount);
        }
    }
}
