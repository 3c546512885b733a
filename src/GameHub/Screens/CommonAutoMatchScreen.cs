/*
 * Drives the automatch setup screen, where the player picks a player count, a map shuffle mode,
 * guild/karma/friends filters, scenario filters and tournaments. Show wires the buttons and
 * toggles, and Hide removes them. Changes to player count and the checkboxes raise
 * AutoMatchValueChanged, toggling "all scenarios" raises AllScenariosSelected, and clicking a
 * tournament entry raises TournamentSelectedEvent. A disableEvents flag is raised while the code
 * itself sets toggles, so only changes made by the player reach listeners. The references class
 * adds the extra controls this screen needs to the base match references.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.Net;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Globalization;
using Common.Unity.UI;
using Common.Unity.Utilities;

namespace GameHub.Screens
{
  public class CommonAutoMatchReferences : BaseMatchReferences
  {
    public Toggle scenarioAllToggle;
    public LocalizedTextComponent playersAvailableText;
    public LocalizedTextComponent shuffleMapText;

    /// <summary>
    /// Button index maps to a ShuffleMap value: 0 is yes, 1 is no, 2 is random.
    /// </summary>
    public Button[] shuffleMapButtons;

    public LocalizedTextComponent playersCountText;
    /// <summary>
    /// Show expects at least three entries: 0 for three or four players, 1 for three players, 2 for
    /// four players.
    /// </summary>
    public Button[] playersCountButtons;

    // Tournaments
    public ExpandablePanel tournamentsPanel;
    public Button cancelTournamentsButton;
    /// <summary>
    /// Template kept inactive. SetupTournaments clones and activates it for each tournament.
    /// </summary>
    public GameObject tournamentSlotPrefab;
    public GameObject tournamentsContainer;

    // Filter
    public Toggle guildToggle;
    public Toggle karmaToggle;
    public Toggle friendsToggle;
  }

  public class CommonAutoMatchScreen : BaseMatchScreen
  {
    private CommonAutoMatchReferences autoRefs;

    /// <summary>
    /// Entries created by the last SetupTournaments call; they are destroyed before the list is
    /// rebuilt.
    /// </summary>
    private List<TournamentMatchEntry> tournamentMatchEntries = new List<TournamentMatchEntry>();

    public event Action AutoMatchValueChanged;

    public event Action<TournamentInformation> TournamentSelectedEvent;

    /// <summary>
    /// Raised with the "all scenarios" toggle's new value, but only when the player changes it.
    /// </summary>
    public event Action<bool> AllScenariosSelected;

    /// <summary>
    /// The member names double as localization keys in SetShuffleMapText, and their numbers match
    /// the shuffleMapButtons indices.
    /// </summary>
    public enum ShuffleMap
    {
      custom_match_shuffle_yes = 0,
      custom_match_shuffle_no = 1,
      custom_match_shuffle_random = 2
    }

    public ShuffleMap ShuffleMapFilter
    {
      get;
      private set;
    }

    public MultiplayerGameInformation.PlayersCountEnum PlayersCountFilter
    {
      get;
      private set;
    }
    
    public override void Show(Action onDone = null)
    {
      base.Show(onDone);

      // Fetched after base.Show on every Show; the other methods use autoRefs and depend on this.
      autoRefs = this.screenInstance.GetComponentInChildren<CommonAutoMatchReferences>();

      autoRefs.tournamentSlotPrefab.SetActive(false);
      autoRefs.tournamentsPanel.ExpandButton.onClick.AddListener(this.OnTournamentButtonClicked);

      this.SetPlayersCountListener(0, MultiplayerGameInformation.PlayersCountEnum.match_3_or_4_players);
      this.SetPlayersCountListener(1, MultiplayerGameInformation.PlayersCountEnum.match_3_players);
      this.SetPlayersCountListener(2, MultiplayerGameInformation.PlayersCountEnum.match_4_players);

      for (int i = 0; i < autoRefs.shuffleMapButtons.Length; ++i)
      {
        var button = autoRefs.shuffleMapButtons[i];
        // Copied into a local so each lambda keeps its own value; capturing i would give every
        // button the loop's final value.
        var shuffleMap = (ShuffleMap)i;
        button.onClick.AddListener(() => 
        { 
          this.OnShuffleMapSelected(shuffleMap); 
        });
      }

      autoRefs.guildToggle.onValueChanged.AddListener(OnValueCheckboxChanged);
      autoRefs.karmaToggle.onValueChanged.AddListener(OnValueCheckboxChanged);
      autoRefs.friendsToggle.onValueChanged.AddListener(OnValueCheckboxChanged);
      autoRefs.scenarioAllToggle.onValueChanged.AddListener(OnSelectAll);
    }

    /// <summary>
    /// True while the screen sets toggles in code, so the toggle handlers raise no events.
    /// </summary>
    private bool disableEvents = false;

    public override void Hide(Action onDone = null)
    {      
      autoRefs.tournamentsPanel.ExpandButton.onClick.RemoveListener(this.OnTournamentButtonClicked);

      for (int i = 0; i < autoRefs.playersCountButtons.Length; ++i)
      {
        var button = autoRefs.playersCountButtons[i];
        // The listeners are lambdas added in Show and can't be removed by reference, so all
        // listeners on these buttons are cleared.
        button.onClick.RemoveAllListeners();
      }

      for (int i = 0; i < autoRefs.shuffleMapButtons.Length; ++i)
      {
        var button = autoRefs.shuffleMapButtons[i];
        button.onClick.RemoveAllListeners();
      }

      autoRefs.guildToggle.onValueChanged.RemoveListener(OnValueCheckboxChanged);
      autoRefs.karmaToggle.onValueChanged.RemoveListener(OnValueCheckboxChanged);
      autoRefs.friendsToggle.onValueChanged.RemoveListener(OnValueCheckboxChanged);
      autoRefs.scenarioAllToggle.onValueChanged.RemoveListener(OnSelectAll);

      base.Hide(onDone);
    }

    public void SetupTournaments(List<TournamentInformation> tournamentsList)
    {
      // Old entries are destroyed first so repeated calls don't stack duplicate slots.
      foreach (var slot in this.tournamentMatchEntries)
      {
        slot.DestroyEntry();
      }
      this.tournamentMatchEntries.Clear();

      var tournamentsContainerTransform = autoRefs.tournamentsContainer.transform;

      foreach (var tournament in tournamentsList)
      {
        var slotGo = (GameObject)GameObject.Instantiate(autoRefs.tournamentSlotPrefab);
        slotGo.SetActive(true);
        // Passing false keeps local position and rotation. The scale is then reset to 1 so the
        // container's scale doesn't distort the clone.
        slotGo.transform.SetParent(tournamentsContainerTransform, false);
        slotGo.transform.localScale = new Vector3(1, 1, 1);
        var slot = slotGo.GetComponent<TournamentMatchEntry>();
        slot.Setup(tournament);
        slot.TournamentClickEvent += this.OnTournamentClicked;

        this.tournamentMatchEntries.Add(slot);
      }

      // The tournaments button becomes clickable only when at least one tournament was added.
      this.EnableTournamentsButtonIfNeeded(true);
    }

    public override void ShowFilterPanel(HashSet<ExpansionsEnum> availableExpansions, HashSet<ExpansionsEnum> selectedExpansions, List<ExpansionsEnum> exclusiveExp = null)
    {
      base.ShowFilterPanel(availableExpansions, selectedExpansions, exclusiveExp);

      // The tournaments button is allowed while the expansion filter is shown and turned off while
      // the scenario filter is shown.
      this.EnableTournamentsButtonIfNeeded(true);
    }

    public override void ShowFilterPanel(HashSet<string> availableScenarios, HashSet<string> selectedScenarios, bool exclusive = false)
    {
      base.ShowFilterPanel(availableScenarios, selectedScenarios, exclusive);

      this.EnableTournamentsButtonIfNeeded(false);

      SetScenarioToggle(availableScenarios, selectedScenarios);
    }

    private void EnableTournamentsButtonIfNeeded(bool show)
    {
      // Example: show true with 0 entries is not interactable; show true with 2 entries is.
      autoRefs.tournamentsPanel.ExpandButton.interactable = (show && this.tournamentMatchEntries.Count > 0);
    }

    private void SetPlayersCountListener(int idx, MultiplayerGameInformation.PlayersCountEnum pc)
    {
      autoRefs.playersCountButtons[idx].onClick.AddListener(() => 
      {
        this.OnPlayersCountSet(pc);
      });
    }

    private void SetScenarioToggle(HashSet<string> availableScenarios, HashSet<string> selectedScenarios)
    {
      disableEvents = true;
      // SetEquals ignores order: available {a,b} with selected {b,a} turns the toggle on, while
      // selected {a} turns it off.
      bool allSelected = availableScenarios.SetEquals(selectedScenarios);
      // Wrapped in disableEvents so setting the toggle in code doesn't raise AllScenariosSelected.
      autoRefs.scenarioAllToggle.SetToggleIsOn(allSelected, true);
      disableEvents = false;
    }

    public void SetupFromGameInfo(MultiplayerGameInformation gameInfo)
    {
      disableEvents = true;

      autoRefs.guildToggle.SetToggleIsOn(gameInfo.GuildsOnly, true);
      autoRefs.friendsToggle.SetToggleIsOn(gameInfo.FriendsOnly, true);
      autoRefs.karmaToggle.SetToggleIsOn(gameInfo.Karma, true);

      // The shuffle filter always resets to yes here; gameInfo has no effect on it.
      ShuffleMapFilter = ShuffleMap.custom_match_shuffle_yes;
      SetShuffleMapText();

      this.PlayersCountFilter = gameInfo.PlayersCount;
      this.SetPlayerCountText();

      disableEvents = false;
    }

    private void SetPlayerCountText()
    {
      string text = (string)new LString("custom_match_player_count") + ": ";
      // The enum name becomes the localization key, for example match_3_players looks up
      // "match_3_players".
      text += (string)new LString(PlayersCountFilter.ToString("g"));
      autoRefs.playersCountText.text = text;
    }

    private void SetShuffleMapText()
    {
      string text = (string)new LString("custom_match_randommap") + ": ";
      text += (string)new LString(this.ShuffleMapFilter.ToString("g"));
      autoRefs.shuffleMapText.text = text;
    }

    public bool GetGuildCheckbox()
    {
      return autoRefs.guildToggle.isOn;
    }

    public bool GetFriendsCheckbox()
    {
      return autoRefs.friendsToggle.isOn;
    }

    public bool GetKarmaCheckbox()
    {
      return autoRefs.karmaToggle.isOn;
    }

    public void SetPlayerNumbers(long numberOfPlayers, long numberOfPlayersReady)
    {
      string t1;
      // Counts of zero or less use the zero wording. Example: 5 players and 2 ready joins the
      // "morerer" text with 5, a space and the started text with 2.
      if (numberOfPlayers <= 0)
      {
        t1 = new LString("match_0_available_players");
      }
      else if (numberOfPlayers == 1)
      {
        t1 = new LString("match_1_available_player");
      }
      else
      {
        t1 = new LString("match_morerer_available_players").Params(numberOfPlayers);
      }

      string t2 = String.Empty;
      if (numberOfPlayersReady <= 0)
      {
        t2 = new LString("match_available_0_players_started");
      }
      else if (numberOfPlayersReady == 1)
      {
        t2 = new LString("match_available_1_player_started");
      }
      else
      {
        t2 += new LString("match_morerer_available_players_started").Params(numberOfPlayersReady);
      }

      t1 = t1 + " " + t2;
      // Only exactly 0 and 0 switches to the searching text; a negative count keeps the joined
      // zero-count texts.
      if (numberOfPlayers == 0 && numberOfPlayersReady == 0)
      {
        t1 = new LString("match_searching_for");
      }
      autoRefs.playersAvailableText.text = t1;
    }

    public void SetSearchingForPlayersText()
    {
      autoRefs.playersAvailableText.text = new LString("match_searching_for");
    }

    public void ShowExpansionFilterTextAll(ExpansionsEnum expansion)
    {
      string exp = Expansions.GetLocaForExpansionsEnum(expansion);
      autoRefs.expansionFilterText.text = exp;
    }

    public void ShowScenarioFilterTextAll(bool all)
    {
      string text = all ? new LString("mainmenu_automatch_filter_all_text").ToString() :
        new LString("mainmenu_automatch_filter_custom_text").ToString();
      this.ShowScenarioFilterText(text);
    }

    public void ShowScenarioFilterText(string text)
    {
      autoRefs.scenarioFilterText.text = new LString("match_scenario") + " " + text;
    }

    protected override void OnFiltersSelected(MatchFilterEntry entry)
    {
      base.OnFiltersSelected(entry);

      // For scenario filters, "all" is on only if no entry in currentFilterEntries is off. It is
      // set with events suppressed, so AllScenariosSelected isn't raised.
      if (!isExpansionFilter)
      {
        disableEvents = true;
        var notOnEntry = currentFilterEntries.Find(e => !e.IsOn);
        bool allSelected = notOnEntry == null;
        autoRefs.scenarioAllToggle.SetToggleIsOn(allSelected, true);
        disableEvents = false;
      }
    }

    private void OnSelectAll(bool toggled)
    {
      if (!disableEvents && AllScenariosSelected != null)
      {
        AllScenariosSelected(toggled);
      }
    }

    private void OnShuffleMapSelected(ShuffleMap sm)
    {
      this.ShuffleMapFilter = sm;
      // Changing the shuffle mode only updates its label and raises no AutoMatchValueChanged.
      SetShuffleMapText();
    }

    private void OnTournamentClicked(TournamentInformation ti)
    {
      if (TournamentSelectedEvent != null)
      {
        this.TournamentSelectedEvent(ti);
      }
    }

    private void OnTournamentButtonClicked()
    {
      // This only expands the panel; a click while it is already expanded does nothing.
      if (!autoRefs.tournamentsPanel.IsExpanded)
      {
        autoRefs.tournamentsPanel.Show(true);
      }
    }

    private void OnPlayersCountSet(MultiplayerGameInformation.PlayersCountEnum pc)
    {
      this.PlayersCountFilter = pc;
      SetPlayerCountText();
      TrySendValueChangedEvent();
    }

    private void OnValueCheckboxChanged(bool arg0)
    {
      this.TrySendValueChangedEvent();
    }

    private void TrySendValueChangedEvent()
    {
      // Suppressed while disableEvents is set, so SetupFromGameInfo doesn't report its own toggle
      // changes as player edits.
      if (!disableEvents && AutoMatchValueChanged != null)
      {
        this.AutoMatchValueChanged();
      }
    }
  }
}
