/*
 * Forwards clicks on the Button on this same GameObject to the given RivalsActiveCardDisplay,
 * which opens the card tooltip, and removes all listeners on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rivals.Unity
{
    public class RivalsActiveCardDisplayZoomButton : MonoBehaviour
    {
        [SerializeField] private RivalsActiveCardDisplay activeCardDisplay;

        private Button button;

		private void Start()
        {
            button = GetComponent<Button>();
            button.onClick.AddListener(activeCardDisplay.ButtonClicked);
        }

        private void OnDestroy()
        {
            button.onClick.RemoveAllListeners();
        }
    }
}
