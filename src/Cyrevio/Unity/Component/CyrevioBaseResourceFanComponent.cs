/*
 * Shows the local player's base resource cards as a fan, with one stack for each resource type
 * held. Game start, the start-game action and the cheat action reload the bundle from the delayed
 * event and rebuild the fan. UpdateCardFan rebuilds it from a full game state. A rebuild resets
 * the fan, orders the held types from the middle outward and creates one stack per type. The
 * component is enabled only for base or seafarer rule sets.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Unity;
using Cyrevio.Unity.Components;
using UnityEngine;

namespace Cyrevio.Unity.Component 
{
    public class CyrevioBaseResourceFanComponent : BaseCardFanComponent
    {
        /// <summary>
        /// Assigned in Awake, so it refers to the most recently awakened instance.
        /// </summary>
        public static CyrevioBaseResourceFanComponent Instance { get; private set; }
        /// <summary>
        /// The bundle that HandleAddCards and HandleRemoveCards update through AddAmount and
        /// SubAmount.
        /// </summary>
        private CardBundleModel playerResources;
        /// <summary>
        /// Display order of the held resource types, rebuilt by PreCalculateResourceOrder; a card's
        /// position in this list is its hand index.
        /// </summary>
        private List<GameCard> orderedResourceTypes = new List<GameCard> ();
        protected override bool IsResourceCardFan  { get { return true;} }

        void Awake()
        {
            Instance = this;
        }

        protected override void CreateGameActions()
        {
            UnityPlayerController.Instance.WhenGameStarted(this, OnGameStarted);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(
                CyrevioGameActionId.Base_StartGame), this, UpdateCardsFromAction);

            // Update cards on cheat, but no others as they do not affect the player
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(
                    CyrevioGameActionId.Base_Cheat), this, UpdateCardsFromAction);
            UnityPlayerController.Instance.WhenContextSwitched(this, ShowHandCards);
        }

        private void ShowHandCards(CommonContextId newContextId, CommonContextId previousContextId, DelayedControllerEvent delayedEvent)
        {
            // Entering the in-turn or turn-ended context shows all fan instances again. No other
            // context change has any effect here.
            if(newContextId.Equals(CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_InTurn)) ||
                newContextId.Equals(CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_TurnEnded)))
            {
                ShowAllInstances();
            }
        }

        protected override void HandleCardSelection(GameObject cardObject)
        {
        }
    
        protected override void HandleCardDeselection(GameObject cardObject)
        {
        }

        private void PreCalculateResourceOrder()
        {
            orderedResourceTypes.Clear();

            List<GameCard> basicResourceVariations = new List<GameCard>();

            foreach (BaseResourceType baseRes in Enum.GetValues(typeof(BaseResourceType)))
            {
                // Types are visited in enum value order, and a type with an amount of zero or less
                // gets no card.
                int amount = playerResources.GetAmount(baseRes);

                if (amount > 0)
                {
                    basicResourceVariations.Add(GameCard.Create(baseRes, amount ));
                }
            }
            if (basicResourceVariations.Count > 0)
            {
                // Middle-out order: five types give indices 2, 1, 3, 0, 4. Four types give 2, 1,
                // 3, 0, because the right index 4 is skipped as out of range. One type gives only
                // index 0, since the loop does not run.
                int middle = basicResourceVariations.Count / 2;
                orderedResourceTypes.Add(basicResourceVariations[middle]);
                for (int i = 1; i <= middle; ++i)
                {
                    int left = middle - i * 1;
                    int right = middle + i * 1;
                    if (left >= 0) orderedResourceTypes.Add(basicResourceVariations[left]);
                    if (right < basicResourceVariations.Count) orderedResourceTypes.Add(basicResourceVariations[right]);
                }
            }
        }

        protected override void UpdateCards ()
        {
            // The fan is reset before the order is recalculated and each stack is created again.
            Reset();
            PreCalculateResourceOrder();
            foreach (GameCard card in orderedResourceTypes)
            {
                CreateCardStack (card, null);
            }
        }

        protected override void UpdateCardComponent(
            GameObject cardObject, GameCard card, int stackIndex, List<int> cardIds = null)
        {
            var cakGameCard = cardObject.GetComponentInChildren<CyrevioGameCardComponent>();
            cakGameCard.GameCard.Type = card.Type;
            // the Type baseRes must be at toplevel. If CyrevioGameCardComponent.UpdateCard() is called, it uses the proper UI-Texture
            cakGameCard.GameCard.BaseRes = card.BaseRes.Value;
            // Only the card at stack index 0 gets the amount, so each stack sets its count on a
            // single card.
            if (stackIndex == 0)
            {
                cakGameCard.GameCard.Amount = card.Amount;
            }
            cakGameCard.UpdateCard();
        }

        public override void GetCardIndexPositionForCardType (
            GameCard card, ref int handIndex, ref int stackIndex)
        {
            // Cards are matched with GameCard.Equals. When nothing matches, handIndex and
            // stackIndex keep the values passed in.
            int cardTypeIndex = orderedResourceTypes.FindIndex(inputCard => card.Equals(inputCard));
            if (cardTypeIndex >= 0)
            {
                // we have some playerresources and need to adjust index
                // count all playerresources in the list currectly displayed
                handIndex = cardTypeIndex;
                // The stack index is capped one below maxStackSize: with maxStackSize 5, an amount
                // of 2 gives 2 and an amount of 9 gives 4.
                stackIndex = Math.Min(maxStackSize - 1, orderedResourceTypes [cardTypeIndex].Amount);
            }
        }

        protected override void HandleAddCards(GameCard card)
        {
            // BaseRes.Value needs the card to carry a base resource. These handlers only change
            // the bundle and do not call UpdateCards.
            playerResources.AddAmount(card.BaseRes.Value, card.Amount);
        }

        protected override void HandleRemoveCards(GameCard card)
        {
            playerResources.SubAmount(card.BaseRes.Value, card.Amount);
        }

        #region DelayedEvents

        private void OnGameStarted(DelayedControllerEvent delayedEvent)
        {
            // For any other rule set the component stays disabled, and the action handler below
            // then skips its update.
            enabled = CyrevioGameUtils.IsBaseGame(delayedEvent.CyrevioGameState.StaticState.RuleId) ||
                CyrevioGameUtils.IsSeafarerExpansion(delayedEvent.CyrevioGameState.StaticState.RuleId);

            if(enabled)
            {
                playerResources = delayedEvent.CyrevioPlayerState.Inventory.Resources;
                UpdateCards ();
            }
        }

        private void UpdateCardsFromAction(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(enabled)
            {
                playerResources = delayedEvent.CyrevioPlayerState.Inventory.Resources;
                UpdateCards ();
            }
        }

        protected override void UpdateCardFan(CommonGameState gameState)
        {
            // The local player's entry is chosen by the networking layer's local player index.
            var player = gameState.CyrevioGameState.Player[Common.Net.CommonNetworking.Instance.LocalPlayer.Details.Index];
            playerResources = player.Inventory.Resources;
            UpdateCards();
        }
        #endregion

    }
}
