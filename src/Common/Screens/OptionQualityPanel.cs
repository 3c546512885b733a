/*
 * Builds a toggle list of Unity quality levels from a hidden template entry and shows the current
 * level in a localized label. Setup rebuilds the list on desktop only. Choosing an entry raises
 * QualityChanged with its level index and collapses the panel. Applying the level and calling
 * UpdateUi are left to the caller.
 */
using System;
using System.Collections.Generic;
using Common.Unity.UI;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace Common.Screens
{
    public class OptionQualityPanel : MonoBehaviour
    {
        [SerializeField]
        private GameObject qualityContainer;
        [SerializeField]
        private LocalizedTextComponent qualityCurrentText;
        [SerializeField]
        private OptionQualityEntry qualityEntry;
        [SerializeField]
        private ExpandablePanel expandablePanel;

        private List<OptionQualityEntry> qualityEntries = new List<OptionQualityEntry>();

        public event Action<int> QualityChanged;
        public event Action<bool> WindowModeChanged;

        private void Awake()
        {
            // The template is hidden and moved to its parent's parent, out of the layout it sat
            // in, so it is never shown as an option.
            qualityEntry.gameObject.SetActive(false);
            qualityEntry.transform.SetParent(qualityEntry.transform.parent.parent);
        }

        public void Setup()
        {
            bool isDesktop = Application.platform != RuntimePlatform.WebGLPlayer && !Application.isMobilePlatform;
            qualityContainer.SetActive(isDesktop);
            if (isDesktop)
            {
                // Entries from an earlier Setup are destroyed, so calling Setup again rebuilds the
                // list instead of adding to it.
                foreach (OptionQualityEntry entry in qualityEntries)
                {
                    Destroy(entry.gameObject);
                }
                qualityEntries.Clear();

                // One entry is made per name in QualitySettings.names, and its index is the level
                // that is reported back.
                for (int level = 0; level < QualitySettings.names.Length; level++)
                {
                    OptionQualityEntry entry = Instantiate(qualityEntry);
                    entry.gameObject.SetActive(true);
                    // Passing false keeps local layout values, so the clone fits the container.
                    entry.transform.SetParent(qualityContainer.transform, false);
                    entry.transform.localScale = Vector3.one;
                    entry.OnToggled += OnQualityChanged;
                    bool isOn = level == QualitySettings.GetQualityLevel();
                    entry.Setup(level, isOn);
                    qualityEntries.Add(entry);
                }
                UpdateUi();
            }
        }

        public void UpdateUi()
        {
            SetCurrentQualityText(QualitySettings.GetQualityLevel());
        }

        private void SetCurrentQualityText(int quality)
        {
            qualityCurrentText.text = new LString("options_quality").Params(new object[] { GetQualityNameForLevel(quality) });
        }

        /// <summary>
        /// Maps the three known quality names to localized text and returns an empty string for any
        /// other name. The level must be a valid index into QualitySettings.names.
        /// </summary>
        public static string GetQualityNameForLevel(int level)
        {
            switch (QualitySettings.names[level])
            {
                case "Fastest":
                    return (string)new LString("quality_fastest");
                case "NoShadows":
                    return (string)new LString("quality_no_shadows");
                case "Fantastic":
                    return (string)new LString("quality_fantastic");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Raises QualityChanged before collapsing the panel. The label is not refreshed here.
        /// </summary>
        private void OnQualityChanged(OptionQualityEntry entry)
        {
            if (QualityChanged != null)
            {
                QualityChanged(entry.Level);
            }
            expandablePanel.SwitchShowHide();
        }
    }
}
