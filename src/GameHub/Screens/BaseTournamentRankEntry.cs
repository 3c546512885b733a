/*
 * Abstract base for one tournament ranking row, which holds the rank element and the tournament it
 * shows. Setup stores both before asking the subclass for tooltip text through GetInfo, because
 * that text is built from them. It then passes the element's id, name, rank and elo to the base
 * leaderboard row.
 */
using Common.Net;
using UnityEngine;

namespace GameHub.Screens
{
    public abstract class BaseTournamentRankEntry<T> : BaseLeaderboardEntry where T : BaseTournamentRank
    {
        public T RankEntry { get; private set; }
        public int Rank { get; private set; }
        public int Elo { get; private set; }
        protected TournamentInformation info;

        protected BaseTournamentRankEntry()
        {
        }

        public void Setup(T element, TournamentInformation ti)
        {
            this.info = ti;
            this.RankEntry = element;

            this.tooltipComponent.Text = this.GetInfo();

            this.UpdateInfoData();
        }

        public void DestroyEntry()
        {
            Destroy(this.gameObject);
        }
        public virtual void UpdateInfoData()
        {
            this.Setup(RankEntry.id, RankEntry.name, RankEntry.rank, RankEntry.elo, LeaderBoardType.Player);
        }

        #region Abstract Methods

        protected abstract string GetInfo();

        #endregion
    }
}
