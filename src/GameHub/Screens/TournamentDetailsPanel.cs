/*
 * Detail screen for one tournament. It shows the name, description, dates, fee, elo and level
 * limits, minimum karma as stars, coin rewards, and which expansions are used. It also shows the
 * local player's own player or guild row, plus a top list once the tournament is completed. Setup
 * fills everything from the given information and can be called again for another tournament,
 * since it resets the reused rows and fields first. Row clicks are re-raised as id events, the
 * ranklist button raises ShowRanklistEvent, and Show and Hide add and remove the button listeners
 * in pairs.
 */
using System;
using Common.Net;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
    public class TournamentDetailsPanel : BasePanel
    {
        [SerializeField]
        private LocalizedTextComponent tournamentName;

        [SerializeField]
        private LocalizedTextComponent description;

        [SerializeField]
        private LocalizedTextComponent startTime;

        [SerializeField]
        private LocalizedTextComponent endTime;

        [SerializeField]
        private LocalizedTextComponent elo;

        /// <summary>
        /// One object per karma star; SetKarmaStars expects at least five.
        /// </summary>
        [SerializeField]
        private GameObject[] karmaStars;

        [SerializeField]
        private LocalizedTextComponent level;

        [SerializeField]
        private LocalizedTextComponent costs;

        [SerializeField]
        private Image expansionsBaseGame;

        [SerializeField]
        private Image expansionsCak;

        [SerializeField]
        private Image expansionsSF;

        [SerializeField]
        private Image expansionsRivals;

        [SerializeField]
        private Image expansionsRivalsDT;

        [SerializeField]
        private Image expansionsRivalsGT;

        [SerializeField]
        private LocalizedTextComponent[] rewardValues;

        [SerializeField]
        private TournamentPlayerRankEntry myPlayerRankEntry;

        [SerializeField]
        private TournamentGuildRankEntry myGuildRankEntry;

        [SerializeField]
        private GameObject top5panel;

        [SerializeField]
        private TournamentPlayerRankEntry[] top5PlayerRankEntries;

        [SerializeField]
        private TournamentGuildRankEntry[] top5GuildRankEntries;

        [SerializeField]
        private Button ranklistButton;

        [SerializeField]
        private Button joinButton;

        [SerializeField]
        private Button quitButton;

        /// <summary>
        /// Alpha for the icon of an expansion the tournament does not use; icons of used expansions
        /// get full alpha.
        /// </summary>
        [SerializeField]
        private float alphaForDisabledExpansion = 0.3f;


        public event Action ShowRanklistEvent;

        public event Action<string> ShowPlayerProfileContextEvent;

        public event Action<string> ShowGuildContextEvent;


        public TournamentInformation Info { get; private set; }


        protected override void Awake()
        {
            base.Awake();
            // Handlers for the fixed own row and top slots are attached once here, because these
            // slots are reused for every tournament that is shown.
            this.myPlayerRankEntry.ShowAvatarEvent += this.OnShowAvatar;
            this.myPlayerRankEntry.ShowElementProfileEvent += this.OnShowPlayerProfile;

            // add events for top5
            foreach (var elem in this.top5PlayerRankEntries)
            {
                elem.ShowAvatarEvent += this.OnShowAvatar;
                elem.ShowElementProfileEvent += this.OnShowPlayerProfile;
            }

            foreach (var guildElem in this.top5GuildRankEntries)
            {
                guildElem.ShowElementProfileEvent += this.OnShowGuild;
            }
        }


        public void Setup(TournamentInformation info)
        {
            this.Info = info;
            // Clears the avatar toggle on the own player row and on the top player slots, so none
            // stays toggled from an earlier tournament.
            ResetRankEntries(); 
            
            // Icons are set before the null check, so with no information every icon is dimmed.
            this.SetAlphaForExpansion(this.expansionsBaseGame, ExpansionsEnum.CyrevioBaseGame);
            this.SetAlphaForExpansion(this.expansionsSF, ExpansionsEnum.CyrevioSeafarer);
            this.SetAlphaForExpansion(this.expansionsCak, ExpansionsEnum.CyrevioCitiesAndKnights);
            this.SetAlphaForExpansion(this.expansionsRivals, ExpansionsEnum.RivalsBaseGame);
            this.SetAlphaForExpansion(this.expansionsRivalsGT, ExpansionsEnum.RivalsAgeOfEnlightenment);
            this.SetAlphaForExpansion(this.expansionsRivalsDT, ExpansionsEnum.RivalsAgeOfDarkness);

            // With no information, the limit, fee and reward fields show "-" and the method stops
            // there; the name, description and dates keep their previous text.
            if (this.Info == null)
            {
                this.SetAllValuesToZero();
                return;
            }

            this.tournamentName.text = info.Name;
            this.description.text = info.Description;

            bool amInRankings = false;
            string myId = CommonNetworking.Instance.LocalPlayer.Details.Id;
            
            // The own guild row is switched off and both own rows are disabled; the branch below
            // enables only the one that matches the tournament type.
            this.myGuildRankEntry.gameObject.SetActive(false);
            this.myGuildRankEntry.enabled = false;
            this.myPlayerRankEntry.enabled = false;

            if (this.Info.TournamentType == TournamentType.OPEN)
            {
                // The own row is shown when the ranklist does not exclude the local player's rank,
                // and Setup runs only when a rank with the local id was found.
                var myRank = this.Info.PlayerRanks.Find((TournamentPlayerRank p) => p.id == myId);
                amInRankings = !this.Info.IsPlayerExcludedFromRanklist(myRank);
                this.myPlayerRankEntry.enabled = amInRankings;
                this.myPlayerRankEntry.gameObject.SetActive(amInRankings);
                if (myRank != null)
                {
                    this.myPlayerRankEntry.Setup(myRank, this.Info);
                }
            }
            else if (this.Info.TournamentType == TournamentType.OPEN_GUILD)
            {
                // The local player's guild is the first guild whose member ids contain the local
                // id.
                var myGuildRank = this.Info.GuildRanks.Find((TournamentGuildRank g) => g.playerIds.Contains(myId));
                amInRankings = !this.Info.IsGuildExcludedFromRanklist(myGuildRank);
                this.myGuildRankEntry.enabled = amInRankings;
                this.myGuildRankEntry.gameObject.SetActive(amInRankings);
                if (myGuildRank != null)
                {
                    this.myGuildRankEntry.Setup(myGuildRank, this.Info);
                }
            }

            // Resetting first means reward slots beyond the number of coin rewards keep "-". With
            // three rewards and five slots, slots 3 and 4 show "-"; rewards beyond the slot count
            // are not shown.
            this.SetAllValuesToZero();

            for (var i = 0; i < Info.CoinRewards.Length; i++)
            {
                if (i < this.rewardValues.Length)
                {
                    this.rewardValues[i].text = Info.CoinRewards[i].ToString();
                }
            }

            this.startTime.text = Info.StartDate.ToString();
            this.endTime.text = Info.EndDate.ToString();
            // A fee of zero or less is shown as "-".
            this.costs.text = Info.ParticipationFee > 0 ? Info.ParticipationFee.ToString() : "-";
            SetMinMaxValues(this.elo, Info.MinElo, Info.MaxElo);
            SetMinMaxValues(this.level, Info.MinLevel, Info.MaxLevel);
            this.SetKarmaStars(Info.MinKarma);
            SetupTop5();
            SetupButtonsEnabled();
        }

        private void ResetRankEntries()
        {
            myPlayerRankEntry.SetToggleActive(false);
            foreach (var slot in top5PlayerRankEntries)
            {
                slot.SetToggleActive(false);
            }
        }
        
        public override void Show(Action onDone = null)
        {
            base.Show(onDone);
            
            // Listeners added here are removed in Hide, so each Show should be matched by a Hide
            // to avoid duplicate handlers.
            this.ranklistButton.onClick.AddListener(this.OnRanklistClicked);
            this.joinButton.onClick.AddListener(this.OnJoinClicked);
            this.quitButton.onClick.AddListener(this.OnQuitClicked);
        }


        public override void Hide(Action onDone = null, bool instantly = false)
        {
            this.ranklistButton.onClick.RemoveListener(this.OnRanklistClicked);
            this.joinButton.onClick.RemoveListener(this.OnJoinClicked);
            this.quitButton.onClick.RemoveListener(this.OnQuitClicked);
            base.Hide(onDone, instantly);
        }


        private void SetupButtonsEnabled()
        {
            // The ranklist button appears only when the list for this tournament type has entries.
            bool ranklistEnabled = (this.Info.TournamentType == TournamentType.OPEN && this.Info.PlayerRanks.Count > 0) || (this.Info.TournamentType == TournamentType.OPEN_GUILD && this.Info.GuildRanks.Count > 0);
            this.ranklistButton.gameObject.SetActive(ranklistEnabled);
            string ownPlayerId = CommonNetworking.Instance.LocalPlayer.Details.Id;
            // Join and quit are never both visible. Join needs the local player not to be a
            // participant, and quit needs them to be one. A completed tournament, or the local id
            // among the quitters, hides both.
            bool joinEnabled = this.Info.TournamentState != TournamentState.COMPLETED && !this.Info.ParticipantIds.Contains(ownPlayerId) && !Info.QuitterIds.Contains(ownPlayerId);
            this.joinButton.gameObject.SetActive(joinEnabled);
            bool quitEnabled = this.Info.TournamentState != TournamentState.COMPLETED && this.Info.ParticipantIds.Contains(ownPlayerId) && !Info.QuitterIds.Contains(ownPlayerId);
            this.quitButton.gameObject.SetActive(quitEnabled);
        }


        private void OnShowAvatar(BaseLeaderboardEntry slot, bool toggled)
        {
            // do nothing.
        }

        private void OnShowGuild(BaseLeaderboardEntry obj)
        {
            if (this.ShowGuildContextEvent != null)
            {
                // Passes on the guild id taken from the row's data object.
                this.ShowGuildContextEvent(obj.DataObject.Id);
            }
        }

        private void OnShowPlayerProfile(BaseLeaderboardEntry obj)
        {
            if (this.ShowPlayerProfileContextEvent != null)
            {
                this.ShowPlayerProfileContextEvent(obj.DataObject.Id);
            }
        }

        private void OnRanklistClicked()
        {
            if (this.ShowRanklistEvent != null)
            {
                this.ShowRanklistEvent();
            }
        }


        private void OnJoinClicked()
        {
        }


        private void OnQuitClicked()
        {
        }


        private void SetAlphaForExpansion(Image expansionImage, ExpansionsEnum expansion)
        {
            if (expansionImage != null)
            {
                // The tint is white, so only the alpha changes: 1 when the tournament's selected
                // expansions include this one, otherwise alphaForDisabledExpansion.
                var alpha = this.Info != null && this.Info.SelectedExpansions.Contains(expansion) ? 1f : this.alphaForDisabledExpansion;
                var colorWithAlpha = new Color(1f, 1f, 1f, alpha);
                expansionImage.color = colorWithAlpha;
            }
        }


        private void SetKarmaStars(int karma)
        {
            // Turns on the first stars up to the karma value. Karma 3 shows stars 0 to 2, karma 0
            // or less shows none, and any value of 5 or more shows all five.
            for (int i = 0; i < 5; i++)
            {
                var active = karma > i;
                this.karmaStars[i].SetActive(active);
            }
        }


        private void SetMinMaxValues(LocalizedTextComponent textcomp, int min, int max)
        {
            // A negative bound counts as unset. Min 1000 and max 2000 gives "1000 - 2000", min
            // 1000 alone gives "1000", max 2000 alone gives "2000", and both negative gives "-".
            string value = "-";
            if (min >= 0)
            {
                value = min.ToString();
            }
            if (max >= 0)
            {
                if (min >= 0)
                {
                    value += " - ";
                }
                value += max.ToString();
            }
            textcomp.text = value;
        }


        private void SetAllValuesToZero()
        {
            // Fields get "-" rather than a number, and all karma stars are hidden.
            this.costs.text = "-";
            this.elo.text = "-";
            this.SetKarmaStars(0);
            this.level.text = "-";
            foreach (var reward in this.rewardValues)
            {
                reward.text = "-";
            }
        }

        private void SetupTop5()
        {
            // reset
            foreach (var elem in this.top5GuildRankEntries)
            {
                elem.gameObject.SetActive(false);
                elem.enabled = false;
            }

            foreach (var elem in this.top5PlayerRankEntries)
            {
                elem.gameObject.SetActive(false);
                elem.enabled = false;
            }


            bool at_least_on_one_rank_is_filled = false;

            // Top slots are filled only for completed tournaments, taken from the start of the
            // rank list in list order, up to the number of slots.
            if (this.Info.TournamentState == TournamentState.COMPLETED)
            {
                if (this.Info.TournamentType == TournamentType.OPEN)
                {
                    for (int i = 0; i < this.top5PlayerRankEntries.Length; i++)
                    {
                        if (this.Info.PlayerRanks.Count > i)
                        {
                            var rank = this.Info.PlayerRanks[i];
                            var elem = this.top5PlayerRankEntries[i];
                            // A slot is shown only if its rank is above zero, but it is set up
                            // either way. Example: with ranks numbered 1, 2 and 0 and five slots,
                            // slots 0 and 1 are shown, slot 2 is set up but hidden, and slots 3
                            // and 4 stay hidden.
                            var active = rank.rank > 0;
                            elem.gameObject.SetActive(active);
                            elem.enabled = active;
                            elem.Setup(rank, this.Info);

                            if (active)
                            {
                                at_least_on_one_rank_is_filled = true;
                            }
                        }
                    }
                }
                else if (this.Info.TournamentType == TournamentType.OPEN_GUILD)
                {
                    for (int i = 0; i < this.top5GuildRankEntries.Length; i++)
                    {
                        if (this.Info.GuildRanks.Count > i)
                        {
                            var rank = this.Info.GuildRanks[i];
                            var elem = this.top5GuildRankEntries[i];
                            var active = rank.rank > 0;
                            elem.gameObject.SetActive(active);
                            elem.enabled = active;
                            elem.Setup(rank, this.Info);

                            if (active)
                            {
                                at_least_on_one_rank_is_filled = true;
                            }
                        }
                    }
                }
            }

            // The top panel is hidden unless at least one slot is shown.
            this.top5panel.SetActive(at_least_on_one_rank_is_filled);
        }
    }
}
