/*
 * Runs in-game tutorial chapters in single-player tutorial scenarios by listening to the player
 * controller's action notifications. SetStartChapter picks the chapter whose savegame matches the
 * running scenario. OnChapterChanged then subscribes to each action id its steps wait for. When
 * one fires, the acting player and turn are resolved, and TriggerTutorialStep shows the current
 * step if it matches. The public TryToSetNextChapter advances the step; at a chapter's end it
 * reports completion, drops the subscriptions and moves to the next chapter. The AI side uses
 * FindActiveTutorialStepForAi and SetupTutorialAIAction to script moves from the current step, and
 * every handler needs activeChapter to be set first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;
using Common.IngameMenu.ViewControllers;
using Common.GameLogic.Controllers;
using Common.GameLogic.Unity;
using Common.Net;
using Common.Unity;
using Common.Unity.Utilities;
using UnityGameBase.Core.Globalization;
using System.Linq;
using System;
using Common.Screens;
using Common.GameLogic.Model;
using Common.GameLogic;
using Cyrevio.GameLogic.Controllers;

namespace Common.Tutorials
{
    public class IngameActionTutorials : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned before SetStartChapter; its ChapterList is indexed by chapterIndex.
        /// </summary>
        public IngameTutorial UsedTutorial { get; set; }

        private IngameTutorialChapter activeChapter = null;
        /// <summary>
        /// Holds the step already shown, so a repeat of the same action does not show that step
        /// again.
        /// </summary>
        private IngameActionTutorialSetup activeStep  = null;
        private int chapterIndex = 0;
        /// <summary>
        /// Index into activeChapter.Tutorials; Reset sets it back to 0.
        /// </summary>
        private int currentTutorialStep = 0;
        /// <summary>
        /// Set once the last chapter ends; it stops the replay in OnChapterChanged.
        /// </summary>
        private bool tutorialFinished = false;
        /// <summary>
        /// These two lists record the ids already subscribed in this chapter, so each id is
        /// subscribed at most once for availability and once for being played. Reset clears them.
        /// </summary>
        private List<CyrevioGameActionId> listOfRegisteredAvailableActions = new List<CyrevioGameActionId>();
        private List<CyrevioGameActionId> listOfRegisteredPlayedActions = new List<CyrevioGameActionId>();

        /// <summary>
        /// The latest list from WhenAnyActionAvailable. OnChapterChanged replays it so the new
        /// chapter can react to actions that are already available.
        /// </summary>
        private List<CommonGameActionState> currentUsedActions = null;
        /// <summary>
        /// The turn and player of the last matched step, reused when actions are replayed.
        /// </summary>
        private int currentTurnNumber = 0;
        private int currentPlayerId = 0;

        private ExpansionsEnum currentExpansion;

        /// <summary>
        /// A static dictionary shared by all instances, cleared and refilled before each analytics
        /// event.
        /// </summary>
        private static Dictionary<string, object> analyticsDict = new Dictionary<string, object>();

        private void SendAnalyticsStartChapter()
        {
            analyticsDict.Clear();
            analyticsDict.Add("chapterIndex", chapterIndex);
            analyticsDict.Add("chapterName", activeChapter.name);
            UnityEngine.Analytics.Analytics.CustomEvent("tutorialChapterStarted", analyticsDict);
            
        }

        private void SendAnalyticsEndChapter()
        {
            analyticsDict.Clear();
            analyticsDict.Add("chapterIndex", chapterIndex);
            analyticsDict.Add("chapterName", activeChapter.name);
            UnityEngine.Analytics.Analytics.CustomEvent("tutorialChapterEnded", analyticsDict);

        }

        /// <summary>
        /// Sends only once the current chapter is past its first step. Reset sets the step to 0, so
        /// after a chapter ends nothing is sent until the next step advances.
        /// </summary>
        public void SendAnalyticsCancelTutorial()
        {
            if (currentTutorialStep > 0)
            {
                analyticsDict.Clear();
                analyticsDict.Add("chapterIndex", chapterIndex);
                analyticsDict.Add("chapterName", activeChapter.name);
                analyticsDict.Add("tutorialStep", currentTutorialStep);
                UnityEngine.Analytics.Analytics.CustomEvent("tutorialCanceled", analyticsDict);
            }

        }

        void Start()
        {
            // In multiplayer or in a scenario that is not a tutorial, the component removes itself
            // and subscribes to nothing.
            if (CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning 
                || !ScenarioSetupComponent.Instance.Scenario.IsTutorial)
            {
                Destroy(this);
                return;
            }

            UnityPlayerController.Instance.WhenAnyActionAvailable(this, SaveActionList);
        }

        /// <summary>
        /// Rule ids not listed in the switch leave currentExpansion unchanged. The order after the
        /// search matters: analytics reads activeChapter, OnChapterChanged subscribes for it, and
        /// SetAiState reads its current step.
        /// </summary>
        public void SetStartChapter(CyrevioGameState gameState)
        {
            switch (CyrevioGameUtils.GetExpansionId(gameState.StaticState.RuleId))
            {
                case CyrevioGameUtils.ExpansionId.CyrevioBase:
                    currentExpansion = ExpansionsEnum.CyrevioBaseGame;
                    break;
                case CyrevioGameUtils.ExpansionId.CyrevioBaseSea:
                    currentExpansion = ExpansionsEnum.CyrevioSeafarer;
                    break;
                case CyrevioGameUtils.ExpansionId.CyrevioCak:
                    currentExpansion = ExpansionsEnum.CyrevioCitiesAndKnights;
                    break;
            }

            for (int i = 0; i < UsedTutorial.ChapterList.Count; i++)
            {
                IngameTutorialChapter tutorialChapter = UsedTutorial.ChapterList[i];
                // The first chapter whose savegame equals the scenario name wins; if none matches,
                // activeChapter stays as it was.
                if (ScenarioSetupComponent.Instance.Scenario.ScenarioName == tutorialChapter.savegame)
                {
                    activeChapter = tutorialChapter;
                    chapterIndex = i;
                    break;
                }
            }

            SendAnalyticsStartChapter();
            OnChapterChanged();
            SetAiState(gameState);
        }

        /// <summary>
        /// Holds the AI only when the current step is set for this very turn and a human is active.
        /// For a step on turn 3, at match turn 3 with a human active, the state becomes
        /// WAIT_FOR_UI; in any other case it is GO.
        /// </summary>
        void SetAiState(CyrevioGameState gameState)
        {
            IngameActionTutorialSetup step = activeChapter.Tutorials[currentTutorialStep];
            if (step.turnNumber == gameState.Match.TurnNumber)
            {
                var Players = PlayerCollection.Instance.PlayersInCurrentGame;
                int activePlayerId = gameState.Match.GetActivePlayerId(gameState);

                if (Players[activePlayerId].IsAiPlayer())
                {
                    IngameTutorialController.Instance.currentAIState = IngameTutorialController.AIState.GO;
                }
                else
                {
                    IngameTutorialController.Instance.currentAIState = IngameTutorialController.AIState.WAIT_FOR_UI;
                }
            }
            else
            {
                IngameTutorialController.Instance.currentAIState = IngameTutorialController.AIState.GO;
            }
        }

        /// <summary>
        /// Each call moves one step forward. With 5 steps, the fifth call makes the index 5, which
        /// equals the count and ends the chapter.
        /// </summary>
        public void TryToSetNextChapter()
        {
            currentTutorialStep++;
            if (activeChapter.Tutorials.Count == currentTutorialStep)
            {
                SendAnalyticsEndChapter();

                // chapterIndex still refers to the finished chapter here, because it is
                // incremented only further down.
                CommonNetworking.Instance.GameSparksSender.SendTutorialChapterDone(chapterIndex, UsedTutorial.ChapterList.Count, currentExpansion, CheckForCompleteTutorial);
                TriggeredTutorials.Instance.SetChapterFinished(currentExpansion, chapterIndex);
                // Reset removes every subscription this component holds, including
                // WhenAnyActionAvailable, so that one is added again right after.
                Reset();
                UnityPlayerController.Instance.WhenAnyActionAvailable(this, SaveActionList);
                chapterIndex++;

                if (chapterIndex < UsedTutorial.ChapterList.Count)
                {
                    activeChapter = UsedTutorial.ChapterList[chapterIndex];
                    OnChapterChanged();
                }
                else
                {
                    // After the last chapter activeChapter still points to the finished chapter,
                    // with the step index back at 0.
                    tutorialFinished = true;
                }
            }
        }

        /// <summary>
        /// Callback for the chapter report. For a tutorial with 6 chapters it acts only when the
        /// server reports 6 finished: base-game tutorials raise an achievement, then an overlay
        /// shows the experience gained.
        /// </summary>
        private void CheckForCompleteTutorial(int finishedCount, int experiance)
        {
            if (finishedCount == UsedTutorial.ChapterList.Count)
            {
                if (currentExpansion == ExpansionsEnum.CyrevioBaseGame)
                {
                    CommonNetworking.Instance.LocalPlayer.Achievements.IncreaseAchievementProgress(AchievementId.CYREVIO_FIRST_STEPS, true);
                }

                string szMessage = new LString("achievement_xp_gained").Params(experiance);
                string szCaption = (string)new LString("tutorial_finished");

                MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlay(szCaption, szMessage);

            }
        }

        /// <summary>
        /// The null check covers the case where the controller instance is already gone. activeStep
        /// and chapterIndex are left untouched.
        /// </summary>
        public void Reset()
        {
            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }

            listOfRegisteredAvailableActions.Clear();
            listOfRegisteredPlayedActions.Clear();

            currentTutorialStep = 0;
        }

        void OnDestroy()
        {
            Reset();
        }

        public void OnChapterChanged()
        {
            // special problem, because we have the problem to get the subscription twice.
            listOfRegisteredAvailableActions.Add(CyrevioGameActionId.Base_RollDice);
            // Both dice ids are subscribed to OnRollDice in every chapter and marked as registered
            // first, so a step waiting for a dice roll does not add a second handler for the same
            // id.
            listOfRegisteredAvailableActions.Add(CyrevioGameActionId.CaK_RollDice);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_RollDice), this, OnRollDice);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.CaK_RollDice), this, OnRollDice);

            foreach (IngameActionTutorialSetup step in activeChapter.Tutorials)
            {
                CyrevioGameActionId stage = step.stage;

                // AI steps get no subscription here; OnAITrigger is the path that brings them to
                // TriggerTutorialStep.
                if (step.trigger == ActionTriggerState.Available && !listOfRegisteredAvailableActions.Contains(stage) && !step.isAIAction)
                {
                    listOfRegisteredAvailableActions.Add(stage);
                    UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(stage), this, OnActionTriggert);
                }
                if (step.trigger == ActionTriggerState.ActionPlayed && !listOfRegisteredPlayedActions.Contains(stage) && !step.isAIAction)
                {
                    listOfRegisteredPlayedActions.Add(stage);
                    UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(stage), this, OnActionTriggert);
                }  
            }

            // We need to check every Time we start a new chapter if we have to go on or wait.
            if (currentUsedActions != null && !tutorialFinished)
            {
                // Lets a step whose action is already available show without waiting for a new
                // availability notification.
                StartCoroutine(CheckForTutorialGoOn(currentUsedActions));
            }
        }

        private IEnumerator CheckForTutorialGoOn(List<CommonGameActionState> actionList)
        {
           yield return new WaitForEndOfFrame();
             
           // In this action list we have no definition for the AI
           foreach (CommonGameActionState action in actionList)
           {
                // Uses the stored turn and player from the last match rather than the live state;
                // the first action that matches ends the loop.
                if (TriggerTutorialStep(action, null, currentPlayerId, currentTurnNumber))
                {
                    break;
                }
            }
        }

        private void SaveActionList(List<CommonGameActionState> states, DelayedControllerEvent delayedEvent)
        {
            // Keeps the list reference only; it is read when the next chapter starts.
            currentUsedActions = states;
        }

        private void OnRollDice(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // This way we trigger than we have a set dice result
            action.CyrevioGameActionState.AsBaseRollDice.DiceValues = MonoBehaviourSingleton<IngameTutorialController>.Instance.GetDiceResult(delayedEvent.CyrevioGameState.Match.TurnNumber);

            OnActionTriggert(action, delayedEvent);
        }

        private void OnActionTriggert(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            DelayedAction(state, delayedEvent);
        }

        private void DelayedAction(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            // During the start phase the start-phase player and turn counter replace the normal
            // ones, and an explicit player id on the action overrides either.
            int playerId = delayedEvent.CyrevioGameState.Match.GetActivePlayerId(delayedEvent.CyrevioGameState);
            int turnNumber = delayedEvent.CyrevioGameState.Match.TurnNumber;
            if (delayedEvent.CyrevioGameState.Match.IsStartPhase(delayedEvent.CyrevioGameState))
            {
                playerId = delayedEvent.CyrevioGameState.Match.GetActiveStartPhasePlayerId(delayedEvent.CyrevioGameState);
                turnNumber = delayedEvent.CyrevioGameState.Match.StartPhaseTurnNumber;
            }

            if( state.PlayerId != null )
            {
                playerId = state.PlayerId.Value;
            }

            TriggerTutorialStep(state, delayedEvent, playerId, turnNumber);

        }

        /// <summary>
        /// Matches only when the step's action id equals the action's id and the step is not the
        /// one already shown, then applies the -1 wildcards. For a step on turn 2 with playerId -1,
        /// an action by player 1 on turn 2 matches and one on turn 3 does not. Human steps are
        /// shown, while AI steps are only recorded. The step index is not advanced here; that is
        /// left to TryToSetNextChapter.
        /// </summary>
        private bool TriggerTutorialStep(CommonGameActionState state, DelayedControllerEvent delayedEvent, int playerId, int turnNumber)
        {
            IngameActionTutorialSetup step = activeChapter.Tutorials[currentTutorialStep];
            CyrevioGameActionId stage = step.stage;

            if (stage == state.CommonActionId.CyrevioActionId && activeStep != step)
            {
                if (step.turnNumber == -1 || step.turnNumber == turnNumber)
                {
                    if (step.playerId == -1 || step.playerId == playerId)
                    {
                        TutorialInstance currentTutorial = step.GetTutorialInstance();
                        if (!step.isAIAction)
                        {
                            MonoBehaviourSingleton<IngameTutorialController>.Instance.ShowTutorial(currentTutorial, delayedEvent, state);
                        }

                        activeStep = step;
                        currentTurnNumber = turnNumber;
                        currentPlayerId = playerId;
                        return true;
                    }
                }
            }

            return false;
        }

        public void OnAITrigger(CommonGameActionState state, CyrevioGameState gameState)
        {
            // Resolves player and turn the same way as DelayedAction, but from a game state and
            // with no delayed event.
            int playerId = gameState.Match.GetActivePlayerId(gameState);
            int turnNumber = gameState.Match.TurnNumber;
            if (gameState.Match.IsStartPhase(gameState))
            {
                playerId = gameState.Match.GetActiveStartPhasePlayerId(gameState);
                turnNumber = gameState.Match.StartPhaseTurnNumber;
            }

            if (state.PlayerId != null)
            {
                playerId = state.PlayerId.Value;
            }

            TriggerTutorialStep(state, null, playerId, turnNumber);
        }

        /// <summary>
        /// True only when the current step is an AI step, none of its pages is GO_LAST_TUTORIAL,
        /// and the turn and player filters match. The turn uses the start-phase counter during the
        /// start phase, and the player comes from the caller.
        /// </summary>
        public bool FindActiveTutorialStepForAi(CyrevioGameState gameState, int playerId)
        {
            int turnNumber = gameState.Match.TurnNumber;
            if (gameState.Match.IsStartPhase(gameState))
            {
                turnNumber = gameState.Match.StartPhaseTurnNumber;
            }

            IngameActionTutorialSetup step = activeChapter.Tutorials[currentTutorialStep];
            if (!step.isAIAction)
            {
                return false;
            }

            // we have a small problem, the ai will implemented in the new action
            // but in games with ai we could have the problem that the old action will trigger the new one before
            // we have set up the ai
            foreach (TutorialPage page in step.pages)
            {
                if (page.action == TutorialAction.GO_LAST_TUTORIAL)
                {
                    return false;
                }
            }

            if (step.turnNumber == -1 || step.turnNumber == turnNumber)
            {
                if (step.playerId == -1 || step.playerId == playerId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Scripts the AI action from the step's first page only. It returns true when that page is
        /// a candidate click, a resource trade or a knight activation, and false when the step has
        /// no pages or the page is of another kind.
        /// </summary>
        public bool SetupTutorialAIAction(ref CommonGameActionState action, CyrevioGameState gameState)
        {
            IngameActionTutorialSetup step = activeChapter.Tutorials[currentTutorialStep];

            if (step.pages.Length > 0 )
            {
                TutorialPage page = step.pages[0];
                if (page.action == TutorialAction.CLICK_CANDIDATE)
                {
                    action.CyrevioGameActionState.AsCandidates.SelectedPosition = page.candidatePosition;

                    // Only the variant of the page's position kind is kept, and the other two are
                    // set to null; for an edge the page's piece type is also chosen.
                    switch (action.CyrevioGameActionState.AsCandidates.SelectedPosition.PosType)
                    {
                        case HexGridPositionType.Corner:
                            action.CyrevioGameActionState.AsCandidates.SelectedPosition.AsFacePos = null;
                            action.CyrevioGameActionState.AsCandidates.SelectedPosition.AsEdgePos = null;
                            break;
                        case HexGridPositionType.Edge:
                            action.CyrevioGameActionState.AsCandidates.SelectedPosition.AsFacePos = null;
                            action.CyrevioGameActionState.AsCandidates.SelectedPosition.AsCornerPos = null;
                            action.CyrevioGameActionState.AsCandidates.SelectedType = page.pieceType;
                            break;
                        case HexGridPositionType.Face:
                            action.CyrevioGameActionState.AsCandidates.SelectedPosition.AsCornerPos = null;
                            action.CyrevioGameActionState.AsCandidates.SelectedPosition.AsEdgePos = null;
                            break;
                    }

                    if (action.CommonActionId.CyrevioActionId == CyrevioGameActionId.Seafarer_RobberPirat_Move)
                    {
                        PositionedGamePiece tile = BoardQuery.GetTileAt(page.candidatePosition.AsFacePos, gameState);
                        // On a robber or pirate move, the tile under the chosen face decides the
                        // piece type: a water tile selects Water, any other tile selects Robber.
                        action.CyrevioGameActionState.AsCandidates.SelectedType = tile.Piece.AsTile.Type == TileTypes.Water ? GamePieceType.Water : GamePieceType.Robber;
                    }

                    return true;
                }
                if (page.action == TutorialAction.CLICK_RESOURCES)
                {
                    // A trade offer is filled and accepted; otherwise a trade init gets the same
                    // give and want bundles. If neither is present the method still returns true.
                    if (action.CyrevioGameActionState.AsTradeOffer != null)
                    {
                        action.CyrevioGameActionState.AsTradeOffer.Offer.Give = page.resourceGive.ToBundle();
                        action.CyrevioGameActionState.AsTradeOffer.Offer.Want = page.resourceGet.ToBundle();
                        action.CyrevioGameActionState.AsTradeOffer.AcceptedOffer = true;
                    }
                    else
                    {
                        if (action.CyrevioGameActionState.AsTradeInit != null)
                        {
                            action.CyrevioGameActionState.AsTradeInit.Offer.Give = page.resourceGive.ToBundle();
                            action.CyrevioGameActionState.AsTradeInit.Offer.Want = page.resourceGet.ToBundle();
                        }
                    }
                    return true;
                }
                if (page.action == TutorialAction.AI_ACTIVATE_KNIGHT)
                {
                    
                    // A knight is chosen by its corner, so the face and edge variants are set to
                    // null.
                    action.CyrevioGameActionState.AsUsingKnight.SelectedKnight = page.candidatePosition;
                    action.CyrevioGameActionState.AsUsingKnight.SelectedKnight.AsFacePos = null;
                    action.CyrevioGameActionState.AsUsingKnight.SelectedKnight.AsEdgePos = null;
                    return true;
                }
              
            }

            return false;
        }
    }
}
