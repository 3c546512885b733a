/*
 * A MonoBehaviour that holds widget references for the in-game result statistics view; its public
 * fields are set in the Unity inspector and read by other code, and it has no behaviour of its
 * own. Top-level fields cover the exit and statistics buttons, the game-wide counters, the dice
 * diagram, the karma stars and the tournament panel. Three nested serializable classes group the
 * widgets of one row. This lets the tournamentRanks and ranks arrays and the ranksHeader field
 * appear in the inspector as editable lists of grouped fields.
 */
using UnityGameBase.Core.XUI;
using UnityEngine;
using Common.Unity.PlayerPortrait;
using UnityEngine.Serialization;

namespace Common.IngameMenu.IngameOptions
{
    public class ResultStatisticsReferences : MonoBehaviour, IWidget
    {
        public Button exitButton;
        public Button statisticButton;

        public TournamentRank[] tournamentRanks;
        public GameObject tournamentStatisticsPanel;
        public LocalizedTextComponent tournamentName;

        public NormalRank[] ranks;
        public NormalRankHeader ranksHeader;

        public GameObject devCardsPanel;
        public Sprite blockImage;
        public Sprite unblockImage;

        public LocalizedTextComponent roundCount;
        public LocalizedTextComponent rollsCount;
        public LocalizedTextComponent robbersCount;
        public LocalizedTextComponent playTime;
        public LocalizedTextComponent devcardsCount;
        public LocalizedTextComponent ressourceTrades;
        public LocalizedTextComponent builtSettlements;
        public LocalizedTextComponent builtRoads;
        public LocalizedTextComponent builtCities;
        public LocalizedTextComponent elo;
        public LocalizedTextComponent experience;
        public LocalizedTextComponent experienceBoost;

        public GameObject karmaPanel;

        public LocalizedTextComponent diceMaxCount;
        public Image[] diceDiagrams;
        public LocalizedTextComponent[] diceValues;

        public Image[] karmaStars;

        public GameObject localPlayerPanel;

        public Image closeImage;
        public Image statisticsImage;

        /// <summary>
        /// One row of the tournament table. System.Serializable makes Unity store it inline in the
        /// tournamentRanks array, with separate up and down images for both the elo change and the
        /// rank change.
        /// </summary>
        [System.Serializable]
        public class TournamentRank
        {
            public GameObject playerPanel;
            public LocalizedTextComponent playerName;
            public LocalizedTextComponent eloValue;
            public Image eloIncreaseImage;
            public Image eloDecreaseImage;
            public LocalizedTextComponent rankValue;
            public Image rankIncreaseImage;
            public Image rankDecreaseImage;
        }

        /// <summary>
        /// Column header objects for the per-player category table; each field matches a value text
        /// and background image pair in NormalRank.
        /// </summary>
        [System.Serializable]
        public class NormalRankHeader
        {
            public GameObject road;
            public GameObject knight;
            public GameObject trader;
            public GameObject saviour;

			/// <summary>
			/// FormerlySerializedAs lets Unity load values stored under the name harbour into
			/// islands, so existing scene and prefab assignments are kept; the two islands fields
			/// in NormalRank work the same way.
			/// </summary>
			[FormerlySerializedAs("harbour")]
			public GameObject islands;
            public GameObject victoryCard;
        }

        /// <summary>
        /// One player's row in the normal results list: name, portrait and rank widgets, a value
        /// text with a background image per category, and block, report and add buttons.
        /// </summary>
        [System.Serializable]
        public class NormalRank
        {
            public Button playerButton;
            public GameObject rankListPanel;
            public GameObject tableRow;
            public Image avatarBgImage;
            public PlayerPortraitConnection portraitConnection;
            public LocalizedTextComponent playerName;
            public LocalizedTextComponent rankListPlayerName;
            public LocalizedTextComponent rankText;
            public LocalizedTextComponent rankNumber;
            public LocalizedTextComponent victoryPoints;
            public LocalizedTextComponent roadValue;
            public Image roadBg;
            public LocalizedTextComponent knightValue;
            public Image knightBg;
            public LocalizedTextComponent traderValue;
            public Image traderBg;
            public LocalizedTextComponent saviourValue;
            public Image saviourBg;
			[FormerlySerializedAs("harbourValue")]
			public LocalizedTextComponent islandsValue;
			[FormerlySerializedAs("harbourBg")]
			public Image islandsBg;
            public LocalizedTextComponent victoryCardsValue;
            public Image victoryCardsBg;
            public Image rankBg;
            public Button blockButton;
            public Button reportButton;
            public Button addButton;
        }
    }
}
