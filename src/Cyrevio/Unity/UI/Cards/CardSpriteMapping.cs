/*
 * Asset that maps card kinds to sprites by using enum values as array indices, so each array's
 * order must follow its enum.
 */
using System;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using UnityEngine;

namespace Cyrevio.Unity.UI.Cards
{
    [Serializable]
    [CreateAssetMenu(menuName = "Cyrevio/Card <-> Sprite Mapping")]
    public class CardSpriteMapping : ScriptableObject
    {
        [SerializeField]
        private Sprite[] devCardSprites;

        [SerializeField]
        private Sprite[] progressCardSprites;

        [SerializeField]
        private Sprite[] resourceCardSprites;

        [SerializeField]
        private Sprite[] resourceCardSpritesGreyedOut;

        /// <summary>
        /// Returns null for card types other than development and progress cards. An enum value
        /// beyond the array's length throws IndexOutOfRangeException.
        /// </summary>
        public Sprite GetDevProgressCardSprite(GameCard card)
        {
            if (card.Type == GameCardType.DevelopmentCard)
            {
                return devCardSprites[(int)card.AsDevelopmentCard.CardType];
            }

            if (card.Type == GameCardType.ProgressCard)
            {
                return progressCardSprites[(int)card.AsProgressCard.CardType];
            }

            return null;
        }

        /// <summary>
        /// Only the length of resourceCardSprites is checked, and indices at or beyond it return
        /// null. Greyed-out lookups succeed only where the greyed-out array is at least as long.
        /// </summary>
        public Sprite GetResourceCardSprite(ResourceIndex resource, bool greyedOut = false)
        {
            var resourceInt = (int)resource;
            return resourceInt < resourceCardSprites.Length ? (greyedOut ? resourceCardSpritesGreyedOut[resourceInt] : resourceCardSprites[resourceInt]) : null;
        }
    }
}
