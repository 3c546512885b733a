/*
 * Player ranking list: stores the tournament, then fills its slots from the tournament's player
 * ranks.
 */
using Common.Net;

namespace GameHub.Screens
{
    public class PlayerRankListPanel : BaseRanklistPanel<TournamentPlayerRankEntry, TournamentPlayerRank>
    {
        public override void Setup(TournamentInformation ti)
        {
            base.Setup(ti);

            this.UpdateListOfSlots(ti.PlayerRanks);
        }
    }
}
