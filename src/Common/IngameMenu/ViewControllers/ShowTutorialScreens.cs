/*
 * Tutorial step that shows a menu button by moving it under the tutorial's UI parent and hooking
 * its click to the onDone callback. SetupButton records the element, the menu state and the
 * element's original parent. Show and Hide use isShowing so that repeated calls do nothing. In the
 * WinGameVictory state the element is not moved; instead, the shared next button takes over the
 * element's click event, is activated, and becomes the shown element. Hide either restores the
 * original parent or hides the next button, and then removes the listener.
 */
using System;
using Common.Unity.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Common.IngameMenu.ViewControllers
{
    public class ShowTutorialScreens : ShowTutorialElementBase
    {
        private Transform elementToShow;
    
        private Transform tutorialParent;
        private Transform oldUiElementParent;
        private Action onDoneAction;

        private CyrevioMenuStates currentState;
        private bool isShowing;

        public ShowTutorialScreens(Transform uiParent, Action onDone)
        {
            tutorialParent = uiParent;
            onDoneAction = onDone;
        }

        public override void Show()
        {
            if (isShowing)
            {
                return;
            }

            isShowing = true;
            Setup(currentState != CyrevioMenuStates.WinGameVictory);
        }

        public override void Hide()
        {
            if (!isShowing)
            {
                return;
            }

            isShowing = false;
            if (oldUiElementParent != null)
            {
                elementToShow.SetParent(oldUiElementParent, true);
            }
            else
            {
                ingameRefs.nextButton.gameObject.SetActive(false);
            }

            Button button = elementToShow.GetComponentInChildren<Button>();
            if (button != null)
            {
                button.onClick.RemoveListener(ExecuteOnDone);
            }
        }

        public void SetupButton(Transform originalButton, CyrevioMenuStates state)
        {
            currentState = state;
            elementToShow = originalButton;
            oldUiElementParent = originalButton.parent;
            // If Show ran before any element was assigned, Setup returned early, so the setup
            // happens here instead.
            if (isShowing)
            {
                Setup();
            }
        }

        private void SpecialButtonSetup()
        {
            Button button = elementToShow.GetComponentInChildren<Button>();
            // The next button receives the same onClick event object, so its listeners, including
            // ExecuteOnDone added in Setup, fire from this button.
            ingameRefs.nextButton.onClick = button.onClick;
            ingameRefs.nextButton.gameObject.SetActive(true);
            elementToShow = ingameRefs.nextButton.transform;
            // A null parent makes Hide deactivate the next button instead of reparenting it.
            oldUiElementParent = null;
        }

        public void Setup(bool setNewParent = true)
        {
            if (elementToShow == null)
            {
                return;
            }

            if (currentState == CyrevioMenuStates.WinGameVictory)
            {
                SpecialButtonSetup();
            }
            else
            {
                elementToShow.SetParent(tutorialParent, true);
            }

            Button button = elementToShow.GetComponentInChildren<Button>();
            if (button != null)
            {
                button.onClick.AddListener(ExecuteOnDone);
            }
            else
            {
                Debug.logger.LogError("ShowTutorialScreens", "No button found for UI element");
            }

            ingameRefs.normalBackground.gameObject.SetActive(false);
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
