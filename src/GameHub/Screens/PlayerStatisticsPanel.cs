/*
 * Fills the player statistics panel from PlayerStatisticsState.PlayerDetails each time it is
 * shown. UpdateUI first resets every field through ClearUI, then writes level, XP, top Elo, karma
 * stars and per-expansion Elo. It stops early when there are no details or no Stats, so absent
 * data shows as "-" or "0". Per-expansion win counts come from name/value lists looked up by
 * expansion enum name, and Elo ratings come from a dictionary keyed by the enum.
 */
namespace GameHub.Screens
{
  using Cyrevio.Unity.UI;
  using Common.GameLogic.Model;
  using Common.Net;
  using PlayerStatistics = Common.Net.PlayerStatistics;
  using GameHub.Misc;
  using GameHub.States;
  using System;
  using System.Collections.Generic;
  using UnityEngine;
  using UnityEngine.UI;
  using UnityGameBase.Core.Globalization;
  using UnityGameBase.Core.XUI;

  public class PlayerStatisticsPanel : BasePanel
  {
    private const string emptyValue = "-";
    private const string emptyCount = "0";
    [SerializeField]
    private LocalizedTextComponent levelValue;
    [SerializeField]
    private LocalizedTextComponent xpValue;
    [SerializeField]
    private LocalizedTextComponent eloValue;
    [SerializeField]
    private UnityGameBase.Core.XUI.Image userColorValue;
    [SerializeField]
    private List<KarmaEntry> karmaStars = new List<KarmaEntry>();
    [SerializeField]
    private LocalizedTextComponent wonSP;
    [SerializeField]
    private LocalizedTextComponent wonMP;
    [SerializeField]
    private LocalizedTextComponent mostScenario;
    [SerializeField]
    private LocalizedTextComponent mostExpansion;
    [SerializeField]
    private LocalizedTextComponent eloCyrevioBase;
    [SerializeField]
    private LocalizedTextComponent eloCyrevioCak;
    [SerializeField]
    private LocalizedTextComponent eloCyrevioSeafarer;
    [SerializeField]
    private LocalizedTextComponent eloRivalsBase;
    [SerializeField]
    private LocalizedTextComponent eloRivalsGolden;
    [SerializeField]
    private LocalizedTextComponent eloRivalsDark;
    [SerializeField]
    private LocalizedTextComponent wonSPCyrevioBase;
    [SerializeField]
    private LocalizedTextComponent wonSPCyrevioCak;
    [SerializeField]
    private LocalizedTextComponent wonSPCyrevioSeafarer;
    [SerializeField]
    private LocalizedTextComponent wonSPRivalsBase;
    [SerializeField]
    private LocalizedTextComponent wonSPRivalsGolden;
    [SerializeField]
    private LocalizedTextComponent wonSPRivalsDark;
    [SerializeField]
    private LocalizedTextComponent wonMPCyrevioBase;
    [SerializeField]
    private LocalizedTextComponent wonMPCyrevioCak;
    [SerializeField]
    private LocalizedTextComponent wonMPCyrevioSeafarer;
    [SerializeField]
    private LocalizedTextComponent wonMPRivalsBase;
    [SerializeField]
    private LocalizedTextComponent wonMPRivalsGolden;
    [SerializeField]
    private LocalizedTextComponent wonMPRivalsDark;

