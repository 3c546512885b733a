/*
 * Runs one tutorial step that highlights a single build candidate on the hex grid and waits for
 * the player to click a candidate. Show activates the candidate through the candidate controller
 * singleton. On its first call it also moves the camera to the candidate, locks camera input,
 * limits the UI to the build button and hooks the click event. Hide undoes the hook, the click
 * mode, the camera lock and the button limit. Show must run after Init because it uses the shared
 * tutorial references.
 */
using System;
using Cyrevio.GameLogic.Model;
using Cyrevio.Unity.Components;
using Cyrevio.Unity.UI.Buttons;
using Common.Unity;
using Common.Unity.UI;
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.IngameMenu.ViewControllers
{
    public class ShowTutorialCandidates : ShowTutorialElementBase
    {
        private GameObject elementToShow;

        private HexGridPosition candidatePosition;

        private Action onDoneAction;

        private GamePieceType pieceType;

        /// <summary>
        /// Guards the one-time setup in Show and the teardown in Hide, so repeated Show calls never
        /// subscribe ExecuteOnDone twice.
        /// </summary>
        private bool isShowing;

        private RenderTexture texture;

        public ShowTutorialCandidates(HexGridPosition pos, Action onDone, GamePieceType type)
        {
            candidatePosition = pos;
            onDoneAction = onDone;
            pieceType = type;
        }

        public override void Show()
        {
            Debug.Log(pieceType.ToString());
            // Runs on every Show call, even when the step is already showing; the returned object
            // is the one the camera is aimed at.
            elementToShow = GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.SetCandidateActive(candidatePosition, pieceType);
            if (!isShowing)
            {
                isShowing = true;
                Vector3 vector = elementToShow.transform.position;
                CameraController.Instance.targetPosition = vector;
                CameraController.Instance.EnableUserControlling = false;
                GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.OnCandidateClicked += ExecuteOnDone;
                GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.IgnoreUiOnClick = true;
                MonoBehaviourSingleton<IngameTutorialController>.Instance.SetClickableButton(TutorialUiReferences.UiElement.BUILD);
                ingameRefs.normalBackground.gameObject.SetActive(false);
            }
        }

        public override void Hide()
        {
            if (isShowing)
            {
                isShowing = false;
                GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.OnCandidateClicked -= ExecuteOnDone;
                GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.IgnoreUiOnClick = false;
                CameraController.Instance.EnableUserControlling = true;
                MonoBehaviourSingleton<IngameTutorialController>.Instance.SetClickableButton(TutorialUiReferences.UiElement.NONE);
            }
        }

        /// <summary>
        /// The clicked position is not compared with candidatePosition, so any candidate click
        /// finishes the step.
        /// </summary>
        private void ExecuteOnDone(HexGridPosition target)
        {
            if (onDoneAction != null)
            {
                onDoneAction();
            }
        }
    }
}
