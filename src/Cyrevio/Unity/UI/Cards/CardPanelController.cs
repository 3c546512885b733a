/*
 * Keeps the local player's hand of card slots in step with the player's cards and decides which
 * cards can be played, discarded or reordered. Start subscribes handlers to player-controller
 * events. Most handlers copy the player's card list from the delayed event, rebuild the slots in
 * UpdateCards, and then mark cards playable from the cached development and progress play actions.
 * While a discard action is pending, PlayCard discards the chosen card instead of playing it,
 * until the discard is confirmed for the local player. The static Instance is set in Start and
 * gives other code access to this panel.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Cyrevio.GameLogic.Model;
using GameHub.Misc.ScreenAnimation;
using UnityEngine;
using UnityEngine.UI;

namespace Cyrevio.Unity.UI.Cards
{
    public class CardPanelController : MonoBehaviour
    {
        /// <summary>
        /// Template slot that is hidden in Start. Clones are parented under the template's own
        /// parent, so it must sit inside the hand's layout.
        /// </summary>
        [SerializeField]
        private CardSlot cardPrefab;

        [SerializeField]
        private RectTransform dockCardsRectTx;

        [SerializeField]
        private ScreenElementsAnimationController headerAnimationController;

        /// <summary>
        /// One slot per owned card copy, kept in creation order. UpdateCards and
        /// DestroyAndRemoveEntry add and remove slots here.
        /// </summary>
        private List<CardSlot> cardEntries = new List<CardSlot>();

        /// <summary>
        /// Development-card play actions last offered. Each action's AsPlayCard.Card.Id is matched
        /// against a card's Id to find playable slots. The list is cleared when the action becomes
        /// unavailable.
        /// </summary>
        private List<CommonGameActionState> cardActions = new List<CommonGameActionState>();
        private List<CommonGameActionState> progressCardActions = new List<CommonGameActionState>();

        private List<GameCard> playerCards = new List<GameCard>();

        public event Action OnPlayCardAction;
        public event Action<GameCard> OnSelectCardAction;

        /// <summary>
        /// Non-null while a discard is pending. ChooseDiscardProgressCard sets it and CardDiscarded
        /// clears it.
        /// </summary>
        private CommonGameActionState discardAction;

        public static CardPanelController Instance { get; private set; }

        private void Start()
        {
            Instance = this;

            // The discard header stays hidden until a discard is requested.
            headerAnimationController.gameObject.SetActive(false);
            cardPrefab.gameObject.SetActive(false);

            UnityPlayerController.Instance.WhenGameStarted(this, UpdateCardsFromDelayedEvent);

            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartGame), this, UpdateCardsFromAction);

            // List handlers receive every offered play action at once, so all playable cards are
            // flagged in one pass.
            UnityPlayerController.Instance.WhenListOfActionsIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_PlayDevelopmentCard), this, PlayDevCardAvailable);
            UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_PlayDevelopmentCard), this, PlayDevCardNotAvailable);

            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_Cheat), this, UpdateCardsFromAction);

            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuyDevelopmentCard), this, UpdateCardsFromAction);

            // Both turn-change actions run OnNextPlayer.
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_NextPlayer), this, OnNextPlayer);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartPhase_NextPlayer), this, OnNextPlayer);

            UnityPlayerController.Instance.WhenListOfActionsIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard), this, PlayProgressCardAvailable);
            UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard), this, PlayProgressCardNotAvailable);

            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_DiscardProgressCards), this, ChooseDiscardProgressCard);
            UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_DiscardProgressCards), this, CardDiscarded);

            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Spy_SelectCard), this, UpdateCardsFromAction);
        }

        public bool IsWithinDockingBounds(Vector2 screenPos)
        {
            return RectTransformUtility.RectangleContainsScreenPoint(dockCardsRectTx, screenPos);
        }

        /// <summary>
        /// Checks only the vertical axis. It returns true once the card's bottom edge (corner 0,
        /// lower-left) is below the dock's top edge (corner 2, upper-right), whatever the x
        /// position. Example: dock top at y=200 and card bottom at y=180 gives true.
        /// </summary>
        public bool IsWithinDockingBounds(RectTransform card)
        {
            Vector3[] boardCorners = new Vector3[4];
            dockCardsRectTx.GetWorldCorners(boardCorners);

            Vector3[] cardCorners = new Vector3[4];
            card.GetWorldCorners(cardCorners);

            return cardCorners[0].y < boardCorners[2].y;
        }

        /// <summary>
        /// Looks for the slot under the mouse pointer, skipping the dragged card's own slot. If
        /// several slots overlap, the last one in cardEntries wins. If none is found, nothing
        /// moves.
        /// </summary>
        public void Sort(CardBase card)
        {
            CardBase cardToSwapWith = null;
            foreach (var slot in cardEntries)
            {
                if (slot.Card != card && RectTransformUtility.RectangleContainsScreenPoint(slot.transform as RectTransform, Input.mousePosition))
                {
                    cardToSwapWith = slot.Card;
                }
            }

            if (cardToSwapWith != null)
            {
                cardToSwapWith.SwapSlotsAndMoveToNewSlot(card);
            }
        }

        /// <summary>
        /// In discard mode any card is accepted and sent as the discard choice. Otherwise only a
        /// card with a matching cached action is removed and played, and a card without one stays
        /// in the hand. OnPlayCardAction fires in every case.
        /// </summary>
        public void PlayCard(GameCard card)
        {
            // Is in discard mode
            if (discardAction != null)
            {
                // The slot is removed before the action is sent, so the hand changes at once. The
                // refresh in CardDiscarded later reconciles the slots with the game state.
                DestroyAndRemoveEntry(card);

                // The chosen card is written into the pending discard action before the action is
                // played.
                discardAction.CyrevioGameActionState.AsProgressCardDiscard.GameCard =  card;
                discardAction.CyrevioGameActionState.AsProgressCardDiscard.GameCard.Id = card.AsProgressCard.Id;

                UnityPlayerController.Instance.PlayAction(discardAction);
            }
            else
            {
                var action = GetActionForCard(card);

                if (action != null)
                {
                    DestroyAndRemoveEntry(card);
                    UnityPlayerController.Instance.PlayAction(action);
                }

            }


            OnPlayCard();
        }

        /// <summary>
        /// Removes the first slot whose card Equals the given card. If there is none, Remove(null)
        /// changes nothing and no object is destroyed.
        /// </summary>
        private void DestroyAndRemoveEntry(GameCard card)
        {
            var cardEntry = cardEntries.Find(c => c.Card.GameCard.Equals(card));

            // We remove from List directly
            cardEntries.Remove(cardEntry);

            if (cardEntry != null && cardEntry.gameObject != null)
            {
                Destroy(cardEntry.gameObject);
            }
        }

        /// <summary>
        /// In discard mode every card counts as playable.
        /// </summary>
        public bool IsCardPlayable(GameCard card)
        {
            if (discardAction != null)
            {
                return true;
            }

            return GetActionForCard(card) != null;
        }

        public void OnSelectCard(GameCard gameCard)
        {
            OnSelectCardAction?.Invoke(gameCard);
        }

        public void OnPlayCard()
        {
            OnPlayCardAction?.Invoke();
        }

        /// <summary>
        /// Compares the active player's index with the local player's to set each card's turn flag.
        /// It then clears the playable flags for both card types; they are set again when new
        /// action lists arrive.
        /// </summary>
        private void OnNextPlayer(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            var localPlayerIdx = CommonNetworking.Instance.LocalPlayer.Details.Index;
            var playerIdx = delayedEvent.CyrevioGameState.Match.GetActivePlayerId(delayedEvent.CyrevioGameState);
            foreach (var entry in cardEntries)
            {
                entry.Card.SetIsMyTurn(playerIdx == localPlayerIdx);
            }

            ResetAllCardsPlayable(GameCardType.DevelopmentCard);
            ResetAllCardsPlayable(GameCardType.ProgressCard);
        }

        /// <summary>
        /// Slots are rebuilt first so that the playable flags land on the current slots rather than
        /// on slots about to be destroyed.
        /// </summary>
        private void UpdateCardsFromDelayedEvent(DelayedControllerEvent delayedEvent)
        {
            playerCards = delayedEvent.CyrevioPlayerState.Inventory.Cards;
            UpdateCards();
            UpdateDevCardsPlayable();
            UpdateProgressCardsPlayable();
        }

        private void UpdateCardsFromAction(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            UpdateCardsFromDelayedEvent(delayedEvent);
        }

        /// <summary>
        /// Reconciles the slots with playerCards in two passes. First, any slot whose card Equals
        /// no owned card is destroyed. Then owned cards are grouped by IsSameAs, and each group's
        /// slot count is raised or lowered to match. Example: owned [A, A, B] with slots [A, C]: C
        /// is destroyed, group A has 2 owned and 1 slot so one slot is created, and group B gets
        /// one new slot.
        /// </summary>
        private void UpdateCards()
        {
            // playerCards - owned cards
            // cardEntries - cardSlotEntries

            List<GameCard> cardsToCreate = new List<GameCard>(playerCards);
            // Deletions are collected first because cardEntries cannot be modified while it is
            // being enumerated.
            List<CardSlot> cardsToDelete = new List<CardSlot>();
            foreach (var entry in cardEntries)
            {
                var c = entry;
                // Slots whose card is no longer owned get deleted
                var cardToCreate = cardsToCreate.Find(card => card.Equals(c.Card.GameCard));
                if (cardToCreate == null)
                {
                    cardsToDelete.Add(c);
                }
            }

            foreach (var deleteCard in cardsToDelete)
            {
                cardEntries.Remove(deleteCard);
                Destroy(deleteCard.gameObject);
            }

            // Each pass removes the whole group of the first remaining card, so the loop runs once
            // per group.
            while (cardsToCreate.Count > 0)
            {
                var card = cardsToCreate[0];

                var ownedCards = cardsToCreate.FindAll(c => c.IsSameAs(card));
                cardsToCreate.RemoveAll(c => c.IsSameAs(card));

                var entries = cardEntries.FindAll(c => card.IsSameAs(c.Card.GameCard));

                if (ownedCards.Count < entries.Count)
                {
                    // Surplus slots are taken from the front of the group's list. Example: 3 slots
                    // and 1 owned card removes entries[0] and entries[1].
                    for (int i = 0; i < entries.Count - ownedCards.Count; i++)
                    {
                        cardEntries.Remove(entries[i]);
                        Destroy(entries[i].gameObject);
                    }

                }
                else if (ownedCards.Count > entries.Count)
                {
                    for (int i = 0; i < ownedCards.Count - entries.Count; i++)
                    {
                        var cardEntry = Instantiate(cardPrefab);
                        // Passing false keeps the clone's local transform values, so it lays out
                        // like the template under the same parent.
                        cardEntry.transform.SetParent(cardPrefab.transform.parent, false);
                        cardEntry.transform.localScale = Vector3.one;
                        cardEntry.gameObject.SetActive(true);
                        // New slots show the group's first card.
                        cardEntry.Card.Setup(card);
                        cardEntries.Add(cardEntry);
                    }
                }
            }
        }

        private void PlayDevCardAvailable(List<CommonGameActionState> actions, DelayedControllerEvent delayedEvent)
        {
            // Playable Cards

            cardActions = new List<CommonGameActionState>(actions);
            // Flags are cleared before the refresh, which sets them again only for cards in the
            // new list.
            ResetAllCardsPlayable(GameCardType.DevelopmentCard);
            UpdateCardsFromDelayedEvent(delayedEvent);
        }

        private void PlayDevCardNotAvailable(CommonGameActionState actionState, DelayedControllerEvent delayedEvent)
        {
            cardActions.Clear();
            ResetAllCardsPlayable(GameCardType.DevelopmentCard);
            UpdateCardsFromDelayedEvent(delayedEvent);
        }

        /// <summary>
        /// Only sets flags to true. Clearing is done beforehand by ResetAllCardsPlayable.
        /// </summary>
        private void UpdateDevCardsPlayable()
        {
            foreach (var action in cardActions)
            {
                // Find returns the first match, so each action flags at most one slot with that
                // Id.
                var cardEntry = cardEntries.Find(c => c.Card.GameCard.AsDevelopmentCard.Id == action.CyrevioGameActionState.AsPlayCard.Card.Id);
                if (cardEntry != null && cardEntry.Card != null)
                {
                    cardEntry.Card.SetIsPlayable(true);
                }
            }
        }

        private void PlayProgressCardAvailable(List<CommonGameActionState> actions, DelayedControllerEvent delayedEvent)
        {
            progressCardActions = new List<CommonGameActionState>(actions);
            ResetAllCardsPlayable(GameCardType.ProgressCard);
            UpdateCardsFromDelayedEvent(delayedEvent);
        }

        private void UpdateProgressCardsPlayable()
        {
            foreach (var action in progressCardActions)
            {
                var cardEntry = cardEntries.Find(c => c.Card.GameCard.AsProgressCard.Id == action.CyrevioGameActionState.AsPlayCard.Card.Id);
                if (cardEntry != null && cardEntry.Card != null)
                {
                    cardEntry.Card.SetIsPlayable(true);
                }
            }
        }

        private void PlayProgressCardNotAvailable(CommonGameActionState actionState, DelayedControllerEvent delayedEvent)
        {
            // Unlike the development-card case, the cached progress actions are emptied so no
            // progress card stays playable.
            progressCardActions.Clear();
            ResetAllCardsPlayable(GameCardType.ProgressCard);
            UpdateCardsFromAction(actionState, delayedEvent);
        }

        private void CardDiscarded(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            discardAction = null;
            headerAnimationController.Hide(null);
            UpdateCardsFromDelayedEvent(delayedEvent);
        }

        /// <summary>
        /// Every slot switches to discard display, and from now on PlayCard sends the discard
        /// action.
        /// </summary>
        private void ChooseDiscardProgressCard(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            discardAction = state;
            headerAnimationController.Show(null, false);

            foreach (var entry in cardEntries)
            {
                entry.Card.SetDiscardCard();
            }
        }

        /// <summary>
        /// Returns null for card types other than development and progress cards, or when no cached
        /// action has the card's Id.
        /// </summary>
        private CommonGameActionState GetActionForCard(GameCard card)
        {
            CommonGameActionState cardAction = null;
            if (card.Type == GameCardType.DevelopmentCard)
            {
                cardAction = cardActions.Find(c => c.CyrevioGameActionState.AsPlayCard.Card.Id == card.AsDevelopmentCard.Id);
            }
            else if (card.Type == GameCardType.ProgressCard)
            {
                cardAction = progressCardActions.Find(c => c.CyrevioGameActionState.AsPlayCard.Card.Id == card.AsProgressCard.Id);
            }

            return cardAction;
        }

        /// <summary>
        /// Builds a world-space Rect from the lower-left corner and the size between corners 0 and
        /// 2.
        /// </summary>
        private Rect GetWorldRect(RectTransform rt)
        {
            Vector3[] corners = new Vector3[4];
            rt.GetWorldCorners(corners);

            var ll = corners[0];
            var ur = corners[2];

            var w = ur.x - ll.x;
            var h = ur.y - ll.y;
            var size = new Vector2(w, h);

            return new Rect(ll, size);
        }

        /// <summary>
        /// Slots with a null Card are skipped.
        /// </summary>
        private void ResetAllCardsPlayable(GameCardType type)
        {
            foreach (var entry in cardEntries)
            {
                if (entry.Card != null && entry.Card.GameCard.Type == type)
                    entry.Card.SetIsPlayable(false);
            }
        }
    }
}
