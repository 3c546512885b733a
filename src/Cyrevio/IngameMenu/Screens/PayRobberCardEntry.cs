/*
 * Shows one resource card in the pay-robber screen: its amount text, a sign and text color chosen
 * by a color scheme, a card sprite that switches to its alternate form when the card is empty and
 * not clickable, and a button that reports the card's ResourceIndex through OnClick. The sign and
 * color are read when SetAmount runs, so SetScheme has to come before it for a new scheme to show.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.Unity;
using Cyrevio.Unity.UI.Cards;
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace Cyrevio.IngameMenu.Screens
{
    public class PayRobberCardEntry : MonoBehaviour
    {
        /// <summary>
        /// DEFAULT shows the plain number in white; INCREASE adds a plus sign in green; DECREASE
        /// adds a minus sign in red.
        /// </summary>
        public enum ColorScheme { DEFAULT, INCREASE, DECREASE }

        [SerializeField]
        private ResourceIndex resourceIndex;
        [SerializeField]
        private Image resourceCard;
        [SerializeField]
        private Text valueText;
        [FormerlySerializedAs("colliderTx")]
        [SerializeField]
        private Button button;
        [SerializeField]
        [Header("Optional.")]
        [FormerlySerializedAs("animationController")]
        private GameObject disableGameObject;
        [SerializeField]
        private Color green = Color.green;
        [SerializeField]
        private Color red = Color.red;

        private ColorScheme colorScheme;

        /// <summary>
        /// Kept so that SetInteractable can tell whether the card is empty.
        /// </summary>
        private int amountResources = 0;

        public event Action<ResourceIndex> OnClick;

        public ResourceIndex ResourceIndex => resourceIndex;

        private void Awake()
        {
            button.onClick.AddListener(OnButtonClicked);
        }

        public void SetAmount(int amount)
        {
            this.amountResources = amount;
            // Example: with DECREASE and amount 3 the text reads -3 in red; amount 0 shows 0
            // without a sign but still in the scheme color.
            string amountAsString = GetPlusMinus(amount) + amount;

            valueText.text = amountAsString;

            Color color = GetColor();

            valueText.color = color;

            // The optional object is active only while the amount is above zero.
            if (disableGameObject != null)
            {
                disableGameObject.SetActive(amount > 0);
            }
        }

        private Color GetColor()
        {
            if (colorScheme == ColorScheme.DEFAULT)
            {
                return Color.white;
            }

            return colorScheme == ColorScheme.INCREASE ? green : red; 
        }

        private string GetPlusMinus(int amount)
        {
            if (colorScheme == ColorScheme.DEFAULT || amount == 0)
            {
                return string.Empty; 
            }

            return colorScheme == ColorScheme.INCREASE ?  "+" : "-";
        }

        // state for enabling clickthru 
        public void SetInteractable(bool interactable)
        {
            // Hiding the button's object stops clicks on this card.
            this.button.gameObject.SetActive(interactable);

            CardSpriteMapping mapping = (UnityGameBase.Game.Instance as GameRoot).Mappings.CardSpriteMapping;

            this.resourceCard.sprite = mapping.GetResourceCardSprite(this.resourceIndex, amountResources == 0 && interactable == false);
        }

        private void OnButtonClicked()
        {
            if(OnClick != null)
            {
                OnClick(resourceIndex); 
            }
        }

        // how the amount is signed and colored
        public void SetScheme(ColorScheme scheme)
        {
            this.colorScheme = scheme;
        }
    }
}
