/*
 * Holds the Inspector-assigned widgets of one scoreboard row, which ScoreBoardEntry fetches with
 * GetComponent in Setup. Each indicator is a group of a container that is shown or hidden, an icon
 * whose color and alpha are set, and a text that carries the value.
 */
using Common.Net;
using Common.Unity;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic;
using Cyrevio.Unity;
using Cyrevio.GameLogic.Utilities;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.IngameMenu.Screens
{
    public class ScoreBoardEntryReferences : MonoBehaviour
    {
        public LocalizedTextComponent playerName;
        public LocalizedTextComponent playerVictoryPoints;
        public Image playerVictoryPointsImage;

        public GameObject longestRoadContainer;
        public Image longestRoadIcon;
        public LocalizedTextComponent longestRoadValue;

        public GameObject largestArmyContainer;
        public Image largestArmyIndicatorIcon;
        public LocalizedTextComponent largestArmyValue;

        public GameObject defenderOfCyrevioContainer;
        public Image defenderOfCyrevioIcon;
        public LocalizedTextComponent defenderOfCyrevioValue;

        public GameObject progressVictoryContainer;
        public Image progressVictoryCardIcon;
        public LocalizedTextComponent progressVictoryCardValue;

        public GameObject newIslandContainer;
        public Image newIslandIcon;
        public LocalizedTextComponent newIslandValue;

        public GameObject merchantContainer;
        public Image merchantIcon;
        public LocalizedTextComponent merchantValue;

        public GameObject harborMasterContainer;
        public Image harborMasterIcon;
        public LocalizedTextComponent harborMasterValue;

        public GameObject resourceContainer;
        public Image resourceIndicatorIcon;
        public LocalizedTextComponent resourceIndicatorValue;

        public GameObject devProgressContainer;
        public Image devProgressIndicatorIcon;
        public LocalizedTextComponent devProgressIndicatorValue;

        /// <summary>
        /// The give and want arrows may be left empty, because ScoreBoardEntry checks both for
        /// null.
        /// </summary>
        public Image resourceGiveIcon;
        public Image resourceGiveArrow;
        public LocalizedTextComponent resourceGiveValue;
        public Image resourceWantIcon;
        public Image resourceWantArrow;
        public LocalizedTextComponent resourceWantValue;

        /// <summary>
        /// Level pips per city-improvement track. ScoreBoardEntry turns on elements 0 to level-1,
        /// so each array needs at least as many elements as the highest level.
        /// </summary>
        public GameObject[] ciTradeIndicators;
        public GameObject[] ciPoliticIndicators;
        public GameObject[] ciScienceIndicators;
        /// <summary>
        /// Indexed by the integer value of CityImprovementType, so element order must follow that
        /// enum.
        /// </summary>
        public GameObject[] ciCrones;
        public GameObject ciPanel;
        /// <summary>
        /// Each image here is tinted with the player's slot color in Setup.
        /// </summary>
        public Image[] playerColorImages;

    }
}
