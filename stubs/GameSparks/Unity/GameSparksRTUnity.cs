// Replacement for the GameSparks SDK (stubs/GameSparks): GameSparksRTUnity, the component of a real-time session.
// The stand-in service has no real-time server (it finds no matches): Connect reports the session not ready and
// the data sent reaches no peer.
using System;
using UnityEngine;

namespace GameSparks.RT
{
    public class GameSparksRTUnity : MonoBehaviour
    {
        Action<bool> onReady;

        public void Configure(string host, int port, string accessToken, Action<int> onPlayerConnect,
            Action<int> onPlayerDisconnect, Action<bool> onReady, Action<RTPacket> onPacket)
        {
            this.onReady = onReady;
        }

        public void Connect()
        {
            if (onReady != null) onReady(false);
        }

        public void Disconnect() { }

        public void SendData(int opCode, GameSparksRT.DeliveryIntent intent, RTData data) { }
    }
}
