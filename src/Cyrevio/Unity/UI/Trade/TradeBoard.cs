/*
 * Draws the trade board's four card rows (own hand, own give, opponent hand, opponent give) and
 * its ratio labels from a TradeBoardInfo, and reads the amounts on screen back into a new
 * TradeBoardInfo. SetupTradeBoard fills each row through SetupSlots, sets the ratio labels, hides
 * the slots past index 4 for rule sets other than the Cak ones, and then may start the show
 * animation. ShowBoard and CloseBoard set animator triggers and raise OnShowHideStarted right
 * away. IsBoardVisible changes only when the animation callback reports that it finished, and that
 * callback then raises OnVisible. Every slot list is indexed by the integer value of
 * ResourceIndex, so each list must be ordered like that enum.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.Unity.Components;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Controllers;
using Common.GameLogic.Unity;
using Common.Net;
using Common.Unity;
using Common.Unity.UI;
using Common.Unity.Utilities;
using Common.Unity.Audio;
using UnityGameBase;
using UnityEngine;
using UnityGameBase.Core.XUI;
using UnityEngine.Serialization;
using TutorialUiElement = Common.Unity.UI.TutorialUiReferences.UiElement;
using Common.IngameMenu.ViewControllers;

namespace Cyrevio.Unity.UI.Trade
{
  public class TradeBoard : GameComponent<GameRoot>
  {
    [SerializeField]
    private Animator boardAnimator;
    [SerializeField]
    private AnimationShowCallback animationShowCallback;
    [SerializeField]
    private List<GameObject> handcardSlots;
    [SerializeField]
    private List<GameObject> handcardGiveSlots;
    [SerializeField]
    private List<GameObject> opponentSlots;
    [SerializeField]
    private List<GameObject> opponentGiveSlots;
    [SerializeField]
    private List<LocalizedTextComponent> ratioSlots;
    [FormerlySerializedAs("uiReferences")]
    [SerializeField]
    private TutorialUiReferences tutorialUiReferences;
    [SerializeField]
    private TradeBoardUiReferences uiReferences;

    /// <summary>
    /// Released and cleared by CloseBoard if it is set.
    /// </summary>
    private DelayedControllerEvent currentDelayedEvent;

    private int? giveLimit;
    private int? wantLimit;
    public event Action<bool> OnShowHideStarted;
    public event Action<bool> OnVisible;

    public TutorialUiReferences TutorialUiReferences
    {
      get
      {
        return tutorialUiReferences;
      }
    }

    public bool IsBoardVisible { get; private set; }

    /// <summary>
    /// A board without a fade component counts as pinned.
    /// </summary>
    public bool IsTradeboardPinned
    {
      get
      {
        return uiReferences.TradeboardFade == null || uiReferences.TradeboardFade.IsTradeboardPinned;
      }
    }

    /// <summary>
    /// The board counts as collapsed if the mobile panel exists and is not expanded, or if the fade
    /// component exists and is not showing. With neither component present it is never collapsed.
    /// </summary>
    public bool IsBoardCollapsed
    {
      get
      {
        return (uiReferences.MobileExpandPanel != null && !uiReferences.MobileExpandPanel.IsExpanded) || (uiReferences.TradeboardFade != null && !uiReferences.TradeboardFade.IsShowing);
      }
    }

    void Awake()
    {
      IsBoardVisible = false;
      // Until this handler runs, IsBoardVisible stays false even after ShowBoard is called.
      animationShowCallback.OnAnimationFinished += OnBoardAnimationFinished;
    }

    void OnDestroy()
    {
      // Removes the handler so the animation callback can no longer reach a destroyed board.
      animationShowCallback.OnAnimationFinished -= OnBoardAnimationFinished;
    }

    /// <summary>
    /// Handles every resource in activeData whose index is below cards.Count and skips the others;
    /// null activeData does nothing. The card is found even on inactive children. Greying is reset
    /// first and then set from blockedData, and unavailableData marks the card unavailable. Amounts
    /// are truncated, so 2.7 shows as 2.
    /// </summary>
    private void SetupSlots(List<GameObject> cards, ResourceVector activeData, ResourceVector blockedData = null, ResourceVector unavailableData = null, bool hideByZero = false)
    {
      if (activeData != null)
      {
        foreach (KeyValuePair<ResourceIndex, double> data in activeData)
        {
          int index = (int)data.Key;
          if (index < cards.Count)
          {
            // Passing true finds cards that an earlier call deactivated with hideByZero, so they
            // can be shown again.
            CyrevioGameCardComponent card = cards[index].GetComponentInChildren<CyrevioGameCardComponent>(true);
            card.Greyedout = false;
            if (blockedData != null)  //Some slot may not need to selected
            {
              // Only a truncated value of exactly 1 greys the card out; 0 or 2 leave it active.
              card.Greyedout = ((int)blockedData[data.Key] == 1);
            }

            if (unavailableData != null)
            {
              card.IsUnavailable = (int)unavailableData[data.Key] > 0;
            }

            // Give rows pass hideByZero, so empty selections vanish while inventory rows still
            // show 0.
            if(hideByZero && (int)data.Value == 0)
            {
              card.gameObject.SetActive(false);
            }
            else
            {
              card.gameObject.SetActive(true);
            }

            card.GameCard.Amount = (int)data.Value;
            card.UpdateCard();
          }
        }
      }
    }

    /// <summary>
    /// For rule sets other than the Cak ones, deactivates every slot from index 5 upward in all
    /// four lists. All four lists are bounded by handcardSlots.Count, so each must be at least that
    /// long. This method never reactivates the slots.
    /// </summary>
    private void HideSlotsByExpansion()
    {
      CyrevioGameRuleId ruleID = UnityPlayerController.Instance.PlayerController.GameState.CyrevioGameState.StaticState.RuleId;
      bool isCakExpansion = CyrevioGameUtils.IsCakOrCakSfExpansion(ruleID);

      int handcardSlotsCount = handcardSlots.Count;

      if (!isCakExpansion)
      {
        for (int i = 5; i < handcardSlotsCount; i++)
        {
          handcardSlots[i].SetActive(false);
          handcardGiveSlots[i].SetActive(false);
          opponentSlots[i].SetActive(false);
          opponentGiveSlots[i].SetActive(false);
        }
      }
    }

    /// <summary>
    /// Sets visible/not visible and text of the RatioSlots.
    /// </summary>
    private void SetupRatio(ResourceVector tradeRatio)
    {
      // Gold is skipped, so no Gold label is ever changed here. With 3.0 for a resource, its label
      // shows "3:1" and its parent is active. A ratio of 0 hides the parent. A null tradeRatio
      // hides every non-Gold label.
      foreach (ResourceIndex index in Enum.GetValues(typeof(ResourceIndex)))
      {
        if (index != ResourceIndex.Gold)
        {
          if (tradeRatio != null)
          {
            ratioSlots[(int)index].transform.parent.gameObject.SetActive((tradeRatio[index] > 0));
            ratioSlots[(int)index].text = (int)tradeRatio[index] + ":1";
          }
          else
          {
            ratioSlots[(int)index].transform.parent.gameObject.SetActive(false);
          }
        }
      }
    }

    /// <summary>
    /// The plain GetComponentInChildren call skips inactive cards, so cards hidden because they
    /// were zero, or slots hidden by rule set, read as 0. TradeRatio stays null, and the locked and
    /// unavailable vectors stay at their constructor values.
    /// </summary>
    public TradeBoardInfo CreateTradeBoardInfo()
    {
      TradeBoardInfo tradeBoardInfo = new TradeBoardInfo();

      for (int index = 0; index < handcardSlots.Count; index++)
      {
        var resIndex = (ResourceIndex)index;

        CyrevioGameCardComponent card = handcardSlots[index].GetComponentInChildren<CyrevioGameCardComponent>();
        tradeBoardInfo.PlayerCards[resIndex] = card != null ? card.GameCard.Amount : 0;

        CyrevioGameCardComponent giveCard = handcardGiveSlots[index].GetComponentInChildren<CyrevioGameCardComponent>();
        tradeBoardInfo.PlayerCardsSelected[resIndex] = giveCard != null ? giveCard.GameCard.Amount : 0;

        CyrevioGameCardComponent inventoryCard = opponentSlots[index].GetComponentInChildren<CyrevioGameCardComponent>();
        tradeBoardInfo.OpponentCards[resIndex] = inventoryCard != null ? inventoryCard.GameCard.Amount : 0;

        CyrevioGameCardComponent inventoryGiveCard = opponentGiveSlots[index].GetComponentInChildren<CyrevioGameCardComponent>();
        tradeBoardInfo.OpponentCardsSelected[resIndex] = inventoryGiveCard != null ? inventoryGiveCard.GameCard.Amount : 0;
      }
      return tradeBoardInfo;
    }

    public void SetupTradeBoard(TradeBoardInfo boardInfo, bool showBoard = true)
    {
      SetupSlots(handcardSlots, boardInfo.PlayerCards, boardInfo.PlayerCardsLocked);
      // The player's give row takes its unavailable flags from PlayerCardsUnavailable and is never
      // greyed out; the opponent's give row gets neither.
      SetupSlots(handcardGiveSlots, boardInfo.PlayerCardsSelected, null, boardInfo.PlayerCardsUnavailable, true);

      SetupSlots(opponentSlots, boardInfo.OpponentCards, boardInfo.OpponentCardsLocked);
      SetupSlots(opponentGiveSlots, boardInfo.OpponentCardsSelected, null, null, true);

      SetupRatio(boardInfo.TradeRatio);

      // Runs after the rows are filled, so those slots stay hidden whatever the data holds.
      HideSlotsByExpansion();

      if (showBoard)
      {
        ShowBoard();
      }
    }

    /// <summary>
    /// Restores camera control, moves the controller to Closed and releases any held delayed event
    /// before telling listeners that hiding started.
    /// </summary>
    public void CloseBoard()
    {
      AudioResources.Play(FX.OnTradeOut);

      boardAnimator.SetTrigger("hide");

      CameraController.Instance.EnableUserControlling = true;
      TradeBoardController.Instance.SetState(TradeboardStateEnum.Closed);

      if (currentDelayedEvent != null)
      {
        currentDelayedEvent.Release(this);
        currentDelayedEvent = null;
      }

      SendShowHideStartedEvent(false);
    }

    public void ShowBoard()
    {
      boardAnimator.SetTrigger("show");
      SendShowHideStartedEvent(true);
    }

    /// <summary>
    /// Checks the four lists in order and returns NONE for an object that is in none of them. The
    /// opponent's give row maps to OPPONENT_WANT.
    /// </summary>
    public SelectedCardType GetSelectedTypeFromCardGO(GameObject hittedObject)
    {
      if (handcardSlots.Contains(hittedObject))
      {
        return SelectedCardType.PLAYER_INVENTORY;
      }
      if (handcardGiveSlots.Contains(hittedObject))
      {
        return SelectedCardType.PLAYER_GIVE;
      }
      if (opponentSlots.Contains(hittedObject))
      {
        return SelectedCardType.OPPONENT_INVENTORY;
      }
      if (opponentGiveSlots.Contains(hittedObject))
      {
        return SelectedCardType.OPPONENT_WANT;
      }

      return SelectedCardType.NONE;
    }

    /// <summary>
    /// shown comes from the animation callback, so OnVisible reports the finished state, not the
    /// requested one.
    /// </summary>
    private void OnBoardAnimationFinished(bool shown)
    {
      IsBoardVisible = shown;
      SendBoardOpenedEvent();
    }

    private void SendShowHideStartedEvent(bool show)
    {
      if (OnShowHideStarted != null)
      {
        OnShowHideStarted(show);
      }
    }

    private void SendBoardOpenedEvent()
    {
      if (OnVisible != null)
      {
        OnVisible(IsBoardVisible);
      }
    }

    /// <summary>
    /// Only PLAYER_INVENTORY and OPPONENT_INVENTORY pick a list; callers must pass one of those
    /// two.
    /// </summary>
    public GameObject GetCardObject(SelectedCardType category, ResourceIndex index)
    {
      List<GameObject> cardObjects = null;
      switch (category)
      {
        case SelectedCardType.PLAYER_INVENTORY:
          cardObjects = handcardSlots;
          break;
        case SelectedCardType.OPPONENT_INVENTORY:
          cardObjects = opponentSlots;
          break;
      }

      return cardObjects[(int)index];
    }

    /// <summary>
    /// A base resource maps straight to its own enum value. A Cak resource is placed after the base
    /// slots at 4 + value + 1, so Cak value 0 gives index 5. A missing value counts as 0. Any other
    /// card type logs an error and returns (ResourceIndex)-1.
    /// </summary>
    public static ResourceIndex GetResourceIndex(CyrevioGameCardComponent gameCard)
    {
      int resourceIndex = -1;
      if (gameCard.GameCard.Type == GameCardType.BaseResource)
      {
        resourceIndex = (int)gameCard.GameCard.BaseRes.GetValueOrDefault();
      }
      else if (gameCard.GameCard.Type == GameCardType.CakResource)
      {
        resourceIndex = 4 + (int)gameCard.GameCard.CakRes.GetValueOrDefault() + 1;
      }
      else
      {
        Debug.LogError("Unknown Resource in Tradeboard selected card.");
      }

      return (ResourceIndex)resourceIndex;
    }
  }
}
