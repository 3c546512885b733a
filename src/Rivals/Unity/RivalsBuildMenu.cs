/*
 * Lets the player build by dragging a card off a build stack onto a highlighted candidate position
 * on the grid. CreateBuildStacks lays out the build stacks and the open build stacks and maps each
 * non-region stack by the card id of its first card. The region stack is kept apart. Availability
 * callbacks from the player controller highlight board stacks, make the matching build stack
 * draggable, and store the action under that stack's drag handler in buildActionMap; the
 * unavailability callbacks undo this. The drag start event creates candidates and lowers the
 * stack's shown count. The drag stop event either sends the card back or animates it onto the
 * touched candidate and plays the action with that grid position.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.Unity.Animation;
using Common.GameLogic.Model;
using Common.GameLogic.Controllers;
using Common.GameLogic.Unity;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.DragInput;
using Rivals.Unity.Components;

namespace Rivals.Unity
{
    public class RivalsBuildMenu : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy; other components reach the menu through it.
        /// </summary>
        public static RivalsBuildMenu Instance { get; private set; }

        /// <summary>
        /// Keyed by the card id of the first card in each non-region stack. Empty stacks are left
        /// out, and a second stack with the same id would make Add throw.
        /// </summary>
        private Dictionary<RivalsCardIds, RivalsGameStackComponent> buildStackMap = new Dictionary<RivalsCardIds, RivalsGameStackComponent>();
        /// <summary>
        /// Filled only through RegisterDragHandler and cleared in CreateBuildStacks, so handlers
        /// must be registered again after every rebuild. Used to change a stack's shown count and
        /// to reset every registered card.
        /// </summary>
        private Dictionary<DragAndDropHandler, RivalsGameStackComponent> dragCardToStackMap = new Dictionary<DragAndDropHandler, RivalsGameStackComponent>();
        /// <summary>
        /// Holds only the handlers allowed to start a build, each paired with the action to play.
        /// An entry lives from an available callback until the matching unavailable callback.
        /// </summary>
        private Dictionary<DragAndDropHandler, CommonGameActionState> buildActionMap = new Dictionary<DragAndDropHandler, CommonGameActionState>();
        /// <summary>
        /// The event from the most recent availability callback, passed on when candidates are
        /// created at drag start.
        /// </summary>
        private DelayedControllerEvent lastDelayedEvent;
        private RivalsGameStackComponent regionStack;

        /// <summary>
        /// Duration passed to every card animation in this class.
        /// </summary>
        const float playCardAnimationDuration = 0.5f;

        [SerializeField]
        private GameObject stackPrefab;

        private void Awake()
        {
            Instance = this;
        }

        // Use this for initialization
        void Start()
        {
            //Road
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_BuildRoad), this, OnBuildRoadAvailable);
            UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_BuildRoad), this, OnBuildRoadUnavailable);

            //Settlement
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_BuildSettlement), this, OnBuildSettlementAvailable);
            // Each build kind registers a pair of callbacks, one for when its action becomes
            // available and one for when it stops being available.
            UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_BuildSettlement), this, OnBuildSettlementUnavailable);

            //City
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_BuildCity), this, OnBuildCityAvailable);
            UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_BuildCity), this, OnBuildCityUnavailable);

            //Open build stack
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_BuildOpenBuildStackCard), this, OnBuildOpenBuildStackCardAvailable);
            UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_BuildOpenBuildStackCard), this, OnBuildOpenBuildStackCardUnavailable);

            //(Harvest) Select Resources for build
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_SelectResourcesForBuild), this, ResetCardPositions);
            // Selecting resources snaps the cards back at once, while cancelling resource choice
            // animates them back.
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_CancelBuildChooseResource), this, ResetCardPositionsAnimated);

            //Drag Events
            RivalsDragInputManager.Instance.StartDraggingEvent -= CheckHandleDragStart;
            RivalsDragInputManager.Instance.StartDraggingEvent += CheckHandleDragStart;

            RivalsDragInputManager.Instance.StopDraggingEvent -= CheckHandleDragStop;
            RivalsDragInputManager.Instance.StopDraggingEvent += CheckHandleDragStop;
        }

        void OnDestroy()
        {
            // The controller may already be destroyed during teardown, hence the null check.
            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(gameObject);
            }

            Instance = null;
            // Dropping stored actions means no drag event can play an action through a destroyed
            // menu.
            buildActionMap.Clear();

            RivalsDragInputManager.Instance.StartDraggingEvent -= CheckHandleDragStart;
            RivalsDragInputManager.Instance.StopDraggingEvent -= CheckHandleDragStop;
        }

        /// <summary>
        /// One index runs through both loops, so layout slots continue from build stacks into open
        /// build stacks. For example, with three build stacks the first open build stack gets index
        /// 3.
        /// </summary>
        public void CreateBuildStacks(DelayedControllerEvent delayedEvent, RivalsProceduralCardStacks proceduralCardStacks)
        {
            dragCardToStackMap.Clear();
            buildStackMap.Clear();

            //Destroy current stacks
            foreach (Transform currentStack in transform)
            {
                GameObject.Destroy(currentStack.gameObject);
            }

            //Create new stacks
            int stackIndex = 0;
            foreach (KeyValuePair<StackType, RivalsCardStack> kvp in delayedEvent.RivalsGameState.BuildStacks)
            {
                RivalsCardStack stackData = kvp.Value;
                GameObject cardStackObject = RivalsDrawStackMenuComponent.CreateAndSetupNewCardStack(stackPrefab, transform, stackData, stackIndex, true);
                RivalsGameStackComponent gameStackComponent = cardStackObject.GetComponent<RivalsGameStackComponent>();
                // The region stack is never added to buildStackMap, so no build action can make it
                // draggable; it is reached through GetRegionStack. If several stacks are region
                // stacks, the last one wins.
                if (stackData.StackType == StackType.RegionStack)
                {
                    regionStack = gameStackComponent;
                }
                else
                {
                    // Passing true shows the back side on the stack's fake card.
                    SetupFakeCardAndAddStackToMap(stackData, gameStackComponent, true);
                }
                cardStackObject.transform.position = proceduralCardStacks.GetBuildStackPosition(stackIndex);
                stackIndex++;
            }

            // OpenBuildStacks may be null, in which case only the regular build stacks are
            // created.
            if(delayedEvent.RivalsGameState.OpenBuildStacks != null)
            {
                foreach (KeyValuePair<RivalsCardIds, RivalsCardStack> kvp in delayedEvent.RivalsGameState.OpenBuildStacks)
                {
                    RivalsCardStack stackData = kvp.Value;
                    GameObject cardStackObject = RivalsDrawStackMenuComponent.CreateAndSetupNewCardStack(stackPrefab, transform, stackData, stackIndex, true);
                    RivalsGameStackComponent gameStackComponent = cardStackObject.GetComponent<RivalsGameStackComponent>();
                    // Open build stacks pass false, so the front of their fake card is shown.
                    SetupFakeCardAndAddStackToMap(stackData, gameStackComponent, false);

                    cardStackObject.transform.position = proceduralCardStacks.GetBuildStackPosition(stackIndex);
                    stackIndex++;
                }
            }
        }

        private void SetupFakeCardAndAddStackToMap(RivalsCardStack stackData, RivalsGameStackComponent stackComponent, bool doesFakeCardShowBackSide)
        {
            // An empty stack is not mapped, so no action can find it or make it draggable.
            if (stackData.Cards.Count > 0)
            {
                RivalsGameCardState cardData = stackData.Cards[0];
                buildStackMap.Add(cardData.CardData.ThemeCardDefinition.Id, stackComponent);
                stackComponent.SetupFakeCardData(cardData, false, doesFakeCardShowBackSide);
            }
        }


        //Candidate delegate functions
        //--------------------
        private void OnBuildRoadAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Road, settlement and city availability first highlight the matching stacks on the
            // board, then make the build stack draggable with its card animator running.
            RivalsPrincipalitysComponent.Instance.HighlightStacksOfType(StackType.RoadStack, RivalsHighlightType.RoadAvailable);
            OnBuildActionAvailable(action, delayedEvent, true);
        }

        private void OnBuildRoadUnavailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // The unavailable handlers hide the same board highlight and then turn dragging off
            // for the build stack.
            RivalsPrincipalitysComponent.Instance.HideHighlightForStacksOfType(StackType.RoadStack);
            OnBuildActionUnavailable(action, delayedEvent);
        }

        private void OnBuildSettlementAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            RivalsPrincipalitysComponent.Instance.HighlightStacksOfType(StackType.SettlementStack, RivalsHighlightType.SettlementAvailable);
            OnBuildActionAvailable(action, delayedEvent, true);
        }

        private void OnBuildSettlementUnavailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            RivalsPrincipalitysComponent.Instance.HideHighlightForStacksOfType(StackType.SettlementStack);
            OnBuildActionUnavailable(action, delayedEvent);
        }

        private void OnBuildCityAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            RivalsPrincipalitysComponent.Instance.HighlightStacksOfType(StackType.CityStack, RivalsHighlightType.CityAvailable);
            OnBuildActionAvailable(action, delayedEvent, true);
        }

        private void OnBuildCityUnavailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            RivalsPrincipalitysComponent.Instance.HideHighlightForStacksOfType(StackType.CityStack);
            OnBuildActionUnavailable(action, delayedEvent);
        }

        private void OnBuildOpenBuildStackCardAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Candidate definitions with no mapped build stack are skipped. Each of the others is
            // highlighted on its own stack and made draggable, with the card animator left off.
            foreach (ThemeCardDefinition buildCardDefinition in action.RivalsGameActionState.AsBuildCandidates.OpenBuildStackCandidatesMap.Keys)
            {
                if(!buildStackMap.ContainsKey(buildCardDefinition.Id))
                {
                    continue;
                }
                
                RivalsGameStackComponent stackComponent = buildStackMap[buildCardDefinition.Id];
                stackComponent.ShowHighlight(RivalsHighlightType.OpenBuildStackCardPlayable);
                action.RivalsGameActionState.BuildCard.CardDefinition = buildCardDefinition;
                OnBuildActionAvailable(action, delayedEvent, false, stackComponent);
            }
        }

        private void OnBuildOpenBuildStackCardUnavailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Board highlights for open build stacks are hidden in one call. The loop below turns
            // dragging off for each mapped stack whose type is OpenBuildStack and leaves road,
            // settlement and city stacks to their own callbacks.
            RivalsPrincipalitysComponent.Instance.HideHighlightForStacksOfType(StackType.OpenBuildStack);

            foreach (RivalsGameStackComponent stackComponent in buildStackMap.Values)
            {
                if (stackComponent.stackType != StackType.OpenBuildStack)
                {
                    continue;
                }
                
                OnBuildActionUnavailable(action, delayedEvent, stackComponent);
            }
        }

        //Logic to setup and remove draggability for respective build stack
        //---------

        private void OnBuildActionAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent, bool activateCardAnimator, RivalsGameStackComponent stackCompo = null)
        {
            // Stored even when no stack is found, so the next drag start uses the latest event.
            lastDelayedEvent = delayedEvent;

            // Road, settlement and city resolve their stack through actionToCardIDMap. The open
            // build stack path passes its stack directly.
            if (stackCompo == null)
            {
                stackCompo = GetStackComponentForAction(action);
            }

            if (stackCompo == null)
            {
                return;
            }

            DragAndDropHandler dragHandler = stackCompo.GetCardDragAndDropHandler();
            stackCompo.SetDrawStackDraggable(true);
            stackCompo.SetFakeCardAnimatorActive(activateCardAnimator);

            // Keeps one action per handler; a later availability replaces the earlier one.
            if (buildActionMap.ContainsKey(dragHandler))
            {
                buildActionMap[dragHandler] = action;
            }
            else
            {
                buildActionMap.Add(dragHandler, action);
            }
        }

        private RivalsGameStackComponent GetStackComponentForAction(CommonGameActionState action)
        {
            if (action == null || action.RivalsGameActionState == null)
            {
                return null;
            }

            // Only the three ids in actionToCardIDMap resolve; any other action returns null, and
            // the caller then does nothing.
            if (actionToCardIDMap.ContainsKey(action.RivalsGameActionState.Id))
            {
                RivalsCardIds cardID = actionToCardIDMap[action.RivalsGameActionState.Id];
                return GetBuildStackForCardID(cardID);
            }

            return null;
        }

        public RivalsGameStackComponent GetBuildStackForCardID(RivalsCardIds cardID)
        {
            if (buildStackMap.ContainsKey(cardID))
            {
                return buildStackMap[cardID];
            }

            return null;
        }

        /// <summary>
        /// Returns null when the action, its Rivals state, or its mapping is missing.
        /// </summary>
        private RivalsCardIds? GetCardIDForAction(CommonGameActionState action)
        {
            RivalsCardIds? cardID = null;

            if (action == null || action.RivalsGameActionState == null)
            {
                return cardID;
            }

            if (actionToCardIDMap.ContainsKey(action.RivalsGameActionState.Id))
            {
                cardID = actionToCardIDMap[action.RivalsGameActionState.Id];
            }

            return cardID;
        }


        private void OnBuildActionUnavailable(CommonGameActionState action, DelayedControllerEvent delayedEvent, RivalsGameStackComponent stackCompo = null)
        {
            if (stackCompo == null)
            {
                stackCompo = GetStackComponentForAction(action);
            }

            if (stackCompo == null)
            {
                return;
            }

            // The handler is removed from buildActionMap, so later drags of this card are ignored
            // by the start and stop handlers.
            DragAndDropHandler dragHandler = stackCompo.GetCardDragAndDropHandler();
            stackCompo.SetDrawStackDraggable(false);
            stackCompo.SetFakeCardAnimatorActive(false);

            if (buildActionMap.ContainsKey(dragHandler))
            {
                buildActionMap.Remove(dragHandler);
            }
        }

        //Drag logic
        //---------
        public void RegisterDragHandler(DragAndDropHandler dragHandler, RivalsGameStackComponent stackCompo)
        {
            // Add throws if the same handler is registered twice before the map is cleared.
            dragCardToStackMap.Add(dragHandler, stackCompo);
        }

        /// <summary>
        /// Ignored for handlers with no available action. Marks the build card as played and
        /// creates candidates for it. The stack's shown count drops by one while the card is held,
        /// and a drop outside any candidate adds it back.
        /// </summary>
        public void CheckHandleDragStart(DragAndDropHandler dragHandler)
        {
            if (!buildActionMap.ContainsKey(dragHandler))
            {
                return;
            }

            CommonGameActionState action = buildActionMap[dragHandler];
            action.RivalsGameActionState.BuildCard.PlayCard = true;

            CreateCandidatesForAction(action);

            //Update the amount of cards the stack controlls
            ChangeStackViewCardAmountForDragHandler(dragHandler, -1);
        }

        public void CheckHandleDragStop(DragAndDropHandler dragHandler)
        {
            if (!buildActionMap.ContainsKey(dragHandler))
            {
                return;
            }

            // The touched candidate is read before candidates are deactivated.
            RivalsCandidateComponent touchedCandidate = RivalsCardClick.Instance.GetTouchedCandidate();
            RivalsCandidateControllerComponent.Instance.DeactivateActiveCandidates();

            RivalsCardAnimator animator = dragHandler.GetComponent<RivalsCardAnimator>();

            // Dropped on no candidate: the card flips back, animates to its slot in the stack, and
            // the count is restored.
            if (touchedCandidate == null)
            {
                if (animator != null)
                {
                    animator.FlipBack();
                }

                dragHandler.GetComponent<CyrevioGameCardAnimator>().AnimateTo(RivalsGameStackComponent.dummyCardInStackLocalPosition, null, playCardAnimationDuration, true);

                //Update the amount of cards the stack controlls
                ChangeStackViewCardAmountForDragHandler(dragHandler, 1);

                return;
            }


            //Animate card over to the picked candidate
            CyrevioGameCardAnimator cardAnim = dragHandler.GetComponent<CyrevioGameCardAnimator>();

            if (cardAnim != null && touchedCandidate != null)
            {
                Vector3 animationEndPos = touchedCandidate.transform.position;
                animationEndPos.y += 0.01f;                         //push the card up a little to prevent strange animations

                cardAnim.AnimateTo(animationEndPos, null, playCardAnimationDuration, false);
                RivalsHandleAudio.Instance.OnHandCardSnapToBuildPosition();
            }


            //Activate play of build action
            CommonGameActionState involvedGameAction = buildActionMap[dragHandler];

            //Find all the possible candidate positions for the action
            List<CardGridPosition> candidatePositions = GetCandidatePositionsForAction(involvedGameAction);


            //See if the candidate was touched and if so, play the action for the specific candidate position
            foreach (CardGridPosition candidatePosition in candidatePositions)
            {
                // A match writes the chosen position into the action before PlayAction sends it,
                // so the rule receives the selected grid cell.
                if (candidatePosition.Equals(touchedCandidate.PositionOnGrid))                 //check for matching grid coordinates
                {
                    BaseBuildRule.SetSelectedCandidatePosition(candidatePosition, involvedGameAction);
                    UnityPlayerController.Instance.PlayAction(involvedGameAction);                  //send select candidate grid event
                    return;
                }
            }

            // Reached when the touched candidate matches none of the action's positions. Only the
            // flip is undone, and no action is sent.
            if(animator != null)
            {
                animator.FlipBack();
            }

            //If the candidate does not exist, do not play the candidate.
        }

        /// <summary>
        /// Does nothing for unregistered handlers. Drag start passes -1 and an empty drop passes
        /// +1.
        /// </summary>
        private void ChangeStackViewCardAmountForDragHandler(DragAndDropHandler dragHandler, int amountChanged)
        {
            if (!dragCardToStackMap.ContainsKey(dragHandler))
            {
                return;
            }

            dragCardToStackMap[dragHandler].ChangeCardsCountByAmount(amountChanged);
        }

        public RivalsGameStackComponent GetRegionStack()
        {
            return regionStack;
        }

        /// <summary>
        /// Moves every registered card back to its slot at once and passes false to
        /// ChangeToDefaultSide, while the animated variant below passes true.
        /// </summary>
        public void ResetCardPositions(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            foreach (DragAndDropHandler dragHandler in dragCardToStackMap.Keys)
            {
                dragHandler.transform.localPosition = RivalsGameStackComponent.dummyCardInStackLocalPosition;

                RivalsCardAnimator intraCardAnimator = dragHandler.GetComponent<RivalsCardAnimator>();
                if (intraCardAnimator != null)
                {
                    intraCardAnimator.ChangeToDefaultSide(false);
                }
            }
        }

        public void ResetCardPositionsAnimated(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            foreach (DragAndDropHandler dragHandler in dragCardToStackMap.Keys)
            {
                dragHandler.GetComponent<CyrevioGameCardAnimator>().AnimateTo(RivalsGameStackComponent.dummyCardInStackLocalPosition, null, playCardAnimationDuration, true);

                RivalsCardAnimator intraCardAnimator = dragHandler.GetComponent<RivalsCardAnimator>();
                if (intraCardAnimator != null)
                {
                    intraCardAnimator.ChangeToDefaultSide(true);
                }
            }
        }

        private void CreateCandidatesForAction(CommonGameActionState action)
        {
            // Reading Value throws if the action has no Rivals id. Ids not listed create no
            // candidates.
            switch (action.CommonActionId.RivalsActionId.Value)
            {
                case RivalsGameActionId.Base_BuildRoad:
                    RivalsCandidateControllerComponent.Instance.CreateRoadCandidates(action, lastDelayedEvent);
                    break;

                case RivalsGameActionId.Base_BuildSettlement:
                    RivalsCandidateControllerComponent.Instance.CreateSettlementCandidates(action, lastDelayedEvent);
                    break;

                case RivalsGameActionId.Base_BuildCity:
                    RivalsCandidateControllerComponent.Instance.CreateCityCandidates(action, lastDelayedEvent);
                    break;

                case RivalsGameActionId.Theme_BuildOpenBuildStackCard:
                    RivalsCandidateControllerComponent.Instance.CreateOpenBuildStackCandidates(action.RivalsGameActionState.BuildCard.CardDefinition, action, lastDelayedEvent);
                    break;
            }
        }

        /// <summary>
        /// Any id not listed yields an empty list, so the drop matches nothing.
        /// </summary>
        private List<CardGridPosition> GetCandidatePositionsForAction(CommonGameActionState action)
        {
            List<CardGridPosition> candidatePositions = new List<CardGridPosition>();

            switch (action.CommonActionId.RivalsActionId.Value)
            {
                case RivalsGameActionId.Base_BuildRoad:
                    candidatePositions = action.RivalsGameActionState.AsBuildCandidates.RoadCandidates;
                    break;

                case RivalsGameActionId.Base_BuildSettlement:
                    candidatePositions = action.RivalsGameActionState.AsBuildCandidates.SettlementCandidates;
                    break;

                case RivalsGameActionId.Base_BuildCity:
                    candidatePositions = action.RivalsGameActionState.AsBuildCandidates.CityCandidates;
                    break;

                case RivalsGameActionId.Theme_BuildOpenBuildStackCard:
                    // Uses the definition that the availability callback wrote into BuildCard. The
                    // dictionary indexer throws if that definition is not a key.
                    candidatePositions = action.RivalsGameActionState.AsBuildCandidates.OpenBuildStackCandidatesMap[action.RivalsGameActionState.BuildCard.CardDefinition];
                    break;
            }

            return candidatePositions;
        }

        //Map action to card
        //-----------
        private static Dictionary<RivalsGameActionId, RivalsCardIds> actionToCardIDMap = new Dictionary<RivalsGameActionId, RivalsCardIds>()
        {
            {RivalsGameActionId.Base_BuildRoad, RivalsCardIds.Road},
            {RivalsGameActionId.Base_BuildSettlement, RivalsCardIds.Settlement},
            {RivalsGameActionId.Base_BuildCity, RivalsCardIds.City}
        };
    }
}