    public void UpdateUI()
    {
      this.ClearUI();
      // Missing details, or a level of 0 or below, show "-".
      long num = PlayerStatisticsState.PlayerDetails != null ? PlayerStatisticsState.PlayerDetails.Level : 0L;
      this.levelValue.text = num <= 0L ? "-" : num.ToString();
      // Shown as current XP over XpFromThisLevelToNext, e.g. "350 / 1000".
      this.xpValue.text = PlayerStatisticsState.PlayerDetails != null ? PlayerStatisticsState.PlayerDetails.Xp.ToString() + " / " + (object) PlayerStatisticsState.PlayerDetails.XpFromThisLevelToNext : "-";
      // Without details, everything below keeps the placeholders set by ClearUI.
      if (PlayerStatisticsState.PlayerDetails == null)
        return;
      // Math.Round uses banker's rounding by default: 1500.5 becomes 1500, and 1501.5 becomes
      // 1502.
      int num1 = (int) Math.Round((double) PlayerStatisticsState.PlayerDetails.EloMax);
      this.eloValue.text = this.GetUIValue((object) num1);
      // Lights the first stars up to Karma: Karma 3 enables indices 0 to 2. karmaStars needs at
      // least five entries.
      for (int index = 0; index < 5; ++index)
        this.karmaStars[index].Enable = (int) PlayerStatisticsState.PlayerDetails.Karma > index;
      this.eloCyrevioBase.text = this.GetElo(PlayerStatisticsState.PlayerDetails.Elos, ExpansionsEnum.CyrevioBaseGame);
      this.eloCyrevioCak.text = this.GetElo(PlayerStatisticsState.PlayerDetails.Elos, ExpansionsEnum.CyrevioCitiesAndKnights);
      this.eloCyrevioSeafarer.text = this.GetElo(PlayerStatisticsState.PlayerDetails.Elos, ExpansionsEnum.CyrevioSeafarer);
      this.eloRivalsBase.text = this.GetElo(PlayerStatisticsState.PlayerDetails.Elos, ExpansionsEnum.RivalsBaseGame);
      this.eloRivalsGolden.text = this.GetElo(PlayerStatisticsState.PlayerDetails.Elos, ExpansionsEnum.RivalsAgeOfEnlightenment);
      this.eloRivalsDark.text = this.GetElo(PlayerStatisticsState.PlayerDetails.Elos, ExpansionsEnum.RivalsAgeOfDarkness);
      PlayerStatistics.Statistics stats = PlayerStatisticsState.PlayerDetails.Stats;
      // Without Stats, the colour stays white and the win counts stay "0".
      if (stats == null)
        return;
      this.userColorValue.color = CyrevioGameColor.AsHudColor((GameColor) PlayerStatisticsState.PlayerDetails.PlayerColorIdx);
      this.wonSP.text = this.GetUIValue((object) stats.GamesWonAllExpansionsSinglePlayer);
      this.wonMP.text = this.GetUIValue((object) stats.GamesWonAllExpansionsMultiPlayer);
      // The localization key is built from the map name.
      if (stats.MostPlayedMap != null)
        this.mostScenario.text = (string) new LString("mainmenu_scenario_" + stats.MostPlayedMap.Name);
      if (stats.MostPlayedExpansion != null)
        this.mostExpansion.text = Expansions.GetLocaForExpansionsEnum((ExpansionsEnum) System.Enum.Parse(typeof (ExpansionsEnum), stats.MostPlayedExpansion.Name));
      // An expansion with no entry in the list shows "0".
      this.wonSPCyrevioBase.text = this.GetStatistic(stats.GamesWonSinglePlayerPerExpansion, ExpansionsEnum.CyrevioBaseGame, "0");
      this.wonSPCyrevioCak.text = this.GetStatistic(stats.GamesWonSinglePlayerPerExpansion, ExpansionsEnum.CyrevioCitiesAndKnights, "0");
      this.wonSPCyrevioSeafarer.text = this.GetStatistic(stats.GamesWonSinglePlayerPerExpansion, ExpansionsEnum.CyrevioSeafarer, "0");
      this.wonSPRivalsBase.text = this.GetStatistic(stats.GamesWonSinglePlayerPerExpansion, ExpansionsEnum.RivalsBaseGame, "0");
      this.wonSPRivalsGolden.text = this.GetStatistic(stats.GamesWonSinglePlayerPerExpansion, ExpansionsEnum.RivalsAgeOfEnlightenment, "0");
      this.wonSPRivalsDark.text = this.GetStatistic(stats.GamesWonSinglePlayerPerExpansion, ExpansionsEnum.RivalsAgeOfDarkness, "0");
      this.wonMPCyrevioBase.text = this.GetStatistic(stats.GamesWonMultiPlayerPerExpansion, ExpansionsEnum.CyrevioBaseGame, "0");
      this.wonMPCyrevioCak.text = this.GetStatistic(stats.GamesWonMultiPlayerPerExpansion, ExpansionsEnum.CyrevioCitiesAndKnights, "0");
      this.wonMPCyrevioSeafarer.text = this.GetStatistic(stats.GamesWonMultiPlayerPerExpansion, ExpansionsEnum.CyrevioSeafarer, "0");
      this.wonMPRivalsBase.text = this.GetStatistic(stats.GamesWonMultiPlayerPerExpansion, ExpansionsEnum.RivalsBaseGame, "0");
      this.wonMPRivalsGolden.text = this.GetStatistic(stats.GamesWonMultiPlayerPerExpansion, ExpansionsEnum.RivalsAgeOfEnlightenment, "0");
      this.wonMPRivalsDark.text = this.GetStatistic(stats.GamesWonMultiPlayerPerExpansion, ExpansionsEnum.RivalsAgeOfDarkness, "0");
    }

