    /*
     * Connects the player controller's action notifications to touch and drag input for the card
     * phases: drawing start cards, drawing a card from a draw stack, dropping a hand card onto a
     * stack, searching a stack for a swap, and skipping a swap. Start registers callbacks; each
     * "available" callback stores the offered action state and its delayed event in fields,
     * adjusts highlights and draggability, and subscribes input handlers. The input handlers later
     * fill stack or card indices into that stored action and pass it to PlayAction. Drawing by
     * drag links RegisterDragHandler, CheckHandleDragStart, DrawACardPlayed and
     * CheckHandleDragStop through the draggedCard and reset fields.
     */
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using Rivals.DragInput;
    using UnityGameBase;
    using Common.Net;
    using Common.GameLogic.Controllers;
    using Common.GameLogic.Model;
    using Common.GameLogic.Unity;
    using Rivals.GameLogic.Model;
    using Rivals.GameLogic.View;
    using Rivals.Unity;
    using Rivals.Unity.Components;

    namespace Rivals.GameLogic.Model
    {
        public class RivalsHandleDrawDropSwapCards : MonoBehaviour
        {
            /// <summary>
            /// Other components reach this object through this static property; a later Awake on
            /// another instance overwrites it.
            /// </summary>
            public static RivalsHandleDrawDropSwapCards Instance { get; private set; }

            private void Awake()
            {
                // Set in Awake, which Unity runs before Start, so the property is already assigned
                // when Start callbacks run.
                Instance = this;
            }

            /// <summary>
            /// Pending action states captured by the availability callbacks; input handlers write
            /// indices into them and play them later. Only the start-card and stack-search ones are
            /// cleared after being played.
            /// </summary>
            private CommonGameActionState drawStartCardsAction = null;
            private CommonGameActionState drawACardAction = null;
            private CommonGameActionState dropACardAction = null;
            private CommonGameActionState swapCardSearchStackAction = null;
            private CommonGameActionState resetCardFanAction = null;
            private CommonGameActionState skipSwapCardsAction = null;
            /// <summary>
            /// Stored by DrawACardAvailable and overwritten by DrawACardPlayed; the DrawACardPlayed
            /// value is the one held and released around the drag.
            /// </summary>
            private DelayedControllerEvent drawACardEvent = null;
            private DelayedControllerEvent drawStartCardsEvent = null;
            /// <summary>
            /// Filled by UpdateDraggedCardFromAction together with resetCardFanAction, and used at
            /// most once by CheckHandleDragStop.
            /// </summary>
            private DelayedControllerEvent resetCardFanEvent = null;
            /// <summary>
            /// The stack drag handler that started the current draw. CheckHandleDragStop compares
            /// against it, and UpdateDraggedCardFromAction needs it to be non-null.
            /// </summary>
            private DragAndDropHandler draggedCard = null;
            /// <summary>
            /// Maps a draggable object to the draw stack it came from. A null stack value is
            /// allowed and makes CheckHandleDragStart ignore that drag.
            /// </summary>
            private Dictionary<DragAndDropHandler, RivalsGameStackComponent> dragHandlerHashSet = new Dictionary<DragAndDropHandler, RivalsGameStackComponent>();
            /// <summary>
            /// Ids of drop actions that are available right now. For example, with both
            /// DiscardACard and SwapHandCardDropToStack available, losing one leaves the count at 1
            /// and the drop handlers stay attached.
            /// </summary>
            private HashSet<RivalsGameActionId> dropActions = new HashSet<RivalsGameActionId>();


            #region Setup
            private void Start()
            {
                // Each start-card variant pairs an available callback with an unavailable one, so
                // its tap handler is attached only while the action is offered.
                UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.FC_DrawStartCard), this, FC_DrawStartCardsAvailable);
                UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.FC_DrawStartCard), this, FC_DrawStartCardsUnavailable);
                UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_DrawStartCard), this, THEME_DrawStartCardsAvailable);
                UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_DrawStartCard), this, THEME_DrawStartCardsUnavailable);
                // The stack-search variant opens a selection UI right away, so it has no
                // unavailable callback.
                UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_DrawStartCardStackSearch), this, THEME_DrawStartCardsStackSearchAvailable);

                // Drawing a card and the draw half of a swap share both handlers, so both run
                // through the same drag-to-draw flow.
                UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_DrawACard), this, DrawACardAvailable);
                UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_DrawACard), this, DrawACardPlayed);
                UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_SwapHandCardDrawFromStack), this, DrawACardAvailable);
                UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_SwapHandCardDrawFromStack), this, DrawACardPlayed);

                // Discard and the drop half of a swap share handlers; dropActions counts which of
                // them are open.
                UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_DiscardACard), this, DiscardACardAvailable);
                UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_DiscardACard), this, DiscardACardNotAvailable);
                UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_SwapHandCardDropToStack), this, DiscardACardAvailable);
                UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_SwapHandCardDropToStack), this, DiscardACardNotAvailable);

                UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_SwapHandCardStackSearch), this, SwapCardSearchStackAvailable);

                // Removing before adding means a repeated call leaves one subscription instead of
                // two.
                RivalsDragInputManager.Instance.StartDraggingEvent -= CheckHandleDragStart;
                RivalsDragInputManager.Instance.StartDraggingEvent += CheckHandleDragStart;
                RivalsDragInputManager.Instance.StopDraggingEvent -= CheckHandleDragStop;
                RivalsDragInputManager.Instance.StopDraggingEvent += CheckHandleDragStop;

                UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_SkipSwapACard), this, SkipSwapACardAvailable);
                // Both the skip and the swap drop reset the action button when played.
                // RestoreActionButton does not check which player played.
                UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_SkipSwapACard), this, RestoreActionButton);
                UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_SwapHandCardDropToStack), this, RestoreActionButton);
            }

            private void OnDestroy()
            {
                // Tap handlers can still be attached if this object is destroyed while a
                // start-card action is offered.
                UGB.Input.TapEvent -= FC_TouchDrawStartCards;
                UGB.Input.TapEvent -= THEME_TouchDrawStartCards;
                RivalsDragInputManager.Instance.StartDraggingEvent -= CheckHandleDragStart;
                RivalsDragInputManager.Instance.StopDraggingEvent -= CheckHandleDragStop;

                // Controller subscriptions are removed only in play mode and only while the
                // controller still exists.
                if (Application.isPlaying)
                {
                    if (UnityPlayerController.Instance != null)
                    {
                        UnityPlayerController.Instance.RemoveSubscriptions(this);
                    }
                }
            }
            #endregion

            #region Start
            /// <summary>
            /// Tap-based start-card draw: the stored action is played by the first valid tap in
            /// FC_TouchDrawStartCards.
            /// </summary>
            private void FC_DrawStartCardsAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
            {
                drawStartCardsAction = action;
                drawStartCardsEvent = delayedEvent;

                UGB.Input.TapEvent -= FC_TouchDrawStartCards;
                UGB.Input.TapEvent += FC_TouchDrawStartCards;

                // Only basic-set draw stacks are highlighted, and dragging is turned off so stacks
                // are picked by tapping.
                RivalsPrincipalitysComponent.Instance.HighlightStacksOfType(StackType.DrawStack, RivalsHighlightType.DrawStartCard, RivalsThemeSetTypes.BasicSet, true);
                RivalsPrincipalitysComponent.Instance.SetDrawStacksDraggable(false, RivalsThemeSetTypes.BasicSet);

                // The stack chosen in the previous start draw loses its highlight because
                // FC_TouchDrawStartCards refuses it again.
                if (delayedEvent.RivalsGameState.IntermediateState.StartDrawCardsLastSelectedStack.HasValue)
                {
                    RivalsGameStackComponent lastSelectedStack = RivalsDrawStackMenuComponent.Instance.GetDrawStackByIndex(delayedEvent.RivalsGameState.IntermediateState.StartDrawCardsLastSelectedStack.Value);
                    if (lastSelectedStack != null)
                    {
                        lastSelectedStack.HideHighlight();
                    }
                }
            }

            private void FC_DrawStartCardsUnavailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
            {
                UGB.Input.TapEvent -= FC_TouchDrawStartCards;
            }

            /// <summary>
            /// Example: the last selected stack is 2. A tap on stack 2 returns without playing; a
            /// tap on a non-empty stack 0 plays with StackIndex 0.
            /// </summary>
            private void FC_TouchDrawStartCards(TouchInformation touchInfo)
            {
                RivalsGameStackComponent closestDrawStack = RivalsCardClick.Instance.GetTouchedDrawStack(false, true);
                // On a miss or an empty stack the handler stays subscribed, so the next tap is
                // tried.
                if (closestDrawStack == null || closestDrawStack.GetCardsCount() == 0)
                {
                    return;
                }
                if (drawStartCardsEvent.RivalsGameState.IntermediateState.StartDrawCardsLastSelectedStack.HasValue)
                {
                    if (drawStartCardsEvent.RivalsGameState.IntermediateState.StartDrawCardsLastSelectedStack.Value == closestDrawStack.GetDrawStackIndex())
                        return;
                }
                // Unlike the theme variant, this path also points the card fan's stack interaction
                // at the chosen stack object.
                RivalsCardFanComponent.Instance.stackInteraction.SetDrawStackObject(closestDrawStack.gameObject);
                drawStartCardsAction.RivalsGameActionState.DrawStackInteraction.StackIndex = closestDrawStack.GetDrawStackIndex();
                UnityPlayerController.Instance.PlayAction(drawStartCardsAction);
                // Unsubscribing after the play stops later taps from playing the same action again
                // before it is offered anew.
                UGB.Input.TapEvent -= FC_TouchDrawStartCards;
                RivalsPrincipalitysComponent.Instance.HideAllHighlights();
            }

            private void THEME_DrawStartCardsAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
            {
                drawStartCardsAction = action;
                drawStartCardsEvent = delayedEvent;

                UGB.Input.TapEvent -= THEME_TouchDrawStartCards;
                UGB.Input.TapEvent += THEME_TouchDrawStartCards;

                RivalsPrincipalitysComponent.Instance.HighlightStacksOfType(StackType.DrawStack, RivalsHighlightType.DrawStartCard, RivalsThemeSetTypes.BasicSet, true);
                RivalsPrincipalitysComponent.Instance.SetDrawStacksDraggable(false, RivalsThemeSetTypes.BasicSet);

                if (delayedEvent.RivalsGameState.IntermediateState.StartDrawCardsLastSelectedStack.HasValue)
                {
                    RivalsGameStackComponent lastSelectedStack = RivalsDrawStackMenuComponent.Instance.GetDrawStackByIndex(delayedEvent.RivalsGameState.IntermediateState.StartDrawCardsLastSelectedStack.Value);
                    if (lastSelectedStack != null)
                    {
                        lastSelectedStack.HideHighlight();
                    }
                }
            }

            private void THEME_DrawStartCardsUnavailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
            {
                UGB.Input.TapEvent -= THEME_TouchDrawStartCards;
            }

            /// <summary>
            /// Same rules as FC_TouchDrawStartCards, except that stacks outside the basic set are
            /// also rejected and the card fan's stack object is not set.
            /// </summary>
            private void THEME_TouchDrawStartCards(TouchInformation touchInfo)
            {
                RivalsGameStackComponent closestDrawStack = RivalsCardClick.Instance.GetTouchedDrawStack(false, true);
                if (closestDrawStack == null || closestDrawStack.GetCardsCount() == 0)
                {
                    return;
                }
                if (closestDrawStack.themeSet != RivalsThemeSetTypes.BasicSet)
                {
                    return;
                }
                int stackIndex = closestDrawStack.GetDrawStackIndex();

                if (drawStartCardsEvent.RivalsGameState.IntermediateState.StartDrawCardsLastSelectedStack.HasValue)
                {
                    if (drawStartCardsEvent.RivalsGameState.IntermediateState.StartDrawCardsLastSelectedStack.Value == stackIndex)
                        return;
                }

                drawStartCardsAction.RivalsGameActionState.DrawStackInteraction.StackIndex = stackIndex;
                UnityPlayerController.Instance.PlayAction(drawStartCardsAction);
                UGB.Input.TapEvent -= THEME_TouchDrawStartCards;
                RivalsPrincipalitysComponent.Instance.HideAllHighlights();
            }

            /// <summary>
            /// Opens stack search over the cards of the stack named by the action's DrawStackIndex,
            /// asking for TargetAmount cards. The chosen cards come back through
            /// THEME_PlayDrawStartCardsAfterSelection.
            /// </summary>
            private void THEME_DrawStartCardsStackSearchAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
            {
                drawStartCardsAction = action;
                drawStartCardsEvent = delayedEvent;

                int selectedStackIndex = action.RivalsGameActionState.DrawSelectedCards.DrawStackIndex;
                // The index comes from the action state and is used without a range check here.
                RivalsCardStack drawStack = delayedEvent.RivalsGameState.DrawStacks[selectedStackIndex];

                RivalsStackSearch search = new RivalsStackSearch(drawStack.Cards, action.RivalsGameActionState.DrawSelectedCards.TargetAmount);
                RivalsStackSearchManager.Instance.SelectCardsFromStack(search, false, THEME_PlayDrawStartCardsAfterSelection, "rivals_swap_card_search_stack_headline", null);
            }

            /// <summary>
            /// Copies the search result into the stored action, plays it, then clears both fields
            /// so the finished action is not reused.
            /// </summary>
            private void THEME_PlayDrawStartCardsAfterSelection(RivalsStackSearch stackSearch)
            {
                drawStartCardsAction.RivalsGameActionState.DrawSelectedCards.SelectedCardIndices = stackSearch.GetSelectedCardIndices();
                UnityPlayerController.Instance.PlayAction(drawStartCardsAction);
                drawStartCardsAction = null;
                drawStartCardsEvent = null;
            }
            #endregion

            #region Draw/Drop
            /// <summary>
            /// Unlike the start-card callbacks, which pass BasicSet, these calls pass null as the
            /// theme set.
            /// </summary>
            private void DrawACardAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
            {
                drawACardAction = action;
                drawACardEvent = delayedEvent;
                // Hiding first replaces any highlight left from the previous state with the
                // draw-card highlight.
                RivalsPrincipalitysComponent.Instance.HideHighlightForStacksOfType(StackType.DrawStack, null);
                RivalsPrincipalitysComponent.Instance.HighlightStacksOfType(StackType.DrawStack, RivalsHighlightType.DrawCard, null, true);
                // Stacks become draggable. Dragging a card off a registered stack reaches
                // CheckHandleDragStart, which plays drawACardAction.
                RivalsPrincipalitysComponent.Instance.SetDrawStacksDraggable(true, null);
            }

            /// <summary>
            /// Reacts only to the local player's plays. An action without a PlayerId compares as
            /// -1.
            /// </summary>
            private void DrawACardPlayed(CommonGameActionState action, DelayedControllerEvent delayedEvent)
            {
                if (CommonNetworking.Instance.LocalPlayer.Details.Index != action.PlayerId.GetValueOrDefault(-1))
                {
                    return;
                }

                // The dragged view card takes on the drawn card's state before the stack's
                // displayed count drops by one.
                UpdateDraggedCardFromAction(action, delayedEvent);
                RivalsDrawStackMenuComponent.Instance.GetDrawStackByIndex(action.RivalsGameActionState.DrawStackInteraction.StackIndex).ChangeCardsCountByAmount(-1);

                RivalsCardFanComponent.Instance.dragAndPlay.OnDragHandCardStopEvent -= OnStopDraggingDrawACard;
                RivalsCardFanComponent.Instance.dragAndPlay.OnDragHandCardStopEvent += OnStopDraggingDrawACard;
                drawACardEvent = delayedEvent;
                // Wait(this) pairs with Release(this) in OnStopDraggingDrawACard, so this event
                // stays held until the drawn card is dropped.
                drawACardEvent.Wait(this);
            }

            /// <summary>
            /// One-shot handler that unsubscribes itself before setting the card up as a hand card
            /// and releasing the held event. It returns false; the discard handler returns true
            /// only when it plays an action.
            /// </summary>
            private bool OnStopDraggingDrawACard(DragAndDropHandler dragHandler)
            {
                RivalsCardFanComponent.Instance.dragAndPlay.OnDragHandCardStopEvent -= OnStopDraggingDrawACard;
                RivalsCardAnimator cardAnimator = dragHandler.GetComponent<RivalsCardAnimator>();
                if (cardAnimator != null)
                {
                    cardAnimator.SetupHandCard();
                }
                drawACardEvent.Release(this);
                return false;
            }

            /// <summary>
            /// Each drop action that becomes available is recorded and the drop and fan handlers
            /// are attached. Unsubscribing before subscribing stops two drop actions from doubling
            /// the handlers.
            /// </summary>
            private void DiscardACardAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
            {
                dropACardAction = action;
                if (action.CommonActionId.RivalsActionId.HasValue)
                {
                    dropActions.Add(action.CommonActionId.RivalsActionId.Value);
                }
                RivalsCardFanComponent.Instance.dragAndPlay.OnDragHandCardStopEvent -= OnStopDraggingDiscardACard;
                RivalsCardFanComponent.Instance.dragAndPlay.OnDragHandCardStopEvent += OnStopDraggingDiscardACard;

                RivalsCardFanComponent.Instance.dragAndPlay.OnCardEntersFanEvent -= OnDragStopUpdateHighlights;
                RivalsCardFanComponent.Instance.dragAndPlay.OnCardEntersFanEvent += OnDragStopUpdateHighlights;
                RivalsCardFanComponent.Instance.dragAndPlay.OnCardLeavesFanEvent -= OnDragStartUpdateHighlights;
                RivalsCardFanComponent.Instance.dragAndPlay.OnCardLeavesFanEvent += OnDragStartUpdateHighlights;

                RivalsPrincipalitysComponent.Instance.HideHighlightForStacksOfType(StackType.DrawStack, null);
                RivalsPrincipalitysComponent.Instance.SetDrawStacksDraggable(false, null);
                // Hand cards are highlighted for discard on the next frame instead of immediately.
                RivalsCardFanComponent.Instance.displayAndZoom.HighlightAllCardsNextFrame(RivalsHighlightType.Discard);
            }

            /// <summary>
            /// The handlers are detached only once no drop action is left in dropActions.
            /// </summary>
            private void DiscardACardNotAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
            {
                if (action.CommonActionId.RivalsActionId.HasValue)
                {
                    dropActions.Remove(action.CommonActionId.RivalsActionId.Value);
                }
                // Uses <= 0 on the count, so it also holds when the removed id was never added.
                if (dropActions.Count <= 0)
                {
                    RivalsCardFanComponent.Instance.dragAndPlay.OnDragHandCardStopEvent -= OnStopDraggingDiscardACard;
                    RivalsCardFanComponent.Instance.dragAndPlay.OnCardEntersFanEvent -= OnDragStopUpdateHighlights;
                    RivalsCardFanComponent.Instance.dragAndPlay.OnCardLeavesFanEvent -= OnDragStartUpdateHighlights;
                }
            }

            /// <summary>
            /// A drop with no draw stack under the touch, or onto a stack of a different theme set,
            /// flips the card back and returns false. Otherwise the stored drop action is filled in
            /// and played, and the method returns true.
            /// </summary>
            private bool OnStopDraggingDiscardACard(DragAndDropHandler dragHandler)
            {
                RivalsCardAnimator cardAnimator = dragHandler.GetComponent<RivalsCardAnimator>();
                RivalsGameStackComponent closestDrawStack = RivalsCardClick.Instance.GetTouchedDrawStack(false, true);
                if (closestDrawStack == null)
                {
                    if (cardAnimator != null)
                    {
                        cardAnimator.FlipBack();
                    }
                    return false;
                }
                RivalsGameCardComponent cardComponent = dragHandler.GetComponent<RivalsGameCardComponent>();
                // The card's theme set must equal the stack's, so cards go back only onto stacks
                // of their own set.
                if (cardComponent.ThemeDefinition.ThemeSet != closestDrawStack.themeSet)
                {
                    if (cardAnimator != null)
                    {
                        cardAnimator.FlipBack();
                    }
                    return false;
                }

                // dropACardAction holds whichever drop action became available last. The hand
                // index is the dragged object's position in the card fan.
                dropACardAction.RivalsGameActionState.DrawStackInteraction.HandCardIndex = RivalsCardFanComponent.Instance.displayAndZoom.GetIndexForCardViewOject(dragHandler.gameObject);
                dropACardAction.RivalsGameActionState.DrawStackInteraction.StackIndex = closestDrawStack.GetDrawStackIndex();
                UnityPlayerController.Instance.PlayAction(dropACardAction);
                return true;
            }

            /// <summary>
            /// When a card leaves the fan, hand highlights are cleared and only draw stacks of that
            /// card's theme set are highlighted as targets.
            /// </summary>
            private void OnDragStartUpdateHighlights(DragAndDropHandler dragHandler)
            {
                RivalsGameCardComponent cardComponent = dragHandler.GetComponent<RivalsGameCardComponent>();
                RivalsThemeSetTypes themeSet = cardComponent.currentState.CardData.ThemeCardDefinition.ThemeSet;

                RivalsCardFanComponent.Instance.displayAndZoom.HideAllHightlights();
                RivalsPrincipalitysComponent.Instance.HighlightStacksOfType(StackType.DrawStack, RivalsHighlightType.StackHighlightOnHandCardDrag, themeSet, false);
            }

            /// <summary>
            /// Undoes OnDragStartUpdateHighlights when the card comes back into the fan: stack
            /// highlights go and discard highlights return.
            /// </summary>
            private void OnDragStopUpdateHighlights(DragAndDropHandler dragHandler)
            {
                RivalsPrincipalitysComponent.Instance.HideHighlightForStacksOfType(StackType.DrawStack, null);
                RivalsCardFanComponent.Instance.displayAndZoom.HighlightAllCards(RivalsHighlightType.Discard);
            }

            /// <summary>
            /// The stored skip action is played when the action button is clicked, through
            /// OnActionButtonClicked.
            /// </summary>
            private void SkipSwapACardAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
            {
                skipSwapCardsAction = action;
                RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.SkipOptionalAction, OnActionButtonClicked);
            }

            private void RestoreActionButton(CommonGameActionState action, DelayedControllerEvent delayedEvent)
            {
                RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.Deactivated, null);
            }

            private void OnActionButtonClicked()
            {
                UnityPlayerController.Instance.PlayAction(skipSwapCardsAction);
            }

            /// <summary>
            /// Same pattern as the theme start-card search: open the selection over the stack named
            /// by DrawStackIndex, then play in the callback.
            /// </summary>
            private void SwapCardSearchStackAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
            {
                swapCardSearchStackAction = action;

                int selectedStackIndex = action.RivalsGameActionState.DrawSelectedCards.DrawStackIndex;
                RivalsCardStack drawStack = delayedEvent.RivalsGameState.DrawStacks[selectedStackIndex];

                RivalsStackSearch search = new RivalsStackSearch(drawStack.Cards, action.RivalsGameActionState.DrawSelectedCards.TargetAmount);
                RivalsStackSearchManager.Instance.SelectCardsFromStack(search, false, PlayActionAfterSelection, "rivals_swap_card_search_stack_headline", null);
            }

            /// <summary>
            /// Fills in the selected indices, plays, and clears the stored action.
            /// </summary>
            private void PlayActionAfterSelection(RivalsStackSearch stackSearch)
            {
                swapCardSearchStackAction.RivalsGameActionState.DrawSelectedCards.SelectedCardIndices = stackSearch.GetSelectedCardIndices();
                UnityPlayerController.Instance.PlayAction(swapCardSearchStackAction);
                swapCardSearchStackAction = null;
            }
            #endregion

            /// <summary>
            /// A null handler is ignored. Registering a handler again replaces its stack instead of
            /// throwing on the duplicate key.
            /// </summary>
            public void RegisterDragHandler(DragAndDropHandler dragHandler, RivalsGameStackComponent stackCompo)
            {
                if (dragHandler == null)
                    return;

                if (dragHandlerHashSet.ContainsKey(dragHandler))
                {
                    dragHandlerHashSet[dragHandler] = stackCompo;
                }
                else
                {
                    dragHandlerHashSet.Add(dragHandler, stackCompo);
                }
            }

            /// <summary>
            /// Removing a handler that is not registered does nothing; the entry goes whatever
            /// stack is passed.
            /// </summary>
            public void DeregisterDragHandler(DragAndDropHandler dragHandler, RivalsGameStackComponent stackCompo)
            {
                if (dragHandler == null)
                    return;

                dragHandlerHashSet.Remove(dragHandler);
            }

            /// <summary>
            /// Precondition: DrawACardAvailable must have stored drawACardAction. Unregistered
            /// handlers, or ones mapped to a null stack, are ignored.
            /// </summary>
            public void CheckHandleDragStart(DragAndDropHandler dragHandler)
            {
                if (!dragHandlerHashSet.ContainsKey(dragHandler))
                    return;

                RivalsGameStackComponent stackCompo = dragHandlerHashSet[dragHandler];
                if (stackCompo == null)
                    return;

                stackCompo.CreateNewFakeCard();
                // draggedCard is set before PlayAction so that UpdateDraggedCardFromAction,
                // reached from DrawACardPlayed, finds it non-null.
                draggedCard = dragHandler;
                drawACardAction.RivalsGameActionState.DrawStackInteraction.StackIndex = stackCompo.GetDrawStackIndex();
                UnityPlayerController.Instance.PlayAction(drawACardAction);
                RivalsPrincipalitysComponent.Instance.HideAllHighlights();
                // Removing the mapping stops a second drag of the same object from drawing again.
                // The object is then handed to the card fan as a hand card.
                dragHandlerHashSet.Remove(dragHandler);
                RivalsCardFanComponent.Instance.AddForeignCardViewObjectToFan(dragHandler.gameObject);
            }

            /// <summary>
            /// Only the drag that drew the card applies the stored fan update, and only once, since
            /// both fields are cleared afterwards.
            /// </summary>
            public void CheckHandleDragStop(DragAndDropHandler dragHandler)
            {
                if (dragHandler == null || draggedCard != dragHandler)
                    return;
                if (resetCardFanAction == null || resetCardFanEvent == null)
                    return;

                RivalsCardFanComponent.Instance.UpdateCardsFromAction(resetCardFanAction, resetCardFanEvent);
                resetCardFanAction = null;
                resetCardFanEvent = null;
            }

            /// <summary>
            /// Applies only with a hand index inside the hand and a dragged card present. Example:
            /// a hand of 5 cards rejects index 5 and accepts index 4.
            /// </summary>
            private void UpdateDraggedCardFromAction(CommonGameActionState action, DelayedControllerEvent delayedEvent)
            {
                if (!action.RivalsGameActionState.HandCardIndex.HasValue || action.RivalsGameActionState.HandCardIndex.Value < 0 || action.RivalsGameActionState.HandCardIndex.Value >= delayedEvent.RivalsGameState.PlayerState[action.PlayerId.Value].HandCards.Count || draggedCard == null)
                    return;

                // These are stored for CheckHandleDragStop, which rebuilds the fan from this
                // action when the drag ends.
                resetCardFanAction = action;
                resetCardFanEvent = delayedEvent;

                RivalsGameCardState updateCard = delayedEvent.RivalsGameState.PlayerState[action.PlayerId.Value].HandCards[action.RivalsGameActionState.HandCardIndex.Value];
                RivalsGameCardComponent gameCard = draggedCard.GetComponent<RivalsGameCardComponent>();
                // The dragged card is updated to the drawn card's state without animation and can
                // be zoomed like a hand card.
                gameCard.SetZoomingAllowed(true);
                gameCard.UpdateWithoutAnimation(updateCard, true, true);
            }
        }
    }
