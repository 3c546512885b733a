/*
 * Opens the player context menu on a long tap from any of the serialized tap handlers, each of
 * which is subscribed once in Start.
 */
using UnityEngine;

namespace Common.Unity.UI.PlayerView
{
    public class PlayerContextMenuMobile : PlayerContextMenuBase
    {
        [SerializeField]
        TapLongTapHandler[] tapHandlers;

        void Start()
        {
            foreach (var handler in tapHandlers)
            {
                handler.OnLongTap += OnLongTap;
            }
        }

        void OnLongTap()
        {
            ShowContextMenu();
        }
    }
}
