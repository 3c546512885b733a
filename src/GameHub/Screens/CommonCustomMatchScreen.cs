/*
 * Drives the custom-match lobby screen. Show looks up the scene references from screenInstance,
 * hooks up the ready toggle, the player-selection panel and the lobby chat, and Hide removes the
 * same hooks before base.Hide. The public setters switch the screen between lobby-owner and guest
 * layouts. The disableEvents flag is raised around programmatic updates so that OnAmReady does not
 * report them as clicks. Every member that reads customRefs needs Show to have run first.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic;
using Common.Net;
using Common.Unity;
using Common.Unity.UI.ToolTips;
using Common.Unity.Utilities;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.Globalization;

namespace GameHub.Screens
{
  public class CommonCustomMatchScreen : BaseCustomizableMatchScreen
  {
    /// <summary>
    /// Null until Show assigns it, so any member that dereferences it before Show throws a
    /// NullReferenceException.
    /// </summary>
    private CommonCustomMatchReferences customRefs;

    public event Action HumanPlayerClickEvent;
    public event Action AiPlayerClickEvent;
    public event Action<bool> IsReadyClickEvent;

    public bool IsAiSelectionToggled
    {
      get { return customRefs.customMatchSelectPlayersPanel.IsAiToggled; }
    }

    public override void Show(Action onDone = null)
    {
      base.Show(onDone);

      // Every later step in Show and all public setters depend on this lookup finding the
      // references component under screenInstance.
      customRefs = screenInstance.GetComponentInChildren<CommonCustomMatchReferences>();

      customRefs.amReadyToggle.onValueChanged.AddListener(OnAmReady);

      SetMainPanelInteractable(true);

      // Placeholders until SetupFromGameInfo writes the real scenario and expansion filter texts.
      customRefs.scenarioFilterText.text = "...";
      customRefs.expansionFilterText.text = "...";

      // Init comes before BeginLobbyChat, and Hide mirrors this with DeInit then StopChat.
      customRefs.chatPanel.Init();
      customRefs.chatPanel.BeginLobbyChat();

      var sp = customRefs.customMatchSelectPlayersPanel;
      // These are paired with the removals in Hide. A second Show without a Hide would add each
      // handler twice, so each click would be forwarded twice.
      sp.HumanPlayerClickEvent += OnHumanPlayer;
      sp.AiPlayerClickEvent += OnAiPlayer;
    }

    public override void Hide(Action onDone = null)
    {
      customRefs.amReadyToggle.onValueChanged.RemoveListener(OnAmReady);

      var sp = customRefs.customMatchSelectPlayersPanel;
      sp.AiPlayerClickEvent -= OnAiPlayer;
      sp.HumanPlayerClickEvent -= OnHumanPlayer;

      customRefs.chatPanel.DeInit();
      customRefs.chatPanel.StopChat();

      base.Hide(onDone);
    }

    public override void SetupFromGameInfo(GameInformation gameInfo)
    {
      base.SetupFromGameInfo(gameInfo);

      // Set while the controls are filled so that OnAmReady ignores these programmatic changes.
      disableEvents = true;
      ShowScenarioFilterText(gameInfo.SelectedScenarios);
      ShowExpansionFilterText(gameInfo.SelectedExpansions);

      // the default VP of matches is the default of the scenario!
      var enumerator = gameInfo.SelectedScenarios.GetEnumerator();
      // Only the first selected scenario sets the default. For example, a first scenario with
      // DefaultVictoryPoints 10 and a gameInfo.VictoryPoints of 12 leads to SetVictoryPoints(10,
      // 12).
      enumerator.MoveNext();
      var first = enumerator.Current;
      ScenarioSetup scenario = ScenarioSetupCollection.Instance.GetScenarioByName(first);
      int defaultVP = scenario.DefaultVictoryPoints;
      SetVictoryPoints(defaultVP, gameInfo.VictoryPoints);
      disableEvents = false;
    }

    public void SetMainPanelInteractable(bool interactable)
    {
      customRefs.mainPanelCanvasGroup.interactable = interactable;
    }

    public void SetReadyToggleInteractable(bool interactable)
    {
      customRefs.amReadyToggle.interactable = interactable;
    }

    /// <summary>
    /// The overlay is shown, the options canvas group is disabled and the tooltip is keyed
    /// together, so all three always agree for a given value of blocked.
    /// </summary>
    public void SetGameOptionsBlocked(bool blocked, string locaKey = "meta_tutorial_gameoptions_disabled")
    {
      customRefs.gameOptionsBlocked.SetActive(blocked);
      customRefs.gameOptionsBlockedCanvasGroup.interactable = !blocked;
      customRefs.gameOptionsBlockedToolTip.Text = new LString(locaKey);
    }

    /// <summary>
    /// The owner gets the start button and editable options, and a guest gets the ready toggle and
    /// read-only options. disableEvents covers the whole update so that moving the toggle does not
    /// raise IsReadyClickEvent.
    /// </summary>
    public void SetIsLobbyOwner(bool isLobbyOwner, bool allPlayersReady, bool isLocalReady)
    {
      IsLocalPlayerLobbyOwner = isLobbyOwner;
      disableEvents = true;

      customRefs.startButton.gameObject.SetActive(isLobbyOwner);
      customRefs.amReadyToggle.gameObject.SetActive(!isLobbyOwner);
      customRefs.amReadyToggle.SetToggleIsOn(isLocalReady, true);
      customRefs.amReadyText.text = (isLocalReady) ? (string)new LString("custommatch_lobby_ready") : (string)new LString("custommatch_lobby_not_ready");
      customRefs.amNotReadyIndicator.SetActive(!isLocalReady);
      if (customRefs.amNotReadyTooltip != null)
      {
        customRefs.amNotReadyTooltip.enabled = !isLocalReady;
        customRefs.amNotReadyTooltip.HeadlineColor = MonoBehaviourSingleton<MainMenu>.Instance.Colors.CurrentColor;
        customRefs.amNotReadyTooltip.HeadlineText = (isLocalReady) ? string.Empty : new LString("match_cannot_start_header").ToString();
        customRefs.amNotReadyTooltip.ShowHeadlineAndArrow = !isLocalReady;
        customRefs.amNotReadyTooltip.Text = (isLocalReady) ? string.Empty : new LString("match_you_are_not_ready").ToString();
      }
      if (customRefs.mobileTooltipContainer != null)
      {
        // The mobile hint shows only for the owner while at least one player is not ready.
        customRefs.mobileTooltipContainer.SetActive((isLobbyOwner && !allPlayersReady));
      }
      if (customRefs.startGameAnimator != null)
      {
        // Owner and ready gives true. Guest and not ready gives true. Owner not ready, or guest
        // ready, gives false.
        customRefs.startGameAnimator.SetBool("show", (!isLobbyOwner && !isLocalReady) || (isLobbyOwner && isLocalReady));
      }
      customRefs.playersPanel.SetInteractableForOwner(isLobbyOwner);

      if (!isLobbyOwner)
      {
        if (customRefs.expansionDropdownPanel != null)
        {
          customRefs.expansionDropdownPanel.Show(false);
        }
        if (customRefs.scenarioDropdownPanel != null)
        {
          customRefs.scenarioDropdownPanel.Show(false);
        }
      }

      if (customRefs.expansionDropdownPanel != null)
      {
        customRefs.expansionDropdownPanel.ExpandButton.interactable = isLobbyOwner;
      }
      if (customRefs.scenarioDropdownPanel != null)
      {
        customRefs.scenarioDropdownPanel.ExpandButton.interactable = isLobbyOwner;
      }
      customRefs.diceModeToggle.interactable = isLobbyOwner;
      customRefs.friendlyRobberToggle.interactable = isLobbyOwner;
      customRefs.randomMapToggle.interactable = isLobbyOwner;
      customRefs.turnTimerToggle.interactable = isLobbyOwner;
      // The slider needs both ownership and an active timer toggle, so a guest can never move it.
      customRefs.turnTimerSlider.interactable = isLobbyOwner && customRefs.turnTimerToggle.isOn;
      customRefs.victoryPointsSlider.interactable = isLobbyOwner;

      customRefs.turnTimerCanvasGroup.interactable = customRefs.turnTimerToggle.isOn && isLobbyOwner;
      customRefs.victoryCanvasGroup.interactable = isLobbyOwner;

      // hide the select panel if we are not the owner anymore and show the normal panel
      if (!IsLocalPlayerLobbyOwner && customRefs.customMatchSelectPlayersPanel.IsShowing)
      {
        customRefs.customMatchSelectPlayersPanel.Hide(false);
        customRefs.playersPanel.Show();
      }

      disableEvents = false;
    }

    /// <summary>
    /// Only hides the toggle object; a later SetIsLobbyOwner(false, …) activates it again.
    /// </summary>
    public void ResetReadyToggle()
    {
      customRefs.amReadyToggle.gameObject.SetActive(false);
    }

    public override void SetStartButtonInteractable(bool interactable)
    {
      // Read before base changes it, so the animator can detect the false to true transition.
      var oldState = customRefs.startButton.interactable;
      base.SetStartButtonInteractable(interactable);
      if (customRefs.startGameAnimator != null && customRefs.startButton.gameObject.activeInHierarchy)
      {
        // "show" turns true only when the owner's button goes from not interactable to
        // interactable. Any later call with an unchanged true state sets it back to false. Nothing
        // happens while the start button is inactive in the hierarchy.
        customRefs.startGameAnimator.SetBool("show", IsLocalPlayerLobbyOwner && !oldState && interactable);
      }
    }

    private void OnAmReady(bool isReady)
    {
      if (!disableEvents && IsReadyClickEvent != null)
      {
        IsReadyClickEvent(isReady);
      }
    }

    /// <summary>
    /// After a scenario filter is picked, the scenario dropdown closes. An expansion pick leaves
    /// its dropdown open.
    /// </summary>
    protected override void OnFiltersSelected(MatchFilterEntry entry)
    {
      base.OnFiltersSelected(entry);

      // close scenario dropdown again (because it's rarely needed!
      if (!isExpansionFilter)
      {
        refs.scenarioDropdownPanel.Show(false);
      }
    }

    /// <summary>
    /// Joins the localized names with ", ". For example, two selected expansions A and B give "A,
    /// B".
    /// </summary>
    public void ShowExpansionFilterText(IEnumerable<ExpansionsEnum> selected)
    {
      var enumerator = selected.GetEnumerator();
      enumerator.MoveNext();
      string text = Expansions.GetLocaForExpansionsEnum(enumerator.Current);

      while (enumerator.MoveNext())
      {
        text += ", " + Expansions.GetLocaForExpansionsEnum(enumerator.Current);
      }

      customRefs.expansionFilterText.text = text;
    }

    public void ShowScenarioFilterText(IEnumerable<string> selected)
    {
      // Display only the first one
      var enumerator = selected.GetEnumerator();
      enumerator.MoveNext();
      // The localization key is "mainmenu_scenario_" followed by the first scenario name.
      LString tmp = new LString("mainmenu_scenario_" + enumerator.Current);
      customRefs.scenarioFilterText.text = tmp;
    }

    public void ClearPlayersPanel()
    {
      customRefs.playersPanel.ClearList();
    }

    /// <summary>
    /// Forwards the clicks from the player-selection panel. The null check skips the call when
    /// nobody has subscribed.
    /// </summary>
    private void OnHumanPlayer()
    {
      if (HumanPlayerClickEvent != null)
      {
        HumanPlayerClickEvent.Invoke();
      }
    }

    private void OnAiPlayer()
    {
      if (AiPlayerClickEvent != null)
      {
        AiPlayerClickEvent.Invoke();
      }
    }

    protected override void SetVictoryPoints(int defaultVP, int currentVP)
    {
      base.SetVictoryPoints(defaultVP, currentVP);

      // Re-applied after base so that guests keep a locked victory-points group.
      customRefs.victoryCanvasGroup.interactable = IsLocalPlayerLobbyOwner;
    }

    protected override void SetTurnTimer(bool enabledTurnTime, int turntime)
    {
      base.SetTurnTimer(enabledTurnTime, turntime);

      // Both timer controls need ownership and an enabled timer, as in SetIsLobbyOwner.
      customRefs.turnTimerSlider.interactable = IsLocalPlayerLobbyOwner && enabledTurnTime;
      customRefs.turnTimerCanvasGroup.interactable = enabledTurnTime && IsLocalPlayerLobbyOwner;
    }
  }
}
