/*
 * Switches the player frames between a full and a collapsed view and remembers the choice per
 * local player name in PlayerPrefs. PlayerFrameControlComponentBase calls Setup once its frames
 * exist. Setup subscribes to avatar clicks on whichever frame controls are assigned, loads the
 * saved state and applies it. Each avatar click toggles the view. OnDisable unsubscribes and
 * saves.
 */
using Cyrevio.Unity.UI.PlayerView;
using Common.Net;
using Common.Unity.UI.PlayerView;
using Rivals.Unity.UI.PlayerView;
using UnityEngine;
using UnityEngine.UI;

namespace Common.Unity.UI.PlayerView
{

    public class CollapsePlayerView : MonoBehaviour
    {

        [SerializeField]
        CyrevioPlayerFrameControlComponent cyrevioPlayerFrameControl;
        [SerializeField]
        RivalsPlayerFrameControlComponent rivalsPlayerFrameControl;

        [SerializeField]
        [Header("Optional:")]
        Button toggleStatsButton;

        [SerializeField]
        SwitchFadeCanvasGroups switchBackground;

        /// <summary>
        /// The storage key is this prefix, then "playerview_", then the local player's name, so
        /// each player and each prefix keeps its own setting.
        /// </summary>
        [SerializeField]
        string saveValuePrefix = "Cyrevio_";

        /// <summary>
        /// Changed only through ShowFullView, so it always matches the last state applied to the
        /// frames.
        /// </summary>
        public bool IsOpened { get; private set; }

        void Start()
        {
        }

        public void Setup()
        {
            if (cyrevioPlayerFrameControl != null)
            {
                cyrevioPlayerFrameControl.PlayerAvatarClicked += SwitchPanel;
            }

            if (rivalsPlayerFrameControl != null)
            {
                rivalsPlayerFrameControl.PlayerAvatarClicked += SwitchPanelRivals;
            }

            var isOpened = "playerview_" + CommonNetworking.Instance.LocalPlayer.Details.Name;
            // Defaults to 1 when no key is saved, so the view starts open; any stored value other
            // than 1 reads as collapsed.
            var i = PlayerPrefs.GetInt(saveValuePrefix + isOpened, 1);
            IsOpened = i == 1;

            ShowFullView(IsOpened);
        }

        void OnDisable()
        {
            if (cyrevioPlayerFrameControl != null)
            {
                cyrevioPlayerFrameControl.PlayerAvatarClicked -= SwitchPanel;
            }

            if (rivalsPlayerFrameControl != null)
            {
                rivalsPlayerFrameControl.PlayerAvatarClicked -= SwitchPanelRivals;
            }

            // Must build the same key as Setup, otherwise the saved state is never read back.
            PlayerPrefs.SetInt(saveValuePrefix + "playerview_" + CommonNetworking.Instance.LocalPlayer.Details.Name,
                IsOpened ? 1 : 0);
            PlayerPrefs.Save();
        }

        void SwitchPanel(Cyrevio.Unity.UI.PlayerView.PlayerView pnl)
        {
            ShowFullView(!IsOpened);
        }
        void SwitchPanelRivals(RivalsPlayerView pnl)
        {
            ShowFullView(!IsOpened);
        }

        /// <summary>
        /// Applies one state everywhere: the background switch, the frame control singleton's
        /// views, and the stats button, which is visible only while collapsed.
        /// </summary>
        void ShowFullView(bool full)
        {
            IsOpened = full;

            if (switchBackground != null)
            {
                switchBackground.ShowFirst(full);
            }

            // Uses the static singletons, not the serialized fields; a Cyrevio instance wins, and
            // the Rivals instance is used only when none exists.
            if (CyrevioPlayerFrameControlComponent.Instance != null)
            {
                CyrevioPlayerFrameControlComponent.Instance.ShowFullView(full);
            }
            else if (RivalsPlayerFrameControlComponent.Instance != null)
            {
                RivalsPlayerFrameControlComponent.Instance.ShowFullView(full);
            }

            if (toggleStatsButton != null)
            {
                toggleStatsButton.gameObject.SetActive(!IsOpened);
            }
        }

        void DisableEnableButtons(bool openButtonsShow, bool closeButtonsShow)
        {
            if (toggleStatsButton != null)
            {
                toggleStatsButton.gameObject.SetActive(openButtonsShow);
            }
        }
    }
}
