/*
 * Displays one resource card of a quick trade with its amount, signed and colored by side. The
 * player's own side shows red with a minus, and the other side shows green with a plus.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyrevio.Unity.UI.Cards;
using Cyrevio.GameLogic.Model.Advanced;

namespace Cyrevio.IngameMenu.Screens
{
    public class QuickTradeCardEntry : MonoBehaviour
    {
        [SerializeField] private Image resourceCard;
        [SerializeField] private Text valueText;

        [SerializeField]
        private Color green = Color.green;
        [SerializeField]
        private Color red = Color.red;

        public void Setup(ResourceIndex resource, int amount, bool isPlayer)
        {
            // The sprite comes from the card sprite mapping of the running game root. Example:
            // amount 2 on the player's side reads "-2" in red.
            CardSpriteMapping cardSpriteMapping = (UnityGameBase.Game.Instance as GameRoot).Mappings.CardSpriteMapping;
            var resourceSprite = cardSpriteMapping.GetResourceCardSprite(resource, false);
            resourceCard.sprite = resourceSprite;

            Color color = isPlayer ? red : green;
            string amountText = isPlayer ? "-" : "+";
            amountText += amount;

            valueText.text = amountText;
            valueText.color = color;
        }

    }
}
