/*
 * Keeps one countdown widget per player in the current game and shows or hides that row as scenes
 * change. On entering an in-game scene the screen is shown, old widgets are destroyed, and a new
 * one is cloned from the template for each player id. Leaving the game destroys the widgets and
 * hides the screen. Callers then drive the widgets by player id through UpdateKickTimers,
 * ShowMyKickTimerOnly and StopTimerForPlayer. Show must run before any widget is added, because it
 * fetches the references holding the template and parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Net;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using Common.Screens.Overlay;
using Common.IngameMenu.IngameOptions;
using Common;

/// <summary>
/// Holds the template widget and the parent transform its clones are placed under.
/// </summary>
public class KickTimerReferences : MonoBehaviour
{
    public PlayerKickTimer baseKickTimer;
    public UnityEngine.Transform kickTimerParent;
}

namespace Common.IngameMenu.Screens
{
    public class KickTimerScreen : BaseScreen
    {
        private bool isShowInProgress;
        private bool isShowing;

        private KickTimerReferences refs;

        /// <summary>
        /// Keyed by player id; each value is a clone created here and destroyed in
        /// ResetPlayerEntries.
        /// </summary>
        private Dictionary<string, PlayerKickTimer> playerKickTimers = new Dictionary<string, PlayerKickTimer>();

        private void Start()
        {
            // Removing before adding keeps a single subscription even if the handler was already
            // attached.
            UnityGameBase.Game.Instance.sceneTransition.SceneHasChanged -= OnSceneChanged;
            UnityGameBase.Game.Instance.sceneTransition.SceneHasChanged += OnSceneChanged;
        }

        private void OnDestroy()
        {
            UnityGameBase.Game.Instance.sceneTransition.SceneHasChanged -= OnSceneChanged;
        }

        private void OnSceneChanged(UnityGameBase.Core.NextScene scene)
        {
            if (SceneHelper.IsInGame) {
                if (!isShowing) {
                    Show();
                }
                // Entries are cleared before rebuilding because Dictionary.Add throws on an id
                // that is already present.
                ResetPlayerEntries();
                SetupForIngamePlayers();
            } else {
                ResetPlayerEntries();
                if (isShowing) {
                    Hide();
                }
            }
        }

        private void SetupForIngamePlayers()
        {
            foreach (KeyValuePair<int, PlayerDetails> item in PlayerCollection.Instance.PlayersInCurrentGame) {
                AddPlayerTimer(item.Value.Id);
            }
        }

        private void ResetPlayerEntries()
        {
            foreach (KeyValuePair<string, PlayerKickTimer> kickTimer in playerKickTimers) {
                // The game objects are destroyed as well as removed from the map, so no widgets
                // are left under the parent.
                UnityEngine.Object.Destroy(kickTimer.Value.gameObject);
            }
            playerKickTimers.Clear();
        }

        private void AddPlayerTimer(string playerID)
        {
            // Clones start hidden because InitializeTimer deactivates them; each appears only when
            // its timer starts.
            PlayerKickTimer newKickTimer = UnityEngine.Object.Instantiate(refs.baseKickTimer,refs.kickTimerParent) as PlayerKickTimer;
            newKickTimer.InitializeTimer(playerID);
            playerKickTimers.Add(playerID, newKickTimer);
        }

        public void UpdateKickTimers(List<PlayerKickTimerData> kickTimers)
        {
            foreach (var kickTimer in kickTimers) {
                // Every id in the list must have a widget, or the dictionary indexer throws
                // KeyNotFoundException.
                var playerTimer = playerKickTimers[kickTimer.playerID];
                // The time is set before starting, so the countdown begins from the received
                // value.
                playerTimer.SetTime(kickTimer.playerTimer);

                if (kickTimer.isKickTimerRunning) {
                    playerTimer.StartTimer();
                } else {
                    playerTimer.StopTimer();
                }
            }
        }

       

        public void ShowMyKickTimerOnly()
        {
            foreach (KeyValuePair<string, PlayerKickTimer>kickTimer in playerKickTimers) {
                // Starts the local player's countdown and stops and hides all others.
                if (kickTimer.Key == CommonNetworking.Instance.LocalPlayer.Details.Id) {
                    kickTimer.Value.StartTimer();
                } else {
                    kickTimer.Value.StopTimer();
                }
            }
        }

        public void StopTimerForPlayer(string playerID)
        {
            playerKickTimers[playerID].StopTimer();
        }

        public bool IsAnyKickTimerRunning()
        {
            bool isKickRunning = false;
            // Stops at the first running timer; returns false when there are no widgets.
            foreach (KeyValuePair<string, PlayerKickTimer> kickTimer in playerKickTimers) {
                if (kickTimer.Value.IsKickTimerRunning()) {
                    isKickRunning = true;
                    break;
                }
            }
            return isKickRunning;
        }

        public override void Show(Action onDone = null)
        {
            isShowInProgress = true;
            base.Show(() =>
            {
                isShowInProgress = false;

                if (onDone != null) {
                    onDone();
                }
            });

            refs = gameObject.GetComponentInChildren<KickTimerReferences>();
	        // The template is hidden so only its clones appear in the row.
	        refs.baseKickTimer.gameObject.SetActive(false);
            
            isShowing = true;
        }

        public void ShowDelayed(float v)
        {
            StartCoroutine(ShowAfterDelay(v));
        }

        private IEnumerator ShowAfterDelay(float v)
        {
            yield return new WaitForSeconds(v);
            Show();
        }

        public override void Hide(Action onDone = null)
        {
            StartCoroutine(TryHide(onDone));
        }

        private IEnumerator TryHide(Action onDone = null)
        {
            // Waits frame by frame until the show callback clears the flag, so a Hide during
            // showing takes effect afterwards.
            while (isShowInProgress) {
                yield return true;
            }

            isShowing = false;

            base.Hide(onDone);
        }
    }

}
