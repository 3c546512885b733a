/*
 * Runs the in-game tutorial while a single-player tutorial scenario is active. At game start it
 * picks the tutorial data from the game's rule id. ShowTutorial holds the game flow with a delayed
 * event and shows the tutorial screen after a coroutine gives each page a display helper; when the
 * player closes it, OnButtonClicked releases the flow, sets the AI state to GO and shows any
 * tutorial that was queued meanwhile. Between screens, quest and allowed-button state gates
 * building, trading and UI clicks. Scripted dice, stolen resources and card draws are looked up by
 * turn number.
 */
#pragma warning disable 0108
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static Cyrevio.GamePieceManagement.Candidate;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.Unity.UI.PlayerView;
using Cyrevio.Unity.UI.Trade;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.Screens;
using Common.Net;
using Common.PlayerAccount.Blacklist;
using Common.Screens;
using Common.Tutorials;
using Common.Unity;
using Common.Unity.UI;
using Common.Unity.Utilities;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.XUI;

namespace Common.IngameMenu.ViewControllers
{
    /// <summary>
    /// Scene-wide singleton component. While IsTutorialRunning is false, the build, quest-enabled,
    /// button, quick-build and city-improvement checks return the permissive answer.
    /// </summary>
    public class IngameTutorialController : MonoBehaviourSingleton<IngameTutorialController>
    {
        /// <summary>
        /// Switched off in Start when a tutorial runs and not switched back on anywhere in this
        /// class.
        /// </summary>
        [SerializeField]
        Camera tutorialOverlayCam;

        /// <summary>
        /// Holds the selected tutorial asset (UsedTutorial) and chapter progression, and sets up
        /// the scripted AI steps this controller delegates to.
        /// </summary>
        [SerializeField]
        IngameActionTutorials ingameActionTutorials;

        /// <summary>Reference to the screen that is used for this tutorial</summary>
        private IngameTutorialScreen screen;

        /// <summary>The tutorial that should be shown when fullscreen screen is finished</summary>
        private TutorialInstance nextTutorial;

        /// <summary>The delayed event that holds the flow until the quest is fullfilled and the tutorial mechanism is finished</summary>
        private DelayedControllerEvent usedDelayedEvent;

        /// <summary>A new delayed Event to be set in case we have to show more than one tutorials (leave the flow) at the same time.</summary>
        private DelayedControllerEvent nextDelayedEvent;

        /// <summary>Is true, if a quest is currently active</summary>
        private bool enableQuest;

        /// <summary>Is set to true if the player has fulfilled the current quest</summary>
        private bool questFulfilled;

        /// <summary>Execute this action when the current quest is done.</summary>
        private Action onDoneQuestAction;

        /// <summary>The type of the current quest</summary>
        private TutorialQuestType currentQuestType;

        /// <summary>
        /// Set only by SetTradeQuestAction and passed to OnQuestUpdated. StartQuest leaves it
        /// alone, so it keeps the key from the last trade quest.
        /// </summary>
        private string currentQuestLokaKey;

        /// <summary>
        /// Set by FinishTradeQuest after a fulfilled player trade and cleared each time a tutorial
        /// screen is set up. While it is set, IsTradeQuestEnabled stays true and
        /// IsTradeQuestFulfilled stays false even though the quest itself has ended.
        /// </summary>
        private bool enableTradeSubsequentQuest;

        /// <summary>This UI button is allowed to be clicked when the tutorial is running. All other buttons are blocked.</summary>
        private TutorialUiReferences.UiElement allowButton = TutorialUiReferences.UiElement.NONE;

        /// <summary>A map that gives the next dice event to the next AI ingame controller. Needed because tutorial is automatically playing and player is not.</summary>
        private Dictionary<int, Action> handleNextAIAction = new Dictionary<int, Action>();

        /// <summary>Holds the information on which resource is currently allow to be clicked on the trade board in tutorial</summary>
        Cyrevio.GameLogic.Model.Advanced.ResourceIndex allowedResourceIdx;

        /// <summary>Holds the information on which card type is currently allow to be clicked on the trade board in tutorial</summary>
        Cyrevio.Unity.UI.Trade.SelectedCardType allowedCardType;

