/*
 * Pauses AI game actions on a debug screen so each one can be inspected and applied by hand. Show
 * either runs an action's callback at once or queues it. The first queued item opens the screen,
 * wires the three buttons and is displayed, while later items wait behind it. Applying dequeues
 * the head and runs its callback, then shows the next item if any remain; for the last item it
 * hides the screen and runs the callback once the hide finishes. Apply-all drains the queue, and
 * every later Show then runs immediately until ResetSkipAllActions is called.
 */
using Cyrevio.Unity.Components;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.XUI;
using Button = UnityGameBase.Core.XUI.Button;

namespace Common.Screens.AI
{
    public class AIDebugScreen : BaseScreen
    {
        /// <summary>
        /// Widget names passed to GetWidget under the label and button layout groups; they must
        /// match the names of the screen's widgets.
        /// </summary>
        private const string LAYER_LBL = "Root";
        private const string LBL_PLAYER_ID = "LblPlayerIdValue";
        private const string LBL_ACTION_NAME = "LblActionName";
        private const string LBL_CALCULATION_TIME = "LblAiCalcTimeValue";

        private const string LAYER_BTN = "ButtonLayoutGroup";
        private const string BTN_SAVE_ACTION = "BtnSave";
        private const string BTN_APPLY_ACTION = "BtnApplyAction";
        private const string BTN_APPLY_ALL_ACTION = "BtnApplyAllAction";

        /// <summary>
        /// Set by apply-all and cleared only by ResetSkipAllActions; while it is set, Show bypasses
        /// the queue.
        /// </summary>
        private bool skipAllUpcomingActions;
        /// <summary>
        /// True from the first queued item until the last one is applied. Show reads it to decide
        /// whether it must open the screen and wire the buttons.
        /// </summary>
        private bool isShowingGameAction;
        [SerializeField]
        private GameObject candidate;
        [SerializeField]
        private GameObject candidateAurora;
        /// <summary>
        /// Marker spawned at the selected board position of the displayed action; Hide destroys it.
        /// </summary>
        private GameObject candidateInstance;
        private Queue<DebugQueueItem> queue = new Queue<DebugQueueItem>();
        private Color candidateColor = new Color(0.15686275f, 0.9411765f, 0.5882353f, 1.0f);

        protected void OnEnable()
        {
            Destroy(gameObject);
            base.OnEnable();
        }

        public void Show(Common.GameLogic.Model.CommonGameActionState gameAction, Action playActionCallback, Cyrevio.GameLogic.Controllers.CyrevioAIPlayerController aiPlayer)
        {
            // The filter check applies only while nothing is showing, so once the screen is open
            // even filtered actions queue behind the displayed one. Ignored trade actions and
            // apply-all mode always bypass the queue.
            if ((!isShowingGameAction && IsFilteredGameAction(gameAction)) || skipAllUpcomingActions || IsIgnoreAction(gameAction))
            {
                playActionCallback();
                return;
            }

            queue.Enqueue(new DebugQueueItem(aiPlayer, playActionCallback, gameAction));

            if (!isShowingGameAction)
            {
                isShowingGameAction = true;
                // Buttons are wired only here, when the screen opens, and unwired in Hide, so each
                // open adds one listener per button.
                Show(null);
                GetWidget<Button>(LAYER_BTN, BTN_APPLY_ACTION).onClick.AddListener(OnApplyButtonClicked);
                GetWidget<Button>(LAYER_BTN, BTN_APPLY_ALL_ACTION).onClick.AddListener(OnApplyAllButtonClicked);
                GetWidget<Button>(LAYER_BTN, BTN_SAVE_ACTION).onClick.AddListener(OnSaveButtonClicked);
                GetNextGameActionFromQueue();
            }
        }

