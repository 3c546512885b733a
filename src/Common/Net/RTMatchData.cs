using System.Collections.Generic;

namespace Common.Net
{
    /// <summary>
    /// Where a real-time match runs and who plays in it (from MatchFoundMessage, MatchDetailsResponse or the custom match message).
    /// </summary>
    public class RTMatchData
    {
        public string host;
        public int port;
        public string accessToken;
        public string matchID;
        /// <summary>
        /// Starting with an empty list means GetPlayers returns an empty list rather than null,
        /// unless the field is replaced.
        /// </summary>
        public List<RTPlayer> rtPlayers = new List<RTPlayer>();
    }

    /// <summary>
    /// The connection data of one real-time session, as RTSession hands it to GameSparksRTUnity.
    /// </summary>
    public class RTSessionInfo
    {
        private readonly RTMatchData matchData;

        public RTSessionInfo(RTMatchData matchData)
        {
            // Only the reference is kept. Every getter reads matchData at call time, so later
            // changes to it show through.
            this.matchData = matchData;
        }

        public string GetHostURL()
        {
            return matchData.host;
        }

        public int GetPortID()
        {
            return matchData.port;
        }

        public string GetAccessToken()
        {
            return matchData.accessToken;
        }

        public List<RTPlayer> GetPlayers()
        {
            return matchData.rtPlayers;
        }

        public int GetMyPeerID()
        {
            string myId = CommonNetworking.Instance.LocalPlayer.LoggedInUserId;
            RTPlayer me = matchData.rtPlayers.Find(p => p.playerID == myId);
            // -1 when the logged-in user is not among rtPlayers.
            return me != null ? me.peerID : -1;
        }
    }
}
