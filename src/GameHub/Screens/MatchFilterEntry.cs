/*
 * Represents one toggleable row in a match filter list, for either an expansion or a scenario.
 * Setup labels every text component and wires the row's button. A click flips IsOn, shows or hides
 * the check image and raises ToggleEvent, while SetIsOn changes the state without raising
 * anything.
 */
#region

using System;

using Common.Net;
using UnityEngine;

using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

#endregion

namespace GameHub.Screens
{
    public class MatchFilterEntry : MonoBehaviour
    {
        [SerializeField] private LocalizedTextComponent[] entryNames;

        [SerializeField] private GameObject toggleImage;
        [SerializeField] private Button activeToggleButton;

        public event Action<MatchFilterEntry> ToggleEvent;

        public ExpansionsEnum Expansion { get; private set; }

        public string Scenario { get; private set; }

        public bool IsOn { get; private set; }

        /// <summary>
        /// Scenario is left unset for expansion rows.
        /// </summary>
        public void Setup(ExpansionsEnum expansion, bool initiallyOn = true)
        {
            Expansion = expansion;
            var locaStr = Common.Net.Expansions.GetLocaForExpansionsEnum(Expansion);
            SetupWithName(locaStr, initiallyOn);
        }

        public void Setup(string str, bool initiallyOn = true)
        {
            // A scenario row's label key is the prefix plus the scenario id, for example "coop"
            // gives "mainmenu_scenario_coop".
            Expansion = ExpansionsEnum.None;
            Scenario = str;
            LString locaStr = new LString("mainmenu_scenario_" + str);
            SetupWithName(locaStr, initiallyOn);
        }

        /// <summary>
        /// Each call adds a click listener; these entries are set up once, right after they are
        /// created.
        /// </summary>
        private void SetupWithName(string str, bool initiallyOn = true)
        {
            foreach (var entryName in entryNames)
            {
                entryName.text = str;
            }
            activeToggleButton.onClick.AddListener(OnButtonClicked);

            SetIsOn(initiallyOn);
        }

        public void DestroyEntry()
        {
            // Detaching takes the row out of its parent's children at once, because Destroy takes
            // effect only at the end of the frame.
            transform.SetParent(null);
            Destroy(gameObject);
        }

        private void SendToggleEvent()
        {
            if (ToggleEvent != null)
            {
                ToggleEvent(this);
            }
        }

        /// <summary>
        /// Raises no ToggleEvent, so state changes made by the screen do not loop back into
        /// OnFiltersSelected.
        /// </summary>
        public void SetIsOn(bool on)
        {
            IsOn = on;
            toggleImage.gameObject.SetActive(IsOn);
        }

        /// <summary>
        /// Clicks are the only path that raises ToggleEvent.
        /// </summary>
        private void OnButtonClicked()
        {
            IsOn = !IsOn;
            toggleImage.gameObject.SetActive(IsOn);
            SendToggleEvent();
        }
    }
}
