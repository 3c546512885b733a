/*
 * Holds the settings for a match before it starts: match type, chosen expansions and scenarios,
 * Rivals mode and theme sets, rule toggles, turn timer, victory points, start player and a save
 * game to load. It turns those settings into GameSparks data and analytics dictionaries.
 * SetExpansions and SetScenarios both finish in CheckScenariosForExpansions, which keeps the
 * scenario selection consistent with the expansions: auto-match keeps at least one scenario per
 * expansion, other matches keep exactly one. Availability checks and player lookups read the local
 * player, the scenario collection and the player collection through their singleton instances.
 */
using Common.GameLogic.Model;
using Common.Net;
using Common.Unity;
using GameSparks.Core;
using Rivals.GameLogic.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Friends = Common.Net.Friends;
namespace Common.GameLogic {

  /// <summary>
  /// Unity's serializer stores the two private fields marked SerializeField; the auto-property
  /// backing fields carry no such attribute.
  /// </summary>
  [System.Serializable]
  public class GameInformation {
    /// <summary>
    /// Starts with empty collections and every Rivals selection at None. Other values keep their
    /// language defaults, so VictoryPoints is 0 here and only becomes 10 once Reset runs.
    /// </summary>
    public GameInformation() {
      SelectedExpansions = new HashSet<ExpansionsEnum>();
      SelectedScenarios = new HashSet<string>();
      SortedPlayerIds = new List<string>();
      SelectedGameMode = RivalsGameMode.None;
      SelectedThemeSet1 = RivalsThemeSetTypes.None;
      SelectedThemeSet2 = RivalsThemeSetTypes.None;
      SelectedThemeSet3 = RivalsThemeSetTypes.None;
    }

    /// <summary>
    /// The sets and the player list are copied into new containers, so changing the copy's
    /// selections leaves the source untouched. SortedPlayerIds stays null when the source's list is
    /// null.
    /// </summary>
    public GameInformation(GameInformation info) {
      Match = info.Match;

      AnalyticsMatchType = info.AnalyticsMatchType;

      SelectedExpansions = new HashSet<ExpansionsEnum>(info.SelectedExpansions);
      SelectedScenarios = new HashSet<string>(info.SelectedScenarios);

      DiceMode = info.DiceMode;
      FriendlyRobber = info.FriendlyRobber;
      SortedPlayerIds = info.SortedPlayerIds != null ? new List<string>(info.SortedPlayerIds) : null;
      UseShuffleMap = info.UseShuffleMap;

      UseTurnTimer = info.UseTurnTimer;
      TurnTime = info.TurnTime;
      VictoryPoints = info.VictoryPoints;
      StartPlayer = info.StartPlayer;

      SaveGameToLoad = info.SaveGameToLoad;

      SelectedGameMode = info.SelectedGameMode;
      SelectedThemeSet1 = info.SelectedThemeSet1;
      SelectedThemeSet2 = info.SelectedThemeSet2;
      SelectedThemeSet3 = info.SelectedThemeSet3;
    }

    public MatchType Match { get; set; }
    /// <summary>
    /// Outside the copy constructor, only SetSinglePlayerMatch or a derived class sets this. It is
    /// sent as matchType, while Match is sent as connectionType.
    /// </summary>
    public MatchType AnalyticsMatchType { get; protected set; }
    public HashSet<ExpansionsEnum> SelectedExpansions { get; protected set; }
    public HashSet<string> SelectedScenarios { get; protected set; }
    public RivalsGameMode SelectedGameMode { get; set; }
    public RivalsThemeSetTypes SelectedThemeSet1 { get; set; }
    public RivalsThemeSetTypes SelectedThemeSet2 { get; set; }
    public RivalsThemeSetTypes SelectedThemeSet3 { get; set; }

    public bool DiceMode { get; set; }
    public bool FriendlyRobber { get; set; }
    public List<string> SortedPlayerIds { get; set; }
    public bool UseShuffleMap { get; set; }

    public bool UseTurnTimer { get; set; }
    public int TurnTime { get; set; }
    public int VictoryPoints { get; set; }

    [SerializeField]
    private int startPlayer = 0;
    public int StartPlayer {
      get { return startPlayer; }
      set { startPlayer = value; }
    }

