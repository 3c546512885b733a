/*
 * Lets the player choose multisample anti-aliasing from four toggles and reports the choice
 * through AntiAliasingChanged. OnEnable syncs the toggles to QualitySettings without raising
 * events. Choosing a toggle collapses the panel, raises the event and refreshes the label.
 * Applying the new value is left to the event's subscriber, and UpdateUi reads
 * QualitySettings.antiAliasing, so the label only reflects the change once the subscriber has
 * applied it.
 */
using System;
using System.Collections.Generic;
using Common.Unity.UI;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace Common.Screens
{
    public class OptionAntiAliasingPanel : MonoBehaviour
    {
        [SerializeField]
        private LocalizedTextComponent antiAliasingCurrentText;
        [SerializeField]
        private ExpandablePanel expandablePanel;
        [SerializeField]
        private GameObject antiAliasingContainer;
        [SerializeField]
        private List<Toggle> antiAliasingEntries = new List<Toggle>();

        /// <summary>
        /// False while OnEnable syncs the toggles, so programmatic changes are not reported as
        /// player choices.
        /// </summary>
        private bool sendEvents = true;

        public event Action<int> AntiAliasingChanged;

        private void Start()
        {
            // Entries 0 to 3 map to sample counts 0, 2, 4 and 8, so the list needs at least four
            // toggles.
            antiAliasingEntries[0].onValueChanged.AddListener(toggled => CheckToggled(toggled, 0));
            antiAliasingEntries[1].onValueChanged.AddListener(toggled => CheckToggled(toggled, 2));
            antiAliasingEntries[2].onValueChanged.AddListener(toggled => CheckToggled(toggled, 4));
            antiAliasingEntries[3].onValueChanged.AddListener(toggled => CheckToggled(toggled, 8));
        }

        private void OnEnable()
        {
            sendEvents = false;
            antiAliasingEntries[0].SetToggleIsOn(QualitySettings.antiAliasing == 0, true);
            antiAliasingEntries[1].SetToggleIsOn(QualitySettings.antiAliasing == 2, true);
            antiAliasingEntries[2].SetToggleIsOn(QualitySettings.antiAliasing == 4, true);
            antiAliasingEntries[3].SetToggleIsOn(QualitySettings.antiAliasing == 8, true);
            sendEvents = true;
        }

        private void CheckToggled(bool toggled, int aaValue)
        {
            // Only the toggle that turns on reacts; the previous one turning off is ignored. With
            // no subscriber, nothing happens, and the panel neither collapses nor refreshes.
            if (sendEvents && toggled && AntiAliasingChanged != null)
            {
                expandablePanel.SwitchShowHide();
                AntiAliasingChanged(aaValue);
                UpdateUi();
            }
        }

        public void Setup()
        {
            // Hidden on WebGL and mobile, where the options stay out of view.
            bool isDesktop = Application.platform != RuntimePlatform.WebGLPlayer && !Application.isMobilePlatform;
            antiAliasingContainer.SetActive(isDesktop);
            UpdateUi();
        }

        public void UpdateUi()
        {
            // For example, a setting of 4 gives "4xAA", while 0 is replaced by the localized off
            // text.
            string value = QualitySettings.antiAliasing + "xAA";
            if (QualitySettings.antiAliasing == 0)
            {
                value = new LString("ingame_option_off").ToString();
            }
            string label = new LString("options_antialiasing").Params(new object[] { value });
            antiAliasingCurrentText.text = label;
        }
    }
}
