/*
 * Shows one meta-tutorial step as an overlay with text, an optional header and image, and one
 * button per allowed choice. SetupOverlay stores the step's data and callbacks. Show fetches the
 * widget references and builds the UI through UpdateScreen. Button, exit and collapse clicks are
 * forwarded to the stored callbacks. The panel animator's "show" flag is raised on Show and
 * lowered on Hide.
 */
using System;
using System.Collections.Generic;
using Common.Metatutorial;
using Common.Screens.Overlay;
using GameHub.Screens;
using UnityEngine;

namespace Common.Screens
{
    public class MetaTutorialScreen : BaseOverlayScreen
    {
        private MetaTutorialReferences refs;
        private string text;
        private string header;
        private Sprite sprite;
        private CandamirState candamirState;
        private Action<MetaTutorialButtonData> onButtonClickAction;
        private Action onCancelClickAction;
        private Action onCollapseClickedAction;
        private List<MetaTutorialButtonData> buttonDataList = new List<MetaTutorialButtonData>();
        private List<MetaTutorialButton> buttonList = new List<MetaTutorialButton>();

        /// <summary>
        /// Only stores the data unless the screen is active, in which case it rebuilds at once;
        /// otherwise the next Show applies it.
        /// </summary>
        public override void SetupOverlay(OverlaySetup setup)
        {
            text = setup.Text;
            header = setup.Header;
            buttonDataList = setup.MetaTutorialButtons;
            onButtonClickAction = setup.MetaTutorialAction;
            onCancelClickAction = setup.CancelAction;
            onCollapseClickedAction = setup.BackbuttonAction;
            sprite = setup.Sprite;
            candamirState = setup.CandamirAnimation;
            if (IsScreenActive)
            {
                UpdateScreen();
            }
        }

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);
            refs = screenInstance.gameObject.GetComponentInChildren<MetaTutorialReferences>();
            // UpdateScreen needs refs, so it must come after the lookup above.
            UpdateScreen();
            refs.exitButton.onClick.AddListener(OnExitClicked);
            refs.collapseButton.onClick.AddListener(OnCollapseClicked);
            refs.panelAnimator.SetBool("show", true);
        }

        private void UpdateScreen()
        {
            // The original button stays hidden as a template, and only its clones are shown.
            refs.button.gameObject.SetActive(false);
            refs.text.text = text;
            refs.header.text = header;
            refs.header.gameObject.SetActive(!string.IsNullOrEmpty(header));
            refs.image.sprite = sprite;
            refs.image.gameObject.SetActive(sprite != null);

            // Clones from the last build are destroyed first, so repeated updates never stack
            // duplicate buttons.
            foreach (MetaTutorialButton oldButton in buttonList)
            {
                Destroy(oldButton.gameObject);
            }
            buttonList.Clear();

            for (int i = 0; i < buttonDataList.Count; i++)
            {
                MetaTutorialButtonData buttonData = buttonDataList[i];
                // A button is skipped only when it links to a tutorial whose starting condition is
                // non-zero and fails MetaTutorialConditions.CheckCondition; a condition of 0
                // always shows the button.
                if (buttonData.gotoTutorial != null
                    && buttonData.gotoTutorial.startingCondition != 0
                    && !MetaTutorialConditions.CheckCondition(buttonData.gotoTutorial.startingCondition))
                {
                    continue;
                }
                MetaTutorialButton newButton = Instantiate(refs.button);
                // Clones go under the template's parent so they land in the same layout, after the
                // template.
                newButton.transform.SetParent(refs.button.transform.parent);
                newButton.transform.localScale = Vector3.one;
                newButton.gameObject.SetActive(true);
                newButton.Setup(buttonData, OnButtonClicked);
                buttonList.Add(newButton);
            }

            // The portrait is created and animated only on desktop, using the step's
            // CandamirState.
            if (GameRoot.IsDesktop())
            {
                refs.portraitConnection.CreateMetaTutorialPortrait();
                refs.portraitConnection.SetAnimation(candamirState);
            }
        }

        public override void Hide(Action onDone = null)
        {
            refs.exitButton.onClick.RemoveListener(OnExitClicked);
            refs.collapseButton.onClick.RemoveListener(OnCollapseClicked);
            refs.panelAnimator.SetBool("show", false);
            base.Hide(onDone);
        }

        private void OnCollapseClicked()
        {
            if (onCollapseClickedAction != null)
            {
                onCollapseClickedAction();
            }
        }

        private void OnExitClicked()
        {
            if (onCancelClickAction != null)
            {
                onCancelClickAction();
            }
        }

        private void OnButtonClicked(MetaTutorialButtonData buttonData)
        {
            if (onButtonClickAction != null)
            {
                onButtonClickAction(buttonData);
            }
        }
    }
}