    /// <summary>
    /// Switches off only the four rule toggles. Expansions, scenarios, victory points and turn time
    /// are left unchanged.
    /// </summary>
    public void ApplyArrivalAtCyrevioOptions() {
      UseShuffleMap = false;
      FriendlyRobber = false;
      DiceMode = false;
      UseTurnTimer = false;
    }

    [SerializeField]
    private string saveGameToLoad;
    public string SaveGameToLoad {
      get { return saveGameToLoad; }
      set { saveGameToLoad = value; }
    }

    /// <summary>
    /// Clears the existing collections in place rather than replacing them. Match,
    /// AnalyticsMatchType, TurnTime and StartPlayer are not touched, and subclasses can extend this
    /// through the virtual override.
    /// </summary>
    public virtual void Reset() {
      SelectedExpansions.Clear();
      SortedPlayerIds.Clear();
      SelectedScenarios.Clear();
      SelectedGameMode = RivalsGameMode.None;
      SelectedThemeSet1 = RivalsThemeSetTypes.None;
      SelectedThemeSet2 = RivalsThemeSetTypes.None;
      SelectedThemeSet3 = RivalsThemeSetTypes.None;
      DiceMode = false;
      FriendlyRobber = false;
      UseShuffleMap = false;
      UseTurnTimer = false;
      VictoryPoints = 10;
      saveGameToLoad = null;
    }

    /// <summary>
    /// Filters the expansions that Expansions pairs with the given one down to those the local
    /// player owns, so the local player must already be available.
    /// </summary>
    public HashSet<ExpansionsEnum> GetAvailableExpansionsForExpansion(ExpansionsEnum expansion) {
      var availableExpansions = new HashSet<ExpansionsEnum>();
      var details = CommonNetworking.Instance.LocalPlayer.Details;
      var otherExpansions = Expansions.GetOtherExpansionsForExpansion(expansion);
      foreach(var other in otherExpansions) {
        if(details.HasExpansion(other)) {
          availableExpansions.Add(other);
        }
      }
      return availableExpansions;
    }

    /// <summary>
    /// Union of scenario names over all selected expansions; it is empty when no expansion is
    /// selected. excludePlayers is passed straight to the scenario collection.
    /// </summary>
    public HashSet<string> GetAvailableScenariosForExpansionSelection(List<PlayerDetails> excludePlayers = null) {
      var availableScenarios = new HashSet<string>();
      foreach(var expansion in SelectedExpansions) {
        var scenarios = ScenarioSetupCollection.Instance.GetScenariosForExpansion(expansion, false, excludePlayers);
        foreach(var s in scenarios) {
          availableScenarios.Add(s.ScenarioName);
        }
      }
      return availableScenarios;
    }

    public void SetSinglePlayerMatch() {
      Reset();
      Match = MatchType.SINGLEPLAYER;
      AnalyticsMatchType = MatchType.SINGLEPLAYER;
    }

    /// <summary>
    /// Replaces the expansion selection, then keeps only the earlier scenarios that the new
    /// expansions still offer. For example, selected {A,B} against newly offered {B,C} leaves {B}
    /// before the consistency check runs.
    /// </summary>
    public virtual void SetExpansions(IEnumerable<ExpansionsEnum> expansions) {
      SelectedExpansions.Clear();
      SelectedExpansions.UnionWith(expansions);
      var availableScenarios = GetAvailableScenariosForExpansionSelection();
      // A copy is iterated because SelectedScenarios is cleared and refilled inside the loop.
      var previousSelectedScenarios = new List<string>(SelectedScenarios);
      SelectedScenarios.Clear();
      foreach(var s in previousSelectedScenarios) {
        if(availableScenarios.Contains(s)) {
          SelectedScenarios.Add(s);
        }
      }
      CheckScenariosForExpansions();
    }

