/*
 * Collects tutorial UI reference sets and looks up UI elements across them. References are added
 * without duplicates and searched in the order they were added, so the first set that knows an
 * element wins. It also says which elements belong to the trade board.
 */
using System.Collections.Generic;
using Common.Unity.UI;
using UnityEngine;

namespace Common.IngameMenu.ViewControllers
{
    public class TutorialUIHelper
    {
        private List<TutorialUiReferences> uiReferenceList = new List<TutorialUiReferences>();

        public void CleareList()
        {
            uiReferenceList.Clear();
        }

        public void AddReference(TutorialUiReferences reference)
        {
            if (!uiReferenceList.Contains(reference))
            {
                uiReferenceList.Add(reference);
            }
        }

        internal RectTransform GetButtonRect(TutorialUiReferences.UiElement buttonName)
        {
            RectTransform result = null;
            foreach (TutorialUiReferences reference in uiReferenceList)
            {
                // Each reference returns null for elements it does not define, so the loop moves
                // on to the next set.
                result = reference.GetUiElement(buttonName);
                if (result != null)
                {
                    return result;
                }
            }

            // When no set defines the element, an error is logged and a new RectTransform is
            // returned in place of null.
            Debug.LogError(" There is no Button defined with Tag : " + buttonName);
            return new RectTransform();
        }

        public bool IsWaitForTradeBoard(TutorialUiReferences.UiElement buttonName)
        {
            // Returns true only for the trade board's OK, cancel, player, bank, preferences and
            // three player-select elements; every other element returns false.
            switch (buttonName)
            {
                case TutorialUiReferences.UiElement.TRADE_OK:
                case TutorialUiReferences.UiElement.TRADE_CANCEL:
                case TutorialUiReferences.UiElement.TRADE_PLAYER:
                case TutorialUiReferences.UiElement.TRADE_BANK:
                case TutorialUiReferences.UiElement.TRADE_PREFS:
                case TutorialUiReferences.UiElement.TRADE_PLAYER_1_SELECT:
                case TutorialUiReferences.UiElement.TRADE_PLAYER_2_SELECT:
                case TutorialUiReferences.UiElement.TRADE_PLAYER_3_SELECT:
                    return true;
                default:
                    return false;
            }
        }
    }
}
