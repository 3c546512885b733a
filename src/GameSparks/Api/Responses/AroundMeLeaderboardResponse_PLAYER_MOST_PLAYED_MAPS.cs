/*
 * Wraps an around-me leaderboard reply and exposes its data, first and last lists as typed
 * entries. Each getter builds a new enumerable over the named list, with a lambda that wraps each
 * item as an entry.
 */
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
	public class AroundMeLeaderboardResponse_PLAYER_MOST_PLAYED_MAPS : AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_PLAYER_MOST_PLAYED_MAPS (GSData data) : base(data)
		{
		}
		public GSEnumerable<_LeaderboardEntry_PLAYER_MOST_PLAYED_MAPS> Data_PLAYER_MOST_PLAYED_MAPS{
			// Builds a new enumerable on every get, so repeated reads rewrap the same list.
			get{return new GSEnumerable<_LeaderboardEntry_PLAYER_MOST_PLAYED_MAPS>(response.GetObjectList("data"), (data) => { return new _LeaderboardEntry_PLAYER_MOST_PLAYED_MAPS(data);});}
		}
		public GSEnumerable<_LeaderboardEntry_PLAYER_MOST_PLAYED_MAPS> First_PLAYER_MOST_PLAYED_MAPS{
			get{return new GSEnumerable<_LeaderboardEntry_PLAYER_MOST_PLAYED_MAPS>(response.GetObjectList("first"), (data) => { return new _LeaderboardEntry_PLAYER_MOST_PLAYED_MAPS(data);});}
		}
		public GSEnumerable<_LeaderboardEntry_PLAYER_MOST_PLAYED_MAPS> Last_PLAYER_MOST_PLAYED_MAPS{
			get{return new GSEnumerable<_LeaderboardEntry_PLAYER_MOST_PLAYED_MAPS>(response.GetObjectList("last"), (data) => { return new _LeaderboardEntry_PLAYER_MOST_PLAYED_MAPS(data);});}
		}
	}
}