    /// <summary>
    /// For auto-match, each selected expansion with no selected scenario among its own gets that
    /// expansion's first listed scenario added. Every other match type is reduced to a single
    /// scenario.
    /// </summary>
    private void CheckScenariosForExpansions() {
      if(Match == MatchType.AUTO_MATCH) {
        foreach(var e in SelectedExpansions) {
          var scenariosForE = ScenarioSetupCollection.Instance.GetScenariosForExpansion(e, false, null);
          var availableScenariosForE = new HashSet<string>();
          foreach(var scenario in scenariosForE) {
            availableScenariosForE.Add(scenario.ScenarioName);
          }

          if(!SelectedScenarios.Overlaps(availableScenariosForE)) {
            SelectedScenarios.Add(scenariosForE[0].ScenarioName);
          }
        }

      } else {
        // oneScenario is whichever available name the set enumerates first. Trace: selected {B},
        // available {B,C} is kept; selected {A,B} has a count above 1 and becomes {oneScenario};
        // an empty selection leaves oldScenario at its default, so it is also replaced.
        var availableScenarios = GetAvailableScenariosForExpansionSelection();
        var e1 = availableScenarios.GetEnumerator();
        e1.MoveNext();
        var oneScenario = e1.Current;
        var e2 = SelectedScenarios.GetEnumerator();
        e2.MoveNext();
        var oldScenario = e2.Current;

        if(SelectedScenarios.Count > 1 || !availableScenarios.Contains(oldScenario)) {
          SelectedScenarios.Clear();
          SelectedScenarios.Add(oneScenario);
        }
      }
    }

    /// <summary>
    /// Same replace-then-check order as SetExpansions. Outside auto-match, passing several
    /// scenarios ends with only one selected.
    /// </summary>
    public virtual void SetScenarios(IEnumerable<string> scenarios) {
      SelectedScenarios.Clear();
      SelectedScenarios.UnionWith(scenarios);
      CheckScenariosForExpansions();
    }

    /// <summary>
    /// True only for exact equality: a missing or an extra selected scenario both give false.
    /// </summary>
    public bool AreAllAvailableScenariosSelected() {
      var availableScenarios = GetAvailableScenariosForExpansionSelection();
      return availableScenarios.SetEquals(SelectedScenarios);
    }

    /// <summary>
    /// Compares against the owned companion expansions of e; SelectedExpansions must match that set
    /// exactly.
    /// </summary>
    public bool AreAllAvailableExpansionsSelectedForExpansion(ExpansionsEnum e) {
      var available = GetAvailableExpansionsForExpansion(e);
      return available.SetEquals(SelectedExpansions);
    }

    /// <summary>
    /// Starts from the first entry's expansions and intersects with every entry, including the
    /// first again, which changes nothing. For example, {X,Y} and {Y,Z} give {Y}. The list must not
    /// be empty.
    /// </summary>
    protected HashSet<ExpansionsEnum> GetMinSubsetExpansions(List<MultiplayerGameInformation> gameInfoList) {
      var minSubsetExpansions = new HashSet<ExpansionsEnum>(gameInfoList[0].SelectedExpansions);
      foreach(MultiplayerGameInformation gameInfo in gameInfoList) {
        minSubsetExpansions.IntersectWith(gameInfo.SelectedExpansions);
      }
      return minSubsetExpansions;
    }

    /// <summary>
    /// Same intersection as GetMinSubsetExpansions, applied to scenario names.
    /// </summary>
    protected HashSet<string> GetMinSubsetScenarios(List<MultiplayerGameInformation> gameInfoList) {
      var minSubsetScenarios = new HashSet<string>(gameInfoList[0].SelectedScenarios);
      foreach(MultiplayerGameInformation gameInfo in gameInfoList) {
        minSubsetScenarios.IntersectWith(gameInfo.SelectedScenarios);
      }
      return minSubsetScenarios;
    }

    /// <summary>
    /// Appends without checking for duplicates, and GetPlayerCount counts list entries, so a
    /// repeated id is counted twice.
    /// </summary>
    public virtual void AddInvitedPlayer(PlayerDetails player) {
      SortedPlayerIds.Add(player.Id);
    }
    public virtual int GetPlayerCount() {
      return SortedPlayerIds.Count;
    }

