/*
 * Builds the drop-down filter list on a match screen, where the player turns expansions or
 * scenarios on and off. Show looks up BaseMatchReferences under the screen instance and wires the
 * start and drop-down buttons, and Hide unwires them, so Show must run first. The ShowFilterPanel
 * overloads share one list of entries: each overload either rebuilds the list by cloning a
 * template entry per item, or only resyncs the toggle states when its panel is already open.
 * isExpansionFilter records which kind the list holds. Each entry's click goes to
 * OnFiltersSelected, which applies the exclusivity and at-least-one rules and then raises
 * ExpansionsSelectedEvent or ScenariosSelectedEvent with the values that are on.
 */
#region

using System;
using System.Collections.Generic;
using Common.Net;
using UnityEngine;
using UnityEngine.Events;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

#endregion

namespace GameHub.Screens
{
    public abstract class BaseMatchScreen : BaseMainMenuScreen
    {
        /// <summary>
        /// Shared by both filter kinds. It holds the entries of whichever panel was built last, and
        /// ClearFilterPanel empties it before each rebuild.
        /// </summary>
        protected List<MatchFilterEntry> currentFilterEntries = new List<MatchFilterEntry>();
        protected BaseMatchReferences refs;
        /// <summary>
        /// Expansions that may not be combined with any other; null means no such rule applies.
        /// Only the expansion overload sets it, and the scenario overload clears it.
        /// </summary>
        private List<ExpansionsEnum> exclusiveExpansions;

        /// <summary>
        /// When true, turning a scenario on turns every other scenario off, so at most one scenario
        /// stays on.
        /// </summary>
        private bool scenarioIsExclusive;
        /// <summary>
        /// True while currentFilterEntries holds expansion entries. It also decides which template
        /// SetupFilterPrefab clones.
        /// </summary>
        protected bool isExpansionFilter;
        public event Action StartButtonClickEvent;
        public event Action ExpansionButtonClickEvent;
        public event Action ScenarioButtonClickEvent;

        public event Action<List<string>> ScenariosSelectedEvent;
        public event Action<List<ExpansionsEnum>> ExpansionsSelectedEvent;

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);

            // refs is assigned only here, so Hide and the filter methods need Show to have run
            // first.
            refs = screenInstance.GetComponentInChildren<BaseMatchReferences>();
            refs.startButton.onClick.AddListener(OnStartButtonClicked);
            if (refs.expansionDropdownPanel != null)
            {
                refs.expansionDropdownPanel.ExpandButton.onClick.AddListener(OnExpansionButtonClicked);
            }
            if (refs.scenarioDropdownPanel != null)
            {
                refs.scenarioDropdownPanel.ExpandButton.onClick.AddListener(OnScenarioButtonClicked);
            }

