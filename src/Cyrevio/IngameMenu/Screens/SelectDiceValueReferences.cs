/*
 * Holds the red and white dice toggle rows and the confirm button that SelectDiceValueScreen wires
 * when shown.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Cyrevio.IngameMenu.Screens
{
    public class SelectDiceValueReferences : MonoBehaviour
    {
        public Toggle[] redDice;
        public Toggle[] whiteDice;
        public Button confirmButton;
    }
}
