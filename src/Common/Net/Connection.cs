/*
 * Tracks whether the GameSparks backend is reachable and raises OnConnectionChanged when that
 * state is reported. It starts from GS.Available and follows the GS availability event. It also
 * treats timeout or no-network errors from the sender as a lost connection.
 */
using System;
using GameSparks.Core;
using UnityGameBase.Core.Globalization;

namespace Common.Net
{
    public class Connection
    {
        public Connection()
        {
            GS.GameSparksAvailable += OnGameSparksAvailable;
            CommonNetworking.Instance.GameSparksSender.ErrorEvent += OnError;
            IsConnected = GS.Available;
        }

        ~Connection()
        {
            GS.GameSparksAvailable -= OnGameSparksAvailable;
            if (CommonNetworking.Instance != null)
            {
                CommonNetworking.Instance.GameSparksSender.ErrorEvent -= OnError;
            }
        }

        public event Action<bool> OnConnectionChanged;
        public bool IsConnected { get; private set; }

        private void OnError(Error error)
        {
            // Only TimeOut and NoNetwork mark the connection as lost; other errors leave
            // IsConnected unchanged.
            if (error.Code == ErrorCode.TimeOut || error.Code == ErrorCode.NoNetwork)
            {
                OnGameSparksAvailable(false);
            }
        }

        private void OnGameSparksAvailable(bool available)
        {
            IsConnected = available;
            if (OnConnectionChanged != null)
            {
                OnConnectionChanged(available);
            }
        }
    }
}