    private void ClearUI()
    {
      // Placeholders are "-" for values and "0" for counts, the same fallbacks UpdateUI uses.
      this.levelValue.text = "-";
      this.xpValue.text = "-";
      this.eloValue.text = "-";
      for (int index = 0; index < 5; ++index)
        this.karmaStars[index].Enable = false;
      this.eloCyrevioBase.text = "-";
      this.eloCyrevioCak.text = "-";
      this.eloCyrevioSeafarer.text = "-";
      this.eloRivalsBase.text = "-";
      this.eloRivalsGolden.text = "-";
      this.eloRivalsDark.text = "-";
      this.userColorValue.color = Color.white;
      this.wonSP.text = "0";
      this.wonMP.text = "0";
      this.mostScenario.text = "-";
      this.mostExpansion.text = "-";
      this.wonSPCyrevioBase.text = "0";
      this.wonSPCyrevioCak.text = "0";
      this.wonSPCyrevioSeafarer.text = "0";
      this.wonSPRivalsBase.text = "0";
      this.wonSPRivalsGolden.text = "0";
      this.wonSPRivalsDark.text = "0";
      this.wonMPCyrevioBase.text = "0";
      this.wonMPCyrevioCak.text = "0";
      this.wonMPCyrevioSeafarer.text = "0";
      this.wonMPRivalsBase.text = "0";
      this.wonMPRivalsGolden.text = "0";
      this.wonMPRivalsDark.text = "0";
    }

    private string GetElo(Dictionary<ExpansionsEnum, double> map, ExpansionsEnum expansion)
    {
      // An expansion with no rating shows "-"; otherwise the rating is rounded the same way as
      // EloMax.
      if (!map.ContainsKey(expansion))
        return "-";
      return ((int) Math.Round(map[expansion])).ToString();
    }

    private string GetUIValue(object obj)
    {
      // Null shows "-"; anything else shows its ToString text.
      if (obj == null)
        return "-";
      return obj.ToString();
    }

    private string GetStatistic(List<PlayerStatistics.Statistics.StatsValuePair> statsValuePairList, ExpansionsEnum expansion, string defaultResult)
    {
      // Pairs are matched by the enum member's name, e.g. "CyrevioSeafarer". The first match wins,
      // and no match returns defaultResult.
      PlayerStatistics.Statistics.StatsValuePair statsValuePair = statsValuePairList.Find((Predicate<PlayerStatistics.Statistics.StatsValuePair>) (statsvalue => statsvalue.Name == expansion.ToString()));
      if (statsValuePair == null)
        return defaultResult;
      return statsValuePair.Value.ToString();
    }

    public override void Show(Action onDone = null)
    {
      base.Show(onDone);
      // Statistics are re-read on every Show, so the panel reflects the state at that moment.
      this.UpdateUI();
    }
  }
}
