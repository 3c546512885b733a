/*
 * Lists the display's supported resolutions as toggles and offers a windowed-mode toggle, both on
 * desktop only. Setup rebuilds the entries from a hidden template. UpdateUi shows the current size
 * and mirrors fullscreen state into the window toggle. Choices are raised as ResolutionChanged and
 * WindowModeChanged; applying them is left to subscribers.
 */
using System;
using System.Collections.Generic;
using Common.Unity.UI;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace Common.Screens
{
    public class OptionResolutionPanel : MonoBehaviour
    {
        [SerializeField]
        private GameObject resolutionsContainer;
        [SerializeField]
        private LocalizedTextComponent resolutionsCurrentText;
        [SerializeField]
        private OptionResolutionEntry resolutionEntry;
        [SerializeField]
        private ExpandablePanel expandablePanel;
        [SerializeField]
        private GameObject windowModeContainer;
        [SerializeField]
        private Toggle windowModeToggle;

        private List<OptionResolutionEntry> resolutionEntries = new List<OptionResolutionEntry>();

        public event Action<int, int> ResolutionChanged;
        public event Action<bool> WindowModeChanged;

        private void Awake()
        {
            // The template is hidden and moved to its parent's parent, so it never appears as an
            // option.
            resolutionEntry.gameObject.SetActive(false);
            resolutionEntry.transform.SetParent(resolutionEntry.transform.parent.parent);
        }

        public void Setup()
        {
            bool isDesktop = Application.platform != RuntimePlatform.WebGLPlayer && !Application.isMobilePlatform;
            resolutionsContainer.SetActive(isDesktop);
            windowModeContainer.SetActive(isDesktop);
            if (isDesktop)
            {
                // Old entries are destroyed first, so repeated Setup calls rebuild the list
                // instead of adding to it.
                foreach (OptionResolutionEntry entry in resolutionEntries)
                {
                    Destroy(entry.gameObject);
                }
                resolutionEntries.Clear();

                foreach (Resolution resolution in Screen.resolutions)
                {
                    OptionResolutionEntry entry = Instantiate(resolutionEntry);
                    entry.gameObject.SetActive(true);
                    entry.transform.SetParent(resolutionsContainer.transform, false);
                    entry.transform.localScale = Vector3.one;
                    entry.OnToggled += OnResolution;
                    // Matches on width and height only, so each listed resolution with the current
                    // size, for example at several refresh rates, is set on.
                    bool isCurrent = resolution.width == Screen.width && resolution.height == Screen.height;
                    entry.Setup(resolution.width, resolution.height, isCurrent);
                    resolutionEntries.Add(entry);
                }
                UpdateUi();
            }
        }

        public void UpdateUi()
        {
            SetCurrentResolutionText(Screen.width, Screen.height);
            // The toggle means windowed, so it shows the inverse of Screen.fullScreen.
            SetIsWindowed(!Screen.fullScreen);
        }

        private void SetIsWindowed(bool isWindowed)
        {
            // Listeners are removed while the state is synced, so UpdateUi does not raise
            // WindowModeChanged, and OnWindowMode is attached again afterwards.
            windowModeToggle.onValueChanged.RemoveAllListeners();
            windowModeToggle.SetToggleIsOn(isWindowed, true);
            windowModeToggle.onValueChanged.AddListener(OnWindowMode);
        }

        private void SetCurrentResolutionText(int x, int y)
        {
            string resolution = x + "x" + y;
            string label = new LString("options_resolution").Params(new object[] { resolution });
            resolutionsCurrentText.text = label;
        }

        private void OnResolution(OptionResolutionEntry entry)
        {
            if (ResolutionChanged != null)
            {
                ResolutionChanged(entry.X, entry.Y);
            }
            // Collapses after raising the event. The label updates only when UpdateUi is called
            // again.
            expandablePanel.SwitchShowHide();
        }

        private void OnWindowMode(bool toggled)
        {
            // Unlike resolution entries, both on and off are reported.
            if (WindowModeChanged != null)
            {
                WindowModeChanged(toggled);
            }
        }
    }
}
