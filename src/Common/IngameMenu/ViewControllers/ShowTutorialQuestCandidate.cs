/*
 * Runs a quest in which the player clicks one candidate of a given piece type at a fixed hex
 * position. Show fills the quest panel, activates the candidate and points the 3D arrow at it. On
 * its first call it also starts the Candidate quest, hooks the click and cancel events, and limits
 * the UI to the build button. A confirmed click calls the done callback, and a cancelled move can
 * send the tutorial back one page. Hide finishes the quest and undoes the hooks, the click mode,
 * the camera lock and the button limit.
 */
using System;
using Cyrevio.GameLogic.Model;
using Cyrevio.Unity.Components;
using Common.Tutorials;
using Common.Unity;
using Common.Unity.UI;
using Common.Unity.Utilities;
using UnityEngine;

namespace Common.IngameMenu.ViewControllers
{
    public class ShowTutorialQuestCandidate : ShowTutorialQuestBase
    {
        private GameObject elementToShow;
        private HexGridPosition candidatePosition;
        private Action onDoneAction;
        private GamePieceType pieceType;
        /// <summary>
        /// When false, cancelling the move keeps the tutorial on this page instead of going back.
        /// </summary>
        private bool enablePrevious;

        private bool isShowing;

        public ShowTutorialQuestCandidate(string header, string text, HexGridPosition pos, Action onDone, GamePieceType type, bool enablePreviousStep = true) : base(header, text)
        {
            candidatePosition = pos;
            onDoneAction = onDone;
            pieceType = type;
            enablePrevious = enablePreviousStep;
        }

        public override void Show()
        {
            base.Show();
            Setup();

            // Runs on every Show together with Setup; only the steps after the isShowing check are
            // limited to the first call.
            elementToShow = GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.SetCandidateActive(candidatePosition, pieceType);

            if(isShowing)
            {
                return;
            }

            isShowing = true;
            Vector3 targetPosition = elementToShow.transform.position;


            MonoBehaviourSingleton<TutorialArrow>.Instance.Show3D(targetPosition);
            MonoBehaviourSingleton<IngameTutorialController>.Instance.StartQuest(TutorialQuestType.Candidate);

            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.executeAfterCandidateClick += ExecuteOnDone;
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.executeAfterMoveCancelled += ReturnToPreviousPage;
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.IgnoreUiOnClick = true;



            MonoBehaviourSingleton<IngameTutorialController>.Instance.SetClickableButton(TutorialUiReferences.UiElement.BUILD);
        }

        /// <summary>
        /// Does not call base.Hide, so the quest panel and text board stay as Setup left them.
        /// </summary>
        public override void Hide()
        {
            if (!isShowing)
            {
                return;
            }

            isShowing = false;

            MonoBehaviourSingleton<IngameTutorialController>.Instance.FinishQuest();
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.executeAfterCandidateClick -= ExecuteOnDone;
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.executeAfterMoveCancelled -= ReturnToPreviousPage;
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.IgnoreUiOnClick = false;
            MonoBehaviourSingleton<TutorialArrow>.Instance.Hide();
            CameraController.Instance.EnableUserControlling = true;

            MonoBehaviourSingleton<IngameTutorialController>.Instance.SetClickableButton(TutorialUiReferences.UiElement.NONE);
        }

        private void ReturnToPreviousPage()
        {
            if (enablePrevious)
            {
                MonoBehaviourSingleton<IngameTutorialController>.Instance.ReturnToPreviousPage();
            }
        }

        private void ExecuteOnDone()
        {
            if (onDoneAction != null)
            {
                onDoneAction();
            }
        }
    }
}
