/*
 * Wraps one GameSparks real-time connection for a match. The constructor builds session info from
 * the match data, configures the GameSparksRTUnity component with host, port, token and callbacks,
 * and connects at once. Pings go out as unreliable packets with opcode 101. Incoming packets with
 * that opcode, and peer disconnects, are forwarded to the ping component that CommonNetworking
 * provides. Peer IDs are resolved against the players list from the session info.
 */
using UnityEngine;
using GameSparks.Core;
using GameSparks.RT;
using GameSparks;

namespace Common.Net {
	public class RTSession {

		public const bool showRealTimeDebugLogs = false;

		private const int rtPacketPeerIDIndex = 1;

		private RTSessionInfo info;
		private GameSparksRTUnity dataComponent;

		// custom packet opcodes
		private const int opcodePing = 101;

		public RTSession(RTMatchData rtMatchData, GameSparksRTUnity _dataComponent) {
			info = new RTSessionInfo(rtMatchData);
			dataComponent = _dataComponent;

			// Configure must come before Connect, because it supplies the host data and the
			// callbacks.
			InitializeSession ();
		}

		private void InitializeSession() {
			//make sure GameSparks RTSession component is ready to start
			dataComponent.Configure(info.GetHostURL(), info.GetPortID(), info.GetAccessToken(),
				(peerId) => { OnPlayerConnectedToGame(peerId); },
				(peerId) => { OnPlayerDisconnected(peerId); },
				(ready) => { OnRTReady(ready); },
				(packet) => { OnPacketReceived(packet); }
			);

			//start session
			dataComponent.Connect();
		}

		public RTPlayer GetRealTimePlayerForPeerID(int peerID) {
			// List.Find returns null when no player has this peer ID, so callers must check the
			// result.
			return info.GetPlayers().Find(p => p.peerID == peerID);
		}

		public int GetMyPeerID () {
			return info.GetMyPeerID();
		}

		public void CloseSession() {
			dataComponent.Disconnect();
		}

		public void SendPingToOtherPlayers() {
			// The RTData is empty and is disposed after sending, so a ping carries only its opcode
			// and its sender.
			using (RTData dualCounter = RTData.Get()) {
				// With unreliable delivery, lost pings are not resent; receivers only track when
				// the last one arrived.
				dataComponent.SendData (opcodePing, GameSparksRT.DeliveryIntent.UNRELIABLE, dualCounter);
			}
		}

		private void OnPlayerConnectedToGame(int peerID) {
		}

		private void OnPlayerDisconnected(int peerID) {
			CommonNetworking.Instance.RealTimeSessions.GetPingOtherPlayersComponent().RemovePeerFromPingList(peerID);
		}


		/// <summary>
		/// called when ready to receive from GSRTConnection
		/// </summary>
		private void OnRTReady(bool isReady) {
			if (isReady) {
			}
		}

		/// <summary>
		/// received a packet from the server
		/// </summary>
		private void OnPacketReceived(RTPacket packet) {
			// Packets with any other opcode are ignored.
			switch(packet.OpCode) {
				case opcodePing:
					CommonNetworking.Instance.RealTimeSessions.GetPingOtherPlayersComponent().OnPingReceived(packet);
					break;
			}
		}
	}
}
