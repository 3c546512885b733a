/*
 * Holds the scene references for the custom match screen: player selection, the ready toggle with
 * its not-ready indicator and tooltip, chat, a start-game animator, and canvas groups for the main
 * panel and the blocked game-options layer.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Globalization;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Net;
using Common.Unity.Utilities;
using Common.Screens.Chat;

namespace GameHub.Screens
{  
  public class CommonCustomMatchReferences : BaseCustomizableMatchReferences
  {
    public CustomMatchSelectPlayersPanel customMatchSelectPlayersPanel;
    public Toggle amReadyToggle;
    public GameObject amNotReadyIndicator;
    public Common.Unity.UI.ToolTips.ToolTipComponent amNotReadyTooltip;
    public LocalizedTextComponent amReadyText;
    public ChatPanel chatPanel;
    public Animator startGameAnimator;
    public CanvasGroup mainPanelCanvasGroup;
    /// <summary>
    /// Object, canvas group and tooltip together make up the layer shown over the game options.
    /// </summary>
    public GameObject gameOptionsBlocked;
    public CanvasGroup gameOptionsBlockedCanvasGroup;
    public Common.Unity.UI.ToolTips.ToolTipComponent gameOptionsBlockedToolTip;
  }
}