        /// <summary>Holds all UI references needed for the tutorial to position hand image and glow</summary>
        private TutorialUIHelper uiHelper = new TutorialUIHelper();

        /// <summary>
        /// Queued together with nextTutorial and nextDelayedEvent, then passed back into
        /// ShowTutorial when the queue is drained.
        /// </summary>
        private CommonGameActionState nextActionState;

        /// <summary>This gets called when a tutorial screen has been closed by the user</summary>
        private Action whenTutorialEnd;
        
        /// <summary>
        /// True from the moment ShowTutorial accepts a tutorial until the screen's hide callback
        /// runs. While it is true, further tutorials are queued and the options button is blocked.
        /// </summary>
        public bool izScreenShowin = false;
        /// <summary>
        /// Quest types that count as build actions for ShouldPreventBuildAtPosition and
        /// HideQuickBuildMenuForTutorial.
        /// </summary>
        private readonly HashSet<TutorialQuestType> buildQuests = new HashSet<TutorialQuestType>
        {
            TutorialQuestType.Build,
            TutorialQuestType.Knight_Activate,
            TutorialQuestType.Knight_Move,
            TutorialQuestType.Knight_Upgrade,
            TutorialQuestType.City_Improvement
        };
        /// <summary>
        /// Set only through WaitWhileMenuIsOpen while a tutorial runs; while it is true,
        /// ShowTutorial queues instead of showing.
        /// </summary>
        private bool isOptionsScreenOpen;

        /// <summary>
        /// WAIT_FOR_INIT is the zero value, so a new component starts there. AI handlers in Update
        /// run only after the first tutorial screen closes and sets GO.
        /// </summary>
        public enum AIState
        {
            WAIT_FOR_INIT,
            WAIT_FOR_UI,
            GO
        }

        public AIState currentAIState;

        /// <summary>
        /// Entries are looked up and removed by ShowTutorialStepWithButton. They are cast with as
        /// to ShowTutorialScreens and then used directly.
        /// </summary>
        private Dictionary<CyrevioMenuStates, ShowTutorialElementBase> waitForItScreens = new Dictionary<CyrevioMenuStates, ShowTutorialElementBase>();
        /// <summary>
        /// Holds buttons that arrived before a matching waiting entry existed. Dictionary.Add
        /// throws if the same state is stored twice.
        /// </summary>
        private Dictionary<CyrevioMenuStates, UnityGameBase.Core.XUI.Button> buttonsFromScreen = new Dictionary<CyrevioMenuStates, UnityGameBase.Core.XUI.Button>();

        // Setup baseTutorial, sfTutorial and cakTutorial with the UsedTutorials in the Unity Inspector.
        // If not, the "stories" won't appear in game!
        [SerializeField]
        IngameTutorial baseTutorial;

        [SerializeField]
        IngameTutorial sfTutorial;

        [SerializeField]
        IngameTutorial cakTutorial;

        /// <summary>
        /// Assigned from screen.IngameRefs only when a screen is first shown, so it is null until
        /// then; the hide and show methods check for that.
        /// </summary>
        public Common.IngameMenu.Screens.IngameTutorialReferences IngameTutorialReferences { get; private set; }

        /// <summary>
        /// Evaluated on every access: a tutorial scenario that is not running as multiplayer.
        /// </summary>
        public bool IsTutorialRunning
        {
            get
            {
                return ScenarioSetupComponent.Instance.Scenario.IsTutorial && !CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning;
            }
        }

        /// <summary>This Event is used to trigger an update for the behavior of the UI (should be activated/deactivated once more)</summary>
        public System.Action OnTutorialButtonStateChanged;

        /// <summary>Event for updating the quest text and the associated button.</summary>
        public System.Action<string, System.Action> OnQuestUpdated;

        /// <summary>Helper for assigning the position of the hand image and popup element</summary>
        public TutorialUIHelper UIHelper { get { return uiHelper; } }

