/*
 * Runs the trade board's state machine, a dictionary from TradeboardStateEnum to TradeBoardState
 * objects. RegisterStates builds those objects during Setup, and AddState is the entry point that
 * stores them. SetState exits the current state, enters the new one and raises StateChange; it
 * ignores states that are not registered or already current. The board is closed by the back
 * button, by opening the in-game options, and by a click outside the board while it is pinned; the
 * trade button toggles it through SwitchTradeMenu. The static Instance is set in Awake and gives
 * other components such as TradeBoard and TradeBoardFade access to the controller.
 */
using System;
using System.Collections.Generic;
using Common.IngameMenu;
using Common.IngameMenu.ViewControllers;
using Common.Net;
using Common.Unity.Utilities;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Unity.Audio;
using Cyrevio.Unity.Components;
using Cyrevio.Unity.UI.Buttons;
using Cyrevio.Unity.UI.Hud;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.GamePieceManagement;
using UnityGameBase;
using UnityEngine;
using TutorialUiElement = Common.Unity.UI.TutorialUiReferences.UiElement;
using Common.GameLogic.Controllers;
using Common.Unity;

namespace Cyrevio.Unity.UI.Trade
{
  public class TradeBoardController : GameComponent<GameRoot>
  {
    private Dictionary<TradeboardStateEnum, TradeBoardState> tradeboardStates = new Dictionary<TradeboardStateEnum, TradeBoardState>();
    public event Action StateChange;
    public TradeBoard Tradeboard { get; private set; }
    public TradeBoardUiReferences UiReferences { get; private set; }
    public static TradeBoardController Instance { get; private set; }
    public TradeboardStateEnum CurrentState { get; private set; }
    /// <summary>
    /// When this is not Undefined, SwitchTradeMenu opens into this state instead of Initial. Setup
    /// resets it to Undefined.
    /// </summary>
    public TradeboardStateEnum PendingTradeState { get; set; }

    void Awake()
    {
      // Each Awake overwrites Instance, so the last controller to wake is the one used. TradeBoard
      // and TradeBoardUiReferences must sit on the same GameObject.
      Instance = this;
      Tradeboard = GetComponent<TradeBoard>();
      UiReferences = GetComponent<TradeBoardUiReferences>();

      Common.Unity.Utilities.Utilities.SetNavigationModeToNone(this);

      if (UiReferences.BackButton != null)
      {
        UiReferences.BackButton.onClick.AddListener(OnBackButton);
      }
    }

    void Start()
    {
      Common.Unity.UI.IngameOptions.OnScreenState += OnIngameOptions;
      // Runs in Start, after every Awake, so Tradeboard has already been looked up.
      MonoBehaviourSingleton<IngameTutorialController>.Instance.AddUiReference(Tradeboard.TutorialUiReferences);
    }

    void OnDestroy()
    {
      Common.Unity.UI.IngameOptions.OnScreenState -= OnIngameOptions;
    }

    /// <summary>
    /// Closes the board on any mouse button press outside BoundsRectTx, but only while the board is
    /// pinned and visible, the pointer is not over a UI object, and no tutorial is running. If
    /// another component requests Closed in the same frame, that request changes nothing, because
    /// SetState skips a state that is already current.
    /// </summary>
    void Update()
    {
      bool isMouseClick = Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) ||
                          Input.GetMouseButtonDown(2);
      bool isTouch = Common.Unity.Utilities.Utilities.IsPointerOverGameObject();

      if (Tradeboard.IsTradeboardPinned && Tradeboard.IsBoardVisible && isMouseClick && !isTouch &&
        !RectTransformUtility.RectangleContainsScreenPoint(UiReferences.BoundsRectTx, Input.mousePosition) &&
        !MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTutorialRunning)
      {
        SetState(TradeboardStateEnum.Closed);
      }
    }

    private void OnIngameOptions(Common.IngameMenu.IngameOptions.OptionsState state)
    {
      // Any options state other than Closed closes a visible board.
      if (state != Common.IngameMenu.IngameOptions.OptionsState.Closed && Tradeboard.IsBoardVisible)
      {
        SetState(TradeboardStateEnum.Closed);
      }
    }

    public void Setup()
    {
      PendingTradeState = TradeboardStateEnum.Undefined;

      // The trade button is wired before the states are registered, but a press before
      // RegisterStates finishes leaves the state unchanged because SetState ignores unregistered
      // states.
      CyrevioTradeButton.Instance.SetAction(SwitchTradeMenu);

      RegisterStates();

      UnityPlayerController.Instance.WhenGameStarted(this, SetupPlayerButton);
    }

    private void RegisterStates()
    {
      ClosedBoardState closedBoardState = new ClosedBoardState(this);
      closedBoardState.Setup();

      InitialTradeState initialTradeState = new InitialTradeState(this);
      initialTradeState.Setup();

      OfferBoardState offerBoardState = new OfferBoardState(this);
      offerBoardState.Setup();

      ChoosePlayerState choosePlayerState = new ChoosePlayerState(this);
      choosePlayerState.Setup();

      HandOverResourceBoardState handOverState = new HandOverResourceBoardState(this);
      handOverState.Setup();

      ChooseResourcesState chooseResourcesState = new ChooseResourcesState(this);
      chooseResourcesState.Setup();

      BankTradeState bankTradeState = new BankTradeState(this);
      bankTradeState.Setup();

      SelectResourceTypeState selectResourceTypeState = new SelectResourceTypeState(this);
      selectResourceTypeState.Setup();

      MasterMerchantState masterMerchantState = new MasterMerchantState(this);
      masterMerchantState.Setup();

      CommercialHarborState commercialHarborState = new CommercialHarborState(this);
      commercialHarborState.Setup();

      TradePreferencesState tradePreferencesState = new TradePreferencesState(this);
      tradePreferencesState.Setup();
    }

