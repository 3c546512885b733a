/*
 * Gives typed access to PLAYER_ELO_RANKING leaderboard replies. The entry class adds ELO-specific
 * getters on top of the base leaderboard entry. Two response classes, one for data requests and
 * one for around-me requests, expose the same three entry lists read from the same keys; they
 * differ only in their base class. Each list getter builds a fresh GSEnumerable over the raw
 * object list and wraps every element in the entry class as it is read.
 */
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
	/// <summary>
	/// Each getter reads its key from the underlying data on every access, so the values are not
	/// cached.
	/// </summary>
	public class _LeaderboardEntry_PLAYER_ELO_RANKING : LeaderboardDataResponse._LeaderboardData
	{
		public _LeaderboardEntry_PLAYER_ELO_RANKING (GSData data) : base(data){}
		public string EXPANSION{
			get{return response.GetString("EXPANSION");}
		}
		/// <summary>
		/// The return type is nullable, so callers should check HasValue before using the rating or
		/// its change.
		/// </summary>
		public long? ELO{
			get{return response.GetNumber("ELO");}
		}
		public long? INCREASE{
			get{return response.GetNumber("INCREASE");}
		}
	}
	
	public class LeaderboardDataResponse_PLAYER_ELO_RANKING : LeaderboardDataResponse
	{
		public LeaderboardDataResponse_PLAYER_ELO_RANKING (GSData data) : base(data){}

		public GSEnumerable<_LeaderboardEntry_PLAYER_ELO_RANKING> Data_PLAYER_ELO_RANKING{ 
			get {
				// A new enumerable is created on every get. Callers iterating more than once
				// should keep the result instead of re-reading the property.
				return new GSEnumerable<_LeaderboardEntry_PLAYER_ELO_RANKING>(response.GetObjectList("data"), (data) => { return new _LeaderboardEntry_PLAYER_ELO_RANKING(data);}); 
			} 
		}
		public GSEnumerable<_LeaderboardEntry_PLAYER_ELO_RANKING> First_PLAYER_ELO_RANKING{ 
			get {
				return new GSEnumerable<_LeaderboardEntry_PLAYER_ELO_RANKING>(response.GetObjectList("first"), (data) => { return new _LeaderboardEntry_PLAYER_ELO_RANKING(data);}); 
			} 
		}
		public GSEnumerable<_LeaderboardEntry_PLAYER_ELO_RANKING> Last_PLAYER_ELO_RANKING{ 
			get {
				return new GSEnumerable<_LeaderboardEntry_PLAYER_ELO_RANKING>(response.GetObjectList("last"), (data) => { return new _LeaderboardEntry_PLAYER_ELO_RANKING(data);}); 
			} 
		}
	}

	/// <summary>
	/// This class mirrors LeaderboardDataResponse_PLAYER_ELO_RANKING key for key, so a change to
	/// one should be made to the other.
	/// </summary>
	public class AroundMeLeaderboardResponse_PLAYER_ELO_RANKING : AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_PLAYER_ELO_RANKING (GSData data) : base(data){}

		public GSEnumerable<_LeaderboardEntry_PLAYER_ELO_RANKING> Data_PLAYER_ELO_RANKING{ 
			get {
				return new GSEnumerable<_LeaderboardEntry_PLAYER_ELO_RANKING>(response.GetObjectList("data"), (data) => { return new _LeaderboardEntry_PLAYER_ELO_RANKING(data);}); 
			} 
		}
		public GSEnumerable<_LeaderboardEntry_PLAYER_ELO_RANKING> First_PLAYER_ELO_RANKING{ 
			get {
				return new GSEnumerable<_LeaderboardEntry_PLAYER_ELO_RANKING>(response.GetObjectList("first"), (data) => { return new _LeaderboardEntry_PLAYER_ELO_RANKING(data);}); 
			} 
		}
		public GSEnumerable<_LeaderboardEntry_PLAYER_ELO_RANKING> Last_PLAYER_ELO_RANKING{ 
			get {
				return new GSEnumerable<_LeaderboardEntry_PLAYER_ELO_RANKING>(response.GetObjectList("last"), (data) => { return new _LeaderboardEntry_PLAYER_ELO_RANKING(data);}); 
			} 
		}
	}
}
