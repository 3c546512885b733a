/*
 * Holds inspector-set references for the merchant fleet overlay: resource toggles, read by index
 * in a fixed order, and the confirm button.
 */
using Toggle = UnityGameBase.Core.XUI.Toggle;
using Common.Unity.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.XUI;
using Button = UnityGameBase.Core.XUI.Button;

namespace Cyrevio.IngameMenu.Screens
{
    public class MerchantFleetOverlayReferences : MonoBehaviour
    {
        public Toggle[] resourceButtons;
        public Button confirmButton;
    }
}
