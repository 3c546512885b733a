/*
 * Runs a quest in which the player moves a piece of a given type from one hex position to another,
 * in two phases. In Select, the arrow points at the piece at the start position and only the ships
 * button is clickable. When candidates appear, the step switches to Drop: it starts the Build
 * quest, makes the build button clickable and points the arrow at the target candidate. Cancelling
 * the build while in Drop returns to Select. Selections tell the tutorial controller whether they
 * hit the expected position, and a confirmed candidate click calls the done callback.
 */
using System;
using Cyrevio.GameLogic.Model;
using Cyrevio.GamePieceManagement;
using Cyrevio.Unity.Components;
using Common.IngameMenu.Screens;
using Common.Tutorials;
using Common.Unity;
using Common.Unity.UI;
using Common.Unity.Utilities;
using UnityEngine;

namespace Common.IngameMenu.ViewControllers
{
    public class ShowTutorialQuestMove : ShowTutorialQuestBase
    {
        private GameObject elementToShow;
        private HexGridPosition from;
        private HexGridPosition to;
        private Action onDoneAction;
        private GamePieceType pieceType;

        /// <summary>
        /// Set to Select in the constructor and not reset by Hide, so a later Show resumes in
        /// whatever phase the step was in.
        /// </summary>
        private MoveState currentState;

        private bool isShowing;

        public ShowTutorialQuestMove(string header, string text, HexGridPosition from, HexGridPosition to, Action onDone, GamePieceType type) : base(header, text)
        {
            this.from = from;
            this.to = to;
            onDoneAction = onDone;
            pieceType = type;
            currentState = MoveState.Select;
        }

        public override void Show()
        {
            base.Show();
            // Setup runs on every Show; the arrow, the quest start and the hooks below run only on
            // the first call.
            Setup();

            if(isShowing)
            {
                return;
            }
            isShowing = true;

            UpdateArrow();
            MonoBehaviourSingleton<IngameTutorialController>.Instance.StartQuest(TutorialQuestType.Move);
            
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.OnCandidateClicked += TargetSelected;
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.OnMoveShipClicked += ShipSelected;
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.executeAfterCandidatesShown += CandidatesShown;
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.executeAfterBuildCanceled += CandidatesHide;
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.executeAfterCandidateClick += ExecuteOnDone;
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.IgnoreUiOnClick = true;

            MonoBehaviourSingleton<IngameTutorialController>.Instance.SetClickableButton(TutorialUiReferences.UiElement.SHIPS);
        }

        /// <summary>
        /// Acts only in Drop, so a cancel event during Select does not restart the Move quest.
        /// </summary>
        private void CandidatesHide()
        {       
            if(currentState == MoveState.Drop)
            {
                MonoBehaviourSingleton<IngameTutorialController>.Instance.SetClickableButton(TutorialUiReferences.UiElement.SHIPS);
                MonoBehaviourSingleton<IngameTutorialController>.Instance.StartQuest(TutorialQuestType.Move);
                currentState = MoveState.Select;
                UpdateArrow();
            }
        }
        /// <summary>
        /// Acts only in Select, so a second candidates-shown event during Drop does not restart the
        /// Build quest.
        /// </summary>
        private void CandidatesShown()
        {
            if (currentState == MoveState.Select)
            {
                MonoBehaviourSingleton<IngameTutorialController>.Instance.SetClickableButton(TutorialUiReferences.UiElement.BUILD);
                MonoBehaviourSingleton<IngameTutorialController>.Instance.StartQuest(TutorialQuestType.Build);
                currentState = MoveState.Drop;
                UpdateArrow();
                
            }
            
        }

        /// <summary>
        /// Example: clicking the piece at from reports true, while clicking a piece anywhere else
        /// reports false.
        /// </summary>
        private void ShipSelected(HexGridPosition pos)
        {
            bool arg = pos.Equals(from);
            MonoBehaviourSingleton<IngameTutorialController>.Instance.UpdateQuest(arg);
        }

        private void TargetSelected(HexGridPosition pos)
        {
            bool arg = pos.Equals(to);
            MonoBehaviourSingleton<IngameTutorialController>.Instance.UpdateQuest(arg);
        }

        private enum MoveState
        {
            Select,
            Drop
        }
        /// <summary>
        /// In Select the arrow follows the piece the game piece manager finds at from, so that
        /// piece must exist; in Drop it follows the candidate activated at to.
        /// </summary>
        private void UpdateArrow()
        {
            if(currentState == MoveState.Select)
            {
                elementToShow = GamePieceManager.Instance.GetGamePiece(from, pieceType).gameObject;
            }
            else
            {
                elementToShow = GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.SetCandidateActive(to, pieceType);
            }
            
            Vector3 targetPosition = elementToShow.transform.position;
            MonoBehaviourSingleton<TutorialArrow>.Instance.Show3D(targetPosition);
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
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.OnCandidateClicked -= TargetSelected;
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.OnMoveShipClicked -= ShipSelected;
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.executeAfterCandidatesShown -= CandidatesShown;
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.executeAfterBuildCanceled -= CandidatesHide;
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.executeAfterCandidateClick -= ExecuteOnDone;
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.IgnoreUiOnClick = false;
            MonoBehaviourSingleton<TutorialArrow>.Instance.Hide();
            CameraController.Instance.EnableUserControlling = true;
            MonoBehaviourSingleton<IngameTutorialController>.Instance.SetClickableButton(TutorialUiReferences.UiElement.NONE);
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
