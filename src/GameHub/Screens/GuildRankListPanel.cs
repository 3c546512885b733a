/*
 * Guild ranking list: stores the tournament, then fills its slots from the tournament's guild
 * ranks.
 */
using Common.Net;

namespace GameHub.Screens
{
    public class GuildRankListPanel : BaseRanklistPanel<TournamentGuildRankEntry, TournamentGuildRank>
    {
        public override void Setup(TournamentInformation ti)
        {
            base.Setup(ti);

            this.UpdateListOfSlots(ti.GuildRanks);
        }
    }
}
