/*
 * Keeps at most one real-time session per game object. The GameSparksRTUnity and PingOtherPlayers
 * components are added on first need and reused by later matches. Each new match first closes the
 * previous session and its pinging.
 */
using GameSparks.RT;
using UnityEngine;

namespace Common.Net
{
    /// <summary>
    /// Holds the running real-time session of a multiplayer match and the pinging of the other players in it.
    /// </summary>
    public class RealTimeSessions : MonoBehaviour
    {
        private RTSession rtSession;
        private PingOtherPlayers pingOtherPlayers;
        private GameSparksRTUnity rtComponent;

        public RTSession GetRealTimeSession()
        {
            return rtSession;
        }

        /// <summary>
        /// Lazy creation means callers never get null; ResetRealTimeSession relies on it to close
        /// pinging even when no session was ever started.
        /// </summary>
        public PingOtherPlayers GetPingOtherPlayersComponent()
        {
            if (pingOtherPlayers == null)
            {
                pingOtherPlayers = gameObject.AddComponent<PingOtherPlayers>();
            }
            return pingOtherPlayers;
        }

        public void StartNewRealTimeSession(RTMatchData rtMatchData)
        {
            // Closing the old session first keeps two matches from running on the same component
            // at once.
            ResetRealTimeSession();
            if (rtComponent == null)
            {
                rtComponent = gameObject.AddComponent<GameSparksRTUnity>();
            }
            // Pinging starts only after rtSession is set, so it starts alongside an already built
            // session.
            rtSession = new RTSession(rtMatchData, rtComponent);
            GetPingOtherPlayersComponent().StartSession();
        }

        public void ResetRealTimeSession()
        {
            if (rtSession != null)
            {
                rtSession.CloseSession();
                rtSession = null;
            }
            GetPingOtherPlayersComponent().CloseSession();
        }
    }
}
