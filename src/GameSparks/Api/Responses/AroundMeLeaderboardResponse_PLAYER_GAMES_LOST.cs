/*
 * Gives typed access to PLAYER_GAMES_LOST leaderboard replies. The entry class reads a single
 * count field. The data and around-me response classes each expose data, first and last lists from
 * the same keys; they differ only in their base class. Every list getter builds a new GSEnumerable
 * over the raw list and wraps each element in the entry class.
 */
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
	public class _LeaderboardEntry_PLAYER_GAMES_LOST : LeaderboardDataResponse._LeaderboardData
	{
		public _LeaderboardEntry_PLAYER_GAMES_LOST (GSData data) : base(data){}
		/// <summary>
		/// The key contains a hyphen, which a C# identifier cannot hold, so the property name uses
		/// an underscore. A renamed key must be updated in the string, not the property name.
		/// </summary>
		public long? SUM_COUNT{
			get{return response.GetNumber("SUM-COUNT");}
		}
	}
	
	public class LeaderboardDataResponse_PLAYER_GAMES_LOST : LeaderboardDataResponse
	{
		public LeaderboardDataResponse_PLAYER_GAMES_LOST (GSData data) : base(data){}

		public GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_LOST> Data_PLAYER_GAMES_LOST{ 
			get {
				// The enumerable is rebuilt on each get, so iterating twice means calling
				// GetObjectList twice.
				return new GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_LOST>(response.GetObjectList("data"), (data) => { return new _LeaderboardEntry_PLAYER_GAMES_LOST(data);}); 
			} 
		}
		public GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_LOST> First_PLAYER_GAMES_LOST{ 
			get {
				return new GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_LOST>(response.GetObjectList("first"), (data) => { return new _LeaderboardEntry_PLAYER_GAMES_LOST(data);}); 
			} 
		}
		public GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_LOST> Last_PLAYER_GAMES_LOST{ 
			get {
				return new GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_LOST>(response.GetObjectList("last"), (data) => { return new _LeaderboardEntry_PLAYER_GAMES_LOST(data);}); 
			} 
		}
	}

	/// <summary>
	/// This class has the same three lists as the data response above; edits should be kept in
	/// step.
	/// </summary>
	public class AroundMeLeaderboardResponse_PLAYER_GAMES_LOST : AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_PLAYER_GAMES_LOST (GSData data) : base(data){}

		public GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_LOST> Data_PLAYER_GAMES_LOST{ 
			get {
				return new GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_LOST>(response.GetObjectList("data"), (data) => { return new _LeaderboardEntry_PLAYER_GAMES_LOST(data);}); 
			} 
		}
		public GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_LOST> First_PLAYER_GAMES_LOST{ 
			get {
				return new GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_LOST>(response.GetObjectList("first"), (data) => { return new _LeaderboardEntry_PLAYER_GAMES_LOST(data);}); 
			} 
		}
		public GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_LOST> Last_PLAYER_GAMES_LOST{ 
			get {
				return new GSEnumerable<_LeaderboardEntry_PLAYER_GAMES_LOST>(response.GetObjectList("last"), (data) => { return new _LeaderboardEntry_PLAYER_GAMES_LOST(data);}); 
			} 
		}
	}
}
