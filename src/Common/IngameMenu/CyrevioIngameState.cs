/*
 * Base in-game state that also forwards a server-declared win to the WinGameByServer state. The
 * networking listener's GameWonByServer event marks the challenge closed, sets a static flag other
 * code can read, and sets a pending trigger. The switch happens at once if this state is active.
 * Otherwise it happens the next time Start runs here.
 */
using Common.IngameMenu.Screens;
using Common.Net;
using Common.Net.PlayerStatistics;
using UnityGameBase.Core.Utils;

namespace Common.IngameMenu
{
    public class CyrevioIngameState : BaseState
    {
        /// <summary>
        /// Stays true once set. Only the constructor resets it to false.
        /// </summary>
        public static bool GameWonByServer { get; private set; }

        /// <summary>
        /// Pending switch, cleared when consumed, so each win event causes one switch.
        /// </summary>
        private bool triggerGameWonByServer;

        public CyrevioIngameState(string name) : base(name)
        {
            CommonNetworking.Instance.GameSparksListener.GameWonByServer += OnGameWonByServer;
            GameWonByServer = false;
        }

        public override void Start(System.Action onDone = null)
        {
            onDone();
            // Checked after onDone, so a win that arrived while another state was active is
            // handled on return here.
            CheckGameWonByServer();
        }

        public override void End(System.Action onDone = null)
        {
            onDone();
        }

        public override void Update() { }

        public override void Dispose()
        {
            CommonNetworking.Instance.GameSparksListener.GameWonByServer -= OnGameWonByServer;
        }

        private void OnGameWonByServer(ServerStatistics.StatsForPlayer stats)
        {
            CommonNetworking.Instance.MatchConnecting.IsChallengeClosed = true;
            triggerGameWonByServer = true;
            GameWonByServer = true;
            CheckGameWonByServer();
        }

        private void CheckGameWonByServer()
        {
            // The event may arrive while another state is active. In that case the trigger stays
            // set until Start runs here.
            if (Statemachine.GetActiveState() == this && triggerGameWonByServer)
            {
                triggerGameWonByServer = false;
                Statemachine.SetActiveState(CyrevioMenuStates.WinGameByServer.ToString());
            }
        }
    }
}
