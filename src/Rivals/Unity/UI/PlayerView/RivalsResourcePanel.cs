/*
 * Shows a player's resource counts, read from their principality in the game state, on two groups
 * of markers; the expand button toggles only the first group. Markers for attributes that belong
 * to a specific theme set are hidden when none of the three selected theme sets matches. That
 * check runs on Start and again after each expand or collapse, because showing the main markers
 * would otherwise bring them back.
 */
using Common.GameLogic;
using Common.GameLogic.Controllers;
using Common.Unity;
using Rivals.GameLogic.Model;
using System.Collections.Generic;
using UnityEngine;

namespace Rivals.Unity.UI.PlayerView
{
    public class RivalsResourcePanel : MonoBehaviour
    {
        [SerializeField] private RivalsResourceMarker[] resourceBtns;
        [SerializeField] private RivalsResourceMarker[] specialResourceBtns;
        [SerializeField] private RivalsGeneralButton expandBtn;
        
        private bool expanded;

        /// <summary>
        /// Attributes shown only when their theme set is among the game's selected sets; any
        /// attribute not listed here is always shown.
        /// </summary>
        private static Dictionary<RivalsCardAttribute, RivalsThemeSetTypes> themeSetSpecificAttributes = new Dictionary<RivalsCardAttribute, RivalsThemeSetTypes>()
        {
            { RivalsCardAttribute.CannonPoints, RivalsThemeSetTypes.EraOfExplorers },
            { RivalsCardAttribute.SailPoint, RivalsThemeSetTypes.EraOfExplorers },
            { RivalsCardAttribute.Owl, RivalsThemeSetTypes.EraOfSages },
            { RivalsCardAttribute.Star, RivalsThemeSetTypes.EraOfProsperity }
        };

        private void Start()
        {
            if (expandBtn != null)
            {
                expandBtn.SetOnClickCallback(Expand);
            }

            EvaluateThemeSetSpecificAttributes();
        }

        public void UpdateResources(DelayedControllerEvent delayedEvent, int playerID)
        {
            // Get principalities from game state                
            var principality = delayedEvent.RivalsGameState.BoardState.Principalities[playerID];

            // Update resource buttons
            foreach (var entry in resourceBtns)
            {
                UpdateEntryValue(principality, entry);
            }

            // Update special resource buttons
            foreach (var entry in specialResourceBtns)
            {
                UpdateEntryValue(principality, entry);
            }
        }

        private void UpdateEntryValue(RivalsPrincipalityState principality, RivalsResourceMarker entry)
        {
            // The count is looked up for the marker's own attribute, so the order of markers in
            // the arrays does not matter.
            int value = RivalsPrincipalityManager.regions.GetAttributeAmount(principality, entry.attribute);

            entry.UpdateValue(value);
        }

        public void Expand()
        {
            // Toggles: the first press shows the main markers, since expanded starts false, and
            // the next press hides them.
            ShowResources(!expanded);
            // The expand button turns half a turn on each press, so it points the other way in
            // each state.
            expandBtn.transform.Rotate(new Vector3(0, 0, 180));
        }

        private void ShowResources(bool show)
        {
            foreach (var resourceBtn in resourceBtns)
            {
                resourceBtn.gameObject.SetActive(show);
            }

            EvaluateThemeSetSpecificAttributes();

            expanded = show;
        }

        private void EvaluateThemeSetSpecificAttributes()
        {
            GameInformation gameInfo = GameInformation.GetModeDependantGameInfo();

            foreach (var entry in resourceBtns)
            {
                CheckThemeSetSpecificResourceDisplayForElement(gameInfo, entry);
            }

            foreach (var entry in specialResourceBtns)
            {
                CheckThemeSetSpecificResourceDisplayForElement(gameInfo, entry);
            }
        }

        private void CheckThemeSetSpecificResourceDisplayForElement(GameInformation gameInfo, RivalsResourceMarker element)
        {
            if (themeSetSpecificAttributes.ContainsKey(element.attribute) == false)
            {
                return;
            }

            var setType = themeSetSpecificAttributes[element.attribute];

            // Example: Owl belongs to Era of Sages; if that set is any of the three selections the
            // marker keeps its state, otherwise it is deactivated. This check only hides markers
            // and never re-shows them.
            if (gameInfo.SelectedThemeSet1 == setType || gameInfo.SelectedThemeSet2 == setType || gameInfo.SelectedThemeSet3 == setType)
            {
                return;
            }

            element.gameObject.SetActive(false);
        }
    }
}
