/*
 * Moves the camera to the local player's build-cost board and locks user camera control until the
 * step is hidden. The board is looked up once in the constructor. Show runs the tween once per
 * showing and fires the done callback straight away, so the next tutorial step can begin while the
 * camera is still moving.
 */
using System;
using Cyrevio.Unity.UI;
using Common.Unity;
using UnityEngine;

namespace Common.IngameMenu.ViewControllers
{
    public class ShowTutorialZoomToBuildCosts : ShowTutorialElementBase
    {
        private GameObject elementToShow;
        
        private Action onDoneAction;
        private bool isShowing;

        public ShowTutorialZoomToBuildCosts(Action onDone)
        {
            BuildMenu buildMenu = BuildMenuGenerator.Instance.GetLocalPlayerMenu(); 
            elementToShow = buildMenu.GetPlayerCostBoard();
            onDoneAction = onDone;
        }

        public override void Show()
        {
            if (isShowing)
            {
                return;
            }

            isShowing = true;
            Setup();
        }

        public override void Hide()
        {
            if (!isShowing)
            {
                return;
            }

            isShowing = false;
            // Hide is the only place user camera control is restored after Setup turns it off.
            CameraController.Instance.EnableUserControlling = true;
        }
        
        private void Setup()
        {
            Vector3 position = elementToShow.transform.position;
            CameraController.Instance.TweenTo(position);
            CameraController.Instance.EnableUserControlling = false;
            // Called immediately after TweenTo returns, not when the camera arrives.
            ExecuteOnDone();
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
