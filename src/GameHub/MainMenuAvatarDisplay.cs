using System;
using Common.Net;
using UnityEngine;

namespace GameHub
{
    /// <summary>
    /// The avatar shown in the main menu's 3D scene: which player's avatar is up. Nothing is drawn here.
    /// </summary>
    public class MainMenuAvatarDisplay : MonoBehaviour
    {
        public PlayerDetails Player { get; private set; }

        /// <summary>
        /// Visible means a player is set; HideAvatar clears it.
        /// </summary>
        public bool IsAvatarVisible
        {
            get { return Player != null; }
        }

        /// <summary>
        /// onDone runs synchronously, before this method returns.
        /// </summary>
        public void ShowAvatar(PlayerDetails player, Action onDone = null)
        {
            Player = player;
            if (onDone != null)
                onDone();
        }

        public void HideAvatar(bool immediately = false, Action onDone = null)
        {
            Player = null;
            if (onDone != null)
                onDone();
        }

        public void UpdateAvatar(bool immediately)
        {
        }
    }
}