    /// <summary>
    /// Keys are always present for the settings and expansions, even when the expansion list is
    /// empty. scenarios and sortedPlayerIds are added as arrays only when non-empty. Rivals keys
    /// are left out while their value is None.
    /// </summary>
    protected Dictionary<string, object> CreateGSDataDict() {
      var gameInfoDict = new Dictionary<string, object>();
      gameInfoDict.Add("connectionType", Match.ToString());
      gameInfoDict.Add("matchType", AnalyticsMatchType.ToString());
      gameInfoDict.Add("useShuffleMap", UseShuffleMap);
      gameInfoDict.Add("diceMode", DiceMode);
      gameInfoDict.Add("friendlyRobber", FriendlyRobber);
      gameInfoDict.Add("useTurnTimer", UseTurnTimer);
      gameInfoDict.Add("turnTime", TurnTime);
      gameInfoDict.Add("victoryPoints", VictoryPoints);

      var expansionList = new List<string>();
      foreach(var e in SelectedExpansions) {
        expansionList.Add(e.ToString());
      }
      gameInfoDict.Add("expansions", expansionList);

      if(SelectedScenarios.Count > 0) {
        var theScenarios = new string[SelectedScenarios.Count];
        SelectedScenarios.CopyTo(theScenarios);
        gameInfoDict.Add("scenarios", theScenarios);
      }

      if(SortedPlayerIds != null && SortedPlayerIds.Count > 0) {
        var players = new string[SortedPlayerIds.Count];
        SortedPlayerIds.CopyTo(players);
        gameInfoDict.Add("sortedPlayerIds", players);
      }
      gameInfoDict.Add("playersCount", SortedPlayerIds.Count);

      // Rivals Mode Settings
      if(SelectedGameMode != RivalsGameMode.None) {
        gameInfoDict.Add("gameMode", SelectedGameMode.ToString());
      }
      if(SelectedThemeSet1 != RivalsThemeSetTypes.None) {
        gameInfoDict.Add("themeSet1", SelectedThemeSet1.ToString());
      }
      if(SelectedThemeSet2 != RivalsThemeSetTypes.None) {
        gameInfoDict.Add("themeSet2", SelectedThemeSet2.ToString());
      }
      if(SelectedThemeSet3 != RivalsThemeSetTypes.None) {
        gameInfoDict.Add("themeSet3", SelectedThemeSet3.ToString());
      }
      // End Rivals mode options

      return gameInfoDict;
    }

    /// <summary>
    /// Reports only the first expansion and first scenario in set enumeration order. It includes
    /// neither connectionType nor useTurnTimer.
    /// </summary>
    public Dictionary<string, object> CreateUAnalyticsDict() {
      var analyticsData = new Dictionary<string, object>();
      analyticsData.Add("matchType", AnalyticsMatchType.ToString());
      analyticsData.Add("useShuffleMap", UseShuffleMap);
      analyticsData.Add("diceMode", DiceMode);
      analyticsData.Add("friendlyRobber", FriendlyRobber);
      analyticsData.Add("turnTime", TurnTime);
      analyticsData.Add("victoryPoints", VictoryPoints);

      if(SelectedExpansions.Count > 0) {
        analyticsData.Add("expansion", SelectedExpansions.First().ToString());
      }

      if(SelectedScenarios.Count > 0) {
        analyticsData.Add("scenarios", SelectedScenarios.First());
      }

      analyticsData.Add("playersCount", SortedPlayerIds.Count);
      return analyticsData;
    }

    /// <summary>
    /// Shares CreateGSDataDict with ToGSData, so both carry the same keys and differ only in the
    /// GameSparks wrapper type.
    /// </summary>
    public GSRequestData ToGSRequestData() {
      var gameInfoDict = CreateGSDataDict();
      var gsData = new GSRequestData(gameInfoDict);
      return gsData;
    }

    public virtual GSData ToGSData() {
      var gameInfoDict = CreateGSDataDict();
      var gsData = new GSData(gameInfoDict);
      return gsData;
    }

    /// <summary>
    /// Only the first expansion the set enumerates decides the result: the three Rivals expansions
    /// give Rivals, and anything else gives Cyrevio. With an empty set, Current is the enum's
    /// default value and goes through the same switch.
    /// </summary>
    public virtual GameType GetGameType() {
      var expansionEnumerator = SelectedExpansions.GetEnumerator();
      expansionEnumerator.MoveNext();
      var expansion = expansionEnumerator.Current;
      switch(expansion) {
        case ExpansionsEnum.RivalsAgeOfDarkness:
        case ExpansionsEnum.RivalsAgeOfEnlightenment:
        case ExpansionsEnum.RivalsBaseGame:
          return GameType.Rivals;
        default:
          return GameType.Cyrevio;
      }
    }

