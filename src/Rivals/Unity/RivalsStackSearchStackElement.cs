/*
 * Represents one card stack in the stack-search view. It shows the theme set's card-back texture,
 * the localized stack name and a card count, and reports its stack index through onClick when
 * clicked.
 */
using Rivals.GameLogic.Model;
using Rivals.Unity.Components;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityGameBase.Core.XUI;

namespace Rivals.Unity
{
    public class RivalsStackSearchStackElement : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] GameObject cardMeshObject;
        [SerializeField] GameObject cardHighlight;
        [SerializeField] LocalizedTextComponent stackThemeSetText;
        [SerializeField] Text stackCountText;

        public Action<int> onClick;

        int stackIndex = -1;
        RivalsThemeSetTypes themeSet = RivalsThemeSetTypes.None;
        /// <summary>
        /// Starts at -1; AddAmountsOfCardsAndUpdate adds to the current value, so
        /// SetAmountOfCardsAndUpdate must run first or the count builds on -1.
        /// </summary>
        int amountOfCards = -1;

        public void InitStackElement(RivalsThemeSetTypes _themeSet, int _stackIndex, int _amountOfCards)
        {
            stackIndex = _stackIndex;
            themeSet = _themeSet;
            RivalsCardTextures.Instance.SetBacksideTextureToGameObject(cardMeshObject, themeSet.ToString());
            stackThemeSetText.Key = RivalsGameStackComponent.GetLocaKeyForThemeSet(themeSet);
        }

        public void SetAmountOfCardsAndUpdate(int _amountOfCards)
        {
            amountOfCards = _amountOfCards;
            UpdateAmountOfCardsText();
        }

        /// <summary>
        /// Adds a signed delta: a count of 5 with -2 shows 3.
        /// </summary>
        public void AddAmountsOfCardsAndUpdate(int addedAmount)
        {
            amountOfCards += addedAmount;
            UpdateAmountOfCardsText();
        }

        void UpdateAmountOfCardsText()
        {
            stackCountText.text = amountOfCards.ToString();
        }

        public void ShowHighlight(bool show)
        {
            cardHighlight.gameObject.SetActive(show);
        }

        public RivalsThemeSetTypes GetThemeSet()
        {
            return themeSet;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if(onClick != null)
            {
                // Passes -1 if InitStackElement has not run.
                onClick(stackIndex);
            }
        }
    }
}