        /// <summary>
        /// Without a running tutorial, screen stays null. This makes Reset a no-op and leaves
        /// ShowTutorial and ReturnToPreviousPage without a screen.
        /// </summary>
        void Start()
        {
            if (IsTutorialRunning)
            {
                screen = ScreenManager.Instance.GetScreen<IngameTutorialScreen>("IngameTutorialScreen");
                tutorialOverlayCam.gameObject.SetActive(false);
                // SetUpTutorial runs once the game reports it has started, because it needs the
                // game state's rule id.
                UnityPlayerController.Instance.WhenGameStarted(this, SetUpTutorial);
            }
        }

        /// <summary>
        /// Also stops a pending WaitForOneFrameToShow coroutine, because it runs on this component.
        /// </summary>
        public void Reset()
        {
            if (screen != null)
            {
                screen.Hide();
                ingameActionTutorials.StopAllCoroutines();
                ingameActionTutorials.Reset();
                StopAllCoroutines();

            }

        }

        /// <summary>
        /// Clears the singleton after Reset so the destroyed component is not reachable through
        /// Instance.
        /// </summary>
        protected override void OnDestroy()
        {
            Reset();
            Instance = null;
        }

        private void SetUpTutorial(DelayedControllerEvent delayedEvent)
        {
            // Chooses one of the three inspector-assigned tutorials. Any other rule id leaves
            // UsedTutorial as it was, and SetStartChapter is still called.
            switch (delayedEvent.CyrevioGameState.StaticState.RuleId)
            {
                case CyrevioGameRuleId.TutorialBasis:
                    ingameActionTutorials.UsedTutorial = baseTutorial;
                    break;
                case CyrevioGameRuleId.TutorialSf:
                    ingameActionTutorials.UsedTutorial = sfTutorial;
                    break;
                case CyrevioGameRuleId.TutorialCak:
                    ingameActionTutorials.UsedTutorial = cakTutorial;
                    break;
                default:
                    break;
            }
            ingameActionTutorials.SetStartChapter(delayedEvent.CyrevioGameState);
        }

        /// <summary>Checks for unhandled AI actions and performs the action</summary>
        public void Update()
        {

            // Handlers are never removed here, so while the state is GO each registered handler
            // runs once every frame.
            if (currentAIState == AIState.GO)
            {
                foreach (var player in handleNextAIAction.Keys)
                {
                    handleNextAIAction[player]();
                }
            }
        }

        /// <summary>Parameter action is the code fragment that should be executed on the specified player.</summary>
        public void RegisterAIHandler(Action a, int playerId)
        {
            // One handler per player id; registering again for the same player replaces the
            // earlier action.
            handleNextAIAction[playerId] = a;
        }

        public void CallAnalyticsCancelTutorial()
        {
            ingameActionTutorials.SendAnalyticsCancelTutorial();
        }

        /// <summary>
        /// Has effect only after the first tutorial screen has been shown, because the references
        /// are null before that.
        /// </summary>
        public void HideWhileMenuIsOpen()
        {
            if (IsTutorialRunning)
            {
                if (IngameTutorialReferences != null)
                {
                    IngameTutorialReferences.gameObject.SetActive(false);
                }
            }
        }

        public void ShowAfterMenuIsClosed()
        {
            if (IsTutorialRunning)
            {
                if (IngameTutorialReferences != null)
                {
                    IngameTutorialReferences.gameObject.SetActive(true);
                }
            }

        }

        /// <summary>A flow event can be give in parameter delayedEvent. The flow is then being held until the users has to confirm the reader screen.</summary>
        public void ShowTutorial(TutorialInstance instance, DelayedControllerEvent delayedEvent, CommonGameActionState action)
        {
            // Only one tutorial can wait. A second call while busy overwrites the first queued
            // tutorial, and the queued delayed event is not waited on until the tutorial is
            // actually shown.
            if (izScreenShowin || isOptionsScreenOpen)
            {
                this.nextTutorial = instance;
                this.nextDelayedEvent = delayedEvent;
                this.nextActionState = action;
            }
            else
            {
                // Set before the coroutine starts, so any call during its frame wait or delay is
                // queued rather than shown on top.
                izScreenShowin = true;

                currentAIState = AIState.WAIT_FOR_UI;

                if (delayedEvent != null)
                {
                    // Holds the game flow. It is released either by a CLICK_CANDIDATE page action
                    // or in OnButtonClicked's hide callback, whichever comes first.
                    delayedEvent.Wait(this);
                }
                usedDelayedEvent = delayedEvent;
                StartCoroutine(WaitForOneFrameToShow(instance));

            }
 
        }

