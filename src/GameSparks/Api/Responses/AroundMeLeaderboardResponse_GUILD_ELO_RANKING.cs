/*
 * Extends the around-me leaderboard response with views of its "data", "first" and "last" lists as
 * GUILD_ELO_RANKING entries. Each property builds a fresh GSEnumerable over the list on every
 * read, passing a lambda that wraps each raw object in _LeaderboardEntry_GUILD_ELO_RANKING. No
 * state is kept beyond the inherited response data.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;


namespace GameSparks.Api.Responses{
	public class AroundMeLeaderboardResponse_GUILD_ELO_RANKING : AroundMeLeaderboardResponse
	{
		/// <summary>
		/// Passes the reply straight to the base response, which the properties below read through
		/// response.
		/// </summary>
		public AroundMeLeaderboardResponse_GUILD_ELO_RANKING(GSData data) : base(data){}

		public GSEnumerable<_LeaderboardEntry_GUILD_ELO_RANKING> Data_GUILD_ELO_RANKING{
			// A new enumerable is built on each read, so repeated reads wrap the same raw list
			// again.
			get{return new GSEnumerable<_LeaderboardEntry_GUILD_ELO_RANKING>(response.GetObjectList("data"), (data) => {return new _LeaderboardEntry_GUILD_ELO_RANKING(data);});}
		}

		public GSEnumerable<_LeaderboardEntry_GUILD_ELO_RANKING> First_GUILD_ELO_RANKING{
			// Reads the "first" list, which sits alongside "data" in the reply.
			get{return new GSEnumerable<_LeaderboardEntry_GUILD_ELO_RANKING>(response.GetObjectList("first"), (data) => {return new _LeaderboardEntry_GUILD_ELO_RANKING(data);});}
		}

		public GSEnumerable<_LeaderboardEntry_GUILD_ELO_RANKING> Last_GUILD_ELO_RANKING{
			// Reads the "last" list and wraps each item like the two properties above.
			get{return new GSEnumerable<_LeaderboardEntry_GUILD_ELO_RANKING>(response.GetObjectList("last"), (data) => {return new _LeaderboardEntry_GUILD_ELO_RANKING(data);});}
		}
	}
}
