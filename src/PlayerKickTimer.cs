/*
 * Shows one player's kick countdown. When the local player's countdown reaches zero, it queues a
 * blocking overlay whose action raises a static event. The owning screen calls InitializeTimer
 * once, then SetTime, StartTimer and StopTimer as needed. The countdown runs as a coroutine that
 * updates the label once per second.
 */
using System;
using System.Collections;
using Cyrevio.GameLogic.Utilities;
using Common.IngameMenu.IngameOptions;
using Common.Net;
using Common.Screens;
using Common.Screens.Overlay;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

public class PlayerKickTimer : MonoBehaviour
{
    /// <summary>
    /// Raised only by the action handed to the kick overlay in TryQuitIngame.
    /// </summary>
    public static event Action localPlayerKickedByOwnTimerEvent;

    public string PlayerId { get; private set; }

    [SerializeField]
    private LocalizedTextComponent headlineLabel; //Only used if other label is inactive
    
    [SerializeField]
    private LocalizedTextComponent playerNameLabel;
    
    [SerializeField]
    private LocalizedTextComponent timerLabel;
    
    /// <summary>
    /// Seconds used until SetTime supplies a value.
    /// </summary>
    private const float defaultTime = 120f;

    public float Timer { get; private set; }
    private bool kickTimerRunning;

    public void InitializeTimer(string playerId)
    {
        PlayerId = playerId;
        Timer = defaultTime;
        SetupTextForPlayer(playerId);
        // Starts hidden; StartTimer shows it.
        gameObject.SetActive(false);
    }

    private void SetupTextForPlayer(string playerId)
    {
        PlayerDetails details = PlayerCollection.Instance.GetPlayerDetailsById(playerId);
        playerNameLabel.text = details.Name;
        Color playerColor = ColorHelper.GetHudColorBySlotId(details.Index);

        // Only one label gets the player's HUD color: the name label if it is active, otherwise
        // the headline.
        if (playerNameLabel.gameObject.activeSelf) {
            playerNameLabel.color = playerColor;
            return;
        }

        headlineLabel.color = playerColor;
    }

    public void StartTimer()
    {
        gameObject.SetActive(true);
        // Stopping coroutines first means a restart begins one fresh countdown rather than running
        // two.
        StopAllCoroutines();
        StartCoroutine(RunKickTimer());
    }

    public void SetTime(float time)
    {
        // Only stored; a running countdown keeps its start value until StartTimer is called again.
        Timer = time;
    }

    public void StopTimer()
    {
        StopAllCoroutines();
        kickTimerRunning = false;
        gameObject.SetActive(false);
    }

    private IEnumerator RunKickTimer()
    {
        kickTimerRunning = true;
        WaitForSeconds cachedWaitForSeconds = new WaitForSeconds(1);
        // Counts whole seconds down to 0 inclusive: a Timer of 120 shows 120 through 0 over about
        // 121 seconds, and 5.7 truncates to 5. Timer itself is never decremented.
        int idx = (int)Timer;
        while (idx >= 0) {
            string timeString = idx.ToString();
            timerLabel.text = timeString;
            yield return cachedWaitForSeconds;
            idx--;
        }
        // StopTimer comes last because it stops this coroutine and deactivates the widget.
        TryQuitIngame();
        StopTimer();
    }

    private void TryQuitIngame()
    {
        // Only the local player's widget reacts; another player's expiry just hides that widget.
        if (PlayerId != CommonNetworking.Instance.LocalPlayer.Details.Id) {
            return;
        }

        IngameOptionsScreen options = ScreenManager.Instance.GetScreen <IngameOptionsScreen>("IngameOptions");

        // Without the options screen no overlay is queued, so the event cannot fire for this
        // expiry.
        if (options == null) {
            return;
        }

        LString headline = new LString("game_player_kicked_header");
        LString text = new LString("network_PlayerWasKickedFromChallenge");
        Action onKickedOutPopupAction = () =>
        {
            if (localPlayerKickedByOwnTimerEvent != null) {
                localPlayerKickedByOwnTimerEvent();
            }
        };
        // The overlay is given the action that raises the event, so nothing is signalled until the
        // overlay invokes it.
        OverlaySetup info = OverlaySetup.CreateWithOrientation(OverlayType.INGAME_BLOCKING, (string)text, (string)headline, onKickedOutPopupAction, null);
        OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, info, false);
    }

    public bool IsKickTimerRunning()
    {
        return kickTimerRunning;
    }
}