    public void AddState(TradeBoardState state)
    {
      // Dictionary.Add throws if two states report the same BoardState.
      tradeboardStates.Add(state.BoardState, state);
    }

    /// <summary>
    /// Exit and Enter receive the same boardInfo. An Undefined current state is not exited. The
    /// mobile panel code runs even when no transition happens; it shows the panel and shows the
    /// expand button only for states other than Closed and Undefined.
    /// </summary>
    public void SetState(TradeboardStateEnum newState, TradeBoardInfo boardInfo = null)
    {
      if (tradeboardStates.ContainsKey(newState) && CurrentState != newState)
      {
        if (CurrentState != TradeboardStateEnum.Undefined)
        {
          tradeboardStates[CurrentState].Exit(boardInfo);
        }

        CurrentState = newState;
        tradeboardStates[CurrentState].Enter(boardInfo);

        if (StateChange != null)
        {
          StateChange();
        }
      }

      if(UiReferences.MobileExpandPanel != null)
      {
        UiReferences.MobileExpandPanel.Show(true);
        UiReferences.MobileExpandPanel.ExpandButton.gameObject.SetActive(CurrentState != TradeboardStateEnum.Closed && CurrentState != TradeboardStateEnum.Undefined);
      }
    }

    /// <summary>
    /// Gives one button to each player other than the local one, in game-state order, numbering the
    /// buttons from 0 and colouring them by slot id. With four players, buttons 0 to 2 are used.
    /// </summary>
    private void SetupPlayerButton(DelayedControllerEvent delayedEvent)
    {
      int localSlotIndex = UnityPlayerController.Instance.PlayerController.PlayerState.SlotIdx;
      int playerButtonIndex = 0;

      foreach (CommonPlayerState otherPlayer in UnityPlayerController.Instance.PlayerController.GameState.CommonPlayerStates)
      {
        if (otherPlayer.Id != localSlotIndex)
        {
          Color color = ColorHelper.GetPlayerButtonColorBySlotId(otherPlayer.Id);

          PlayerButton playerButton = UiReferences.GetPlayerButton(playerButtonIndex);
          playerButton.SetColor(color);
          playerButton.SetButtonState(PlayerButtonState.NONE);
          playerButton.ButtonIdx = playerButtonIndex;
          playerButton.PlayerIdx = otherPlayer.Id;

          playerButtonIndex++;
        }
      }
      //Hide third button for games with fewer than four players
      if(delayedEvent.GameState.CommonPlayerStates.Count < 4)
      {
        PlayerButton playerButton = UiReferences.GetPlayerButton(2);
        playerButton.gameObject.SetActive(false);
      }
    }

    /// <summary>
    /// Switches Tradeboard's visibility
    /// </summary>
    public void SwitchTradeMenu()
    {
      // On a collapsed mobile panel, the first press only expands it and leaves the state
      // unchanged.
      if (UiReferences.MobileExpandPanel != null && !UiReferences.MobileExpandPanel.IsExpanded)
      {
        UiReferences.MobileExpandPanel.Show(true);
      }
      else if (Tradeboard.IsBoardVisible)
      {
        // During a tutorial, the board can be closed only when the trade quest is not enabled and
        // one of the trade buttons is available.
        bool isTutorialRunning = MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTutorialRunning;
        bool isTradebuttonEnabled = MonoBehaviourSingleton<IngameTutorialController>.Instance.IsButtonAvailable(TutorialUiElement.TRADE_SWITCH)
          || MonoBehaviourSingleton<IngameTutorialController>.Instance.IsButtonAvailable(TutorialUiElement.TRADE);

        if (!isTutorialRunning || (isTutorialRunning && !MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTradeQuestEnabled() && isTradebuttonEnabled))
        {
          SetState(TradeboardStateEnum.Closed);
        }
      }
      else
      {
        // Opening the board cancels a build placement that is in progress during the player's
        // turn.
        if (GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.CandidateControllerIsActive && CandidateFactory.Instance.IsInInTurn)
        {
          GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.BuildCanceled();
        }

        if (PendingTradeState != TradeboardStateEnum.Undefined)
        {
          SetState(PendingTradeState);
        }
        else
        {
          SetState(TradeboardStateEnum.Initial);
        }

        AudioResources.Play(FX.OnTradeIn);
      }
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException if the current state is not registered,
    /// for example before Setup.
    /// </summary>
    public void UpdateTutorialState(string hintKey, Action onDone)
    {
      tradeboardStates[CurrentState].UpdateFromTutorial(hintKey, onDone);
    }

    private void OnBackButton()
    {
      SetState(TradeboardStateEnum.Closed);
    }
  }
}
