/*
 * Shows the local player's development cards as a fan of stacks, one stack per card type, and lets
 * the player choose one to play. Controller subscriptions reload the card list from the player's
 * inventory when the game starts, after the start-game and cheat actions, and when the fan is
 * refreshed from a full game state. Play-card actions offered by the controller are kept in
 * cardActions. Selecting a stack looks its card ids up in those actions and arms the confirm
 * button, which plays the card and sends the chosen action. OnGameStarted turns the component off
 * unless the rules are the base game or the seafarer expansion.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.Unity.Components;
using Cyrevio.Unity.UI.Buttons;
using Cyrevio.Unity.UI.Hud;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Common.Unity;
using Common.Unity.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cyrevio.Unity.Component
{
    public class CyrevioDevCardFanComponent : BaseCardFanComponent
    {
        protected override bool IsResourceCardFan { get { return false; } }
        private List<GameCard> playerDevCards;

        /// <summary>
        /// Set in Awake, so the component that woke most recently is the one reached through
        /// Instance. The confirm callback in HandleCardSelection goes through it.
        /// </summary>
        public static CyrevioDevCardFanComponent Instance { get; private set; }
        private void Awake()
        {
            Instance = this;
        }

        protected override void CreateGameActions()
        {
            UnityPlayerController.Instance.WhenGameStarted(this, OnGameStarted);
            // Both the start-game and cheat actions go to UpdateCardsFromAction, which reloads the
            // whole list instead of applying single-card changes.
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartGame), this, UpdateCardsFromAction);

            UnityPlayerController.Instance.WhenListOfActionsIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_PlayDevelopmentCard), this, PlayDevCardAvailable);
            UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_PlayDevelopmentCard), this, PlayDevCardNotAvailable);

            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_Cheat), this, UpdateCardsFromAction);
        }

        /// <summary>
        /// Sets the ConfirmBuildButton's action to this card. Subscribes it's PlayCard method from the action.
        /// </summary>
        protected override void HandleCardSelection(GameObject cardObject)
        {
            CyrevioGameCardComponent card = cardObject.GetComponentInChildren<CyrevioGameCardComponent>();
            // If either button is missing, selecting a card does nothing at all.
            if (card != null && CyrevioConfirmBuildButton.Instance != null && PlayerTurnButton.Instance != null)
            {
                foreach (var action in cardActions)
                {
                    // A stack holds the ids of every card of its type, so any offered action for a
                    // card of that type matches. The first match wins because of the break.
                    if (card.CardIds.Contains(action.CyrevioGameActionState.AsPlayCard.Card.Id))
                    {
                        CyrevioConfirmBuildButton.Instance.SetAction(action, (confirmedAction) =>
                        {
                            // Goes through the static Instance rather than this, so the callback
                            // acts on whichever component Instance points to when the button is
                            // confirmed.
                            Instance.PlayCard();
                            UnityPlayerController.Instance.PlayAction(confirmedAction);
                        });
                        break;
                    }
                }
            }
        }

        protected override void HandleCardDeselection(GameObject cardObject)
        {
            // The action is cleared only when the pointer is not over a game object, so a
            // deselection caused by clicking one leaves the confirm button armed.
            if (!Utilities.IsPointerOverGameObject())
            {
                //at a bare min hide the confirm build button if we deselect the card while the button is still enabled
                CyrevioConfirmBuildButton.Instance.SetAction(null, null);
            }
        }

        protected override void UpdateCards()
        {
            Reset();
            var listOfDevCardTypes = Enum.GetValues(typeof(DevelopmentCardType));
            // Example: an inventory of [VictoryPoint, Knight, Knight] gives stacks in enum
            // declaration order, and the Knight stack has an amount of 2 and both Knight ids.
            foreach (DevelopmentCardType devCardType in listOfDevCardTypes) //we do this for consistent sorting
            {
                int amountOfDevCard = 0;
                List<int> ids = new List<int>();
                foreach (GameCard devGameCard in playerDevCards)
                {
                    if (devCardType == devGameCard.AsDevelopmentCard.CardType)
                    {
                        ids.Add(devGameCard.AsDevelopmentCard.Id);
                        amountOfDevCard++;
                    }
                }
                if (amountOfDevCard > 0)
                {
                    // A blank card with only its type set stands for the whole stack. The count
                    // travels in the amount, and the real ids are passed separately.
                    Cyrevio.GameLogic.Model.DevelopmentCard developmentCard = Cyrevio.GameLogic.Model.DevelopmentCard.CreateEmpty();
                    developmentCard.CardType = devCardType;
                    CreateCardStack(GameCard.Create(developmentCard, amountOfDevCard), ids);
                }
            }
        }

        protected override void UpdateCardComponent(GameObject cardObject, GameCard card, int stackIndex, List<int> cardIds = null)
        {
            CyrevioGameCardComponent cardComponent = cardObject.GetComponentInChildren<CyrevioGameCardComponent>();
            // When cardIds is null, the component keeps the ids it already had.
            if (cardIds != null)
            {
                cardComponent.CardIds = new List<int>(cardIds);
            }
            cardComponent.GameCard.Type = card.Type;
            cardComponent.GameCard.AsDevelopmentCard = card.AsDevelopmentCard;
            if (stackIndex == 0) //only update amount shown on first card
            {
                cardComponent.GameCard.Amount = card.Amount;
            }

            cardComponent.UpdateCard();
        }

        /// <summary>
        /// handIndex counts only the types before this one that hold at least one card, which
        /// matches the stacks UpdateCards builds. If the card's type never matches, both refs are
        /// left unchanged.
        /// </summary>
        public override void GetCardIndexPositionForCardType(GameCard card, ref int handIndex, ref int stackIndex)
        {
            var listOfDevCardTypes = Enum.GetValues(typeof(DevelopmentCardType));
            int currentHandIndex = 0;
            foreach (DevelopmentCardType devCardType in listOfDevCardTypes)
            {
                int amountOfDevCard = 0;
                foreach (GameCard devGameCard in playerDevCards)
                {
                    if (devGameCard.AsDevelopmentCard.CardType == devCardType)
                    {
                        amountOfDevCard++;
                    }
                }

                if (devCardType == card.AsDevelopmentCard.CardType)
                {
                    handIndex = currentHandIndex;
                    // Example: maxStackSize 3 with two Knights already held gives Min(2, 2) = 2.
                    // If the type is third in the enum and only the first type has cards,
                    // handIndex is 1.
                    stackIndex = Math.Min(maxStackSize - 1, amountOfDevCard); //clamp the amount to the max
                    return;
                }
                else if (amountOfDevCard > 0)
                {
                    currentHandIndex++;
                }
            }
        }

        protected override void HandleAddCards(GameCard card)
        {
            playerDevCards.Add(card);
        }

        protected override void HandleRemoveCards(GameCard card)
        {
            // Only the first card that IsSameAs matches is removed. When nothing matches, the call
            // is ignored.
            var cardToRemove = playerDevCards.Find(x => x.IsSameAs(card));
            if (cardToRemove != null)
            {
                playerDevCards.Remove(cardToRemove);
            }
        }

        private void OnGameStarted(DelayedControllerEvent delayedEvent)
        {
            // While the component is off, playerDevCards is not loaded here, and
            // UpdateCardsFromAction skips its work.
            this.enabled = CyrevioGameUtils.IsBaseGame(delayedEvent.CyrevioGameState.StaticState.RuleId) || CyrevioGameUtils.IsSeafarerExpansion(delayedEvent.CyrevioGameState.StaticState.RuleId);

            if (this.enabled)
            {
                playerDevCards = delayedEvent.CyrevioPlayerState.Inventory.Cards;
                UpdateCards();
            }
        }

        private void UpdateCardsFromAction(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if (this.enabled)
            {
                playerDevCards = delayedEvent.CyrevioPlayerState.Inventory.Cards;
                UpdateCards();
            }
        }

        public void PlayDevCardAvailable(System.Collections.Generic.List<CommonGameActionState> actions, DelayedControllerEvent delayedEvent)
        {
            // The list is copied, so later changes to the controller's list don't reach
            // cardActions.
            cardActions = new List<CommonGameActionState>(actions);
        }

        public void PlayDevCardNotAvailable(CommonGameActionState actionState, DelayedControllerEvent delayedEvent)
        {
            // With the list empty, later selections find no matching action and leave the confirm
            // button as it was.
            cardActions.Clear();
        }

        protected override void UpdateCardFan(CommonGameState gameState)
        {
            // Takes the local player's entry by their networking index in the full game state,
            // rather than reading it from a delayed event.
            playerDevCards = gameState.CyrevioGameState.Player[CommonNetworking.Instance.LocalPlayer.Details.Index].Inventory.Cards;
            UpdateCards();
        }
    }
}
