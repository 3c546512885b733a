/*
 * Maps tutorial UI element ids to RectTransforms assigned in the Inspector, so tutorial code can
 * look up an element by its enum value. Lookup searches the list in order, returns the first
 * matching entry, and gives null when none matches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common.Unity.UI
{
    public class TutorialUiReferences : MonoBehaviour
    {
        #region Fields
        [SerializeField]
        private List<UiElementRef> uiElements;
        #endregion

        /// <summary>
        /// Unity stores enum fields by integer value, so renumbering an entry would remap
        /// references already saved in scenes and prefabs; there is no value 18.
        /// </summary>
        public enum UiElement
        {
            NONE = -1,
            PLAYER_TURN_BUTTON = 0,
            OK_BUTTON = 1,
            CANCEL_BUTTON = 2,
            TRADE = 3,
            TRADE_BLOCK = 4,
            TRADE_OK = 5,
            TRADE_CANCEL = 6,
            TRADE_PLAYER = 7,
            TRADE_BANK = 8,
            TRADE_PREFS = 9,
            TRADE_PLAYER_1_SELECT = 10,
            TRADE_PLAYER_2_SELECT = 11,
            TRADE_PLAYER_3_SELECT = 12,
            BUILD = 13,
            BUILDMENU = 14,
            DEVELOPMENTCARD_STACK = 15,
            OPTIONS_BUTTON = 16,
            DEVELOPMENTCARD = 17,
            TRADE_SWITCH = 19,
            CANDIDATES = 20,
            SHIPS = 21,
            TRADE_MOBILE_HIDE = 22,
        }

        [System.Serializable]
        public class UiElementRef
        {
            public UiElement uiElementId;
            public RectTransform rectTransform;
        }

        #region public methods
        public RectTransform GetUiElement(UiElement elementId)
        {
            // List.Find returns the first match or null, so duplicate ids after the first are
            // ignored.
            UiElementRef result = this.uiElements.Find((UiElementRef e) => { return e.uiElementId == elementId; });
            return result != null ? result.rectTransform : null;
        }
        #endregion
    }
}
