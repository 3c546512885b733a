/*
 * Holds the scene references QuickTradeScreen looks up when shown, including the card template it
 * clones into the top and bottom containers.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Unity.UI;
namespace Cyrevio.IngameMenu.Screens
{
    public class QuickTradeReferences : MonoBehaviour
    {
        public Text playerName;
        public FadeToColor fadePlayerColor;
        public Button tradeboardButton;
        public Button cancelButton;
        public Button confirmButton;
        public QuickTradeCardEntry cardEntryPrefab;
        public Transform topCardContainer;
        public Transform bottomCardContainer;

        public ExpandablePanel eyeExpandablePanel;
    }
}
