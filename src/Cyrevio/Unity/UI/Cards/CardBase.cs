/*
 * A card view that fills its background sprite, header and description from a GameCard and passes
 * turn, playability and discard state on to its color highlight. Setup also turns the highlight
 * on. SwapSlotsAndMoveToNewSlot trades slots with another card, updates both slots'
 * back-references, then reparents and animates only this card.
 */
namespace Cyrevio.Unity.UI.Cards
{
    using Cyrevio.GameLogic.Model;
    using Common.Unity.UI;
    using UnityEngine;
    using UnityGameBase.Core.Globalization;
    using UnityGameBase.Core.XUI;

    public class CardBase : MonoBehaviour
    {
        [SerializeField]
        private CardPanelController panelController;
        [SerializeField]
        private CardSlot slot;
        [SerializeField]
        private Image backgroundImage;
        [SerializeField]
        private LocalizedTextComponent header;
        [SerializeField]
        private LocalizedTextComponent description;
        [SerializeField]
        private MoveTo moveTo;
        [SerializeField]
        private CardColorHighlight colorHighlight;
        public CardPanelController PanelController
        {
            get
            {
                return this.panelController;
            }
        }
        public CardSlot Slot
        {
            get
            {
                return this.slot;
            }
            set
            {
                this.slot = value;
            }
        }
        public GameCard GameCard { get; private set; }
        public void Setup(GameCard card)
        {
            this.GameCard = card;
            // The sprite mapping is looked up again on each Setup call, through the global
            // GameRoot instance.
            CardSpriteMapping spriteMapping = (GameRoot.Instance as GameRoot).Mappings.CardSpriteMapping;
            this.backgroundImage.sprite = spriteMapping.GetDevProgressCardSprite(this.GameCard);
            // Casting an LString to string gives the localized text for the card's label key.
            this.header.text = (string)new LString(this.GameCard.GetLabelKey());
            this.description.text = (string)new LString(this.GameCard.GetDescKey());
            // The highlight's Setup treats the card as being on the player's turn, so its overlay
            // starts visible.
            colorHighlight.Setup();
        }

        public void SetWillPlay(bool willPlay)
        {
            colorHighlight.SetWillPlay(willPlay);
        }

        public void SetIsPlayable(bool isPlayable)
        {
            this.colorHighlight.SetIsPlayable(isPlayable);
        }

        public void SetIsMyTurn(bool mine)
        {
            this.colorHighlight.SetIsMyTurn(mine);
        }

        public void SetDiscardCard()
        {
            this.colorHighlight.SetDiscardCard();
        }

        public void SwapSlotsAndMoveToNewSlot(CardBase other)
        {
            CardSlot tmp = other.Slot;
            other.Slot = this.Slot;
            this.Slot = tmp;

            // Both slots must point back at their new cards once the references are exchanged, or
            // a slot would keep naming the card that left it.
            this.Slot.Card = this;
            other.Slot.Card = other;

            // worldPositionStays true keeps the card where it is on screen, so the move to
            // Vector2.zero animates it from there to the new slot's origin. The other card keeps
            // its current parent.
            this.transform.SetParent(Slot.transform, true);
            this.moveTo.Move(Vector2.zero, null);
        }
    }
}
