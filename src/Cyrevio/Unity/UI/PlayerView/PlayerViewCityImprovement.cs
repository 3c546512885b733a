/*
 * Shows one player's city improvement progress for the Cak rule sets: a row of level markers for
 * each of trade, politics and science, plus a crown per type for a metropolis. The object hides
 * itself on Awake and only becomes visible when UpdateIndicators gets a Cak or Cak-Sf rule id;
 * with any other rule id it is hidden again. For each CityImprovementType value,
 * CheckImprovementLevel lights the first markers of that row up to the player's level, and
 * CheckMetropolCrone shows or fades the crown at the index given by the enum's integer value.
 */
using UnityEngine;
using UnityEngine.UI;

using Cyrevio.GameLogic.Model;
using Common.Unity.UI;
using Cyrevio.GameLogic.Rules;

using Cyrevio.GameLogic.Utilities;
using Cyrevio.GameLogic.Controllers;

namespace Cyrevio.Unity.UI.PlayerView
{
    public class PlayerViewCityImprovement : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] crones;

        [SerializeField]
        private GameObject[] levelsTrade;

        [SerializeField]
        private GameObject[] levelsPolitic;

        [SerializeField]
        private GameObject[] levelsScience;

        [SerializeField]
        private Image[] croneImages;

        [SerializeField]
        private Image[] levelsTradeImages;

        [SerializeField]
        private Image[] levelsPoliticImages;

        [SerializeField]
        private Image[] levelsScienceImages;

        /// <summary>
        /// Alpha given to markers above the reached level and to crowns without a metropolis; the
        /// colour channels are kept as they are.
        /// </summary>
        [SerializeField]
        private float disabledAlpha = 0.5f;

        #region MonoBehaviour Lifecycle

        private void Awake()
        {
            // Starts hidden so nothing shows until UpdateIndicators confirms a Cak rule set.
            gameObject.SetActive(false);
        }

        #endregion

        /// <summary>
        /// Updates the improvement indicators for this player
        /// </summary>
        /// <param name="gameState">the game state</param>
        /// <param name="playerId">the player who should be updated</param>
        public void UpdateIndicators(CyrevioGameState gameState, int playerId)
        {
            if (CyrevioGameUtils.IsCakOrCakSfExpansion(gameState.StaticState.RuleId))
            {
                this.gameObject.SetActive(true);

                // Both checks run for every enum value, so each array needs an entry for each type
                // or level it is indexed with.
                foreach (CityImprovementType type in System.Enum.GetValues(typeof(CityImprovementType)))
                {
                    CheckImprovementLevel(gameState, playerId, type);
                    CheckMetropolCrone(gameState, playerId, type);
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Checks the improvement level for a certain improvement.
        /// </summary>
        /// <param name="playerId">Player identifier.</param>
        /// <param name="type">improvement type of this row.</param>
        private void CheckImprovementLevel(CyrevioGameState gameState, int playerId, CityImprovementType type)
        {
            int level = CakCityImprovementRule.GetCityImprovementLevel(gameState, playerId, type);

            // Stay null for an enum value the switch does not handle, and both blocks below then
            // skip that type.
            GameObject[] currentImprovementTypeLevel = null;
            Image[] currentImprovementImages = null;

            switch (type)
            {
                case CityImprovementType.Trade:
                    currentImprovementTypeLevel = levelsTrade;
                    currentImprovementImages = levelsTradeImages;
                    break;
                case CityImprovementType.Politics:
                    currentImprovementTypeLevel = levelsPolitic;
                    currentImprovementImages = levelsPoliticImages;
                    break;
                case CityImprovementType.Science:
                    currentImprovementTypeLevel = levelsScience;
                    currentImprovementImages = levelsScienceImages;
                    break;
            }

            if (currentImprovementTypeLevel != null && currentImprovementTypeLevel.Length > 0)
            {
                // Activates markers 0 to level - 1, so level 2 turns on indices 0 and 1; level
                // must not exceed the row length.
                for (int i = 0; i < level; i++)
                {
                    currentImprovementTypeLevel[i].SetActive(true);
                }
            }

            if (currentImprovementImages != null && currentImprovementImages.Length > 0)
            {
                // fade out
                foreach (Image levelImage in currentImprovementImages)
                {
                    levelImage.color = new Color(levelImage.color.r, levelImage.color.g, levelImage.color.b, this.disabledAlpha);
                }
                // show in full color
                for (int i = 0; i < level; i++)
                {
                    Image levelImage = currentImprovementImages[i];
                    levelImage.color = new Color(levelImage.color.r, levelImage.color.g, levelImage.color.b, 1.0f);
                }
            }
        }

        /// <summary>
        /// Checks if the player has a metropol of a certain improvement.
        /// </summary>
        /// <param name="type">improvement type of this row.</param>
        private void CheckMetropolCrone(CyrevioGameState gameState, int playerId, CityImprovementType type)
        {
            bool hasMetropol = CakBuildMetropolRule.HasPlayerMetropolOfType(gameState, playerId, type);

            if (this.crones.Length > 0)
            {
                // Indexed by the enum's integer value, so the crown order must match
                // CityImprovementType; an empty array skips this step.
                crones[(int)type].SetActive(hasMetropol);
            }

            if (this.croneImages.Length > 0)
            {
                Image crone = croneImages[(int)type];
                // A crown without a metropolis stays visible but faded to disabledAlpha.
                float alpha = hasMetropol ? 1.0f : disabledAlpha;
                crone.color = new Color(crone.color.r, crone.color.g, crone.color.b, alpha);
            }
        }
    }
}