        public void WaitWhileMenuIsOpen(bool shouldWait)
        {
            if (IsTutorialRunning)
            {
                isOptionsScreenOpen = shouldWait;
                // When the options menu closes and no screen is showing, the queued tutorial is
                // shown. The fields are cleared after the call because ShowTutorial does not queue
                // again in that case.
                if (!shouldWait && !izScreenShowin && nextTutorial != null)
                {
                    ShowTutorial(nextTutorial, nextDelayedEvent, nextActionState);
                    nextTutorial = null;
                    nextDelayedEvent = null;
                    nextActionState = null;
                }
            }
        }

        /// <summary>The return value indicates if some tutorial action was setup successfully.</summary>
        public bool SetupAIActionForTutorial(ref CommonGameActionState action, CyrevioGameState gameState, int playerId)
        {
            CyrevioGameActionId actionId = action.CyrevioGameActionState.Id;
            // Dice rolls are scripted for every player: on turn 3, for example, the values come
            // from the tutorial's GetDiceValues(3). No tutorial step is needed for this.
            if (actionId == CyrevioGameActionId.Base_RollDice || actionId == CyrevioGameActionId.CaK_RollDice)
            {
                var cyrevioAction = action.CyrevioGameActionState.AsBaseRollDice;
                cyrevioAction.DiceValues = GetDiceResult(gameState.Match.TurnNumber);
                return true;
            }
            
            // Other actions are changed only when an active tutorial step exists for this AI
            // player. The chapter is advanced only when the action was actually rewritten.
            if (ingameActionTutorials.FindActiveTutorialStepForAi(gameState, playerId))
            {
                bool result = ingameActionTutorials.SetupTutorialAIAction(ref action, gameState);
                if (result)
                {
                    ingameActionTutorials.TryToSetNextChapter();
                }

                return result;
            }
            else
            {
                return false;
            }
        }

        public void OnAITrigger(CommonGameActionState action, CyrevioGameState gameState)
        {
            ingameActionTutorials.OnAITrigger(action, gameState);
        }

