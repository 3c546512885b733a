/*
 * Owns the in-game options screen for the lifetime of this component. Awake publishes the static
 * Instance and finds the screen by name; Start removes the component if the screen is missing.
 * Otherwise it shows the screen and loads the almanac categories for the current game type. It
 * also subscribes to trade board visibility after a short delay, and sends scoreboard entries once
 * the game starts. Screen state changes are re-raised through a static event, and OnDestroy hides
 * and clears the screen and undoes the subscriptions.
 */
using Cyrevio.Unity.UI.Trade;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.IngameOptions;
using Common.IngameMenu.ViewControllers;
using Common.Net.PlayerStatistics;
using Common.PlayerAccount.Almanac;
using Common.Screens.Overlay;
using Common.Screens.SocialLog;
using Common.Unity.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityGameBase;
using UnityGameBase.Core.XUI;

namespace Common.Unity.UI
{
  public class IngameOptions : GameComponent<GameRoot>
  {
    /// <summary>
    /// Static so that listeners can subscribe without holding this instance; it only re-raises the
    /// screen's own event.
    /// </summary>
    public static event Action<OptionsState> OnScreenState;

    private IngameOptionsScreen screen;

    public static IngameOptions Instance { get; private set; }

    /// <summary>
    /// Reads through to the screen on each access, so it needs screen to be non-null.
    /// </summary>
    public ExpandablePanel ExpandOptionsPanel { get { return screen.GetExpandablePanel(); } }

    private void Awake()
    {
      Instance = this;

      // Runs in Awake so the screen is ready before any other component's Start reads
      // ExpandOptionsPanel.
      screen = ScreenManager.Instance.GetScreen<IngameOptionsScreen>("IngameOptions");
    }

    private void Start()
    {
      if (screen == null)
      {
        // Without a screen every public method here would fail, so the component removes itself.
        Destroy(this);
        return;
      }

      screen.Show();
      screen.OnScreenState += OnScreenStateChange;

      // Categories are set only when the almanac and its category list both exist; otherwise the
      // screen keeps whatever it had.
      if (MonoBehaviourSingleton<AlmanacController>.Instance.Almanac != null && MonoBehaviourSingleton<AlmanacController>.Instance.Almanac.Categories != null)
      {
        List<Category> categories;
        if (SceneHelper.IsInCyrevioGame)
        {
          categories = MonoBehaviourSingleton<AlmanacController>.Instance.Almanac.GetCategories(GameType.Cyrevio);
        }
        else
        {
          categories = MonoBehaviourSingleton<AlmanacController>.Instance.Almanac.GetCategories(GameType.Rivals);
        }
        screen.SetAlmanacCategories(categories);
      }

      StartCoroutine(WaitForTradeboard());

      UnityPlayerController.Instance.WhenGameStarted(this, OnStartDelegate);
    }

    private void OnStartDelegate(DelayedControllerEvent delayedEvent)
    {
      screen.SetScoreboardEntries(delayedEvent);
    }

    /// <summary>
    /// Waits three end-of-frame points before looking for the trade board controller. If it is
    /// still absent then, no subscription is made and the options never close with the board.
    /// </summary>
    private IEnumerator WaitForTradeboard()
    {
      yield return new WaitForEndOfFrame();
      yield return new WaitForEndOfFrame();
      yield return new WaitForEndOfFrame();

      if (TradeBoardController.Instance != null)
      {
        TradeBoardController.Instance.Tradeboard.OnVisible += OnTradeBoardOpened;
      }
    }

    private void OnScreenStateChange(OptionsState state)
    {
      if (OnScreenState != null)
      {
        OnScreenState(state);
      }
    }

    private void OnTradeBoardOpened(bool tradeboardOn)
    {
      if (tradeboardOn && screen.CurrentState != OptionsState.OFF)
      {
        // Passing false closes the options without changing the other HUDs' visibility.
        SetOptionsState(OptionsState.OFF, false);
      }
    }

    private void OnDestroy()
    {
      if (screen != null)
      {
        screen.Hide();

        screen.ClearList();
        screen.OnScreenState -= OnScreenStateChange;
      }

      if (TradeBoardController.Instance != null)
      {
        TradeBoardController.Instance.Tradeboard.OnVisible -= OnTradeBoardOpened;
      }
    }

    public void ShowResultStatistics(ServerStatistics serverStats, DelayedControllerEvent delayedEvent, List<PlayerStatistics> playerStats)
    {
      screen.ShowResultStatistics(serverStats, delayedEvent, playerStats);
    }

    public void SetOptionsState(OptionsState state, bool setOtherHudsVisibility = true)
    {
      screen.SetOptionsScreenState(state, setOtherHudsVisibility);
    }

    public void GotoAlmanacEntry(string entryId)
    {
      // Switching to the almanac state comes first, so the entry is opened in the visible view.
      screen.SetOptionsScreenState(OptionsState.ALMANAC, false);
      screen.GotoAlmanacEntry(entryId);
    }

    public void ShowChat()
    {
      screen.ShowMobilePanel(true);
      screen.SetSocialLogState(SocialLogState.CHAT, true);
    }
  }
}
