/*
 * Opens the player context menu on a right mouse click over the frame; other mouse buttons are
 * ignored.
 */
namespace Common.Unity.UI.PlayerView
{
    using UnityEngine.EventSystems;

    public class PlayerContextMenuDesktop : PlayerContextMenuBase, IPointerClickHandler
    {

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                ShowContextMenu();
            }
        }

    }
}