        /// <summary>This method waits for the screen to be constantly up and running. Because of some runtime issues, we have to
        /// wait until the screen is up.</summary>
        private IEnumerator WaitForOneFrameToShow(TutorialInstance instance)
        {
            // Waits for the end of the current frame and then the instance's own Delay in seconds
            // before touching the screen.
            yield return new WaitForEndOfFrame();
            yield return new WaitForSeconds(instance.Delay);

            // Subscribed on every show so that closing the screen always reaches OnButtonClicked.
            instance.OnTutorialViewed += OnButtonClicked;
            screen.Show();
            // Captured after Show so that the references exist for the hide and show methods.
            IngameTutorialReferences = screen.IngameRefs;
            enableTradeSubsequentQuest = false;

            // Each page gets a helper chosen by its action, and quest pages by their quest type. A
            // page whose action or quest type has no case keeps whatever helper it already had.
            foreach (var page in instance.Pages)
            {
                switch (page.Action)
                {
                    case TutorialAction.READ:
                        page.ShowTutorialHelper = new ShowTutorialDefault();
                        break;
                    case TutorialAction.CLICK_CANDIDATE:
                    
                        // Closes the page and releases the held flow right away instead of waiting
                        // for the screen to hide. Clearing usedDelayedEvent keeps OnButtonClicked
                        // from releasing it a second time.
                        Action action = () => {
                            screen.OnOkClicked(); if(usedDelayedEvent!=null) { usedDelayedEvent.Release(this); usedDelayedEvent=null; } };
                        page.ShowTutorialHelper = new ShowTutorialCandidates(page.CandidatePosition, action, page.PieceType);
                        break;
                    case TutorialAction.CLICK_RESOURCES:
                        
                        // The target rectangle is read from the trade board when the page is
                        // prepared, not when it is displayed.
                        RectTransform rect = TradeBoardController.Instance.Tradeboard.TutorialUiReferences.GetUiElement(page.ShowUiElement);
                        page.ShowTutorialHelper = new ShowTutorialTradeboard(page.ResoucesGive, page.ResoucesGet,rect, screen.OnOkClicked);
                        break;
                    case TutorialAction.ZOOM_TO_POSITION:
                        
                        page.ShowTutorialHelper = new ShowTutorialZoomToTile(page.CandidatePosition, screen.OnOkClicked);
                        break;
                    case TutorialAction.ZOOM_TO_BUILDCOSTS:
                        
                        page.ShowTutorialHelper = new ShowTutorialZoomToBuildCosts(screen.OnOkClicked);
                        break;
                    case TutorialAction.QUEST:
                        
                        switch (page.TradeQuestType)
                        {
                            case TutorialQuestType.Build:
                        
                                page.ShowTutorialHelper = new ShowTutorialQuestBuild(page.QuestHeader, page.QuestDesc,
                                    page.CandidatePosition, screen.OnOkClicked);
                                break;
                            case TutorialQuestType.Trade_Player:
                            case TutorialQuestType.Trade_Bank:
                        
                                page.ShowTutorialHelper = new ShowTutorialQuestTrade(page.QuestHeader, page.QuestDesc,
                                    page.ResoucesGive, page.ResoucesGet, page.TradeQuestType, page.SpecialLocaKey, screen.OnOkClicked);
                                break;
                            case TutorialQuestType.Devcard_Buy:
                        
                                page.ShowTutorialHelper = new ShowTutorialQuestBuyDevCard(page.QuestHeader, page.QuestDesc, screen.OnOkClicked);
                                break;
                            case TutorialQuestType.Devcard_Play:
                        
                                page.ShowTutorialHelper = new ShowTutorialQuestPlayDevCard(page.QuestHeader, page.QuestDesc, page.DevCardType, screen.OnOkClicked);
                                break;
                            case TutorialQuestType.Candidate:
                        
                                page.ShowTutorialHelper = new ShowTutorialQuestCandidate(page.QuestHeader, page.QuestDesc, page.CandidatePosition, screen.OnOkClicked, page.PieceType, page.allowGoingBack);
                                break;
                            case TutorialQuestType.UI:
                        
                                // Tells the helper whether it has to wait for the trade board
                                // before pointing at the element.
                                var waitForTradeboard = uiHelper.IsWaitForTradeBoard(page.ShowUiElement);
                                RectTransform ui = uiHelper.GetButtonRect(page.ShowUiElement);
                                page.ShowTutorialHelper = new ShowTutorialQuestUIElement(page.QuestHeader, page.QuestDesc, ui, screen.UiParentToShowOtherUi, screen.OnOkClicked, page.ShowUiElement);
                                page.ShowTutorialHelper.WaitForTradeboardOpened = waitForTradeboard;
                                break;
                            case TutorialQuestType.Move:
                        
                                page.ShowTutorialHelper = new ShowTutorialQuestMove(page.QuestHeader, page.QuestDesc, page.FromPosition, page.ToPosition, screen.OnOkClicked, page.PieceType);
                                break;
                            case TutorialQuestType.Knight_Activate:
                        
                                // All three knight quests use the same helper and differ only in
                                // the candidate type and quest type passed in.
                                page.ShowTutorialHelper = new ShowTutorialQuestQuickBuildEntry(page.QuestHeader, page.QuestDesc, page.CandidatePosition, screen.OnOkClicked, CandidateType.ActivateKnight, TutorialQuestType.Knight_Activate);
                                break;
                            case TutorialQuestType.Knight_Upgrade:
                        
                                page.ShowTutorialHelper = new ShowTutorialQuestQuickBuildEntry(page.QuestHeader, page.QuestDesc, page.CandidatePosition, screen.OnOkClicked, CandidateType.UpgradeKnight, TutorialQuestType.Knight_Upgrade);
                                break;
                            case TutorialQuestType.Knight_Move:
                        
                                page.ShowTutorialHelper = new ShowTutorialQuestQuickBuildEntry(page.QuestHeader, page.QuestDesc, page.CandidatePosition, screen.OnOkClicked, CandidateType.MoveKnight, TutorialQuestType.Knight_Move);
                                break;
                            case TutorialQuestType.City_Improvement:
                        
                                page.ShowTutorialHelper = new ShowTutorialQuestCityImprovement(page.QuestHeader, page.QuestDesc, page.ImprovementType, screen.OnOkClicked);
                                break;

                        }
                        break;
                    case TutorialAction.ENABLE_BUTTON:
                        page.ShowTutorialHelper = new TutorialButtonEnabler(page.EnableUiElement, screen.OnOkClicked);
                        break;
                }
            }


            // Runs only after every page has its helper, since the screen shows pages through
            // them.
            screen.Setup(instance);
        }


