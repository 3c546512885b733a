/*
 * Coordinates the mobile HUD's panels so that only one of several overlapping UI elements stays
 * open. Start subscribes to events from the options panel, the bubble panel, the trade board, card
 * choosing, overlays, game end and card dragging, and OnDisable unsubscribes. Each handler closes
 * the panels that conflict with the element just opened. It then calls CheckShowIngamePanel, which
 * hides the shared IngameShowHidePanel while anything is open and shows it again once nothing is.
 */
using Cyrevio.Unity.UI.Cards;
using Cyrevio.Unity.UI.Trade;
using Common.GameLogic.Controllers;
using Common.GameLogic.Unity;
using Common.IngameMenu.IngameOptions;
using Common.Screens;
using Common.Screens.Overlay;
using UnityEngine;

namespace Common.Unity.UI
{
  internal class IngameHudControllerMobile : IngameHudController
  {
    [SerializeField]
    private ExpandablePanel bubblePanel;
    [SerializeField]
    private ChooseCardPanelController chooseCardController;

    private ExpandablePanel optionsPanel;

    /// <summary>
    /// Set and cleared by IngameShowHidePanel as it is enabled and disabled; null means there is no
    /// panel to manage.
    /// </summary>
    public static IngameShowHidePanel CurrentPanel { get; set; }

    protected override void Start()
    {
      base.Start();

      // Needs IngameOptions.Awake to have run already, because the panel comes from its screen.
      optionsPanel = IngameOptions.Instance.ExpandOptionsPanel;

      optionsPanel.PanelExpandStarted += OnBubbleOrOptionsPanelOpened;
      bubblePanel.PanelExpandStarted += OnBubbleOrOptionsPanelOpened;
      TradeBoardController.Instance.Tradeboard.OnShowHideStarted += OnTradeboardOpened;
      chooseCardController.OnChooseCardPanelOpened += OnChooseCards;
      OverlayGenerator.Instance.OverlayStartedEvent += OnOverlayOpened;
      OverlayGenerator.Instance.OverlayFinishedEvent += OnOverlayFinished;
      UnityPlayerController.Instance.WhenGameFinished(this, OnGameFinished);
      DragCard.OnDragEvent += OnDragCard;
    }

    private void OnDisable()
    {
      optionsPanel.PanelExpandStarted -= OnBubbleOrOptionsPanelOpened;
      bubblePanel.PanelExpandStarted -= OnBubbleOrOptionsPanelOpened;
      if (TradeBoardController.Instance != null)
      {
        TradeBoardController.Instance.Tradeboard.OnShowHideStarted -= OnTradeboardOpened;
      }
      chooseCardController.OnChooseCardPanelOpened -= OnChooseCards;
      OverlayGenerator.Instance.OverlayStartedEvent -= OnOverlayOpened;
      OverlayGenerator.Instance.OverlayFinishedEvent -= OnOverlayFinished;
      DragCard.OnDragEvent -= OnDragCard;
    }

    private void OnDragCard(bool obj)
    {
      CheckShowIngamePanel();
    }

    private void OnGameFinished(DelayedControllerEvent delayedEvent)
    {
      bubblePanel.Show(false);
      CloseTradeboard();
    }

    private void OnOverlayOpened()
    {
      // Only a window-layer overlay closes the other panels, and not while the ticker is active.
      // The visibility check runs in every case.
      if (OverlayGenerator.Instance.IsShowingOverlay(OverlayLayer.WINDOW) && !OverlayGenerator.Instance.IsTickerActive)
      {
        optionsPanel.Show(false);
        bubblePanel.Show(false);
        CloseTradeboard();
      }

      CheckShowIngamePanel();
    }

    private void OnOverlayFinished()
    {
      CheckShowIngamePanel();
    }

    private void OnChooseCards()
    {
      if (chooseCardController.IsShowing)
      {
        optionsPanel.Show(false);
        bubblePanel.Show(false);
        CloseTradeboard();
      }

      CheckShowIngamePanel();

      // The expand buttons stay disabled for as long as the card chooser is showing, so neither
      // panel can reopen over it.
      optionsPanel.EnableButton(!chooseCardController.IsShowing);
      bubblePanel.EnableButton(!chooseCardController.IsShowing);
    }

    private void OnBubbleOrOptionsPanelOpened(ExpandablePanel panel)
    {
      // Expanding a panel closes the trade board only on desktop. Elsewhere both may stay open,
      // and only the in-game panel reacts.
      if (panel.IsExpanded && GameRoot.IsDesktop())
      {
        CloseTradeboard();
      }

      CheckShowIngamePanel();
    }

    private void OnTradeboardOpened(bool opened)
    {
      if (opened)
      {
        optionsPanel.Show(false);
        bubblePanel.Show(false);
      }

      CheckShowIngamePanel();
    }

    private void CloseTradeboard()
    {
      if (!TradeBoardController.Instance.Tradeboard.IsBoardCollapsed)
      {
        TradeBoardController.Instance.Tradeboard.CloseBoard();
      }

      CheckShowIngamePanel();
    }

    /// <summary>
    /// The in-game panel is hidden if any listed element is open or a card is being dragged, and
    /// shown when none are. It is toggled only when its state differs, so repeated calls add no
    /// animations.
    /// </summary>
    private void CheckShowIngamePanel()
    {
      if (CurrentPanel != null)
      {
        var showInGamePanel =
          optionsPanel.IsExpanded ||
          bubblePanel.IsExpanded ||
          TradeBoardController.Instance.Tradeboard.IsBoardVisible ||
          chooseCardController.IsShowing ||
          OverlayGenerator.Instance.IsShowingOverlay(OverlayLayer.WINDOW) ||
          DragCard.IsDragging;

        if (CurrentPanel.IsPanelOpened && showInGamePanel)
        {
          CurrentPanel.Show(false);
        }
        else if (!CurrentPanel.IsPanelOpened && !showInGamePanel)
        {
          CurrentPanel.Show(true);
        }
      }
    }
  }
}