        /// <summary>
        /// Trade actions and the bank trade action are never paused; Show passes them straight
        /// through to their callback.
        /// </summary>
        private bool IsIgnoreAction(Common.GameLogic.Model.CommonGameActionState gameAction)
        {
            switch(gameAction.CyrevioGameActionState.Id)
            {
                case Cyrevio.GameLogic.Model.CyrevioGameActionId.Trade_Init:
                case Cyrevio.GameLogic.Model.CyrevioGameActionId.Trade_HandleOffer:
                case Cyrevio.GameLogic.Model.CyrevioGameActionId.Trade_CancelTrade:
                case Cyrevio.GameLogic.Model.CyrevioGameActionId.Trade_FinishTrade:
                case Cyrevio.GameLogic.Model.CyrevioGameActionId.Cak_Trade_Bank:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        private void GetNextGameActionFromQueue()
        {
            // Peek keeps the item at the head until Apply dequeues it. The queue must not be empty
            // here: Show calls this right after Enqueue, and OnApplyButtonClicked only when Count
            // > 0.
            DebugQueueItem item = queue.Peek();
            // A filtered item that reaches the head is applied without being displayed, which can
            // chain on to the next item.
            if(IsFilteredGameAction(item.GameAction))
            {
                OnApplyButtonClicked();
                return;
            }

            UpdateTextAndButtonLabels(item);
            VisualizeTarget(item.GameAction.CyrevioGameActionState.AsCandidates);
        }

        public void ResetSkipAllActions()
        {
            skipAllUpcomingActions = false;
        }

        private void UpdateTextAndButtonLabels(DebugQueueItem item)
        {
            GetWidget<UnityGameBase.Core.XUI.LocalizedTextComponent>(LAYER_LBL, LBL_PLAYER_ID).text = item.GameAction.PlayerId.HasValue ? item.GameAction.PlayerId.Value.ToString() : "N/A";

            // Strips the Base_ prefix, so Base_RollDice is shown as RollDice; CaK_RollDice stays
            // unchanged.
            GetWidget<UnityGameBase.Core.XUI.LocalizedTextComponent>(LAYER_LBL, LBL_ACTION_NAME).text = item.GameAction.CyrevioGameActionState.Id.ToString().Replace("Base_", String.Empty);
            
            // Turns apply back on; OnApplyButtonClicked disables it while it handles the previous
            // item.
            GetWidget<Button>(LAYER_BTN, BTN_APPLY_ACTION).interactable = true;

            Button button = GetWidget<Button>(LAYER_BTN, BTN_SAVE_ACTION);
            button.interactable = true;
            Text text = button.GetComponentInChildren<Text>();
            text.text = "Create savegame";
        }

        private void VisualizeTarget(Cyrevio.GameLogic.Model.CandidateSelection_GameActionState candidateSelection)
        {
            // Actions without a candidate selection show no marker.
            if(candidateSelection != null)
            {
                candidateInstance = Instantiate(candidate);
                
                GameObject aurora = Instantiate(candidateAurora);
                aurora.GetComponentInChildren<SpriteRenderer>().color = candidateColor;
                CyrevioCandidateComponent candidateComponent = candidateInstance.GetComponent<CyrevioCandidateComponent>();
                candidateComponent.AttachAurora(aurora);
                
                // Setting the board position and snapping moves the marker to that position in
                // world space.
                candidateComponent.BoardPosition = new Cyrevio.GamePieceManagement.BoardPosition(candidateSelection.SelectedPosition);
                candidateComponent.SnapWorldSpacePosition();
            }
        }

        private void OnApplyButtonClicked()
        {
            GetWidget<Button>(LAYER_BTN, BTN_APPLY_ACTION).interactable = false;
            DebugQueueItem item = queue.Dequeue();
            // If items remain, the callback runs immediately and the next item is displayed. For
            // the last item, isShowingGameAction is cleared and the callback is deferred until the
            // hide completes. A Show triggered from inside that callback then reopens the screen
            // and wires the buttons again.
            if(queue.Count > 0)
            {
                item.Callback();
                GetNextGameActionFromQueue();
            }
            else
            {
                isShowingGameAction = false;
                Hide(() =>
                {
                    item.Callback();                   
                });
            }
        }

        private void OnApplyAllButtonClicked()
        {
            // Set before draining, so any Show triggered by callbacks during the drain runs
            // directly instead of queueing.
            skipAllUpcomingActions = true;
            // Each iteration dequeues one item, and the last iteration hides the screen.
            while(queue.Count > 0)
            {
                OnApplyButtonClicked();
            }
        }

        private void OnSaveButtonClicked()
        {
            
        }

        private bool IsFilteredGameAction(Common.GameLogic.Model.CommonGameActionState gameAction)
        {
            switch(gameAction.CyrevioGameActionState.Id)
            {
                case Cyrevio.GameLogic.Model.CyrevioGameActionId.Base_RollDice:
                case Cyrevio.GameLogic.Model.CyrevioGameActionId.Base_EndTurn:
                case Cyrevio.GameLogic.Model.CyrevioGameActionId.CaK_RollDice:
                    {
                        return false;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        public override void Hide(Action onDone)
        {
            Destroy(candidateInstance);
            // Removes every listener so the next first Show can wire the buttons again without
            // duplicates.
            GetWidget<Button>(LAYER_BTN, BTN_APPLY_ACTION).onClick.RemoveAllListeners();
            GetWidget<Button>(LAYER_BTN, BTN_APPLY_ALL_ACTION).onClick.RemoveAllListeners();
            GetWidget<Button>(LAYER_BTN, BTN_SAVE_ACTION).onClick.RemoveAllListeners();
            base.Hide(onDone);
        }
    }

    /// <summary>
    /// Queued entry that pairs an AI game action with the callback that lets the action proceed.
    /// </summary>
    public struct DebugQueueItem
    {
        /// <summary>
        /// ": this()" zero-initialises the struct so the auto-property setters can be used inside
        /// the constructor.
        /// </summary>
        public DebugQueueItem(Cyrevio.GameLogic.Controllers.CyrevioAIPlayerController controller, Action callback, Common.GameLogic.Model.CommonGameActionState gameAction)
            : this()
        {
            Controller = controller;
            Callback = callback;
            GameAction = gameAction;
        }

        public Cyrevio.GameLogic.Controllers.CyrevioAIPlayerController Controller
        {
            get; private set;
        }

        public Action Callback
        {
            get; private set;
        }

        public Common.GameLogic.Model.CommonGameActionState GameAction
        {
            get;
            private set;
        }
    }
}