        /// <summary>
        /// These values are used by IsTradeboadCardSelectable only while no quest is active.
        /// </summary>
        internal void SetAllowedTradeBoardAction(SelectedCardType cardType, ResourceIndex resourceIdx)
        {
            this.allowedCardType = cardType;
            this.allowedResourceIdx = resourceIdx;
        }

        /// <summary>
        /// Like StartQuest, but it also stores the localisation key that UpdateQuest reports. Both
        /// reset fulfilment, so a new quest always starts unfulfilled.
        /// </summary>
        public void SetTradeQuestAction(TutorialQuestType tradeType, string lokaDescKey, Action onDone)
        {
            this.currentQuestType = tradeType;
            this.currentQuestLokaKey = lokaDescKey;
            this.enableQuest = true;
            this.questFulfilled = false;
            this.onDoneQuestAction = onDone;
        }

        public void StartQuest(TutorialQuestType questType, Action onDone = null)
        {
            this.currentQuestType = questType;
            this.enableQuest = true;
            this.questFulfilled = false;
            this.onDoneQuestAction = onDone;
        }

        public void FinishTradeQuest()
        {
            // Only a fulfilled player trade sets the follow-up flag; a bank trade or an
            // unfulfilled quest just ends.
            if (questFulfilled && TutorialQuestType.Trade_Player == currentQuestType)
            {
                enableTradeSubsequentQuest = true;
           
            }

            FinishQuest();
         
        }

        /// <summary>
        /// currentQuestType is kept, so HideQuickBuildMenuForTutorial and
        /// DeactivateCityImprovementsForTutorial still see the last quest type after the quest
        /// ends.
        /// </summary>
        public void FinishQuest()
        {
            enableQuest = false;
            questFulfilled = false;
        }

        /// <summary>
        /// Checks run in order: outside a tutorial nothing is blocked; a hidden quick-build menu or
        /// no active quest blocks. An active build-type quest allows building only once it is
        /// fulfilled, for example Build with questFulfilled false returns true (blocked) until
        /// UpdateQuest(true) is called. Any other active quest type blocks.
        /// </summary>
        public bool ShouldPreventBuildAtPosition()
        {
            if (!IsTutorialRunning)
            {
                return false;
            }

            // if tutorial and build-menu in quick build shouldn't be visible
            if (HideQuickBuildMenuForTutorial())
            {
                return true;
            }

            // if tutorial and should _not_ be allowed to build because no quest is enabled
            if (!enableQuest)
            {
                return true;
            }

            // if tutorial and should be allowed to build because a build-action is given
            if (buildQuests.Contains(currentQuestType))
            {
                // if other quest information (e.g., which candidate should be chosen) did not comply with the required quest
                return !IsQuestFulfilled();
                
            }

            return true;
        }

        /// <summary>
        /// Unlike the position check, any active quest allows building here, whatever its type.
        /// </summary>
        public bool ShouldPreventBuild()
        {
            if (!IsTutorialRunning)
            {
                return false;
            }

            if (HideQuickBuildMenuForTutorial())
            {
                return true;
            }

            // if tutorial but build/trade quest is not available in the page information

            if (!enableQuest)
            {
                return true;
            }

            return false;
        }

        internal bool IsTradeboadCardSelectable(SelectedCardType cardType, ResourceIndex resourceIdx)
        {
            // Any active quest unlocks every card; without one, only the exact card type and
            // resource pair set by SetAllowedTradeBoardAction is selectable.
            return this.enableQuest || (this.allowedResourceIdx == resourceIdx && this.allowedCardType == cardType);
        }

