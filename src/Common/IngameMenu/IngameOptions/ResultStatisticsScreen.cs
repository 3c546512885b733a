/*
 * Runs the end-of-game results screen. SetupStatistics stores the server results, a game-state
 * snapshot and the per-player statistics, and Show must come after it, because Show wires up four
 * rank rows, builds portraits and fills every panel from that stored state. Setup redraws the
 * tournament ranking, the rank table, the rank list with best-value highlighting and the detail
 * panel for the selected row, so ShowPlayerWithIndex only changes the selection and redraws.
 * Clicks are forwarded as events, and the block, report and add actions pass the player's
 * PlayerCollection index rather than the row index. Hide takes the portraits and listeners down
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Controllers;
using Common.Net;
using Common.Net.PlayerStatistics;
using Common.Unity.PlayerPortrait;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using Button = UnityGameBase.Core.XUI.Button;
using Image = UnityGameBase.Core.XUI.Image;

namespace Common.IngameMenu.IngameOptions
{
    /// <summary>
    /// Rows 0 to 3 of refs.ranks are addressed directly in Show, Hide and UpdatePlayerButtons, so
    /// the referenced prefab needs at least four rank entries.
    /// </summary>
    public class ResultStatisticsScreen : BaseScreen
    {
        #region [VARIABLES]
        /// <summary>
        /// Position in playerStats, not a PlayerCollection index, of the row whose details fill the
        /// stats panel and whose backgrounds get the selected alpha; SetupStatistics starts it at
        /// the local player's row.
        /// </summary>
        private int selectedPlayerIdx;
        private CyrevioGameRuleId ruleId;
        /// <summary>
        /// Passed to the TimeSpan constructor in SetupStatsPanel, so it is read as a tick count of
        /// 100-nanosecond units.
        /// </summary>
        private long gamePlayTime;
        private int roundCount;
        private int devcardsCount;
        /// <summary>
        /// Kept so that redraws can pass the same snapshot to PlayerStatistics.GetMaxValues and
        /// GetVictoryCardsPoints.
        /// </summary>
        private DelayedControllerEvent delayedEvent;
        /// <summary>
        /// May be null; SetupPlayersRankLists then hides the tournament panel, and SetupStatsPanel
        /// hides the local player panel.
        /// </summary>
        private ServerStatistics serverStats;
        /// <summary>
        /// Row i of the table, the rank list and the portraits shows playerStats[i]; entries past
        /// the fourth are never displayed.
        /// </summary>
        private List<PlayerStatistics> playerStats;
        /// <summary>
        /// Maps a rolled value to how often it came up; SetupStatsPanel shows keys 2 to 12 and
        /// treats a missing key as zero.
        /// </summary>
        private Dictionary<int, int> diceValues;

        /// <summary>
        /// Alpha of a row's avatar background when that row is not the selected one.
        /// </summary>
        [SerializeField]
        [Range(0f, 1f)]
        private float alphaForNotSelectedPlayerBg = 0.5f;
        [Range(0f, 1f)]
        [SerializeField]
        private float alphaForSelectedPlayerBg = 0.8f;
        /// <summary>
        /// Alpha of table cells where the row does not hold the best value, and of the rank
        /// background of every unselected row.
        /// </summary>
        [SerializeField]
        [Range(0f, 1f)]
        private float alphaForNotBestPlayer = 0.5f;

        public event Action ExitButtonEvent;
        public event Action ShowHideStatsButtonEvent;
        /// <summary>
        /// Receives the row index as clicked, unlike the block, report and add events below, which
        /// receive the index from PlayerCollection.GetPlayerIndexById.
        /// </summary>
        public event Action<int> PlayerClickedEvent;
        public event Action<int> PlayerBlockClickedEvent;
        public event Action<int> PlayerReportClickedEvent;
        public event Action<int> PlayerAddClickedEvent;
        
        #endregion

        #region [PROPERTIES]

        /// <summary>
        /// Looked up again on every Show, so it points at the current screen instance; it is null
        /// until the first Show.
        /// </summary>
        public ResultStatisticsReferences refs { get; private set; }
        
        #endregion

        #region [METHODS]
        
        /// <summary>
        /// Requires SetupStatistics to have run, because UpdatePlayerButtons and SetupPlayerAvatars
        /// read playerStats directly.
        /// </summary>
        public override void Show(Action onDone = null)
        {
            base.Show(onDone);
            
            // Fetched after base.Show so the lookup runs on screenInstance as it stands for this
            // showing.
            refs = screenInstance.GetComponentInChildren<ResultStatisticsReferences>();
            
            // Each lambda captures a literal row number, so a click on row 2 always reports row 2
            // whatever player now sits there.
            refs.ranks[0].playerButton.onClick.AddListener(() => OnPlayerClicked(0));
            refs.ranks[1].playerButton.onClick.AddListener(() => OnPlayerClicked(1));
            refs.ranks[2].playerButton.onClick.AddListener(() => OnPlayerClicked(2));
            refs.ranks[3].playerButton.onClick.AddListener(() => OnPlayerClicked(3));

            refs.ranks[0].blockButton.onClick.AddListener(() => OnPlayerBlockClicked(0));
            refs.ranks[1].blockButton.onClick.AddListener(() => OnPlayerBlockClicked(1));
            refs.ranks[2].blockButton.onClick.AddListener(() => OnPlayerBlockClicked(2));
            refs.ranks[3].blockButton.onClick.AddListener(() => OnPlayerBlockClicked(3));

            refs.ranks[0].reportButton.onClick.AddListener(() => OnPlayerReportClicked(0));
            refs.ranks[1].reportButton.onClick.AddListener(() => OnPlayerReportClicked(1));
            refs.ranks[2].reportButton.onClick.AddListener(() => OnPlayerReportClicked(2));
            refs.ranks[3].reportButton.onClick.AddListener(() => OnPlayerReportClicked(3));

            refs.ranks[0].addButton.onClick.AddListener(() => OnPlayerAddClicked(0));
            refs.ranks[1].addButton.onClick.AddListener(() => OnPlayerAddClicked(1));
            refs.ranks[2].addButton.onClick.AddListener(() => OnPlayerAddClicked(2));
            refs.ranks[3].addButton.onClick.AddListener(() => OnPlayerAddClicked(3));

            refs.exitButton.onClick.AddListener(OnExitButton);

            // Runs before Setup; button visibility depends only on playerStats and the local
            // player's friends and blacklist, not on the table contents.
            UpdatePlayerButtons();

            refs.statisticButton.onClick.AddListener(OnButtonClicked);

            SetupPlayerAvatars();

            // Setup fills the panels first so the stats panel already holds values when
            // ShowStats(true) plays its open animation.
            Setup();
            ShowStats(true);
        }
        
        /// <summary>
        /// Undoes what Show wired up; showing twice without a Hide in between would leave every
        /// rank button with two listeners.
        /// </summary>
        public override void Hide(Action onDone = null)
        {
            RemovePlayerAvatars();
            // The rank buttons hold only lambdas, which cannot be removed one by one, so all their
            // listeners are cleared; exit and statistic buttons below drop just the named
            // handlers.
            refs.ranks[0].playerButton.onClick.RemoveAllListeners();
            refs.ranks[1].playerButton.onClick.RemoveAllListeners();
            refs.ranks[2].playerButton.onClick.RemoveAllListeners();
            refs.ranks[3].playerButton.onClick.RemoveAllListeners();
            
            refs.ranks[0].blockButton.onClick.RemoveAllListeners();
            refs.ranks[1].blockButton.onClick.RemoveAllListeners();
            refs.ranks[2].blockButton.onClick.RemoveAllListeners();
            refs.ranks[3].blockButton.onClick.RemoveAllListeners();

            refs.ranks[0].reportButton.onClick.RemoveAllListeners();
            refs.ranks[1].reportButton.onClick.RemoveAllListeners();
            refs.ranks[2].reportButton.onClick.RemoveAllListeners();
            refs.ranks[3].reportButton.onClick.RemoveAllListeners();
            
            refs.ranks[0].addButton.onClick.RemoveAllListeners();
            refs.ranks[1].addButton.onClick.RemoveAllListeners();
            refs.ranks[2].addButton.onClick.RemoveAllListeners();
            refs.ranks[3].addButton.onClick.RemoveAllListeners();
            
            refs.exitButton.onClick.RemoveListener(OnExitButton);

            refs.statisticButton.onClick.RemoveListener(OnButtonClicked);
            
            // Called last so that refs and the portraits are still reachable while they are taken
            // down.
            base.Hide(onDone);
        }

        /// <summary>
        /// Recomputes visibility for the block, report and add buttons of all four rows; each
        /// action handler calls it again so a change to the friends list or blacklist shows at
        /// once.
        /// </summary>
        public void UpdatePlayerButtons()
        {
            ActivateButtonIfPlayer(refs.ranks[0].blockButton, 0);
            ActivateButtonIfPlayer(refs.ranks[1].blockButton, 1);
            ActivateButtonIfPlayer(refs.ranks[2].blockButton, 2);
            ActivateButtonIfPlayer(refs.ranks[3].blockButton, 3);

            ActivateButtonIfPlayer(refs.ranks[0].reportButton, 0);
            ActivateButtonIfPlayer(refs.ranks[1].reportButton, 1);
            ActivateButtonIfPlayer(refs.ranks[2].reportButton, 2);
            ActivateButtonIfPlayer(refs.ranks[3].reportButton, 3);

            ActivateButtonIfPlayer(refs.ranks[0].addButton, 0, true);
            ActivateButtonIfPlayer(refs.ranks[1].addButton, 1, true);
            ActivateButtonIfPlayer(refs.ranks[2].addButton, 2, true);
            ActivateButtonIfPlayer(refs.ranks[3].addButton, 3, true);
        }

        private void OnExitButton()
        {
            if (ExitButtonEvent != null)
            {
                ExitButtonEvent();
            }
        }

        /// <summary>
        /// Shows the button only for a human player other than the local one; with
        /// hasToBeNotFriends set, the player must also be neither in the local friends list nor
        /// blocked.
        /// </summary>
        private void ActivateButtonIfPlayer(Button button, int playerIdx, bool hasToBeNotFriends = false)
        {
            PlayerDetails localPlayerDetails = CommonNetworking.Instance.LocalPlayer.Details;
            // Rows at or beyond playerStats.Count keep their current state; their whole row is
            // hidden elsewhere, so the button is not seen.
            if (playerIdx < playerStats.Count)
            {
                string statPlayerId = playerStats[playerIdx].details.Id;

                PlayerDetails player = PlayerCollection.Instance.GetPlayerDetailsById(statPlayerId);

                bool update = true;

                // Only the add button passes true: a player already befriended or blocked gets no
                // add button, while block and report stay available.
                if (hasToBeNotFriends)
                {
                    PlayerDetails isFriend = CommonNetworking.Instance.LocalPlayer.Friends.Friends.Find(p => p.Id == player.Id);

                    bool isBlocked = CommonNetworking.Instance.LocalPlayer.Blacklist.IsBlocked(player);

                    // For example, a player in the friends list gives isFriend non-null, so update
                    // is false and the add button hides even though the player is human and
                    // remote.
                    update = (isFriend == null) && !isBlocked;
                }

                button.gameObject.SetActive(!player.IsAiPlayer() && player.Id != localPlayerDetails.Id && update);
            }
        }

        /// <summary>
        /// Captures the counts, dice table, play time and rule id from the snapshot at call time;
        /// later changes to the game state are not reflected until this runs again.
        /// </summary>
        public void SetupStatistics(ServerStatistics server, DelayedControllerEvent delayed, List<PlayerStatistics> stats)
        {
            serverStats = server;
            delayedEvent = delayed;
            roundCount = delayed.CyrevioGameState.Match.TurnNumber;
            devcardsCount = delayed.CyrevioGameState.DevCardStack.Cards.Count;
            diceValues = delayed.CyrevioGameState.StatisticState.ResourceDiceValues;
            gamePlayTime = delayed.GameState.GameStateInfo.PlayTime.Value;
            ruleId = delayed.CyrevioGameState.StaticState.RuleId;
            playerStats = stats;
            
            // Matches on the player's seat index rather than the Id string, so the local player's
            // row is selected by default.
            selectedPlayerIdx = playerStats.FindIndex(s => s.index == CommonNetworking.Instance.LocalPlayer.Details.Index);
            // Before the first Show there is no instance to draw into, and Show will call Setup
            // itself.
            if (screenInstance != null)
            {
                Setup();
            }
        }
        
        /// <summary>
        /// Plays the animator trigger that opens or closes the stats panel and swaps the toggle
        /// icon: the statistic icon shows while the panel is closed, the close icon while it is
        /// open.
        /// </summary>
        public void ShowStats(bool isShowingScreen)
        {
            Animator animator = screenInstance.GetComponent<Animator>(); 
            if (isShowingScreen)
            {
                animator.SetTrigger("ShowStatsPanel");
            }
            else
            {
                animator.SetTrigger("HideStatsPanel");
            }
            
            refs.statisticsImage.gameObject.SetActive(!isShowingScreen);
            refs.closeImage.gameObject.SetActive(isShowingScreen);
        }

        /// <summary>
        /// Takes a row position in playerStats, as PlayerClickedEvent delivers it, and redraws so
        /// backgrounds and the stats panel follow the new selection.
        /// </summary>
        public void ShowPlayerWithIndex(int playerIndex)
        {
            selectedPlayerIdx = playerIndex;
            Setup();
        }

        /// <summary>
        /// The rank lists run before the stats panel; neither reads what the other writes, so both
        /// just redraw from the stored fields.
        /// </summary>
        private void Setup()
        {
            SetupPlayersRankLists();
            SetupStatsPanel();
        }

        /// <summary>
        /// Builds one portrait per filled row, using the id that the row's PortraitConnection
        /// derives from the player's details.
        /// </summary>
        private void SetupPlayerAvatars()
        {
            for (int i = 0; i < 4; i++)
            {
                if (i < playerStats.Count)
                {
                    PlayerDetails playerDetail = playerStats[i].details;
                    PlayerPortraitConnection portraitConection = refs.ranks[i].portraitConnection;
                    String portraitId = portraitConection.GetIdForPortrait(playerDetail);
                    portraitConection.CreatePlayerPortrait(portraitId, playerDetail, true);
                }
            }
        }

        /// <summary>
        /// Walks the same rows as SetupPlayerAvatars, so each portrait created there is removed
        /// here while playerStats is unchanged.
        /// </summary>
        private void RemovePlayerAvatars()
        {
            for (int i = 0; i < 4; i++)
            {
                if (i < playerStats.Count)
                {
                    PlayerPortraitConnection portraitConection = refs.ranks[i].portraitConnection;
                    portraitConection.Remove(false);
                }
            }
        }

        /// <summary>
        /// Raises the event only when it has subscribers, since invoking a null delegate throws.
        /// </summary>
        private void TrySend(Action<int> action, int playerIndex)
        {
            if (action != null)
            {
                action(playerIndex);
            }
        }
        
        private void OnPlayerClicked(int playerIdx)
        {
            TrySend(PlayerClickedEvent, playerIdx);
        }

        /// <summary>
        /// Converts the row position to the player's PlayerCollection index via the Id before
        /// raising the event, then refreshes the buttons.
        /// </summary>
        private void OnPlayerReportClicked(int playerIdx)
        {
            string statPlayerId = playerStats[playerIdx].details.Id;

            int realIndex = PlayerCollection.Instance.GetPlayerIndexById(statPlayerId);
            TrySend(PlayerReportClickedEvent, realIndex);

            UpdatePlayerButtons();
        }

        private void OnPlayerAddClicked(int playerIdx)
        {
            string statPlayerId = playerStats[playerIdx].details.Id;

            int realIndex = PlayerCollection.Instance.GetPlayerIndexById(statPlayerId);
            TrySend(PlayerAddClickedEvent, realIndex);

            UpdatePlayerButtons();

            // Hides this row's add button even if the refresh just above left it active, so the
            // same player cannot be added twice from this screen.
            refs.ranks[playerIdx].addButton.gameObject.SetActive(false);
        }

        private void OnPlayerBlockClicked(int playerIdx)
        {
            string statPlayerId = playerStats[playerIdx].details.Id;

            int realIndex = PlayerCollection.Instance.GetPlayerIndexById(statPlayerId);
            TrySend(PlayerBlockClickedEvent, realIndex);
            
            UpdatePlayerButtons();
        }

        /// <summary>
        /// Only reports the toggle request; the listener decides whether to call ShowStats with
        /// true or false.
        /// </summary>
        private void OnButtonClicked()
        {
            if (ShowHideStatsButtonEvent != null)
            {
                ShowHideStatsButtonEvent();
            }
        }

        /// <summary>
        /// Fills the optional tournament ranking and both per-row panels; the tournament part runs
        /// only when serverStats is present and marks a tournament.
        /// </summary>
        private void SetupPlayersRankLists()
        {
            if (serverStats != null)
            {
                refs.tournamentStatisticsPanel.SetActive(serverStats.IsTournament);
                if (serverStats.IsTournament)
                {
                    refs.tournamentName.text = serverStats.TournamentInfo.Name;

                    // Open tournaments rank individual players, open guild tournaments rank
                    // guilds; other tournament types leave the tournament rows as they were.
                    if (serverStats.TournamentInfo.TournamentType == TournamentType.OPEN)
                    {
                        // Sorts serverStats.AllPlayersStats in place, highest EloBefore plus
                        // EloIncrease first; for example totals 1210 and 1185 put the 1210 player
                        // in slot 0.
                        serverStats.AllPlayersStats.Sort((a, b) => (b.EloBefore + b.EloIncrease).CompareTo(a.EloIncrease + a.EloBefore));

                        for (int i = 0; i < 4; ++i)
                        {
                            if (i < serverStats.AllPlayersStats.Count)
                            {
                                ServerStatistics.StatsForPlayer tournamentStats = serverStats.AllPlayersStats[i];
                                // Links the server entry back to the match statistics by player Id
                                // to get the display name and seat colour.
                                PlayerStatistics playerStat = playerStats.Find(p => p.details.Id == tournamentStats.PlayerId);

                                refs.tournamentRanks[i].playerPanel.SetActive(true);
                                refs.tournamentRanks[i].playerName.text = playerStat.details.Name;
                                refs.tournamentRanks[i].playerName.color = ColorHelper.GetHudColorBySlotId(playerStat.index);
                                refs.tournamentRanks[i].eloIncreaseImage.gameObject.SetActive(tournamentStats.TournamentEloIncrease > 0f);
                                refs.tournamentRanks[i].eloDecreaseImage.gameObject.SetActive(tournamentStats.TournamentEloIncrease < 0f);
                                refs.tournamentRanks[i].eloValue.text = tournamentStats.NewTournamentElo.ToString();
                                // A rank of zero or below shows "-" instead of a number.
                                refs.tournamentRanks[i].rankValue.text = tournamentStats.TournamentRank > 0 ? tournamentStats.TournamentRank.ToString() : "-";
                                // Rank change arrows are always hidden; only the Elo arrows follow
                                // the sign of TournamentEloIncrease.
                                refs.tournamentRanks[i].rankDecreaseImage.gameObject.SetActive(false);
                                refs.tournamentRanks[i].rankIncreaseImage.gameObject.SetActive(false);
                            }
                            else
                            {
                                refs.tournamentRanks[i].playerPanel.SetActive(false);
                            }
                        }
                    } 
                    else if (serverStats.TournamentInfo.TournamentType == TournamentType.OPEN_GUILD)
                    {
                        // Sorts serverStats.GuildStats in place, highest NewTournamentElo first.
                        serverStats.GuildStats.Sort((a, b) => b.NewTournamentElo.CompareTo(a.NewTournamentElo));

                        for (int i = 0; i < 4; ++i)
                        {
                            if (i < serverStats.GuildStats.Count)
                            {
                                ServerStatistics.StatsForGuild guildStats = serverStats.GuildStats[i];
                                TournamentGuildRank guildRank = serverStats.TournamentInfo.GuildRanks.Find(g => g.id == guildStats.GuildId);
                                // The guild row takes its colour from the first player in
                                // playerStats whose Id appears in that guild's playerIds.
                                PlayerStatistics playerStat = playerStats.Find(p => guildRank.playerIds.Contains(p.details.Id));

                                refs.tournamentRanks[i].playerPanel.SetActive(true);
                                refs.tournamentRanks[i].playerName.text = guildRank.name;
                                refs.tournamentRanks[i].playerName.color = ColorHelper.GetHudColorBySlotId(playerStat.index);
                                refs.tournamentRanks[i].eloIncreaseImage.gameObject.SetActive(guildStats.TournamentEloIncrease > 0f);
                                refs.tournamentRanks[i].eloDecreaseImage.gameObject.SetActive(guildStats.TournamentEloIncrease < 0f);
                                refs.tournamentRanks[i].eloValue.text = guildStats.NewTournamentElo.ToString();
                                refs.tournamentRanks[i].rankValue.text = guildStats.TournamentRank > 0 ? guildStats.TournamentRank.ToString() : "-";
                                refs.tournamentRanks[i].rankDecreaseImage.gameObject.SetActive(false);
                                refs.tournamentRanks[i].rankIncreaseImage.gameObject.SetActive(false);
                            }
                            else
                            {
                                refs.tournamentRanks[i].playerPanel.SetActive(false);
                            }
                        }
                    }
                }
            }
            else
            {
                refs.tournamentStatisticsPanel.SetActive(false);
            }

            // The knights and saviour columns are exclusive: IsCakOrCakSfExpansion shows saviour
            // and hides knights, otherwise the reverse.
            EnableIslandsColumn(CyrevioGameUtils.IsSeafarerOrCakSfExpansion(ruleId));
            EnableSaviourColumn(CyrevioGameUtils.IsCakOrCakSfExpansion(ruleId));
            EnableKnightsColumn(!CyrevioGameUtils.IsCakOrCakSfExpansion(ruleId));
            
            int bestRoads = 0;
            int bestIslands = 0;
            int bestVictory = 0;
            int bestSaviour = 0;
            int bestKnight = 0;
            
            // Fills each best value with the maximum across all players, used below to highlight
            // the leading cells.
            PlayerStatistics.GetMaxValues(delayedEvent, playerStats, ref bestRoads, ref bestIslands, ref bestVictory, ref bestSaviour, ref bestKnight);
           
            // First pass fills the table rows; only the visible one of the saviour and knight
            // cells gets a value.
            for (int i = 0; i < 4; ++i)
            {
                if (i < playerStats.Count)
                {
                    PlayerStatistics playerStat = playerStats[i];
                    
                    refs.ranks[i].tableRow.SetActive(true);
                    refs.ranks[i].playerName.text = playerStat.details.Name;

                    if (CyrevioGameUtils.IsCakOrCakSfExpansion(ruleId))
                    {
                        refs.ranks[i].saviourValue.text = playerStat.defenderOfCyrevioPoints.ToString();
                    }
                    else
                    {
                        refs.ranks[i].knightValue.text = playerStat.armySize.ToString();
                    }

                    refs.ranks[i].islandsValue.text = playerStat.islandPoints.ToString();

                    // Points from victory cards come from PlayerStatistics using the player's seat
                    // index, not the row position.
                    int progressCardVictoryPoints = PlayerStatistics.GetVictoryCardsPoints(delayedEvent, playerStat.index);
                    refs.ranks[i].victoryCardsValue.text = progressCardVictoryPoints.ToString();

                    int buildRoads = playerStat.roadsBuilt;
                    refs.ranks[i].roadValue.text = buildRoads.ToString();
                }
                else
                {
                    refs.ranks[i].tableRow.SetActive(false);
                }
            }

            // Second pass fills the rank list and colours the backgrounds, now that the best
            // values are known.
            for (int i = 0; i < 4; ++i)
            {
                if (i < playerStats.Count)
                {
                    refs.ranks[i].rankListPanel.SetActive(true);
                    
                    PlayerStatistics playerStat = playerStats[i];
                    
                    refs.ranks[i].rankListPlayerName.text = playerStat.details.Name;
                    refs.ranks[i].rankText.text = GetRankText(playerStat.rank);
                    refs.ranks[i].rankNumber.text = playerStat.rank.ToString();
                    refs.ranks[i].victoryPoints.text = playerStat.victoryPoints.ToString();
                    Image avatarBg = refs.ranks[i].avatarBgImage;
                    Color pColor = ColorHelper.GetHudColorBySlotId(playerStat.index);
                    // The avatar background keeps the player's colour; only its alpha marks the
                    // selected row.
                    float alpha = selectedPlayerIdx == i ? alphaForSelectedPlayerBg : alphaForNotSelectedPlayerBg;
                    avatarBg.color = new Color(pColor.r, pColor.g, pColor.b, alpha);

                    Color notBestColor = new Color(pColor.r, pColor.g, pColor.b, alphaForNotBestPlayer);

                    // A cell gets the full player colour only when the best value is above zero
                    // and this row matches it; ties highlight every matching row, and if all
                    // players built 0 roads nobody is highlighted.
                    refs.ranks[i].roadBg.color = (bestRoads > 0) && (bestRoads == playerStats[i].roadsBuilt) ? pColor : notBestColor;
                    refs.ranks[i].islandsBg.color = (bestIslands > 0) && (bestIslands == playerStats[i].islandPoints) ? pColor : notBestColor;
                    refs.ranks[i].saviourBg.color = (bestSaviour > 0) && (bestSaviour == playerStats[i].defenderOfCyrevioPoints) ? pColor : notBestColor;
                    refs.ranks[i].knightBg.color = (bestKnight > 0) && (bestKnight == playerStats[i].armySize) ? pColor : notBestColor;
                    // The rank cell is highlighted by selection rather than by value.
                    refs.ranks[i].rankBg.color = selectedPlayerIdx == i ? pColor : notBestColor;
                    int victoryCardsPoints = PlayerStatistics.GetVictoryCardsPoints(delayedEvent, playerStat.index);
                    refs.ranks[i].victoryCardsBg.color = (bestVictory > 0) && (bestVictory == victoryCardsPoints) ? pColor : notBestColor;
                }
                else
                {
                    refs.ranks[i].rankListPanel.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Uses progress-card points under Cak rules and development-card points otherwise, reading
        /// the rule id from the stored game state rather than from the ruleId field.
        /// </summary>
        private int GetVictoryCardsPoints(int playerIdx)
        {
            int vCardsPoint = 0;
            CyrevioGameState cyrevioGameState = delayedEvent.CyrevioGameState;
            CyrevioGameRuleId ruleId = cyrevioGameState.StaticState.RuleId;
            if (CyrevioGameUtils.IsCakOrCakSfExpansion(ruleId))
            {
                vCardsPoint = CakVictoryPointsRule.GetProgressCardVictoryPoints(playerIdx, cyrevioGameState);
            }
            else
            {
                vCardsPoint = BaseVictoryPointsRule.GetDevCardVictoryPoints(playerIdx, cyrevioGameState);
            }

            return vCardsPoint;
        }

        /// <summary>
        /// Toggles the header and each row's cell background, including rows whose table row is
        /// currently hidden.
        /// </summary>
        private void EnableIslandsColumn(bool show)
        {
            refs.ranksHeader.islands.gameObject.SetActive(show);

            foreach (ResultStatisticsReferences.NormalRank rank in refs.ranks)
            {
                rank.islandsBg.gameObject.SetActive(show);
            }
        }
        private void EnableKnightsColumn(bool show)
        {
            refs.ranksHeader.knight.gameObject.SetActive(show);
            
            foreach (ResultStatisticsReferences.NormalRank rank in refs.ranks)
            {
                rank.knightBg.gameObject.SetActive(show);
            }
        }
        private void EnableSaviourColumn(bool show)
        {
            refs.ranksHeader.saviour.gameObject.SetActive(show);
            
            foreach (ResultStatisticsReferences.NormalRank rank in refs.ranks)
            {
                rank.saviourBg.gameObject.SetActive(show);
            }
        }


        /// <summary>
        /// Fills the detail panel for the selected row, plus XP, Elo and karma when that row is the
        /// local player and the server sent local results.
        /// </summary>
        private void SetupStatsPanel()
        {
            PlayerDetails localPlayerDetails = CommonNetworking.Instance.LocalPlayer.Details;
            int localPlayerIdx = playerStats.FindIndex(s => s.index == localPlayerDetails.Index);

            // The local panel shows only for the local player's own row, because the server values
            // belong to the local player alone.
            if (serverStats != null && serverStats.LocalPlayersStats != null && selectedPlayerIdx == localPlayerIdx)
            {
                refs.localPlayerPanel.SetActive(true);

                
                ServerStatistics.StatsForPlayer localPlayersStats = serverStats.LocalPlayersStats;

                // XpEarned is shown divided by the boost, with the boost factor shown as a
                // separate label.
                int experience = localPlayersStats.XpEarned;
                string boostString = string.Empty;
                if (localPlayerDetails.XpBoost > 1)
                {
                    // For example XpEarned 300 with XpBoost 2 displays "+150" and "x2"; with a
                    // boost of 1 or less the full 300 shows and the boost text stays empty.
                    experience = (int)((float)experience / localPlayerDetails.XpBoost);
                    boostString = "x" + localPlayerDetails.XpBoost;
                }
                SetPlusMinusText(experience, refs.experience);

                // The boost label is optional in the layout, and it is shown only when some
                // experience was earned and a boost above 1 applies.
                if (refs.experienceBoost != null)
                {
                    refs.experienceBoost.gameObject.SetActive(experience > 0f && localPlayerDetails.XpBoost > 1f);
                    refs.experienceBoost.text = boostString;
                }

                // Elo and karma are only meaningful for multiplayer matches; otherwise both are
                // hidden and the Elo label is reset to "-".
                if (CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning)
                {
                    refs.elo.gameObject.SetActive(true);
                    refs.karmaPanel.gameObject.SetActive(true);

                    float localPlayerElo = localPlayersStats.EloIncrease;
                    SetPlusMinusText(localPlayerElo, refs.elo);

                    int currentLocalPlayerKarma = localPlayersStats.NewKarma;
                    // Lights one star per karma point, so NewKarma 3 enables stars 0 to 2 and
                    // disables 3 and 4; values above 5 still light only five.
                    for (int i = 0; i < 5; ++i)
                    {
                        bool show = currentLocalPlayerKarma > i;
                        refs.karmaStars[i].enabled = show;
                    }
                }
                else
                {
                    refs.elo.gameObject.SetActive(false);
                    refs.karmaPanel.gameObject.SetActive(false);
                    SetText("-", refs.elo);
                }
            }
            else if (refs.localPlayerPanel != null)
            {
                refs.localPlayerPanel.SetActive(false);
            }

            // Build, trade and robber counts come from the selected row's own statistic state;
            // play time, rounds and dice below are shared across all players.
            PlayerStatisticState playerState = playerStats[selectedPlayerIdx].statisticState;
            
            int playerBuildCities = playerState.CitiesBuild;
            SetText(playerBuildCities.ToString(), refs.builtCities);

            int playerBuildRoads = playerState.RoadsBuild;
            SetText(playerBuildRoads.ToString(), refs.builtRoads);
            
            int playerBuildSettlements = playerState.SettlementsBuild;
            SetText(playerBuildSettlements.ToString(), refs.builtSettlements);

            int successfullTrades = playerState.SuccessfullTrades;
            SetText(successfullTrades.ToString(), refs.ressourceTrades);
            
            int robbersCount = playerState.RobbedCount;
            SetText(robbersCount.ToString(), refs.robbersCount);
            
            // The ticks are formatted as days, hours, minutes and seconds, so 36,000,000,000
            // ticks, one hour, display as "00:01:00:00".
            TimeSpan t = new TimeSpan(gamePlayTime);
            string playTime = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}",
                    t.Days, 
                    t.Hours, 
                    t.Minutes, 
                    t.Seconds);
            
            SetText(playTime, refs.playTime);
            SetText(roundCount.ToString(), refs.roundCount);

            // The dev card count is still written while its panel is hidden under Cak rules.
            refs.devCardsPanel.SetActive(!CyrevioGameUtils.IsCakOrCakSfExpansion(ruleId));
            SetText(devcardsCount.ToString(), refs.devcardsCount);

            // Finds the largest single roll count as the scale for the bar chart and sums all
            // counts as the total number of rolls.
            int maxValue = 0;
            int rollsCount = 0;
            foreach (int value in diceValues.Values)
            {
                rollsCount += value;
                if (value > 0 && value > maxValue)
                {
                    maxValue = value;
                }
            }

            refs.diceMaxCount.text = maxValue > 0 ? maxValue.ToString() : "0";
            refs.rollsCount.text = rollsCount.ToString();

            // Slot i-2 of the labels and bars shows value i, so values 2 to 12 use slots 0 to 10.
            for (int i = 2; i < 13; ++i)
            {
                int count = 0;
                if (diceValues.ContainsKey(i))
                {
                    count = diceValues[i];
                }

                LocalizedTextComponent ltc = refs.diceValues[i-2];
                ltc.text = count.ToString();
                Image image = refs.diceDiagrams[i-2];
                // Bars scale to the most frequent value: with 7 rolled 10 times and 6 rolled 5
                // times, the 7 bar is full and the 6 bar half full; with no rolls every bar is
                // empty.
                image.fillAmount = maxValue > 0 ? (float)count / (float) maxValue : 0;
            }
            
        }

        /// <summary>
        /// Positive numbers get a leading "+", negatives keep their own "-"; zero shows as "0" in
        /// green, and only negatives turn red.
        /// </summary>
        private void SetPlusMinusText(float number, LocalizedTextComponent label)
        {
            string text = number.ToString();

            if (number > 0)
            {
                text = "+" + text;
            }

            label.text = text;
            label.color = number < 0? Color.red : Color.green;
        }

        private void SetText(string text, LocalizedTextComponent textComp)
        {
            textComp.text = text;
        }

        /// <summary>
        /// Ranks 1 to 3 map to localized medal texts; any other rank yields an empty label while
        /// the rank number is still shown.
        /// </summary>
        private string GetRankText(int rank)
        {
            switch (rank)
            {
                case 1:
                    return new LString("rank_gold").ToString();
                case 2:
                    return new LString("rank_silver").ToString();
                case 3:
                    return new LString("rank_bronze").ToString();
                default:
                    return string.Empty;
            }
        }

        #endregion
    }
}
