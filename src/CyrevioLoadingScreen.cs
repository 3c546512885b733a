/*
 * Loading-screen controller that shows either the main-menu loader or a versus screen, depending
 * on the static Type. It keeps that screen up through a per-frame coroutine until the new scene is
 * ready, then hides it and calls the scene-loaded callback. AnimateInBegin shows the screen and
 * starts the coroutine; the coroutine does nothing until AnimateOutBegin supplies the callback. In
 * game, it waits for the game component's start event, or a timeout, kick or closed challenge,
 * then waits a further delay. A delayed controller event is held until the hide finishes.
 */
using Common.GameLogic.Controllers;
using GameHub.Screens;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.Animation;
using UnityGameBase.Core.Utils;
using UnityGameBase.Core.XUI;
using Common.Unity.Audio;
using GameHub;
using Common.GameLogic.Model;
using Common.Net;
using Common.Unity;
using Common.Unity.Utilities;
using Common.Screens;
using Common.GameLogic;
using Common;
using UnityGameBase;

public class CyrevioLoadingScreen : MonoBehaviour, ILoadingScreenController
{
    public enum LoadingType
    {
        MAINMENU,
        INGAME_SINGLEPLAYER,
        INGAME_MULTIPLAYER
    }

    /// <summary>
    /// Read when a screen is chosen; Start resets it to MAINMENU.
    /// </summary>
    public static LoadingType Type { get; set; }
    public static ExpansionsEnum Expansion { get; set; }

    /// <summary>
    /// Seconds to wait for the game-started event before forcing the start path.
    /// </summary>
    [SerializeField]
    private float timeoutForIngameLoading = 20f;

    /// <summary>
    /// Seconds the loader stays up after the game has started.
    /// </summary>
    [SerializeField]
    private float waitForIngameDelay = 3f;

    /// <summary>
    /// Countdown shared by the timeout phase and the post-start delay phase.
    /// </summary>
    private float currentTime;

    private BaseLoadingScreen loadingScreen;
    /// <summary>
    /// Set by AnimateOutBegin; the coroutine makes no progress while it is null.
    /// </summary>
    private Action onDoneSceneIsLoaded;
    private bool gameSetupDone;
    private bool waitingForGameStart;
    /// <summary>
    /// Held so the game waits on the loader; released in the hide callback, or when a newer event
    /// replaces it.
    /// </summary>
    private DelayedControllerEvent currentDelayedEvent;

    /// <summary>
    /// True from Show until the hide callback runs.
    /// </summary>
    public static bool IsShowingLoader { get; private set; }

    private void Start()
    {
        Type = CyrevioLoadingScreen.LoadingType.MAINMENU;
        Game.Instance.sceneTransition.fadeTexture = UIHelpers.TransparentTexture;

        CommonNetworking.Instance.GameSparksListener.PlayerWasKickedFromSessionEvent += OnPlayerWasKicked;
        CommonNetworking.Instance.GameSparksListener.ChallengeClosedEvent += OnChallengeClosed;
        CommonNetworking.Instance.GameSparksListener.GameSceneLoaded += OnSceneLoaded;
    }

    private void Destroy()
    {
        CommonNetworking.Instance.GameSparksListener.PlayerWasKickedFromSessionEvent -= OnPlayerWasKicked;
        CommonNetworking.Instance.GameSparksListener.ChallengeClosedEvent -= OnChallengeClosed;
        CommonNetworking.Instance.GameSparksListener.GameSceneLoaded -= OnSceneLoaded;
    }

    public void Initialize(Action onDone)
    {
        TryCall(onDone);
    }

    public void AnimateInBegin(Action onDone)
    {
        // If a screen is already showing, onDone is called and no second coroutine is started.
        if (loadingScreen != null)
        {
            TryCall(onDone);
            return;
        }
        else
        {
            switch (Type)
            {
                case LoadingType.MAINMENU:
                    loadingScreen = ScreenManager.Instance.GetScreen<LoadingScreen>("LoadingScreen");
                    break;
                default:
                    VersusScreen vs = ScreenManager.Instance.GetScreen<VersusScreen>("VersusScreen");
                    List<PlayerDetails> playerDetails = new List<PlayerDetails>();
                    GameInformation info = ScenarioSetupComponent.Instance.GameInfo;
                    // A multiplayer game takes its info from the match. Players come from the
                    // match info when it has sorted ids, and otherwise from the current player
                    // collection.
                    if (Type == LoadingType.INGAME_MULTIPLAYER)
                    {
                        info = CommonNetworking.Instance.MatchConnecting.GameInfo;
                        if (CommonNetworking.Instance.MatchConnecting.GameInfo.SortedPlayerIds.Count > 0)
                        {
                            playerDetails = CommonNetworking.Instance.MatchConnecting.GameInfo.GetAllPlayerDetailsForGameInfo();
                        }
                        else
                        {
                            playerDetails.AddRange(PlayerCollection.Instance.PlayersInCurrentGame.Values);
                        }
                    }
                    else
                    {
                        playerDetails = ScenarioSetupComponent.Instance.GameInfo.GetAllPlayerDetailsForGameInfo();
                    }

                    vs.Setup(info, playerDetails, Expansion);
                    loadingScreen = vs;
                    AudioResources.StopAmbient();
                    break;
            }

            loadingScreen.Show(onDone);
            IsShowingLoader = true;
        }

        // Only reached after a fresh show, because the early-return branch exits before this
        // point.
        StartCoroutine(WaitForFullLoadedScene());
    }

    public void AnimateOutBegin(Action onDone)
    {
        onDoneSceneIsLoaded = onDone;
    }

