/*
 * Remembers, per local player name, whether a collapsible player panel is open, and swaps between
 * a button and the panel's fade groups. OnEnable reads the saved flag, which defaults to open, and
 * opens or closes the panel to match. OpenPanel subscribes to the global swipe event so that an
 * upward swipe starting inside bounds closes the panel again. ClosePanel unsubscribes and shows
 * the button, and OnDisable writes the state back to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.Input;
using Cyrevio.Unity.UI.Trade;
using Cyrevio.Unity.Components;
using Common.Net;

namespace Common.Unity.UI.PlayerView {
    public class SwipePlayerView : MonoBehaviour {

        public bool IsOpened { get; private set; }
        [SerializeField] private RectTransform bounds;
        [SerializeField] private Button button;
        [Tooltip("A.k.a. the panel that contains all SwitchFadeCanvasGroupOnButtonClick scripts.")]
        [SerializeField]
        private GameObject topPanel;
        [SerializeField] private string saveValuePrefix = "Cyrevio_";
        private void OnEnable() {
            button.onClick.AddListener(OpenPanel);
            // The key is the prefix plus "playerview_" plus the local player's name, so each
            // account on the device keeps its own setting; the default 1 means the first visit
            // starts opened.
            int open = PlayerPrefs.GetInt(saveValuePrefix + "playerview_" + CommonNetworking.Instance.LocalPlayer.Details.Name, 1);
            IsOpened = open == 1 ? true : false;
            if (IsOpened) {
                OpenPanel();
            } else {
                ClosePanel();
            }
        }

        private void OnDisable() {
            button.onClick.RemoveListener(OpenPanel);
            UnityGameBase.UGB.Input.SwipeEvent -= HandleSwipe;
            PlayerPrefs.SetInt(saveValuePrefix + "playerview_" + CommonNetworking.Instance.LocalPlayer.Details.Name, IsOpened ? 1 : 0);
            PlayerPrefs.Save();
        }

        private void HandleSwipe(UnityGameBase.TouchInformation touchInfo) {

            if (!IsOpened) return;
            bool swipeUp = touchInfo.GetSwipeDirection() == UnityGameBase.TouchInformation.ESwipeDirection.Up;
            bool isDead = touchInfo.IsDead;

            bool inBounds = RectTransformUtility.RectangleContainsScreenPoint(bounds, touchInfo.startPosition);

            // All three must hold: the swipe points up, the touch has ended (IsDead), and it
            // started inside bounds; where the swipe ends is not checked.
            if (swipeUp && isDead && inBounds) {
                ClosePanel();
            }
        }

        private void OpenPanel() {
            UnityGameBase.UGB.Input.SwipeEvent += HandleSwipe;
            IsOpened = true;
            button.gameObject.SetActive(false);
            SwitchFadeCanvasGroups[] canvasGroups = topPanel.GetComponentsInChildren<SwitchFadeCanvasGroups>();
            foreach (SwitchFadeCanvasGroups canvasGroup in canvasGroups) {
                canvasGroup.ShowFirst(true);
            }
        }

        private void ClosePanel() {
            UnityGameBase.UGB.Input.SwipeEvent -= HandleSwipe;
            IsOpened = false;
            button.gameObject.SetActive(true);
            SwitchFadeCanvasGroups[] canvasGroups = topPanel.GetComponentsInChildren<SwitchFadeCanvasGroups>();
            foreach (SwitchFadeCanvasGroups canvasGroup in canvasGroups) {
                canvasGroup.ShowFirst(false);
            }
        }
    }
}
