/*
 * Extends the base leaderboard row with a nullable COUNT_WON number, read from the COUNT-WON key.
 */
using GameSparks.Core;

namespace GameSparks.Api.Responses{
	public class _LeaderboardEntry_PLAYER_MOST_PLAYED_EXPANSIONS : LeaderboardDataResponse._LeaderboardData{
		public _LeaderboardEntry_PLAYER_MOST_PLAYED_EXPANSIONS (GSData data) : base(data){}
		public long? COUNT_WON{
			// C# names cannot contain hyphens, so the key and the property name differ.
			get{return response.GetNumber("COUNT-WON");}
		}
	}
}
