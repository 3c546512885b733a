/*
 * Mirrors the trade-block button's state, showing the indicator while offers are hidden; it syncs
 * once at Start and then on every change, and needs the button's Instance to exist by then.
 */
using Cyrevio.Unity.UI.Buttons;
using UnityEngine;

namespace Cyrevio.Unity.UI.Hud
{
    public class CyrevioBlockTradeIndicator : MonoBehaviour
    {
        [SerializeField]
        private GameObject blockIndicator;

        void Start()
        {
            CyrevioBlockTradeButton.Instance.OnBlockTradeChange += OnBlockTrade;
            OnBlockTrade();
        }

        private void OnBlockTrade()
        {
            bool shouldShow = !CyrevioBlockTradeButton.Instance.ShowTradeoffers;
            
            blockIndicator.SetActive(shouldShow);
        }
    }
}
