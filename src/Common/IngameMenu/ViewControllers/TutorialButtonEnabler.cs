/*
 * Tutorial step that, on Show, tells the IngameTutorialController singleton to make one UI element
 * clickable, hides the normal background and the movable panel, and then calls onDone immediately.
 * Hide shows the panel again. isShowing makes repeated Show or Hide calls do nothing.
 */
using System;
using Common.Unity.UI;
using Common.Unity.Utilities;
using UnityEngine;

namespace Common.IngameMenu.ViewControllers
{
    public class TutorialButtonEnabler : ShowTutorialElementBase
    {
        private bool isShowing;

        private TutorialUiReferences.UiElement uiElementToShow;
        private Action onDoneAction;

        public TutorialButtonEnabler(TutorialUiReferences.UiElement element, Action onDone)
        {
            uiElementToShow = element;
            onDoneAction = onDone;
        }

        public override void Show()
        {
            if (isShowing)
            {
                return;
            }

            isShowing = true;
            MonoBehaviourSingleton<IngameTutorialController>.Instance.SetClickableButton(uiElementToShow);
            ingameRefs.normalBackground.gameObject.SetActive(false);
            ingameRefs.panelToMove.gameObject.SetActive(false);
            // This call has no null check, so the constructor must receive a non-null action.
            onDoneAction();
        }

        public override void Hide()
        {
            if (!isShowing)
            {
                return;
            }

            isShowing = false;
            ingameRefs.panelToMove.gameObject.SetActive(true);
        }
    }
}
