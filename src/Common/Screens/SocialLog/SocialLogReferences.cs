/*
 * Inspector-assigned references for the social log screen: the main panel with its canvas group
 * and position animation, the back and social buttons, the game-log and chat toggles, and the two
 * panels.
 */
using Common.Screens.Chat;
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.Screens.SocialLog
{
    public class SocialLogReferences : MonoBehaviour
    {
        public RectTransform mainPanel;
        public CanvasGroup mainPanelCanvasGroup;
        public UIPositionAnimation positionAnimation;

        public Button backButton;

        public Button socialButton;

        public Toggle chatToggle;
        public Toggle gameLogToggle;

        public GameLogPanel gameLogPanel;
        public ChatPanel chatPanel;
    }
}
