/*
 * Fills a card's 2D canvas from the card's definition. SetupCardCanvas is the entry point: it
 * resolves the definition from the card state, then sets the center dice image, the four edge icon
 * rows, the bottom-left victory points, the cost rows, the regular and played info boxes, the
 * per-card special elements and the action icon. Most rows are drawn through
 * SetupAmountOfImagesInList, which shows the first N images of a list with one sprite and hides
 * the rest. A flag records that configuration ran, so later calls do nothing unless forceUpdate is
 * passed. The static helpers IsCardInfoBoxDisplayed and GetInfoBoxLocaKey are also used by
 * RivalsCardUIInfoBox.
 */
using Common.Unity.Utilities;
using Rivals.GameLogic.Model;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Rivals.Unity
{
    public class RivalsCardUI : MonoBehaviour
    {
        /// <summary>
        /// One image list per card edge. EdgeImagesConfiguration indexes entries 0 to 3 whenever
        /// the definition has rotation attributes, so this list must hold at least four entries.
        /// </summary>
        [SerializeField]
        private List<Common.Unity.UI.ListOfImage> edgeImages;
        /// <summary>
        /// Victory point icons in the bottom-left corner. Only Settlement and City cards fill them;
        /// every other category hides them all.
        /// </summary>
        [SerializeField]
        private List<UnityGameBase.Core.XUI.Image> bottomLeftVictoryPointImages = new List<UnityGameBase.Core.XUI.Image>();
        /// <summary>
        /// Besides showing the dice sprite, this field gates a group of steps: when it is
        /// unassigned, SetupCardCanvas skips the center, edge, victory point and cost configuration
        /// together.
        /// </summary>
        [SerializeField]
        private UnityGameBase.Core.XUI.Image centerImage;

        /// <summary>
        /// One row per cost attribute. Each attribute with a positive cost takes the next row in
        /// order, and any costs beyond the last row are not shown.
        /// </summary>
        [SerializeField]
        private List<Common.Unity.UI.ListOfImage> infoBoxCardCostsImages = new List<Common.Unity.UI.ListOfImage>();
        [SerializeField]
        private UnityGameBase.Core.XUI.Image actionIconImage;

        /// <summary>
        /// Info box shown for the card in its normal state. It is hidden when the caller asks for
        /// the played box instead.
        /// </summary>
        [SerializeField]
        private RivalsCardUIInfoBox infoBoxComponent;
        /// <summary>
        /// Info box for the played state. Special resource fields always get it hidden.
        /// </summary>
        [SerializeField]
        private RivalsCardUIInfoBox playedBoxComponent;
        [SerializeField]
        private List<RivalsCardUISpecialElementsMapping> specialUIElements;

        /// <summary>
        /// Set only after a complete configuration pass. It is not cleared when a different card is
        /// passed in, so showing another card on the same canvas needs forceUpdate.
        /// </summary>
        private bool cardCanvasConfigurationDone = false;

        /// <summary>
        /// Chooses the lookup in GetInfoBoxLocaKey: Tab1 is keyed by card category and Tab2 by
        /// placing type.
        /// </summary>
        public enum InfoBoxTabs
        {
            Tab1,
            Tab2
        }

        // ----------------------------------------------------------------
        /// <summary>
        /// Creates card UI from UI prefab
        /// </summary>
        public static RivalsCardUI CreateCardUIAndAddToParent(GameObject uiPrefab, RectTransform uiParent)
        {
            // The instance is created unparented and then attached to the parent.
            GameObject cardUIObject = Instantiate<GameObject>(uiPrefab);
            Transform cardUITransform = cardUIObject.transform;
            cardUITransform.SetParent(uiParent, true);        // Destory card UI instance with parenting
            // SetParent keeps the world transform, so scale, position and rotation are reset here
            // to sit exactly on the parent's local origin with unit scale.
            cardUITransform.localScale = UnityEngine.Vector3.one;
            cardUITransform.localPosition = UnityEngine.Vector3.zero;
            cardUITransform.localEulerAngles = UnityEngine.Vector3.zero;
            // Returns null if the prefab has no RivalsCardUI, and callers then skip canvas setup.
            return cardUIObject.GetComponent<RivalsCardUI>();
        }

        // ----------------------------------------------------------------
        public void SetupCardCanvas(RivalsGameCardState card, bool forceUpdate = false, bool displayedPlayedInfoBox = false)
        {
            // A null card changes nothing, including the configured flag.
            if (card == null)
            {
                return;
            }

            if (forceUpdate || !cardCanvasConfigurationDone)
            {
                RivalsGameCardDefinition card_def = card.CardData.GetCardDefinition();
                // Returning here leaves the flag false, so the next call tries the whole
                // configuration again.
                if (card_def == null)
                {
                    return;
                }

                if (centerImage != null)
                {
                    CenterImageConfiguration(card_def);
                    EdgeImagesConfiguration(card_def);
                    BottomLeftVictoryPointsConfiguration(card_def);
                    // Costs and the regular info box are shown only when the played box is not
                    // requested. For example, with displayedPlayedInfoBox true the costs and the
                    // regular box are hidden and the played box is shown.
                    CardCostsConfiguration(card_def, !displayedPlayedInfoBox);
                }

                if (infoBoxComponent != null)
                {
                    infoBoxComponent.InfoBoxConfiguration(card_def, !displayedPlayedInfoBox);
                }

                if (playedBoxComponent != null)
                {
                    // Special resource fields never show the played box, whatever the caller asked
                    // for.
                    if (card.CardData.IsSpecialResourceField())
                    {
                        playedBoxComponent.InfoBoxConfiguration(card_def, false);
                    }
                    else
                    {
                        playedBoxComponent.InfoBoxConfiguration(card_def, displayedPlayedInfoBox);
                    }
                }

                if (specialUIElements != null && specialUIElements.Count > 0)
                {
                    foreach (RivalsCardUISpecialElementsMapping mapping in specialUIElements)
                    {
                        // Mappings are applied in list order. An object listed under several
                        // mappings ends with the state set by the last of them.
                        bool controlActive = (mapping.cardID == card_def.Id);
                        foreach (GameObject go in mapping.enableSpecialUIElements)
                        {
                            go.SetActive(controlActive);
                        }
                    }
                }

                // Runs outside the centerImage gate and uses actionIconImage without a null check,
                // so that field must be assigned.
                ActionCardIconConfiguration(card_def);

                cardCanvasConfigurationDone = true;
            }
        }

        // ----------------------------------------------------------------
        private void CenterImageConfiguration(RivalsGameCardDefinition cardDef)
        {
            if (centerImage == null)
            {
                return;
            }

            // Production values start at 1 while the dice sprite index starts at 0; for example, a
            // production value of 3 asks for rolled-dice index 2. A null sprite hides the center
            // image instead of leaving an old sprite in place.
            Sprite diceSprite = MonoBehaviourSingleton<RivalsDicesComponent>.Instance.GetSpriteForRolledDiceIndex(cardDef.DiceProductionValue - 1);
            if (diceSprite != null)
            {
                centerImage.gameObject.SetActive(true);
                centerImage.sprite = diceSprite;
            }
            else
            {
                centerImage.gameObject.SetActive(false);
            }
        }

        // ----------------------------------------------------------------
        private void EdgeImagesConfiguration(RivalsGameCardDefinition cardDef)
        {
            if (cardDef == null)
            {
                return;
            }

            // Setup card values for the four edges, according to rotation state
            if (cardDef.RotationAttributes != null && cardDef.RotationAttributes.Count > 0)
            {
                // Rotation states map to edge lists in order: First to 0, Second to 1, Third to 2,
                // Fourth to 3.
                this.SetupImageListForRotationState(RotationStates.First, edgeImages[0].list, cardDef);
                this.SetupImageListForRotationState(RotationStates.Second, edgeImages[1].list, cardDef);
                this.SetupImageListForRotationState(RotationStates.Third, edgeImages[2].list, cardDef);
                this.SetupImageListForRotationState(RotationStates.Fourth, edgeImages[3].list, cardDef);
            }
            else
            {
                // All edges have nothing..
                foreach (Common.Unity.UI.ListOfImage imageList in edgeImages)
                {
                    // Passing a zero amount with no sprite hides every image of each edge.
                    SetupAmountOfImagesInList(0, null, imageList.list);
                }
            }
        }

        // ----------------------------------------------------------------
        private void SetupImageListForRotationState(RotationStates rotationState, List<UnityGameBase.Core.XUI.Image> imageList, RivalsGameCardDefinition cardDef)
        {
            // These defaults stay in place when the rotation state has no entry, which hides the
            // whole edge.
            int amount = 0;
            Sprite sprite = null;

            if (cardDef.RotationAttributes.ContainsKey(rotationState))
            {
                // Only the first enumerated amount and the first enumerated attribute are used, so
                // one edge shows a single attribute type and any further entries are ignored.
                foreach (int attributeAmount in cardDef.RotationAttributes[rotationState].Values)
                {
                    amount = attributeAmount;
                    break;
                }

                foreach (RivalsCardAttribute attribute in cardDef.RotationAttributes[rotationState].Keys)
                {
                    sprite = MonoBehaviourSingleton<Common.Unity.ResourceToIconMapping>.Instance.GetIconForRivalsAttributeIndex(attribute);
                    break;
                }
            }

            SetupAmountOfImagesInList(amount, sprite, imageList);
        }

        // ----------------------------------------------------------------
        public static void SetupAmountOfImagesInList(int amount, Sprite sprite, List<UnityGameBase.Core.XUI.Image> imageList)
        {
            // Shows the first `amount` images with `sprite` and hides the rest. For example,
            // amount 2 on a list of four shows, shows, hides, hides. An amount larger than the
            // list shows every image. An amount of zero or less, or a null sprite, hides them all.
            // The counter may go below zero, which only keeps hiding.
            int tmp_amount = amount;
            foreach (UnityGameBase.Core.XUI.Image co in imageList)
            {
                if (tmp_amount > 0 && sprite != null)
                {
                    co.gameObject.SetActive(true);
                    co.sprite = sprite;
                }
                else
                {
                    co.gameObject.SetActive(false);
                }
                tmp_amount--;
            }
        }

        // ----------------------------------------------------------------
        private void BottomLeftVictoryPointsConfiguration(RivalsGameCardDefinition cardDef)
        {
            if (cardDef == null)
            {
                return;
            }

            // Bottom left victorypoints configuration
            if (cardDef.Category != RivalsCardCategory.Settlement && cardDef.Category != RivalsCardCategory.City)
            {
                SetupAmountOfImagesInList(0, null, bottomLeftVictoryPointImages);
                return;
            }

            // Stays 0 when StaticAttributes has no VictoryPoint entry, which hides every corner
            // icon.
            int value = 0;
            foreach (KeyValuePair<RivalsCardAttribute, int> pair in cardDef.StaticAttributes)
            {
                if (pair.Key != RivalsCardAttribute.VictoryPoint)
                {
                    continue;
                }
                else
                {
                    value = pair.Value;
                    break;
                }
            }

            Sprite vpSpite = MonoBehaviourSingleton<Common.Unity.ResourceToIconMapping>.Instance.GetIconForRivalsAttributeIndex(RivalsCardAttribute.VictoryPoint);
            SetupAmountOfImagesInList(value, vpSpite, bottomLeftVictoryPointImages);
        }

        // ----------------------------------------------------------------
        public static bool IsCardInfoBoxDisplayed(RivalsGameCardDefinition cardDef)
        {
            // Returns false for a null definition and for the City, Road, Settlement and Region
            // categories, and true for all other categories. Both the cost rows and
            // RivalsCardUIInfoBox depend on this rule.
            if (cardDef == null)
            {
                return false;
            }

            if (cardDef.Category == RivalsCardCategory.City ||
                cardDef.Category == RivalsCardCategory.Road ||
                cardDef.Category == RivalsCardCategory.Settlement ||
                cardDef.Category == RivalsCardCategory.Region)
            {
                return false;
            }

            return true;
        }

        // ----------------------------------------------------------------
        private void ActionCardIconConfiguration(RivalsGameCardDefinition cardDef)
        {
            if (cardDef == null)
            {
                return;
            }

            // The icon is switched explicitly either way, so a reused canvas never keeps the icon
            // from a previous card.
            if (cardDef.IsActionCard())
            {
                actionIconImage.gameObject.SetActive(true);
            }
            else
            {
                actionIconImage.gameObject.SetActive(false);
            }
        }

        // ----------------------------------------------------------------
        private void CardCostsConfiguration(RivalsGameCardDefinition cardDef, bool displayCosts)
        {
            if (cardDef == null)
            {
                return;
            }

            // All rows are cleared first, so rows from an earlier card or a cost-less card never
            // stay visible.
            foreach (Common.Unity.UI.ListOfImage imageList in infoBoxCardCostsImages)
            {
                SetupAmountOfImagesInList(0, null, imageList.list);
            }

            if (!IsCardInfoBoxDisplayed(cardDef) || !displayCosts)
            {
                return;
            }

            int i = 0;
            foreach (KeyValuePair<RivalsCardAttribute, int> costElement in cardDef.Costs)
            {
                RivalsCardAttribute attrType = costElement.Key;
                int cost = costElement.Value;

                // Entries with zero or negative cost are skipped without taking a row, so visible
                // rows stay contiguous.
                if (cost <= 0)
                {
                    continue;
                }

                // When there are more positive costs than rows, an error is logged and the
                // remaining costs are not drawn.
                if (i >= infoBoxCardCostsImages.Count)
                {
                    UnityEngine.Debug.LogError("Not able to display all costs on card!");
                    break;
                }

                Sprite attrSprite = MonoBehaviourSingleton<Common.Unity.ResourceToIconMapping>.Instance.GetIconForRivalsAttributeIndex(attrType);
                SetupAmountOfImagesInList(cost, attrSprite, infoBoxCardCostsImages[i].list);
                i++;
            }
        }

        // ----------------------------------------------------------------
        public static string GetInfoBoxLocaKey(RivalsGameCardDefinition cardDef, InfoBoxTabs tab)
        {
            // cardDef is read without a null check. An empty string means the category or placing
            // type has no tab, and SetupInfoBoxTabs hides that tab.
            if (tab == InfoBoxTabs.Tab1)
            {
                switch (cardDef.Category)
                {
                    case RivalsCardCategory.ActionNeutral:
                        return "rivals_placement_action_neutral";
                    case RivalsCardCategory.ActionOffense:
                        return "rivals_placement_action_offensive";
                    case RivalsCardCategory.Building:
                        return "rivals_placement_building";
                    case RivalsCardCategory.Event:
                        return "rivals_placement_event";
                    case RivalsCardCategory.ExtraordinarySite:
                        return "rivals_placement_extraordinary_site";
                    case RivalsCardCategory.Unit:
                        return "rivals_placement_unit";
                    case RivalsCardCategory.UnitHero:
                        return "rivals_placement_unit_hero";
                    case RivalsCardCategory.UnitShip:
                        return "rivals_placement_unit_ship";
                    case RivalsCardCategory.UnitTradeShip:
                        return "rivals_placement_unit_trade_ship";
                    default:
                        return string.Empty;
                }
            }
            else if (tab == InfoBoxTabs.Tab2)
            {
                // Tab2 is keyed by where the card is placed; only city, region and settlement
                // expansions have a label.
                switch (cardDef.PlacingType)
                {
                    case RivalsCardLocations.ExpansionCity:
                        return "rivals_placement_city";
                    case RivalsCardLocations.ExpansionRegion:
                        return "rivals_placement_region";
                    case RivalsCardLocations.ExpansionSettlement:
                        return "rivals_placement_settlement";
                    default:
                        return string.Empty;
                }
            }

            // Reached only for a tab value other than the two named ones.
            return string.Empty;
        }
    }
}