            if (refs.expansionFilterEntry != null)
            {
                // The template is hidden and moved up to the container's parent, keeping its world
                // position. It then stays out of the container that receives the clones.
                refs.expansionFilterEntry.SetActive(false);
                if (refs.expansionFilterEntry.transform.parent == refs.expansionsContainer)
                {
                    refs.expansionFilterEntry.transform.SetParent(refs.expansionsContainer.parent, true);
                }
            }
            if (refs.scenarioFilterEntry != null)
            {
                refs.scenarioFilterEntry.SetActive(false);
                if (refs.scenarioFilterEntry.transform.parent == refs.scenariosContainer)
                {
                    refs.scenarioFilterEntry.transform.SetParent(refs.scenariosContainer.parent, true);
                }
            }
        }

        public override void Hide(Action onDone = null)
        {
            // Removes exactly the listeners Show added, so repeated Show/Hide cycles do not stack
            // handlers on the same buttons.
            refs.startButton.onClick.RemoveListener(OnStartButtonClicked);
            if (refs.expansionDropdownPanel != null)
            {
                refs.expansionDropdownPanel.ExpandButton.onClick.RemoveListener(OnExpansionButtonClicked);
            }
            if (refs.scenarioDropdownPanel != null)
            {
                refs.scenarioDropdownPanel.ExpandButton.onClick.RemoveListener(OnScenarioButtonClicked);
            }

            base.Hide(onDone);
        }
        
        public virtual void ShowFilterPanel(HashSet<ExpansionsEnum> availableExpansions,
                                            HashSet<ExpansionsEnum> selectedExpansions, List<ExpansionsEnum> exclusiveExp = null)
        {
            var atLeastOneEnabled = false;
            // The list is rebuilt when the expansion drop-down is closed or the list holds
            // scenario entries. Otherwise expansions are already on display and only their toggle
            // states are refreshed.
            if (!refs.expansionDropdownPanel.IsExpanded ||
                !isExpansionFilter)
            {
                ClearFilterPanel();
                isExpansionFilter = true;
                exclusiveExpansions = exclusiveExp;
                Transform parent = refs.expansionsContainer;
                foreach (var exp in availableExpansions)
                {
                    var selected = selectedExpansions.Contains(exp);
                    if (selected)
                    {
                        atLeastOneEnabled = true;
                    }
                    // isExpansionFilter is already true at this point, so SetupFilterPrefab clones
                    // the expansion template. Each clone is new, so it gets exactly one
                    // ToggleEvent subscription.
                    var entry = SetupFilterPrefab(parent);
                    entry.Setup(exp, selected);
                    entry.ToggleEvent += OnFiltersSelected;
                    currentFilterEntries.Add(entry);
                }

                // Forces a canvas layout pass so the drop-down opens with the new entries already
                // laid out.
                Canvas.ForceUpdateCanvases();
                refs.expansionDropdownPanel.Show(true);
            }
            else
            {
                // update which ones are toggled
                atLeastOneEnabled = true;
                // atLeastOneEnabled was forced true above, so the fallback below never fires on a
                // refresh, even when selectedExpansions matches no entry.
                foreach (var entry in currentFilterEntries)
                {
                    var enabled = selectedExpansions.Contains(entry.Expansion);
                    entry.SetIsOn(enabled);
                }
            }

            // availableExpansions must not be empty here, because index 0 is read. For example,
            // with available {A, B} and nothing selected, whichever entry the set enumerated first
            // is turned on. SetIsOn raises no ToggleEvent, so no selection event reports this
            // change.
            if (!atLeastOneEnabled)
            {
                // turn first entry on
                currentFilterEntries[0].SetIsOn(true);
            }
        }

        public virtual void ShowFilterPanel(HashSet<string> availableScenarios, HashSet<string> selectedScenarios, bool exclusive = false)
        {
            var atLeastOneEnabled = false;
            // This condition is the mirror of the expansion overload: the list is rebuilt when the
            // scenario drop-down is closed or the list currently holds expansions.
            if (!refs.scenarioDropdownPanel.IsExpanded ||
                isExpansionFilter)
            {
                ClearFilterPanel();
                isExpansionFilter = false;
                // Drops any expansion exclusivity left over from an earlier expansion panel.
                exclusiveExpansions = null;
                scenarioIsExclusive = exclusive;
                Transform parent = refs.scenariosContainer;
                foreach (var scenario in availableScenarios)
                {
                    var selected = selectedScenarios.Contains(scenario);
                    if (selected)
                    {
                        atLeastOneEnabled = true;
                    }
                    var entry = SetupFilterPrefab(parent);
                    entry.Setup(scenario, selected);
                    entry.ToggleEvent += OnFiltersSelected;
                    currentFilterEntries.Add(entry);
                }

                Canvas.ForceUpdateCanvases();
                refs.scenarioDropdownPanel.Show(true);
            }
            else
            {
                // Same refresh path as the expansion overload: only the toggle states change, and
                // the first-entry fallback is skipped.
                atLeastOneEnabled = true;
                foreach (var entry in currentFilterEntries)
                {
                    var enabled = selectedScenarios.Contains(entry.Scenario);
                    entry.SetIsOn(enabled);
                }
            }

            if (!atLeastOneEnabled)
            {
                // turn first entry on
                currentFilterEntries[0].SetIsOn(true);
            }
        }

        /// <summary>
        /// Each entry detaches and destroys its own GameObject. Clearing the list afterwards keeps
        /// it from referring to destroyed entries.
        /// </summary>
        public void ClearFilterPanel()
        {
            foreach (var entry in currentFilterEntries)
            {
                entry.DestroyEntry();
            }
            currentFilterEntries.Clear();
        }

        /// <summary>
        /// Depends on the caller having set isExpansionFilter beforehand; both ShowFilterPanel
        /// overloads do so before their loops. SetParent with false keeps the template's local
        /// layout values under the new container.
        /// </summary>
        private MatchFilterEntry SetupFilterPrefab(Transform container)
        {
            var entryGo = Instantiate(isExpansionFilter ? refs.expansionFilterEntry : refs.scenarioFilterEntry);
            entryGo.SetActive(true);
            entryGo.transform.SetParent(container, false);
            entryGo.transform.localScale = Vector3.one;
            var entry = entryGo.GetComponent<MatchFilterEntry>();
            return entry;
        }

        /// <summary>
        /// If a click turned off the last entry that was on, the clicked entry is turned back on.
        /// For example, with only A on, a click on A turns A off, no entry is on, and A is switched
        /// on again.
        /// </summary>
        private void CheckAtLeastOneEnabled(MatchFilterEntry entry)
        {
            var anyEnabled = currentFilterEntries.Find((filter) => { return filter.IsOn; });
            if (anyEnabled == null)
            {
                // no one else is enabled
                entry.SetIsOn(true);
            }
        }

        protected void OnScenarioButtonClicked()
        {
            // Closing the scenario drop-down first makes sure a scenario is selected. Opening it
            // is left to whatever handles ScenarioButtonClickEvent.
            if (refs.scenarioDropdownPanel.IsExpanded)
            {
                CheckAtLeastOneScenarioSelected();
                refs.scenarioDropdownPanel.Show(false);
            }
            else
            {
                TrySend(ScenarioButtonClickEvent);
            }
        }

        private void CheckAtLeastOneScenarioSelected()
        {
            // If none is on, one entry is picked at random. The integer Random.Range excludes its
            // upper bound, so the index falls in 0..Count-1; the list must not be empty.
            var anyEnabled = currentFilterEntries.Find((filter) => { return filter.IsOn; });
            if (anyEnabled == null)
            {
                // turn one random one on
                var randomEntry = currentFilterEntries[UnityEngine.Random.Range(0, currentFilterEntries.Count)];
                randomEntry.SetIsOn(true);
            }
        }

        protected void OnExpansionButtonClicked()
        {
            if (refs.expansionDropdownPanel.IsExpanded)
            {
                // Closing the expansion drop-down only hides the panel; it runs no selection
                // check.
                refs.expansionDropdownPanel.Show(false);
            }
            else
            {
                TrySend(ExpansionButtonClickEvent);
            }
        }

        /// <summary>
        /// Runs after the entry has already flipped its own IsOn. The at-least-one rule is applied
        /// first, then the exclusivity rules, and then the full set of entries that are on is
        /// reported.
        /// </summary>
        protected virtual void OnFiltersSelected(MatchFilterEntry entry)
        {
            CheckAtLeastOneEnabled(entry);
            if (entry.IsOn)
            {
                // Expansion example with X exclusive: if A and B are on and the user turns X on, A
                // and B go off. If the user then turns A on, X goes off.
                if (isExpansionFilter && exclusiveExpansions != null)
                {
                    // exclusive can only turn on if this is also exclusive
                    if (exclusiveExpansions.Contains(entry.Expansion))
                    {
                        // turn off all others
                        var others = currentFilterEntries.FindAll((filter) => { return filter.Expansion != entry.Expansion; });
                        // This matches on Expansion, so it turns off every entry except the one
                        // just clicked.
                        foreach (var other in others)
                        {
                            other.SetIsOn(false);
                        }
                    }
                    else
                    {
                        // turn off exclusives
                        foreach (var exp in exclusiveExpansions)
                        {
                            // The copy is captured by the lambda, so each Find compares against
                            // this iteration's expansion. Every exclusive expansion must have an
                            // entry in the list, because the Find result is used directly.
                            var entryExp = exp;
                            var currEntry = currentFilterEntries.Find((filter) => { return filter.Expansion == entryExp; });
                            currEntry.SetIsOn(false);
                        }
                    }
                }
                else if (!isExpansionFilter &&
                         scenarioIsExclusive)
                {
                    // turn off all others
                    var others = currentFilterEntries.FindAll((filter) => { return filter.Scenario != entry.Scenario; });
                    // Exclusive scenarios are matched on Scenario, which leaves only the clicked
                    // scenario on.
                    foreach (var other in others)
                    {
                        other.SetIsOn(false);
                    }
                }
            }

            // The entries that are on are collected in list order, and the matching event fires on
            // every click, including when the clicked entry was forced back on.
            if (isExpansionFilter)
            {
                var expansionList = new List<ExpansionsEnum>();
                foreach (var filterEntry in currentFilterEntries)
                {
                    if (filterEntry.IsOn)
                    {
                        expansionList.Add(filterEntry.Expansion);
                    }
                }

                SendExpansionsSelectedEvent(expansionList);
            }
            else
            {
                var scenariosList = new List<string>();
                foreach (var filterEntry in currentFilterEntries)
                {
                    if (filterEntry.IsOn)
                    {
                        scenariosList.Add(filterEntry.Scenario);
                    }
                }

                SendScenariosSelectedEvent(scenariosList);
            }
        }

        /// <summary>
        /// The null check skips raising the event when nothing is subscribed.
        /// </summary>
        protected void SendExpansionsSelectedEvent(List<ExpansionsEnum> expansionList)
        {
            if (ExpansionsSelectedEvent != null)
            {
                ExpansionsSelectedEvent(expansionList);
            }
        }

        protected void SendScenariosSelectedEvent(List<string> scenarioList)
        {
            if (ScenariosSelectedEvent != null)
            {
                ScenariosSelectedEvent(scenarioList);
            }
        }

        private void OnStartButtonClicked()
        {
            if (StartButtonClickEvent != null)
            {
                StartButtonClickEvent();
            }
        }
    }
}
