/*
 * Lists scenarios in a scroll view. Each entry is cloned from an inactive prefab and recorded in a
 * list used for toggles and teardown. Picking a regular entry raises SelectScenarioEntry and
 * reopens the right-hand panel for that entry. Rivals entries only raise the event. Start and
 * continue clicks, from the panel or from an entry, are re-raised as public events. Back or cancel
 * restores the desktop layout.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic.Model;
using Common.Unity;
using Rivals.GameLogic.Model;
using UnityEngine;
using UnityEngine.UI;

namespace GameHub.Screens
{
  public class CommonScenarioSelectReferences : BaseMainMenuReferences
  {
    public ScrollRect       scenarioScrollRect;
    public Transform        scenarioPanel;
    public ScenarioEntry    scenarioEntryPrefab;
    public ScenarioRightPanel scenarioRightPanel;
    public ToggleGroup      toggleGroup;
  }

  public class CommonScenarioSelectScreen : BaseMainMenuScreen
  {
    /// <summary>
    /// Null until Show assigns it.
    /// </summary>
    private CommonScenarioSelectReferences refs;

    // list containing all the scenario entries
    private readonly List<ScenarioEntry> entries = new List<ScenarioEntry>();

    public event Action<ScenarioSetup> StartScenarioClickEvent;
    public event Action<ScenarioSetup> ContinueScenarioClickEvent;
    public event Action<ScenarioSetup> SelectScenarioEntry;

    /// <summary>
    /// Restores the desktop layout, clears every entry's toggle and closes the details panel.
    /// </summary>
    private void OnBackButtonClicked()
    {
      OnRightPanelCancelled();
      DisableAllToggles();
      refs.scenarioRightPanel.Hide(null, false);
    }

    private void DisableAllToggles()
    {
      foreach (var e in entries)
      {
        e.SetToggle(false);
      }
    }

    public override void Show(Action onDone = null)
    {
      base.Show(onDone);
      refs = screenInstance.GetComponentInChildren<CommonScenarioSelectReferences>();

      // The prefab stays inactive as a template, and each clone is activated in AddScenario.
      refs.scenarioEntryPrefab.gameObject.SetActive(false);
      DisableAllToggles();

      refs.scenarioRightPanel.BackButtonClicked += OnBackButtonClicked;
      refs.scenarioRightPanel.ScenarioContinueClickEvent += OnScenarioContinueClicked;
      refs.scenarioRightPanel.ScenarioStartClickEvent += OnScenarioStartClicked;
      refs.scenarioRightPanel.OnCancelledEvent += OnRightPanelCancelled;
      // The screen opens with the panel closed and the desktop layout in its cancelled state.
      refs.scenarioRightPanel.Hide(null, false);
      OnRightPanelCancelled();
    }

    public override void Hide(Action onDone = null)
    {
      refs.scenarioRightPanel.BackButtonClicked -= OnBackButtonClicked;
      refs.scenarioRightPanel.ScenarioContinueClickEvent -= OnScenarioContinueClicked;
      refs.scenarioRightPanel.ScenarioStartClickEvent -= OnScenarioStartClicked;
      refs.scenarioRightPanel.OnCancelledEvent -= OnRightPanelCancelled;

      refs.scenarioRightPanel.Hide(null, false);

      base.Hide(onDone);
    }

    private void OnRightPanelCancelled()
    {
      Common.Unity.Utilities.MonoBehaviourSingleton<MainMenu>.Instance.ShowGamesPanelOnDesktop(true);
      Misc.ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop(false);
    }

    private void SendStartScenarioClickEvent(ScenarioSetup scenarioName)
    {
      if (StartScenarioClickEvent != null)
      {
        StartScenarioClickEvent.Invoke(scenarioName);
      }
    }

    private void SendContinueScenarioClickEvent(ScenarioSetup scenarioName)
    {
      if (ContinueScenarioClickEvent != null)
      {
        ContinueScenarioClickEvent.Invoke(scenarioName);
      }
    }

    /// <summary>Adds all scenarios.</summary>
    /// <param name="availableScenarioSetups">In case the list only contains ongoing games for the player</param>
    public void AddScenarios(ScenarioSetup[] scenarioSetups, GameType gameType, ScenarioSetup[] availableScenarioSetups = null)
    {
      // Null means every scenario counts as available. For example, setups [A, B, C] with
      // available [B] add A and C as unavailable and B as available. The list order of
      // scenarioSetups sets the display order.
      if (availableScenarioSetups == null)
      {
        availableScenarioSetups = scenarioSetups;
      }
      var availableScenarios = new List<ScenarioSetup>(availableScenarioSetups);
      foreach (var t in scenarioSetups)
      {
        var avail = availableScenarios.Contains(t);
        AddScenario(t, gameType, avail);
      }

      // 1 scrolls the list to the top.
      refs.scenarioScrollRect.verticalNormalizedPosition = 1;
    }

    public void AddScenario(ScenarioSetup setup, GameType gameType, bool available)
    {
      var trans = (Instantiate(refs.scenarioEntryPrefab)).transform;
      trans.gameObject.SetActive(true);
      var parent = refs.scenarioPanel;
      // Passing false keeps the prefab's local layout values under the new parent instead of
      // preserving its world position.
      trans.SetParent(parent, false);

      var entry = trans.GetComponent<ScenarioEntry>();
      entry.Setup(setup, gameType, available);
      entry.EntrySelected += SwitchScenario;
      entry.ContinueClicked += OnContinueClicked;
      entries.Add(entry);
    }
    
    public void AddRivalsScenario(ScenarioSetup setup, GameType gameType, RivalsGameMode gameMode, RivalsThemeSetTypes themeSet1, RivalsThemeSetTypes themeSet2, RivalsThemeSetTypes themeSet3, string hardCodedName)
    {
      // The Rivals mode and themes are stored on the setup before the entry is built from it.
      // Rivals entries are always available and show hardCodedName.
      setup.SetRivalsGameInfo(gameMode, themeSet1, themeSet2, themeSet3);

      var trans = (Instantiate(refs.scenarioEntryPrefab)).transform;
      trans.gameObject.SetActive(true);
      var parent = refs.scenarioPanel;
      trans.SetParent(parent, false);

      var entry = trans.GetComponent<ScenarioEntry>();
      entry.Setup(setup, gameType, true);
      entry.EntrySelected += SwitchRivalsScenario;
      entry.ContinueClicked += OnContinueClicked;
      entry.ChangeName(hardCodedName);

      entries.Add(entry);
    }

    public void ResetScenarios()
    {
      foreach (var it in entries)
      {
        // Both handlers are removed because an entry may have been added by either Add method.
        // Removing one that was never added does nothing.
        it.EntrySelected -= SwitchScenario;
        it.EntrySelected -= SwitchRivalsScenario;
        Destroy(it.gameObject);
      }

      // Clearing the list keeps destroyed entries out of DisableAllToggles.
      entries.Clear();
    }

    public void OnContinueClicked(ScenarioEntry scenarioEntry)
    {
      SendContinueScenarioClickEvent(scenarioEntry.ScenarioSetup);
    }

    /// <summary>
    /// Returns the live list, so changes made by callers affect ResetScenarios and
    /// DisableAllToggles.
    /// </summary>
    public List<ScenarioEntry> GetAllEntries()
    {
      return entries;
    }

    public void SwitchScenario(ScenarioEntry entry)
    {
      if (SelectScenarioEntry != null)
      {
        SelectScenarioEntry.Invoke(entry.ScenarioSetup);
      }
      refs.scenarioRightPanel.ActiveEntry = entry;
      // Hiding first and then showing makes the panel reopen with the newly selected entry even if
      // it was already open.
      refs.scenarioRightPanel.Hide(null, false);
      refs.scenarioRightPanel.Show(null);
    }
    
    /// <summary>
    /// Unlike SwitchScenario, this never opens the details panel.
    /// </summary>
    public void SwitchRivalsScenario(ScenarioEntry entry)
    {
      if (SelectScenarioEntry != null)
      {
        SelectScenarioEntry.Invoke(entry.ScenarioSetup);
      }
    }

    private void OnScenarioStartClicked(ScenarioSetup setup)
    {
      SendStartScenarioClickEvent(setup);
    }

    private void OnScenarioContinueClicked(ScenarioSetup setup)
    {
      SendContinueScenarioClickEvent(setup);
    }
  }
}
