using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace Common.Net {
	/// <summary>
	/// Once a second during a running in-game multiplayer session, this pings the other players. It
	/// reports peers silent for more than 10 seconds, and reports them again once their pings
	/// return.
	/// </summary>
	public class PingOtherPlayers : MonoBehaviour {

		private const float pingIntervalInSeconds = 1f;
		private const double pingOfflineDectionThreshold = 10; //Seconds without ping until player is considered offline
		private const double startMatchPrewarm = 20; //Number of seconds to wait before starting to ping (set this to estimated loadtime, to avoid loading count as offline)

		private RTSession rtSession;
		private double? myLastTimestamp;
		private double myCurrentTimestamp;
		private double? startMatchTime;
		private Dictionary<int, double> lastPingFromPeer = new Dictionary<int, double>();
		private List<int> peersMarkedAsOffline = new List<int>();

		private IEnumerator PingLoop() {
			WaitForSeconds cachedWaitForSeconds = new WaitForSeconds(pingIntervalInSeconds);

			while (true) {
				yield return cachedWaitForSeconds;

				PingLoopStep();
			}
		}

		private void PingLoopStep() {
			//check internet
			if (!CommonNetworking.Instance.Connection.IsConnected) {
				myLastTimestamp = null;
				lastPingFromPeer.Clear ();
				return;
			}

			//only do ping stuff during game
			if (!MatchConnectingComponent.Instance.IsMultiplayerRunning) {
				return;
			}
			if (!SceneHelper.IsInGame) {
				return;
			}

			//get Session object for sending ping
			rtSession = CommonNetworking.Instance.RealTimeSessions.GetRealTimeSession();
			if (rtSession == null) {
				return;
			}

			myCurrentTimestamp = GetCurrentTimestamp ();
			SendPing();

			CheckPeersAreOffline();
			CheckPeersAreBackOnline();
		}

		private void SendPing() {
			//Send ping
			rtSession.SendPingToOtherPlayers ();
		}

		/// <summary>
		/// Seconds since 1970 in UTC, as a fractional double.
		/// </summary>
		private double GetCurrentTimestamp() {
			return DateTime.UtcNow.Subtract(new DateTime(1970,1,1)).TotalSeconds;
		}

		public void OnPingReceived(GameSparks.RT.RTPacket packet) {
			double timestamp = GetCurrentTimestamp();
			if (!lastPingFromPeer.ContainsKey (packet.Sender)) {
				lastPingFromPeer.Add (packet.Sender, timestamp);
			} else {
				double lastTimestamp = lastPingFromPeer[packet.Sender];
				// A time older than the stored one is ignored, so a backwards clock step cannot
				// make a peer look silent longer.
				if (timestamp < lastTimestamp) {
					return;
				}
				lastPingFromPeer[packet.Sender] = timestamp;
			}
		}

		public void StartSession() {
			startMatchTime = GetCurrentTimestamp ();
			ResetPings ();
			// Stopping first keeps only one ping loop running. Removing the handler before adding
			// it means repeated calls subscribe once.
			StopAllCoroutines ();
			StartCoroutine (PingLoop());

			CommonNetworking.Instance.Connection.OnConnectionChanged -= OnNetworkAvailable;
			CommonNetworking.Instance.Connection.OnConnectionChanged += OnNetworkAvailable;
		}

		public void CloseSession() {
			startMatchTime = null;
			CommonNetworking.Instance.Connection.OnConnectionChanged -= OnNetworkAvailable;
			StopAllCoroutines ();
			ResetPings ();
		}

		public void ResetPings() {
			myLastTimestamp = null;
			lastPingFromPeer.Clear ();
			peersMarkedAsOffline.Clear ();
		}

		public void RemovePeerFromPingList(int peerID) {
			lastPingFromPeer.Remove (peerID);
		}

		private void OnNetworkAvailable(bool isOnline) {
			if (isOnline && rtSession != null) {
				SendPing ();
			}
		}

		/// <summary>
		/// Runs backwards because entries are removed inside the loop. A peer counts as back only
		/// once OnPingReceived has re-added it after MarkPeerOffline removed it.
		/// </summary>
		private void CheckPeersAreBackOnline() {
			if (peersMarkedAsOffline.Count > 0) {
				//only do this if we ended up having some player marked as offline before
				for (int i=peersMarkedAsOffline.Count-1; i >= 0; --i) {
					int peerID = peersMarkedAsOffline [i];
					if (lastPingFromPeer.ContainsKey (peerID)) {
						RTPlayer player = rtSession.GetRealTimePlayerForPeerID (peerID);
						if (player == null) {
							//this should always have a value, but in case it doesnt - prevent crash
							Debug.LogErrorFormat ("Can't translate peer ID to rtPlayer. This should not happen.");
							continue;
						}

						//notify server that player is online again
						CommonNetworking.Instance.GameSparksSender.SendOtherPlayerPingableAgain (player.playerID);

						//remove offline status
						peersMarkedAsOffline.RemoveAt (i);
					}
				}
			}
		}

		private void CheckPeersAreOffline() {
			// Without a start time, the duration is 0 and no peer is ever marked. For example, a
			// session started at T is first checked at T+20.
			double matchRunningDuration = startMatchTime.HasValue ? myCurrentTimestamp - startMatchTime.Value : 0;
			if (matchRunningDuration < startMatchPrewarm) {
				return;
			}

			//Check if players are sending pings
			List<int> peerIDList = new List<int>(lastPingFromPeer.Keys);
			foreach (int peerID in peerIDList) {
				double timeSinceLastPing = myCurrentTimestamp - lastPingFromPeer[peerID];
				if (timeSinceLastPing > pingOfflineDectionThreshold) {
					MarkPeerOffline(peerID);
				}
			}
		}

		private void MarkPeerOffline(int peerID) {
			//remove from list to stop monitoring ping
			RemovePeerFromPingList (peerID);

			//get player from peerID
			RTPlayer rtPlayer = rtSession.GetRealTimePlayerForPeerID(peerID);
			if (rtPlayer == null) {
				//this should always have a value, but in case it doesnt - prevent crash
				Debug.LogErrorFormat ("Can't translate peer ID to rtPlayer. This should not happen.");
				return;
			}

			//report to server and backend people can react on this
			peersMarkedAsOffline.Add (peerID);
			CommonNetworking.Instance.GameSparksSender.SendOtherPlayerNotPingable (rtPlayer.playerID);
		}

	}
}
