/*
 * Keeps an image tinted with the local player's HUD colour. It applies the colour on enable and
 * again whenever ColorHelper raises OnColorMappingSet, and it unsubscribes on disable so a
 * disabled object gets no updates.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Net;
using Cyrevio.GameLogic.Utilities;

namespace Cyrevio.Unity.UI.Hud
{
    public class SetLocalPlayerColor : MonoBehaviour
    {
        [SerializeField]
        private Image image;

        private void OnEnable()
        {
            OnColorSet();
            ColorHelper.OnColorMappingSet += OnColorSet;
        }

        private void OnDisable()
        {
            ColorHelper.OnColorMappingSet -= OnColorSet;
        }

        private void OnColorSet()
        {
            int slot = CommonNetworking.Instance.LocalPlayer.Details.Index;
            image.color = ColorHelper.GetHudColorBySlotId(slot);
        }
    }
}
