/*
 * Provides a dice-value picker overlay. Each DiceSelectionButton reports its configured integer
 * value on click, and DiceSelectionUI shows one highlight per value, remembers the last pick and
 * forwards it to a caller-supplied handler. Callers run SetupButtons first to wire the value,
 * confirm and optional cancel callbacks, and the confirm button stays hidden until
 * ShowConfirmButton is called. DisplayUI switches between the inherited Show and Hide, and the
 * hide button toggles content through the base class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.Net;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.GameLogic.Controllers;
using Rivals.GameLogic.Model;
using UnityEngine.UI;
using Common.Unity.UI;
using Rivals.Unity;
using UnityGameBase.Core;
using UnityGameBase.Core.XUI;
using Rivals.GameLogic;
using Button = UnityGameBase.Core.XUI.Button;
using Rivals.Unity.Components;
using Rivals.DragInput;
using Rivals.Unity.UI;

namespace Rivals.Unity
{
    public class DiceSelectionButton : MonoBehaviour
    {
        private Action<int> clickHandler;
        /// <summary>
        /// The value passed to the click handler is set per button in the inspector. It is also the
        /// key into the highlight dictionary, so buttons with the same value share the first
        /// mapping's highlight.
        /// </summary>
        public int buttonValue = 1;

        void Start()
        {
            this.GetComponent<Button>().onClick.AddListener(DoClick);
        }

        public void SetOnClickHandler(Action<int> _clickHandler)
        {
            this.clickHandler = _clickHandler;
        }

        private void DoClick()
        {
            // Clicks that arrive before SetOnClickHandler has been called are ignored.
            if (this.clickHandler == null)
            {
                return;
            }

            this.clickHandler(buttonValue);
        }
    }

    public class DiceSelectionUI : RivalsOverlayComponent
    {
        [Header("Components:")]
        [SerializeField]
        private Button confirmButton;
        [SerializeField]
        private Button cancelButton;
        [SerializeField]
        private RivalsMenuScreenHideButton hideButtonCompo;

        [Serializable]
        public class ButtonHighlightMapping
        {
            public DiceSelectionButton button;
            public GameObject buttonHighlight;
        }

        [SerializeField]
        private List<ButtonHighlightMapping> buttonsToSetup;

        private Action<int> buttonClickHandler;
        private bool buttonSetupDone = false;
        /// <summary>
        /// Keyed by button value and filled only on the first SetupButtons call.
        /// </summary>
        private Dictionary<int, GameObject> buttonValueToHighlightMapping = new Dictionary<int, GameObject>();

        /// <summary>
        /// -1 means nothing is selected yet; DisplayHighlightForButtonValue ignores it unless some
        /// button actually uses -1 as its value.
        /// </summary>
        private int lastSelection = -1;

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // The null checks skip cleanup for button references that were never assigned.
            if(cancelButton != null)
            {
                cancelButton.onClick.RemoveAllListeners();
            }
            if(confirmButton != null)
            {
                confirmButton.onClick.RemoveAllListeners();
            }
        }

        public void DisplayUI(bool doDisplay)
        {
            // Does nothing when the panel is already in the requested state, so Show's side
            // effects, such as activating the overlay and resetting content, don't repeat.
            if(doDisplay == gameObject.activeSelf)
            {
                return;
            }

            if(doDisplay)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }

        public void SetupButtons(Action<int> onButtonClicked, Action onConfirmClicked, Action onCancelClicked = null)
        {
            this.buttonClickHandler = onButtonClicked;

            // Each setup starts a fresh selection, so the next click won't try to unhighlight a
            // choice from an earlier round.
            this.lastSelection = -1;

            // Click handlers and dictionary entries are added only once. Later calls only swap
            // buttonClickHandler, which DiceButtonClicked reads at click time.
            if (!this.buttonSetupDone)
            {
                foreach(var mapping in this.buttonsToSetup)
                {
                    mapping.button.SetOnClickHandler(DiceButtonClicked);
                    this.AddButtonValueToHighlightMapping(mapping);
                }
                this.buttonSetupDone = true;
            }

            foreach(var mapping in this.buttonsToSetup)
            {
                this.DisplayHighlightForButtonValue(mapping.button.buttonValue, false);
            }

            // Clearing listeners first stops callbacks from earlier setups from firing alongside
            // the new ones.
            this.confirmButton.onClick.RemoveAllListeners();
            this.confirmButton.onClick.AddListener(() => { onConfirmClicked(); });

            this.cancelButton.onClick.RemoveAllListeners();
            // Without a cancel callback, the cancel button keeps no listener at all.
            if(onCancelClicked != null)
            {
                this.cancelButton.onClick.AddListener(() => { onCancelClicked(); });
            }

            this.hideButtonCompo.SetOnClickCallback(OnClickedHide);

            this.confirmButton.gameObject.SetActive(false);
        }

        public void ShowConfirmButton()
        {
            this.confirmButton.gameObject.SetActive(true);
        }

        private void AddButtonValueToHighlightMapping(ButtonHighlightMapping mapping)
        {
            // On duplicate values the first mapping's highlight wins and later ones are never
            // shown.
            if(this.buttonValueToHighlightMapping.ContainsKey(mapping.button.buttonValue))
            {
                return;
            }

            this.buttonValueToHighlightMapping.Add(mapping.button.buttonValue, mapping.buttonHighlight);
        }

        private void DisplayHighlightForButtonValue(int buttonValue, bool doDisplay)
        {
            if(!this.buttonValueToHighlightMapping.ContainsKey(buttonValue))
            {
                return;
            }

            // The highlight is recolored on every call, whether it is being shown or hidden.
            this.buttonValueToHighlightMapping[
                buttonValue].GetComponent<Common.Unity.UI.HighlightColorHelper>().SetHighlightColor(
                RivalsColorHelper.Instance.RivalsColorMapping.GetColorFromHighlightType(
                RivalsHighlightType.Brigitta));

            this.buttonValueToHighlightMapping[buttonValue].SetActive(doDisplay);
        }

        private void DiceButtonClicked(int buttonValue)
        {
            // Example: after picking 3, clicking 5 hides highlight 3 and shows 5. Clicking 5 again
            // hides and then reshows the same highlight.
            this.DisplayHighlightForButtonValue(lastSelection, false);
            this.DisplayHighlightForButtonValue(buttonValue, true);

            lastSelection = buttonValue;

            if(this.buttonClickHandler != null)
            {
                this.buttonClickHandler(buttonValue);
            }
        }

        private void OnClickedHide()
        {
            // Marking the change as user-driven stops OnToolTipHide from reopening content the
            // user closed.
            lastContentShownThroughButtonClick = true;
            ToggleContent();
        }
    }
}
