/*
 * Holds the inspector links to a chat panel and the canvas group that the screen fades.
 */
using UnityEngine;
using Common.Unity.UI;
using UnityGameBase.Core.XUI;

namespace Common.Screens.Chat
{
    public class ChatReferences : MonoBehaviour
    {
        public ChatPanel chatPanel;
        public CanvasGroup panelCanvasGroup;
    }
}
