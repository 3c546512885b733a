/*
 * One selectable entry in the choose-card panel. Setup fills its sprite, localized label,
 * description and count, and stores an index and a callback that a button click reports back.
 */
using System;
using Cyrevio.GameLogic.Model;
using UnityEngine;
using UnityGameBase;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using Button = UnityGameBase.Core.XUI.Button;

namespace Cyrevio.Unity.UI.Cards
{
    public class ChooseCard : MonoBehaviour
    {
        [SerializeField]
        private Button button;

        [SerializeField]
        private Image backgroundImage;

        [SerializeField]
        private LocalizedTextComponent header;

        [SerializeField]
        private LocalizedTextComponent countText;

        [SerializeField]
        private LocalizedTextComponent description;

        private Action<int> clickAction;
        private int index;
        private GameCard gameCard;

        public GameCard GameCard
        {
            get { return gameCard; }
        }

        private void Awake()
        {
            // The listener is added once, in Awake, and reads the current clickAction and index
            // when clicked. A later Setup therefore changes what a click reports without adding
            // more listeners.
            button.onClick.AddListener(() => { clickAction?.Invoke(index); });
        }

        public void Setup(GameCard card, int count, int idx, Action<int> onClick)
        {
            // Re-enables the button in case DisableButton ran on an earlier use.
            button.enabled = true;

            gameCard = card;
            index = idx;

            clickAction = onClick;

            countText.text = count.ToString();

            // The sprite mapping comes from the game root, so Game.Instance must be a GameRoot
            // here.
            var mapping = (Game.Instance as GameRoot).Mappings.CardSpriteMapping;

            backgroundImage.sprite = mapping.GetDevProgressCardSprite(GameCard);
            header.text = (string)new LString(GameCard.GetLabelKey());
            description.text = (string)new LString(GameCard.GetDescKey());
        }

        public void DisableButton()
        {
            button.enabled = false;
        }
    }
}
