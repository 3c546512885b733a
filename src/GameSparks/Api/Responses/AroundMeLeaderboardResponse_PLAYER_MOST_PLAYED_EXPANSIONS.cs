/*
 * Wraps an around-me leaderboard reply and exposes its data, first and last lists as entries typed
 * for this leaderboard. Each property getter reads the named object list from the response and
 * pairs it with a lambda that turns each element into an entry object. It builds a new enumerable
 * on every access, so nothing is cached between reads.
 */
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
	public class AroundMeLeaderboardResponse_PLAYER_MOST_PLAYED_EXPANSIONS : AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_PLAYER_MOST_PLAYED_EXPANSIONS (GSData data) : base(data)
		{
		}
		/// <summary>
		/// Reads the data list from the response. Each item becomes an entry through the factory
		/// lambda.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_PLAYER_MOST_PLAYED_EXPANSIONS> Data_PLAYER_MOST_PLAYED_EXPANSIONS{
			get{return new GSEnumerable<_LeaderboardEntry_PLAYER_MOST_PLAYED_EXPANSIONS>(response.GetObjectList("data"), (data) => { return new _LeaderboardEntry_PLAYER_MOST_PLAYED_EXPANSIONS(data);});}
		}
		public GSEnumerable<_LeaderboardEntry_PLAYER_MOST_PLAYED_EXPANSIONS> First_PLAYER_MOST_PLAYED_EXPANSIONS{
			// Same as the data list above, but for the first list.
			get{return new GSEnumerable<_LeaderboardEntry_PLAYER_MOST_PLAYED_EXPANSIONS>(response.GetObjectList("first"), (data) => { return new _LeaderboardEntry_PLAYER_MOST_PLAYED_EXPANSIONS(data);});}
		}
		public GSEnumerable<_LeaderboardEntry_PLAYER_MOST_PLAYED_EXPANSIONS> Last_PLAYER_MOST_PLAYED_EXPANSIONS{
			get{return new GSEnumerable<_LeaderboardEntry_PLAYER_MOST_PLAYED_EXPANSIONS>(response.GetObjectList("last"), (data) => { return new _LeaderboardEntry_PLAYER_MOST_PLAYED_EXPANSIONS(data);});}
		}
	}
}
