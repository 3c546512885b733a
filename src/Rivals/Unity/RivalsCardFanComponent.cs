/*
 * Keeps the local player's hand of cards on screen in step with game actions, drawing each card as
 * a pooled card object arranged by the display, drag and stack helper components. Awake fills a
 * small object pool and Start subscribes handlers to game start and to many action ids. Each
 * handler (except the both-players one) first checks that the action belongs to the local player,
 * then either animates cards out to a stack, in from the draw stack, or rebuilds the whole fan
 * from the hand list in the event's player state. Cards can be temporarily unlinked from the fan
 * during an action and relinked on cancel or update. Animated paths hold the delayed event with
 * Wait and Release it in the tween callback, so later processing waits for the animation.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Rivals.DragInput;
using Rivals.GameLogic.Model;
using Rivals.Unity.Components;
using UnityEngine;
using UnityGameBase;
using UnityGameBase.Core;
using UnityGameBase.Core.Utils;

namespace Rivals.Unity
{
    public class RivalsCardFanComponent : GameComponent<GameRoot>
    {
        /// <summary>
        /// Caps both the number of objects created by PreloadPool and the number of idle objects
        /// the pool will keep; extras pushed beyond this are destroyed.
        /// </summary>
        private const int maxPoolSize = 6;

        /// <summary>
        /// Set in Awake, so it points at the most recently awakened instance.
        /// </summary>
        public static RivalsCardFanComponent Instance { get; private set; }
        [Header("Card Fan Components:")]
        public RivalsCardFanDisplayAndZoom displayAndZoom;

        public RivalsCardFanDragAndPlay dragAndPlay;
        public RivalsCardFanStackInteraction stackInteraction;

        [Header("Links:")]
        public Transform cardFanUnlinkedCards;

        [SerializeField] private GameObject rivalsCardPrefab;
        [SerializeField] private Transform pooledCardsParent;

        /// <summary>
        /// Stored by SetCardsPlayable; only read there to decide whether to set up highlights.
        /// </summary>
        private bool cardsPlayable;
        /// <summary>
        /// Card states the fan currently shows; replaced wholesale by
        /// UpdateFanDisplayForListOfCards, so it is the event's list rather than a copy.
        /// </summary>
        private List<RivalsGameCardState> playerHandCards = new List<RivalsGameCardState>();

        private Transform cardParent;
        /// <summary>
        /// Cards moved out of the fan by UnlinkCardFromCardFan, held until RelinkUnlinkedCards
        /// moves them back and clears the list.
        /// </summary>
        private List<RivalsGameCardComponent> unlinkedCardCompos = new List<RivalsGameCardComponent>();
        private Queue<GameObject> rivalsCardPool = new Queue<GameObject>();

        /// <summary>
        /// Action ids whose play discards a hand card; each is routed to DiscardHandCardFromAction
        /// in RegisterGameActions.
        /// </summary>
        private List<RivalsGameActionId> rivalsGameActionIdList = new List<RivalsGameActionId>()
        {
            RivalsGameActionId.Base_ActionCardBrigitta,
            RivalsGameActionId.Base_ActionCardScout,
            RivalsGameActionId.Base_ActionCardGoldsmith,
            RivalsGameActionId.Base_ActionCardMerchantCaravan,
            RivalsGameActionId.Base_ActionCardRelocation,
            RivalsGameActionId.EOP_ActionCardBenjamin,
            RivalsGameActionId.EOP_ActionCardMineralMining,
            RivalsGameActionId.EOP_ActionCardGuido,
            RivalsGameActionId.EOP_ActionCardGustav,
            RivalsGameActionId.EOP_ActionCardThreeFieldSystem,
            RivalsGameActionId.EOP_ActionCardDoctor,
            RivalsGameActionId.EOG_ActionCardMerchantDefineResources,
            RivalsGameActionId.EOG_ActionCardReiner,
            RivalsGameActionId.Theme_ActionCardBrigandsSelectResourceGain,
            RivalsGameActionId.EOG_ActionCardTradeMasterGainResources,
            RivalsGameActionId.EOG_ActionCardGudrunGain,
            RivalsGameActionId.EOT_ActionCardVoyageOfPlunderGainResources,
            RivalsGameActionId.EOT_ActionCardTraitorEnter,
            RivalsGameActionId.EOT_ActionCardArcherEnter,
            RivalsGameActionId.EOT_ActionCardArsonistEnter,
            RivalsGameActionId.EOT_ActionCardSebastian
        };
        /// <summary>
        /// Sets the singleton and fills the pool before Start registers handlers, so the first
        /// game-start update can reuse pooled objects.
        /// </summary>
        private void Awake()
        {
            Instance = this;
            cardParent = transform;
            PreloadPool();
        }

        private void Start()
        {
            RegisterGameActions();
        }

        /// <summary>
        /// Unsubscribes every handler registered in RegisterGameActions; the null check covers the
        /// controller being destroyed first.
        /// </summary>
        private void OnDestroy()
        {
            if(UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        /// <summary>
        /// Hand updates that only add or reorder cards go to UpdateCardsFromAction, single removals
        /// without animation go to RemoveHandCardFromActionAndUpdate, discards with a drop
        /// animation go through the id list, and the cancel actions only relink unlinked cards.
        /// </summary>
        private void RegisterGameActions()
        {
            UnityPlayerController.Instance.WhenGameStarted(this, OnGameStarted);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.FC_DrawStartCard), this,
                UpdateCardsFromAction);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_DrawStartCardStackSearch), this,
                UpdateCardsFromAction);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Cheat_DrawACard), this,
                UpdateCardsFromAction);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_SwapHandCardStackSearch), this,
                UpdateCardsFromAction);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_CancelBuildChooseResource), this,
                UpdateCardsFromAction);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_OnBuild_DrawStackSearchSelectCard), this,
                UpdateCardsFromAction);
            // Stealing changes both hands, so this handler skips the local-player check.
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOT_ActionCardTraitorStealCard), this,
                UpdateCardsForBothPlayersFromAction);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_SelectResourcesForBuild), this,
                RemoveHandCardFromActionAndUpdate);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_SwapHandCardDropToStack), this,
                RemoveHandCardFromActionAndUpdate);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_DiscardACard), this,
                RemoveHandCardFromActionAndUpdate);
            
            foreach (RivalsGameActionId actionId in rivalsGameActionIdList)
            {
                UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(actionId), this,
                    DiscardHandCardFromAction);
            } 
            
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_EventCardFraternalFeudsSelectCards), this,
                DiscardHandCardFromFraternalFeuds);
            
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActionCardBrigittaCancel), this,
                RelinkUnlinkedCardsFromAction);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActionCardGoldsmithCancel), this,
                RelinkUnlinkedCardsFromAction);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActionCardMerchantCaravanCancel), this,
                RelinkUnlinkedCardsFromAction);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActionCardRelocationCancel), this,
                RelinkUnlinkedCardsFromAction);
        }

        /// <summary>
        /// Chooses between animating newly drawn cards from the draw stack and an immediate full
        /// rebuild of the fan; the list is stored first because both paths read playerHandCards.
        /// </summary>
        private void UpdateFanDisplayForListOfCards(List<RivalsGameCardState> newCards, DelayedControllerEvent delayedEvent = null)
        {
            playerHandCards = newCards;
            if(ShouldDisplayDrawCardAnimation())
            {
                DrawHandCardsFromDrawStack(delayedEvent);
            }
            else
            {
                ResetFan();
            }
        }

        /// <summary>
        /// Animates only when a draw stack object exists and the hand has more cards than views.
        /// Example: 4 views and 6 cards returns true; 4 views and 4 cards returns false, leading to
        /// ResetFan.
        /// </summary>
        private bool ShouldDisplayDrawCardAnimation()
        {
            var stackObject = stackInteraction.GetDrawStackObject();
            if(stackObject == null)
            {
                return false;
            }

            if(displayAndZoom.GetAmountOfCardViewObjects() >= playerHandCards.Count)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds every view from the pool for the current hand, then trims leftover views,
        /// refreshes highlights and snaps transforms without animation.
        /// </summary>
        private void ResetFan()
        {
            int counter = 0;
            foreach (RivalsGameCardState handCard in playerHandCards)
            {
                // Null entries are skipped without advancing counter, so view indices stay
                // contiguous.
                if(handCard == null)
                {
                    continue;
                }
                var cardViewObj = CreateCardViewObject(handCard, counter);
                displayAndZoom.SetCardViewObjectAtIndex(counter, cardViewObj);
                counter++;
            }
            displayAndZoom.DestroyNoLongerUsedCardViewObjects(playerHandCards.Count - 1);
            displayAndZoom.HighlightAndSetupPossibleCards();
            displayAndZoom.AnimateUpdateFanCardTransforms(null, false, null);
        }

        private void HandleAddCards(RivalsGameCardState card)
        {
            playerHandCards.Add(card);
        }
    
        /// <summary>
        /// Removes only the first matching entry and does nothing when the card is absent.
        /// </summary>
        private void HandleRemoveCards(RivalsGameCardState card)
        {
            int cardIndex = playerHandCards.IndexOf(card);
            if(cardIndex < 0)
            {
                return;
            }
            playerHandCards.RemoveAt(cardIndex);
        }

        /// <summary>
        /// Creates views only for cards past the existing view count, starting them at the draw
        /// stack, then tweens them into the fan. Example: 3 views and 5 cards gives newAmount 2,
        /// creating views at indices 3 and 4.
        /// </summary>
        private void DrawHandCardsFromDrawStack(DelayedControllerEvent delayedEvent = null)
        {
            if(delayedEvent != null)
            {
                // Holds the event until the tween callback releases it below, so later handlers
                // run after the cards arrive.
                delayedEvent.Wait(this);
            }
            int existingCardCounter = Instance.displayAndZoom.GetAmountOfCardViewObjects();
            int newAmount = playerHandCards.Count - existingCardCounter;
            if(newAmount <= 0)
            {
                // Nothing new to draw; note the delayed event has already been told to wait in
                // this case.
                return;
            }
            var drawStackTransform = stackInteraction.GetDrawStackObject().transform;
            for (int i = 0; i < newAmount; i++)
            {
                int index = existingCardCounter + i;
                var newCard = playerHandCards[index];
                CreateCardViewObjectFromStack(index, newCard, drawStackTransform);
            }
            displayAndZoom.AnimateUpdateFanCardTransforms(null, true, (tween) => {
                if(delayedEvent != null)
                {
                    delayedEvent.Release(this);
                }
                // After the animation the whole fan is rebuilt so every view matches the final
                // hand.
                ResetFan();
            });
        }
        
        /// <summary>
        /// Pops maxPoolSize objects (instantiating when the pool is empty) and then pushes them all
        /// back; popping all first avoids reusing the same object, and push keeps only active
        /// objects up to the cap.
        /// </summary>
        public void PreloadPool()
        {
            GameObject[] cachedObjects = new GameObject[maxPoolSize];
            for (int i = 0; i < maxPoolSize; i++)
            {
                var newCard = PopCardObjectToPool();
                cachedObjects[i] = newCard;
            }
            for (int i = 0; i < cachedObjects.Length; i++)
            {
                var obj = cachedObjects[i];
                PushCardObjectToPool(obj);
            }
            cachedObjects = null;
        }

        private GameObject CreateCardViewObject(RivalsGameCardState card, int cardIndex)
        {
            // Takes a pooled object or a fresh instance; the pooled one is still under
            // pooledCardsParent until reparented below.
            var cardPrefab = PopCardObjectToPool();
            var cardCompo = cardPrefab.GetComponent<RivalsGameCardComponent>();
            cardCompo.UpdateFromDefinition(card, null, true, false);
            var cardTrans = cardPrefab.transform;
            cardTrans.SetParent(cardParent);
            cardTrans.localEulerAngles = Vector3.zero;
            // Puts the card and all children on layer 11, the same layer used for fan cards
            // elsewhere in this class.
            UGBHelpers.SetLayerRecursively(cardTrans, 11);
            var dragCompo = cardPrefab.GetComponent<DragAndDropHandler>();
            if(dragCompo != null)
            {
                // Registers the drag handler so dragging works; PushCardObjectToPool unregisters
                // it when the object returns.
                dragAndPlay.AddDragCompo(dragCompo);
            }
            var cardAnimator = cardPrefab.GetComponent<RivalsCardAnimator>();
            if(cardAnimator != null)
            {
                cardAnimator.ShowCardWithoutAnimation();
            }
            return cardPrefab;
        }

        /// <summary>
        /// Clears any current selection first, then places the new view at the draw stack's world
        /// position at 95% of its world scale, so the fan tween starts from the stack.
        /// </summary>
        private void CreateCardViewObjectFromStack(int handCardIndex, RivalsGameCardState newCard, Transform drawStackTransform, Action<AbstractGoTween> onFinish = null)
        {
            displayAndZoom.UnselectCurrentCard(false, true);
            var cardPrefab = CreateCardViewObject(newCard, handCardIndex);

            displayAndZoom.SetCardViewObjectAtIndex(handCardIndex, cardPrefab);
            cardPrefab.transform.position = drawStackTransform.position;
            cardPrefab.transform.localScale = drawStackTransform.lossyScale * 0.95f;
        }

        /// <summary>
        /// Adopts a card object created elsewhere into the fan as its last card and animates it
        /// into place.
        /// </summary>
        public void AddForeignCardViewObjectToFan(GameObject cardViewObject)
        {
            cardViewObject.transform.SetParent(cardParent);
            UGBHelpers.SetLayerRecursively(cardViewObject.transform, 11);
            // Uses the hand count before HandleAddCards runs, so the index is exactly the new last
            // slot.
            displayAndZoom.SetCardViewObjectAtIndex(playerHandCards.Count, cardViewObject);
            HandleAddCards(cardViewObject.GetComponent<RivalsGameCardComponent>().CurrentState);
            dragAndPlay.AddForeignDraggedCard(cardViewObject);
            displayAndZoom.AnimateUpdateFanCardTransforms(cardViewObject, false);
        }

        /// <summary>
        /// Returns a card object for reuse: unregisters dragging and stops its tweens so no
        /// animation moves it while pooled.
        /// </summary>
        public void PushCardObjectToPool(GameObject cardObj)
        {
            var dragCompo = cardObj.GetComponent<DragAndDropHandler>();
            if(dragCompo != null)
            {
                dragAndPlay.RemoveDragCompo(dragCompo);
            }
            var cardTrans = cardObj.transform;
            Go.killAllTweensWithTarget(cardTrans);
            // Inactive objects and anything beyond the cap are destroyed rather than pooled.
            if(!cardObj.activeSelf || rivalsCardPool.Count >= maxPoolSize)
            {
                Destroy(cardObj);
            }
            else
            {
                // False for worldPositionStays resets the object to its local transform values
                // under the pool parent.
                cardTrans.SetParent(pooledCardsParent, false);
                rivalsCardPool.Enqueue(cardObj);
            }
        }

        /// <summary>
        /// Despite the name, this takes an object out of the pool, or instantiates the prefab when
        /// the pool is empty.
        /// </summary>
        public GameObject PopCardObjectToPool()
        {
            if(rivalsCardPool.Count <= 0)
            {
                return Instantiate(rivalsCardPrefab);
            }
            else
            {
                var newCardObj = rivalsCardPool.Dequeue() as GameObject;
                return newCardObj;
            }
        }

        /// <summary>
        /// Detaches a card from fan control during an action: it cannot be dragged, keeps its world
        /// position under cardFanUnlinkedCards, moves to layer 9, and is tracked for relinking.
        /// </summary>
        public void UnlinkCardFromCardFan(RivalsGameCardComponent cardCompo)
        {
            if(cardCompo == null)
            {
                return;
            }
            var dragCompo = cardCompo.GetComponent<DragAndDropHandler>();
            if(dragCompo != null)
            {
                dragCompo.isDraggable = false;
            }
            cardCompo.transform.SetParent(cardFanUnlinkedCards, true);
            UGBHelpers.SetLayerRecursively(cardCompo.transform, 9);
            unlinkedCardCompos.Add(cardCompo);
        }

        /// <summary>
        /// Undoes every unlink: re-enables dragging, reparents under the fan keeping world
        /// position, restores layer 11, then animates the fan to lay them back out. Destroyed
        /// entries are skipped but still cleared.
        /// </summary>
        public void RelinkUnlinkedCards()
        {
            if(unlinkedCardCompos.Count <= 0)
            {
                return;
            }
            foreach (RivalsGameCardComponent cardComp in unlinkedCardCompos)
            {
                if(cardComp == null)
                {
                    continue;
                }
                var dragCompo = cardComp.GetComponent<DragAndDropHandler>();
                if(dragCompo != null)
                {
                    dragCompo.isDraggable = true;
                }
                cardComp.transform.SetParent(cardParent, true);
                UGBHelpers.SetLayerRecursively(cardComp.transform, 11);
            }
            unlinkedCardCompos.Clear();

            displayAndZoom.AnimateUpdateFanCardTransforms(null, true);

        }

        public bool IsCardUnlinked(RivalsGameCardComponent cardCompo)
        {
            if(unlinkedCardCompos.Contains(cardCompo))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Highlights are always hidden first; when playable is false no new indices are set, so
        /// the previous possible indices stay stored in displayAndZoom.
        /// </summary>
        public void SetCardsPlayable(bool playable, List<int> newIndicesPossibleToBePlayed = null)
        {
            cardsPlayable = playable;
            displayAndZoom.HideAllHightlights();
            if(cardsPlayable)
            {
                displayAndZoom.SetPossibleCardIndices(newIndicesPossibleToBePlayed);
                displayAndZoom.HighlightAndSetupPossibleCards();
            }
        }

        private void DiscardHandCardFromAction(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // A null PlayerId maps to -1, which is compared with the local index, so only the
            // local player's discards animate here.
            if(CommonNetworking.Instance.LocalPlayer.Details.Index != (action.PlayerId ?? -1))
            {
                return;
            }
            var handIndex = GetHandCardIndexFromAction(action);
            // Without a usable index inside the current view range there is nothing to animate, so
            // it falls back to a plain update.
            if(handIndex == null || handIndex.Value < 0 || handIndex.Value >= displayAndZoom.GetAmountOfCardViewObjects())
            {
                UpdateCardsFromAction(action, delayedEvent);
                return;
            }
            delayedEvent.Wait(this);
            // The card flies to the discard stack; only after the tween does the view get removed
            // and the fan refreshed, with the event released first so the update can wait on it
            // again.
            stackInteraction.AnimateDropCardToStack(handIndex.Value,
                RivalsPrincipalitysComponent.Instance.discardStackView.transform, (tween) =>
                    {
                        delayedEvent.Release(this);
                        displayAndZoom.RemoveCardAtIndex(handIndex.Value);
                        UpdateCardsFromAction(action, delayedEvent);
                    });
        }

        /// <summary>
        /// Handles cards removed from the local hand by Fraternal Feuds, which only applies when
        /// the opponent (index 0 or 1, the other of the local index) holds the strength advantage.
        /// </summary>
        private void DiscardHandCardFromFraternalFeuds(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            int opponentIndex = CommonNetworking.Instance.LocalPlayer.Details.Index == 1 ? 0 : 1;
            if(!delayedEvent.GameState.RivalsGameState.BoardState.Principalities[opponentIndex].HasStrengthAdvantage)
            {
                return;
            }

            // No selected cards means no animation, only a refresh.
            if (action.RivalsGameActionState.AsFraternalFeuds.SelectedHandCardToStackDict == null || action.RivalsGameActionState.AsFraternalFeuds.SelectedHandCardToStackDict.Count <= 0)
            {
                UpdateCardsFromAction(action, delayedEvent);
                return;
            }

            delayedEvent.Wait(this);
            
            // Counts outstanding drop animations; each callback decrements it and only the last
            // one finishes the work.
            int pendingAnimations = action.RivalsGameActionState.AsFraternalFeuds.SelectedHandCardToStackDict.Count;
            List<int> selectedHandIndices = new List<int>();
            foreach (var pair in action.RivalsGameActionState.AsFraternalFeuds.SelectedHandCardToStackDict)
            {
                selectedHandIndices.Add(pair.Key);
            }
            // Sorted ascending so removal can run from highest to lowest index; removing index 1
            // before 3 would shift the card at 3 down to 2.
            selectedHandIndices.Sort();
            
            foreach (var pair in action.RivalsGameActionState.AsFraternalFeuds.SelectedHandCardToStackDict)
            {
                // Each selected hand index maps to a draw stack index, and the card is animated to
                // that stack.
                RivalsGameStackComponent stackCompo = RivalsDrawStackMenuComponent.Instance.GetDrawStackByIndex(pair.Value);
                
                stackInteraction.AnimateDropCardToStack(pair.Key, stackCompo.transform, (tween) =>
                {
                    pendingAnimations--;
                    if (pendingAnimations > 0)
                    {
                        return;
                    }
                    delayedEvent.Release(this);
                    for (int i = selectedHandIndices.Count - 1; i >= 0; i--)
                    {
                        displayAndZoom.RemoveCardAtIndex(selectedHandIndices[i]);
                    }
                    UpdateFanDisplayForListOfCards(delayedEvent.RivalsPlayerState.HandCards, delayedEvent);
                });
            }
        }

        /// <summary>
        /// Only the local player's game-start event fills the fan; no delayed event is passed, so
        /// any draw animation here does not hold the event.
        /// </summary>
        private void OnGameStarted(DelayedControllerEvent delayedEvent)
        {
            if(CommonNetworking.Instance.LocalPlayer.Details.Index != delayedEvent.PlayerId)
            {
                return;
            }
            UpdateFanDisplayForListOfCards(delayedEvent.RivalsPlayerState.HandCards, null);
        }

        /// <summary>
        /// Removes the view at the action's hand index without animation and then refreshes;
        /// actions without an index are ignored.
        /// </summary>
        private void RemoveHandCardFromActionAndUpdate(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(CommonNetworking.Instance.LocalPlayer.Details.Index != (action.PlayerId ?? -1))
            {
                return;
            }
            var handIndex = GetHandCardIndexFromAction(action);
            if(handIndex == null)
            {
                return;
            }
            displayAndZoom.RemoveCardAtIndex(handIndex);
            UpdateCardsFromAction(action, delayedEvent);
        }

        /// <summary>
        /// A hand index on the action itself wins over one inside its draw stack interaction; null
        /// when neither has one.
        /// </summary>
        private int? GetHandCardIndexFromAction(CommonGameActionState action)
        {
            if(action.RivalsGameActionState.HandCardIndex != null)
            {
                return action.RivalsGameActionState.HandCardIndex.Value;
            }
            if(action.RivalsGameActionState.DrawStackInteraction != null && action.RivalsGameActionState.DrawStackInteraction.HandCardIndex != null)
            {
                return action.RivalsGameActionState.DrawStackInteraction.HandCardIndex.Value;
            }
            return null;
        }

        /// <summary>
        /// Any unlinked cards are put back before the fan is refreshed from the event's hand, so
        /// relinked views take part in the layout.
        /// </summary>
        public void UpdateCardsFromAction(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(CommonNetworking.Instance.LocalPlayer.Details.Index != (action.PlayerId ?? -1))
            {
                return;
            }

            RelinkUnlinkedCards();
            UpdateFanDisplayForListOfCards(delayedEvent.RivalsPlayerState.HandCards, delayedEvent);
        }

        public void UpdateCardsForBothPlayersFromAction(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            RelinkUnlinkedCards();
            UpdateFanDisplayForListOfCards(delayedEvent.RivalsPlayerState.HandCards, delayedEvent);
        }

        /// <summary>
        /// Used for cancel actions: only the local player's cancels return unlinked cards to the
        /// fan, with no hand refresh.
        /// </summary>
        private void RelinkUnlinkedCardsFromAction(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if(CommonNetworking.Instance.LocalPlayer.Details.Index != (action.PlayerId ?? -1))
            {
                return;
            }
            RelinkUnlinkedCards();
        }
    }
}
