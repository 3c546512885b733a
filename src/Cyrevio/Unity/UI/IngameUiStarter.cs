/*
 * On Start, sets up the trade board first and then the player turn button singleton.
 */
using Cyrevio.Unity.UI.Buttons;
using Cyrevio.Unity.UI.Hud;
using Cyrevio.Unity.UI.Trade;
using UnityEngine;

namespace Cyrevio.Unity.UI
{
    public class IngameUiStarter : MonoBehaviour
    {
        [SerializeField]
        private TradeBoardController tradeboard;

        void Start()
        {
            tradeboard.Setup();

            PlayerTurnButton.Instance.Setup();
        }
    }
}