        /// <summary>Only used to lock the trade board in tutorial to prevent players from openeing another trade offer until the current one has been confirmed and closed by the player.</summary>
        public bool IsTradeQuestEnabled()
        {
            // Does not check IsTutorialRunning, so it reflects the quest flags alone.
            return enableQuest || enableTradeSubsequentQuest;
        }

        public bool IsQuestEnabled(TutorialQuestType questType)
        {
            // Always true outside a tutorial; inside one, only the active quest's own type passes.
            return !IsTutorialRunning || (enableQuest && currentQuestType == questType);
        }

        public bool IsTradeQuestFulfilled()
        {
            // Stays false while a follow-up trade is pending, even if the quest itself is
            // fulfilled.
            return !enableTradeSubsequentQuest && IsQuestFulfilled();
        }

        public bool IsQuestFulfilled()
        {
            // Reports true when no quest is active, so callers cannot tell an idle state from a
            // completed quest.
            return !enableQuest || (enableQuest && questFulfilled);
        }

        /// <summary>
        /// Listeners receive the current loca key and done action with every update, whether the
        /// quest was fulfilled or not.
        /// </summary>
        public void UpdateQuest(bool fulfilled)
        {
            this.questFulfilled = fulfilled;

            if (OnQuestUpdated != null)
            {
                OnQuestUpdated(currentQuestLokaKey, onDoneQuestAction);
            }
        }

        internal bool IsOptionsButtonBlocked()
        {
           // Open options is only possible if FOR TUTORIAL _was_ blocked, but is allowed now
           return izScreenShowin && allowButton == TutorialUiReferences.UiElement.OPTIONS_BUTTON? false : izScreenShowin;
        }

        internal bool IsButtonAvailable(TutorialUiReferences.UiElement checkButton)
        {
            // Inside a tutorial exactly one element passes: the one last set by
            // SetClickableButton. The default NONE therefore blocks every real button.
            return !(IsTutorialRunning && this.allowButton != checkButton);
        }

        internal void SetClickableButton(TutorialUiReferences.UiElement element)
        {
            // Stored before notifying, so listeners that query IsButtonAvailable see the new
            // value.
            this.allowButton = element;

            //Trigger "UI Needs to be update now!"
            if (OnTutorialButtonStateChanged != null)
            {
                OnTutorialButtonStateChanged();
            }
        }

        internal List<int> GetDiceResult(int turnNumber)
        {
            // Relies on UsedTutorial having been set by SetUpTutorial.
            var results = ingameActionTutorials.UsedTutorial.GetDiceValues(turnNumber);
            return results;
        }

        /// <summary>
        /// Takes the first rob entry whose turn matches the current turn and returns a bundle
        /// holding one card of that resource type from the selected player's inventory. Returns
        /// null when no entry matches the turn.
        /// </summary>
        internal CardBundleModel GetResourceToSteal(CyrevioGameState gameState, int selectedPlayer)
        {
            var turnNumber = gameState.Match.TurnNumber;

            foreach (var resourceToSteall in ingameActionTutorials.UsedTutorial.resourceToRobList)
            {
                if(resourceToSteall.turnNumber == turnNumber)
                {
                    CardBundleModel bundle = CardBundleModel.CreateEmpty();
                    GameCard card = gameState.Player[selectedPlayer].Inventory.Resources.GetCardByResourceTypeIndex((int)resourceToSteall.resourceId);
                    bundle.AddAmount(card, 1);
                    return bundle;
                } 
            }

            return null;
        }

        public bool HasDevelopmentCardOnStack(int turnNumber)
        {
            if (ingameActionTutorials.UsedTutorial != null)
            {
                // Returns false when no tutorial asset has been chosen, for example when the rule
                // id matched none of the three.
                return ingameActionTutorials.UsedTutorial.devCardStackList.Exists(p => p.turnNumber == turnNumber);
            }

            return false;
        }

