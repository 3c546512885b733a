/*
 * Toggles the muted and blocked icon objects on a player frame; blocking also shows the muted
 * icons, but unblocking leaves them untouched.
 */
using UnityEngine;

namespace Common.Unity.UI.PlayerView
{
    public class PlayerAddBlockMuteReport : MonoBehaviour
    {

        [SerializeField]
        GameObject[] playerMutedIcons;
        [SerializeField]
        GameObject[] playerBlockedIcons;

        public void SetPlayerMuted(bool show)
        {
            foreach (var item in playerMutedIcons)
            {
                item.SetActive(show);
            }
        }

        public void SetPlayerBlocked(bool show)
        {
            foreach (var item in playerBlockedIcons)
            {
                item.SetActive(show);
            }

            // Unblocking does not hide the muted icons, so callers restore the real mute state
            // themselves, as PlayerContextMenuBase.CheckPlayerIsBlocked does.
            if (show)
            {
                //when a player gets blocked, he should be also muted
                foreach (var item in playerMutedIcons)
                {
                    item.SetActive(show);
                }
            }
        }
    }
}
