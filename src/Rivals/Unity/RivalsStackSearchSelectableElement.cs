/*
 * Toggles a highlight on a stack-search card when it is clicked and reports the new selected state
 * and the card index to a registered callback.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rivals.Unity
{
    [RequireComponent(typeof(RivalsStackSearchBaseElement))]
    class RivalsStackSearchSelectableElement : MonoBehaviour, IPointerClickHandler
    {
        public GameObject highlight;

        Action<RivalsStackSearchSelectableElement, bool, int> onClick;
        bool selected;
        /// <summary>
        /// Stays -1 until SetupElement assigns the index passed to the callback.
        /// </summary>
        int cardIndex = -1;

        void OnEnable()
        {
            // Reapplies the stored state when re-enabled, so a reactivated element shows its
            // current selection.
            highlight.SetActive(selected);
        }

        public void Select(bool isSelected)
        {
            selected = isSelected;
            highlight.SetActive(selected);
        }

        public void SetupElement(int _cardIndex, Action<RivalsStackSearchSelectableElement, bool, int> onClickCallback)
        {
            cardIndex = _cardIndex;
            onClick = onClickCallback;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            selected = !selected;
            highlight.SetActive(selected);
            if(onClick != null)
            {
                onClick(this, selected, cardIndex);
            }
        }
    }
}