    /// <summary>
    /// Concatenates friends (all of them, or only those in the FRIENDS state), guild members when
    /// there is a guild, AI templates and the local player. A player who is both a friend and a
    /// guild member appears twice. GetPlayerDetailsForIds takes the first match in that case.
    /// </summary>
    public List<PlayerDetails> GetAllPlayerDetailsFromGuildsAndFriends(bool acceptedFriendsOnly = false) {
      List<PlayerDetails> friendsDetails = acceptedFriendsOnly ? CommonNetworking.Instance.LocalPlayer.Friends.GetFriendsWithState(Friends.FriendshipState.FRIENDS) : CommonNetworking.Instance.LocalPlayer.Friends.Friends;
      Guild myGuild = CommonNetworking.Instance.LocalPlayer.Guilds.Guild;

      List<PlayerDetails> guildPlayerDetails = (myGuild != null) ? myGuild.Details.Members : new List<PlayerDetails>();
      List<PlayerDetails> aiPlayerDetails = PlayerCollection.Instance.AIplayerTemplates;
      var allPlayerDetails = new List<PlayerDetails>();

      allPlayerDetails.AddRange(friendsDetails);
      allPlayerDetails.AddRange(guildPlayerDetails);
      allPlayerDetails.AddRange(aiPlayerDetails);
      var me = CommonNetworking.Instance.LocalPlayer.Details;
      allPlayerDetails.Add(me);
      return allPlayerDetails;
    }

    /// <summary>
    /// Removes every entry carrying the local player's id, including any friend or guild copy of
    /// it.
    /// </summary>
    public List<PlayerDetails> GetAllPlayerDetailsExceptLocalPlayerForGameInfo() {
      var allPlayers = GetAllPlayerDetailsFromGuildsAndFriends();
      var meId = CommonNetworking.Instance.LocalPlayer.Details.Id;
      allPlayers.RemoveAll((PlayerDetails p) => { return p.Id == meId; });
      return GetPlayerDetailsForIds(allPlayers);
    }

    /// <summary>
    /// Contains compares with PlayerDetails equality, so a current player is skipped only when an
    /// equal object is already in the list.
    /// </summary>
    public List<PlayerDetails> GetAllPlayerDetailsForGameInfo() {
      var allPlayers = GetAllPlayerDetailsFromGuildsAndFriends();
      // Contains current players, so they are included even if not present in the above lists
      foreach(var player in PlayerCollection.Instance.PlayersInCurrentGame.Values) {
        if(allPlayers.Contains(player)) {
          continue;
        }
        allPlayers.Add(player);
      }
      return GetPlayerDetailsForIds(allPlayers);
    }

    /// <summary>
    /// Output follows the order of SortedPlayerIds, and Index is written onto the found shared
    /// object itself. Ids with no match are skipped, leaving gaps: for ids [a,b,c] with b missing,
    /// a gets Index 0 and c gets Index 2.
    /// </summary>
    private List<PlayerDetails> GetPlayerDetailsForIds(List<PlayerDetails> allPlayers) {
      var playerDetails = new List<PlayerDetails>();
      for(var i = 0; i < SortedPlayerIds.Count; i++) {
        string id = SortedPlayerIds[i];
        PlayerDetails details = allPlayers.Find((PlayerDetails d) => { return d.Id == id; });
        if(details != null) {
          details.Index = i;
          playerDetails.Add(details);
        }
      }

      return playerDetails;
    }

    /// <summary>
    /// Returns the networking match's settings while a multiplayer match is running; otherwise it
    /// returns the scenario setup component's settings.
    /// </summary>
    public static GameInformation GetModeDependantGameInfo() {
      GameInformation gameInformation = null;
      if(CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning) {
        gameInformation = CommonNetworking.Instance.MatchConnecting.GameInfo;
      } else {
        gameInformation = ScenarioSetupComponent.Instance.GameInfo;
      }
      return gameInformation;
    }
  }
}
