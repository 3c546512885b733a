/*
 * Toggles a player frame's status visuals: active-player markers, offline images, and AI-takeover
 * images. Setup stores the slot index and tints the active images with that slot's color.
 * SetPlayerKicked calls SetIsAI(true), which also forces the frame to show as online. Every method
 * is virtual, so subclasses can change each of these steps.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;
using Common.Net;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Common.Unity.UI.PlayerView
{
    public class PlayerStatus : MonoBehaviour
    {
        [SerializeField] private Image[] offlineImages;
        [SerializeField] private Image[] aiTookOverImages;

        /// <summary>
        /// FormerlySerializedAs keeps the values serialized under the field's earlier name.
        /// </summary>
        [FormerlySerializedAs("activeMarkerImages")]
        [TooltipAttribute("Are activated when this player is active, and set to player color.")]
        [SerializeField] private Image[] activePlayerImages;

        [SerializeField] private Animator[] activeMarkerAnimators;

        [TooltipAttribute("Are activated when this player is active.")]
        [SerializeField] private GameObject[] activePlayerGameObjects;

        /// <summary>
        /// Stored for subclasses; nothing here reads it.
        /// </summary>
        protected int idx;

        public virtual void Setup(int slotIdx)
        {
            idx = slotIdx;
            foreach (var item in activePlayerImages)
            {
                item.color = ColorHelper.GetHudColorBySlotId(slotIdx);
            }
        }

        public virtual void SetIsActive(bool isActive)
        {
            foreach (var item in activePlayerImages)
            {
                // These images are only enabled or disabled, while the GameObjects below are
                // activated or deactivated.
                item.enabled = isActive;
            }

            foreach (var item in activePlayerGameObjects)
            {
                item.SetActive(isActive);
            }

            foreach (var animator in activeMarkerAnimators)
            {
                // Each animator controller needs a bool parameter named "isActivePlayer".
                animator.SetBool("isActivePlayer", isActive);
            }
        }

        public virtual void SetOnline(bool isOnline)
        {
            foreach (var img in offlineImages)
            {
                img.gameObject.SetActive(!isOnline);
            }
        }

        public virtual void SetIsAI(bool show = true)
        {
            foreach (Image img in aiTookOverImages)
            {
                img.gameObject.SetActive(show);
            }

            // Showing AI also hides the offline images; hiding AI leaves the offline state
            // unchanged.
            if (show)
            {
                SetOnline(true);
            }
        }

        public virtual void SetPlayerKicked()
        {
            SetIsAI(true);
        }
    }
}
