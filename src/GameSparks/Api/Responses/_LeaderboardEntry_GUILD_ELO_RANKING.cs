/*
 * Adds two nullable numeric columns, read from the keys "LAST-ELO" and "SUM-COUNT", to a standard
 * leaderboard row.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;


namespace GameSparks.Api.Responses
{
    public class _LeaderboardEntry_GUILD_ELO_RANKING : LeaderboardDataResponse._LeaderboardData
    {  
        public _LeaderboardEntry_GUILD_ELO_RANKING(GSData data) : base(data){}
        public long? LAST_ELO{
            // The stored key uses a hyphen while the property uses an underscore, so renaming one
            // does not rename the other.
            get{return response.GetNumber("LAST-ELO");}
        }
        public long? SUM_COUNT{
            // Nullable, so a row without this column gives null rather than zero.
            get{return response.GetNumber("SUM-COUNT");}
        }
    }
}