    public bool CanLoadAsync()
    {
        return true;
    }

    public bool IsInitialized { get { return true; } }

    /// <summary>
    /// Speeds up the versus screen for a player whose scene has loaded; the main-menu loader
    /// ignores it.
    /// </summary>
    private void OnSceneLoaded(string playerId)
    {
        var loadingScreen = this.loadingScreen as VersusScreen;
        if (loadingScreen != null)
        {
            loadingScreen.FinishLoadingQuickly(playerId);
        }
    }

    /// <summary>
    /// A closed challenge or a kick while waiting in game is treated as a start with no delayed
    /// event, so the countdown can finish without holding the game.
    /// </summary>
    private void OnChallengeClosed()
    {
        if (SceneHelper.IsInGame && waitingForGameStart)
        {
            OnGameStarted(null);
        }
    }

    private void OnPlayerWasKicked(string obj)
    {
        if (SceneHelper.IsInGame)
        {
            if (waitingForGameStart)
            {
                OnGameStarted(null);
            }
        }
    }

    /// <summary>
    /// Runs each frame. In game the first pass subscribes and starts the timeout, then the timeout
    /// ticks while the screen is unfinished, and after the start the delay ticks. With 20 and 3: a
    /// start at 5 s hides about 8 s in; with no start the forced path runs at 20 s and the hide
    /// comes about 23 s in. In the main menu it waits until the menu is loaded; other scenes finish
    /// at once.
    /// </summary>
    IEnumerator WaitForFullLoadedScene()
    {
        bool finished = false;

        while (!finished)
        {
            if (onDoneSceneIsLoaded != null)
            {
                if (SceneHelper.IsInGame)
                {
                    if (gameSetupDone)
                    {
                        currentTime -= Time.deltaTime;

                        if (currentTime < 0)
                        {
                            finished = true;
                        }
                    }
                    else if (!waitingForGameStart)
                    {
                        currentTime = timeoutForIngameLoading;
                        waitingForGameStart = true;

                        // Subscribes to whichever game-mode component has an Instance; if neither
                        // has one, an error is logged and only the timeout can end the wait.
                        if (CommonGameComponent<Cyrevio.Unity.Components.CyrevioGameComponent>.Instance != null)
                        {
                            CommonGameComponent<Cyrevio.Unity.Components.CyrevioGameComponent>.Instance.GameStartedEvent += OnGameStarted;
                        }
                        else if (CommonGameComponent<Rivals.Unity.Components.RivalsGameComponent>.Instance != null)
                        {
                            CommonGameComponent<Rivals.Unity.Components.RivalsGameComponent>.Instance.GameStartedEvent += OnGameStarted;
                        }
                        else
                        {
                            Debug.logger.LogError("CyrevioLoadingScreen", "No GameComponent found (Rivals/Cyrevio).");
                        }
                    }
                    else if (waitingForGameStart && !loadingScreen.ScreenIsFinished)
                    {
                        currentTime -= Time.deltaTime;

                        if (currentTime < 0)
                        {
                            Debug.logger.Log("CyrevioLoadingScreen", "Timeout :: GameStartedEvent was not fired after " + timeoutForIngameLoading + " sec.");
                            OnGameStarted(null);
                        }
                    }
                }
                else if (SceneHelper.IsInMainMenu)
                {
                    finished = MonoBehaviourSingleton<GameHub.MainMenu>.Instance.IsLoaded;
                }
                else
                {
                    finished = true;
                }
            }
            yield return new WaitForEndOfFrame();
        }

        // After the hide, all state is reset so the component can be reused, and any held delayed
        // event is released.
        loadingScreen.Hide(delegate()
        {
            IsShowingLoader = false;
            TryCall(onDoneSceneIsLoaded);
            loadingScreen = null;
            onDoneSceneIsLoaded = null;
            gameSetupDone = false;
            waitingForGameStart = false;

            if (currentDelayedEvent != null)
            {
                currentDelayedEvent.Release(this);
                currentDelayedEvent = null;
            }
        });
    }

    private static void TryCall(Action onDone)
    {
        if (onDone != null)
        {
            onDone();
        }
    }

    /// <summary>
    /// Speeds up the versus screen for the local player, unsubscribes, and starts the post-start
    /// delay. A real delayed event replaces any held one, which is released, and is held until the
    /// hide. A null event keeps whatever is already held.
    /// </summary>
    void OnGameStarted(DelayedControllerEvent delayedEvent)
    {
        var loadingScreen = this.loadingScreen as VersusScreen;
        if (loadingScreen != null)
        {
            string localPlayerId = Common.Net.CommonNetworking.Instance.LocalPlayer.Details.Id;
            loadingScreen.FinishLoadingQuickly(localPlayerId);
        }

        if (CommonGameComponent<Cyrevio.Unity.Components.CyrevioGameComponent>.Instance != null)
        {
            CommonGameComponent<Cyrevio.Unity.Components.CyrevioGameComponent>.Instance.GameStartedEvent -= OnGameStarted;
        }
        else if (CommonGameComponent<Rivals.Unity.Components.RivalsGameComponent>.Instance != null)
        {
            CommonGameComponent<Rivals.Unity.Components.RivalsGameComponent>.Instance.GameStartedEvent -= OnGameStarted;
        }

        currentTime = waitForIngameDelay;
        gameSetupDone = true;

        if (currentDelayedEvent != null && delayedEvent != null)
        {
            currentDelayedEvent.Release(this);
        }

        if (delayedEvent != null)
        {
            currentDelayedEvent = delayedEvent;
            currentDelayedEvent.Wait(this);
        }
    }
}
