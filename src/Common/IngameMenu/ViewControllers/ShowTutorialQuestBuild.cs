/*
 * Runs a build quest in which the player must place a piece on one fixed hex position. The build
 * can come from the candidate controller, the quick build menu, or the drag-and-drop menu when
 * that menu exists. Show runs Setup, which starts the Build quest, creates a candidate at the
 * target and points the 3D arrow at it; Show then hooks the events of all three sources. Each
 * click tells the tutorial controller whether it hit the target, and a confirmed build calls the
 * done callback. Hide finishes the quest, removes the arrow and unhooks every event.
 */
using System;
using Cyrevio.GameLogic.Model;
using Cyrevio.Unity.Components;
using Common.Tutorials;
using Common.Unity.UI;
using Common.Unity.Utilities;
using UnityEngine.UI;
using Cyrevio.GamePieceManagement;
using Cyrevio.Unity.UI.DragAndDropBuild;
using UnityEngine;

namespace Common.IngameMenu.ViewControllers
{
    public class ShowTutorialQuestBuild : ShowTutorialQuestBase
    {
        private RectTransform elementToShow;

        private Transform oldUiElementParent;

        private Action onDoneAction;

        private HexGridPosition questTarget;

        /// <summary>
        /// onDone is passed to StartQuest in Setup and is also called directly when a build is
        /// confirmed.
        /// </summary>
        public ShowTutorialQuestBuild(string header, string text, HexGridPosition target, Action onDone) : base(header, text)
        {
            questTarget = target;
            onDoneAction = onDone;
        }

        public override void Show()
        {
            base.Show();
            // Setup runs on every Show, so each call restarts the Build quest and requests a
            // candidate at questTarget again.
            Setup();

            MonoBehaviourSingleton<IngameTutorialController>.Instance.SetClickableButton(TutorialUiReferences.UiElement.BUILD);

            // Each handler is removed before it is added, so calling Show more than once still
            // leaves exactly one subscription per event.
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.OnCandidateClicked -= OnCandidateClicked;
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.OnCandidateClicked += OnCandidateClicked;
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.executeAfterCandidateClick -= OnCandidateConfirmed;
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.executeAfterCandidateClick += OnCandidateConfirmed;
            // Routes quest progress updates from the tutorial controller to the candidate
            // controller's own tutorial state.
            MonoBehaviourSingleton<IngameTutorialController>.Instance.OnQuestUpdated -= GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.UpdateTutorialState;
            MonoBehaviourSingleton<IngameTutorialController>.Instance.OnQuestUpdated += GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.UpdateTutorialState; 

            QuickBuildMenu.Instance.tutorialExecuteAfterShowEvent -= OnQuickBuildShow;
            QuickBuildMenu.Instance.tutorialExecuteAfterShowEvent += OnQuickBuildShow;
            QuickBuildMenu.Instance.executeAfterCandidateClick -= OnQuickBuildCandidateClicked;
            QuickBuildMenu.Instance.executeAfterCandidateClick += OnQuickBuildCandidateClicked;
            QuickBuildMenu.Instance.executeAfterCandidateConfirm -= OnCandidateConfirmedFromQuickBuild;
            QuickBuildMenu.Instance.executeAfterCandidateConfirm += OnCandidateConfirmedFromQuickBuild;

            MonoBehaviourSingleton<IngameTutorialController>.Instance.UpdateQuest(false);

            // The drag-and-drop menu may not exist, so its hooks are added only when its instance
            // is present; Hide checks the same way.
            if (DragAndDropMenu.Instance != null)
            {
                DragAndDropMenu.Instance.OnMouseUpOverPositionAction -= OnCandidateClicked;
                DragAndDropMenu.Instance.OnMouseUpOverPositionAction += OnCandidateClicked;
                DragAndDropMenu.Instance.OnBuiltAction -= OnCandidateConfirmedFromQuickBuild;
                DragAndDropMenu.Instance.OnBuiltAction += OnCandidateConfirmedFromQuickBuild;
            }

        }

        /// <summary>
        /// When the quick build menu opens, progress is reported as unmatched again until a click
        /// hits the target.
        /// </summary>
        private void OnQuickBuildShow()
        {
            MonoBehaviourSingleton<IngameTutorialController>.Instance.UpdateQuest(false);
           
        }

        private void OnCandidateConfirmed()
        {
            if(onDoneAction != null)
            {
                onDoneAction();
            }
        }

        /// <summary>
        /// A build confirmed from the quick build or drag-and-drop menu also clears the
        /// controller's candidates, which a confirmation through the candidate controller itself
        /// does not do.
        /// </summary>
        private void OnCandidateConfirmedFromQuickBuild()
        {
            if (onDoneAction != null)
            {
                onDoneAction();
            }

            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.DestroyCandidates();
        }

        /// <summary>
        /// Example: if questTarget is position P, clicking P reports true and any other position
        /// reports false; the tutorial controller decides what each value does.
        /// </summary>
        private void OnCandidateClicked(HexGridPosition target)
        {
            bool candidateContinue = target.Equals(questTarget);
            MonoBehaviourSingleton<IngameTutorialController>.Instance.UpdateQuest(candidateContinue);
        }

        private void OnQuickBuildCandidateClicked(Candidate candidate)
        {
            bool candidateContinue = candidate.position.Equals(questTarget);
            MonoBehaviourSingleton<IngameTutorialController>.Instance.UpdateQuest(candidateContinue);
        }

        public override void Hide()
        {
            // base.Hide swaps the quest panel for the text board only if the base was marked as
            // showing; the rest of this method runs regardless.
            base.Hide();

            MonoBehaviourSingleton<IngameTutorialController>.Instance.FinishQuest();
            MonoBehaviourSingleton<IngameTutorialController>.Instance.SetClickableButton(TutorialUiReferences.UiElement.NONE);

            //show ingame tutorial ui text board again
            ingameRefs.panelToMove.gameObject.SetActive(true);
            MonoBehaviourSingleton<TutorialArrow>.Instance.Hide();

            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.OnCandidateClicked -= OnCandidateClicked;
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.executeAfterCandidateClick -= OnCandidateConfirmed;
            MonoBehaviourSingleton<IngameTutorialController>.Instance.OnQuestUpdated -= GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.UpdateTutorialState;

            QuickBuildMenu.Instance.tutorialExecuteAfterShowEvent -= OnQuickBuildShow;
            QuickBuildMenu.Instance.executeAfterCandidateClick -= OnQuickBuildCandidateClicked;
            QuickBuildMenu.Instance.executeAfterCandidateConfirm -= OnCandidateConfirmedFromQuickBuild;

            if (DragAndDropMenu.Instance != null)
            {
                DragAndDropMenu.Instance.OnMouseUpOverPositionAction -= OnCandidateClicked;
                DragAndDropMenu.Instance.OnBuiltAction -= OnCandidateConfirmedFromQuickBuild;
            }

        }

        protected override void Setup(bool showQuestPanel = true)
        {
            base.Setup(showQuestPanel);

            // The done callback is handed to the controller together with the quest type, and
            // progress starts as unmatched.
            MonoBehaviourSingleton<IngameTutorialController>.Instance.StartQuest(TutorialQuestType.Build, onDoneAction);
            MonoBehaviourSingleton<IngameTutorialController>.Instance.UpdateQuest(false);
            // The arrow is placed at the world position of the returned candidate, so this call
            // must return an object.
            GameObject go = GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.CreateCandidateAtPostition(questTarget);
            MonoBehaviourSingleton<TutorialArrow>.Instance.Show3D(go.transform.position);
        }
    }

}