        public DevelopmentCardType GetDevelopmentCardFromStack(int turnNumber)
        {
            // Unlike the Has method, this does not check UsedTutorial for null and reads the first
            // matching entry, so call it after HasDevelopmentCardOnStack returns true for the same
            // turn.
            return ingameActionTutorials.UsedTutorial.devCardStackList.Find(p => p.turnNumber == turnNumber).cardType;
        }

        public bool HasProgressCardOnStack(int turnNumber)
        {
            if (ingameActionTutorials.UsedTutorial != null)
            {
                // Same lookup as for development cards, using the progress card list.
                return ingameActionTutorials.UsedTutorial.progressCardStackList.Exists(p => p.turnNumber == turnNumber);
            }

            return false;
        }

        public ProgressCardType GetProgressCardFromStack(int turnNumber)
        {
            // Call after HasProgressCardOnStack returns true for the same turn, for the same
            // reason as the development card lookup.
            return ingameActionTutorials.UsedTutorial.progressCardStackList.Find(p => p.turnNumber == turnNumber).cardType;
        }

        private void OnButtonClicked(bool neverShowAgain)
        {
            // The chapter advances only when nothing is queued.
            if (nextTutorial == null)
            {
                ingameActionTutorials.TryToSetNextChapter();
            }
          
            // Steps run in this order once the screen is hidden. izScreenShowin is cleared first
            // so the queued tutorial is shown rather than queued again. The AI resumes and the
            // held flow is released, unless a candidate click already did so. whenTutorialEnd runs
            // once, and then the queued tutorial is shown.
            screen.Hide(() =>  {
                izScreenShowin = false;  
                currentAIState = AIState.GO;
                if(usedDelayedEvent!=null) {
                    usedDelayedEvent.Release(this); usedDelayedEvent=null; 
                }

                if (whenTutorialEnd!=null)
                {
                    whenTutorialEnd();
                    whenTutorialEnd = null;
                }

                if (nextTutorial != null)
                {
                    ShowTutorial(nextTutorial, nextDelayedEvent,nextActionState);
                    nextTutorial = null;
                    nextDelayedEvent = null;
                    nextActionState = null;
                }


            } );




        }

        internal void ShowTutorialStepWithButton(CyrevioMenuStates state, UnityGameBase.Core.XUI.Button statisticButton)
        {
            // Pairs the button with a screen entry that is already waiting and drops that entry.
            // Otherwise the button is stored until an entry asks for it.
            if (waitForItScreens.ContainsKey(state))
            {
                var tutorialScreenEntry = (waitForItScreens[state] as ShowTutorialScreens);
                tutorialScreenEntry.SetupButton(statisticButton.transform, state);
                waitForItScreens.Remove(state);
            }
            else
            {
                buttonsFromScreen.Add(state, statisticButton);
            }
        }

        /// <summary>
        /// The helper uses these references to look up button rectangles and trade-board waits for
        /// UI quest pages.
        /// </summary>
        internal void AddUiReference(TutorialUiReferences refs)
        {
            uiHelper.AddReference(refs);
        }

        /// <summary>
        /// Inside a tutorial, the quick-build menu is hidden unless BUILD is the allowed button or
        /// the last quest type is build-related. The quest type counts even after FinishQuest.
        /// </summary>
        public bool HideQuickBuildMenuForTutorial()
        {
            var isTutorialRunning = IsTutorialRunning;
            if(!isTutorialRunning)
            {
                return false;
            }

            // if the quick-build-menu is available as an option
            if(IsButtonAvailable(TutorialUiReferences.UiElement.BUILD))
            {
                return false;
            }

            // if the current quest is a build related quest
            if(buildQuests.Contains(currentQuestType))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Inside a tutorial, city improvements are off unless the last quest type is
        /// City_Improvement; whether that quest is still active is not checked.
        /// </summary>
        public bool DeactivateCityImprovementsForTutorial()
        {
            var isTutorialRunning = IsTutorialRunning;
            if(!isTutorialRunning)
            {
                return false;
            }

            if(currentQuestType == TutorialQuestType.City_Improvement)
            {
                return false;
            }

            return true;
        }

        public void ReturnToPreviousPage()
        {
            // Needs the screen, which is only fetched in Start when a tutorial is running.
            screen.ReturnToPreviousPage();
        }
    }
}
