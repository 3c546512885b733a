/*
 * Gives typed access to PLAYER_GAMES_WON leaderboard replies. The entry class reads a single count
 * field. The data and around-me response classes each expose data, first and last lists from the
 * same keys; they differ only in their base class. Every list getter builds a fresh GSEnumerable
 * over the raw list and wraps each element in the entry class as it is read.
 */
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
	public class _LeaderboardEntry_PLAYER_GAMES_WON : LeaderboardDataResponse._LeaderboardData
	{
		public _LeaderboardEntry_PLAYER_GAMES_WON (GSData data) : base(data){}
		/// <summary>
		/// The property name uses an underscore because the hyphen in the key is not valid in a C#
		/// identifier. The string literal is what must match the reply.
		/// </summary>
		public long? SUM_COUNT{
			get{return response.GetNumber("SUM-COUNT");}
		}
	}
	
	public class LeaderboardDataResponse_PLAYER_GAMES_WON : LeaderboardDataResponse
	{
		public LeaderboardDataResponse_PLAYER_GAMES_WON (GSData data) : base(data){}

		public GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_WON> Data_PLAYER_GAMES_WON{ 
			get {
				// The enumerable is rebuilt on each get; keep the result if you iterate it more
				// than once.
				return new GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_WON>(response.GetObjectList("data"), (data) => { return new _LeaderboardEntry_PLAYER_GAMES_WON(data);}); 
			} 
		}
		public GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_WON> First_PLAYER_GAMES_WON{ 
			get {
				return new GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_WON>(response.GetObjectList("first"), (data) => { return new _LeaderboardEntry_PLAYER_GAMES_WON(data);}); 
			} 
		}
		public GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_WON> Last_PLAYER_GAMES_WON{ 
			get {
				return new GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_WON>(response.GetObjectList("last"), (data) => { return new _LeaderboardEntry_PLAYER_GAMES_WON(data);}); 
			} 
		}
	}

	/// <summary>
	/// This class repeats the data response's lists with the same keys, so edits should be kept in
	/// step.
	/// </summary>
	public class AroundMeLeaderboardResponse_PLAYER_GAMES_WON : AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_PLAYER_GAMES_WON (GSData data) : base(data){}

		public GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_WON> Data_PLAYER_GAMES_WON{ 
			get {
				return new GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_WON>(response.GetObjectList("data"), (data) => { return new _LeaderboardEntry_PLAYER_GAMES_WON(data);}); 
			} 
		}
		public GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_WON> First_PLAYER_GAMES_WON{ 
			get {
				return new GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_WON>(response.GetObjectList("first"), (data) => { return new _LeaderboardEntry_PLAYER_GAMES_WON(data);}); 
			} 
		}
		public GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_WON> Last_PLAYER_GAMES_WON{ 
			get {
				return new GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_WON>(response.GetObjectList("last"), (data) => { return new _LeaderboardEntry_PLAYER_GAMES_WON(data);}); 
			} 
		}
	}
}
