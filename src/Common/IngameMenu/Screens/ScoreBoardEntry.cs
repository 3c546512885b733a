/*
 * Keeps one scoreboard row in sync with one player's state: resource total, victory points, award
 * and expansion-specific indicators, city-improvement levels and the trade offer the player has
 * selected. Setup binds the row to a player and fills it once. Start then subscribes OnUpdateUI to
 * every played action and to the next-player action, and each event re-runs UpdateUI against the
 * game state the event carries. Most indicators go through UpdateIndicator, where a value of -1
 * hides the widget and any value of 0 or more shows it. Trade preferences arrive on a separate
 * event and touch only the give and want widgets.
 */
using UnityEngine;
using Cyrevio.GameLogic;
using Cyrevio.Unity;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Common.Unity;

using Cyrevio.GameLogic.Utilities;
using UnityGameBase.Core.XUI;

using Common.Net;
using Cyrevio.GameLogic.Rules;
using Cyrevio.Unity.Components;
using Cyrevio.Unity.UI;
using Common.GameLogic.Unity;
using Common.GameLogic.Controllers;
using Common.Unity.Utilities;
using Cyrevio.GameLogic.Model.Advanced;

namespace Common.IngameMenu.Screens
{
    public class ScoreBoardEntry : MonoBehaviour
    {
        /// <summary>
        /// Alpha that GetAlpha returns for true: full opacity for widgets that have a value or
        /// whose player holds the merchant.
        /// </summary>
        private const float ALPHA_ONE = 1;
        /// <summary>
        /// Alpha that GetAlpha returns for false, 0.3, so dimmed widgets stay partly visible.
        /// </summary>
        private const float ALPHA_ZERO = 0.3f;
        /// <summary>
        /// Assigned only in Setup from the sibling ScoreBoardEntryReferences component, and every
        /// other method reads it, so Setup must run before Start or any refresh.
        /// </summary>
        private ScoreBoardEntryReferences refs;
        /// <summary>
        /// Player's slot, used only to pick the HUD color for the name, the player-color images and
        /// highlighted indicators.
        /// </summary>
        private int slotIdx;

        /// <summary>
        /// Index passed to the rule queries and used to index gameState.Player and the trade
        /// preferences; set in Setup.
        /// </summary>
        public int PlayerId { get; private set; }

        /// <summary>
        /// Reads refs, so it relies on Setup having run before Unity calls Start; it clears both
        /// trade widgets so nothing shows until the first PreferencesUpdated event.
        /// </summary>
        public void Start()
        {
            // Both registrations lead to the same handler, so the row refreshes after every played
            // action and also on the next-player action.
            UnityPlayerController.Instance.WhenAnyActionPlayed(this, OnUpdateUI);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_NextPlayer), this, OnUpdateUI);

            // Removed again in OnDestroy; without that, the singleton's event would keep a
            // delegate to this destroyed row and keep calling it.
            TradePreferencesController.Instance.PreferencesUpdated += OnTradePreferencesUpdated;
            DisablePreferences(refs.resourceGiveValue, refs.resourceGiveIcon, refs.resourceGiveArrow);
            DisablePreferences(refs.resourceWantValue, refs.resourceWantIcon, refs.resourceWantArrow);
        }

        private void OnDestroy()
        {
            TradePreferencesController.Instance.PreferencesUpdated -= OnTradePreferencesUpdated;
        }

        /// <summary>
        /// Binds the row to one player, tints the name, victory points and every player-color image
        /// with the slot's HUD color, hides all city-improvement parts, then does a first full
        /// refresh.
        /// </summary>
        public void Setup(CommonGameState gameState, CommonPlayerState playerState)
        {
            this.slotIdx = playerState.SlotIdx;

            this.refs = GetComponent<ScoreBoardEntryReferences>();
            var color = ColorHelper.GetHudColorBySlotId(this.slotIdx);
            this.PlayerId = playerState.Id;
            this.refs.playerName.text = PlayerCollection.Instance.GetNameById(playerState.CommunicationId);
            this.refs.playerName.color = ColorHelper.GetHudColorBySlotId(this.slotIdx);
            this.refs.playerVictoryPoints.color = color;
            this.refs.playerVictoryPointsImage.color = color;

            foreach (var image in this.refs.playerColorImages)
            {
                image.color = color;
            }
            // Hides crowns and level pips first, because UpdateIndicators only ever switches pips
            // on.
            this.DisableCityImprovements();
            // Player is indexed by slot here, and the slot index is also passed as localPlayerId
            // and reaches the victory-point calculation.
            this.UpdateUI(gameState.CyrevioGameState, gameState.CyrevioGameState.Player[this.slotIdx], this.slotIdx);
        }

        /// <summary>
        /// Refreshes from the state carried by the delayed event: Player is indexed by PlayerId,
        /// and the event's player Id is passed as localPlayerId; the action argument is not read.
        /// </summary>
        private void OnUpdateUI(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            UpdateUI(delayedEvent.GameState.CyrevioGameState,
                     delayedEvent.GameState.CyrevioGameState.Player[PlayerId],
                     delayedEvent.PlayerState.Id);
        }

        /// <summary>
        /// Rewrites every widget of the row from the given state. UpdateLargestArmyIndicator and
        /// UpdateKnightStrenghtIndicator both write the largest-army widgets, but opposite
        /// expansion checks guard them, so only one acts in any game.
        /// </summary>
        public void UpdateUI(CyrevioGameState gameState, CyrevioPlayerState playerState, int localPlayerId)
        {
            UpdateResourceAmount(playerState.Inventory.Resources.GetTotalAmount().ToString());
            UpdateVictoryPointsIndicator(localPlayerId, gameState);
            this.UpdateLongestRoadIndicator(gameState);
            this.UpdateLargestArmyIndicator(gameState);
            this.UpdateCityImprovementIndicator(gameState);
            this.UpdateKnightStrenghtIndicator(gameState);
            this.UpdateDevProgressIndicator(gameState);
            this.UpdateHarborMasterIndicator(gameState);
            UpdateDefenderOfCyrevioIndicator(gameState);
            UpdateMerchantIndicator(gameState);
            this.UpdateSeafarerIslandIndicator(gameState);
            UpdateCardVictoryPointIndicator(gameState);
        }

        /// <summary>
        /// Forwards localPlayerId and the false flag unchanged to the shared victory-point
        /// calculation for PlayerId.
        /// </summary>
        private void UpdateVictoryPointsIndicator(int localPlayerId, CyrevioGameState gameState)
        {
            int victoryPoints = CyrevioGameUtils.GetVictoryPointsForCurrentExpansion(PlayerId, gameState, false, localPlayerId);
            this.refs.playerVictoryPoints.text = victoryPoints.ToString();
        }

        /// <summary>
        /// Road length shows even when the player does not hold the award; holding it only switches
        /// the icon to the slot color.
        /// </summary>
        private void UpdateLongestRoadIndicator(CyrevioGameState gameState)
        {
            var hasLongestRoad = BaseCheckLongestRoadRule.HasPlayerLongestRoad(gameState, this.PlayerId);
            var size = BaseCheckLongestRoadRule.CalculateRoadLengthOfPlayer(gameState, this.PlayerId);

            this.UpdateIndicator(this.refs.longestRoadContainer, this.refs.longestRoadIcon, this.refs.longestRoadValue, size, hasLongestRoad);
        }

        /// <summary>
        /// Skipped for the CAK rule sets, where the same widgets show knight strength instead.
        /// </summary>
        private void UpdateLargestArmyIndicator(CyrevioGameState gameState)
        {
            if (!CyrevioGameUtils.IsCakOrCakSfExpansion(gameState.StaticState.RuleId))
            {
                var hasLargestArmy = BaseCheckLargestArmyRule.HasPlayerLargestArmy(gameState, this.PlayerId);
                int size = BaseCheckLargestArmyRule.GetArmySizeOfPlayer(gameState, this.PlayerId);
                this.UpdateIndicator(this.refs.largestArmyContainer, this.refs.largestArmyIndicatorIcon, this.refs.largestArmyValue, size, hasLargestArmy);
            }
        }

        /// <summary>
        /// Any rule set other than BaseHarborMaster passes -1, which hides the harbor-master
        /// container.
        /// </summary>
        private void UpdateHarborMasterIndicator(CyrevioGameState gameState)
        {
            bool hasHarborMaster;
            int harborPoints;

            if (gameState.StaticState.RuleId != CyrevioGameRuleId.BaseHarborMaster)
            {
                this.UpdateIndicator(this.refs.harborMasterContainer, this.refs.harborMasterIcon, this.refs.harborMasterValue, -1, false);
                return;
            }

            hasHarborMaster = BaseCheckHarborMasterRule.IsHarborMasterPlayer(gameState, this.PlayerId);
            harborPoints = BaseCheckHarborMasterRule.GetHarborPointsOfPlayer(gameState, this.PlayerId);

            this.UpdateIndicator(this.refs.harborMasterContainer, this.refs.harborMasterIcon, this.refs.harborMasterValue, harborPoints, hasHarborMaster);
        }

        /// <summary>
        /// Knight strength reuses the largest-army container, icon and text, and is never
        /// highlighted.
        /// </summary>
        private void UpdateKnightStrenghtIndicator(CyrevioGameState gameState)
        {
            if (CyrevioGameUtils.IsCakOrCakSfExpansion(gameState.StaticState.RuleId))
            {
                var position = CakBarbarianRule.GetKnightStrengthByPlayer(gameState, this.PlayerId, false);
                this.UpdateIndicator(this.refs.largestArmyContainer, this.refs.largestArmyIndicatorIcon, this.refs.largestArmyValue, position, false);
            }
        }

        /// <summary>
        /// Shown for every rule set; the widget hides only when the rule returns a negative value.
        /// </summary>
        private void UpdateDefenderOfCyrevioIndicator(CyrevioGameState gameState)
        {
            int position = CakDefenderOfCyrevioRule.GetDefenderPoints(gameState, PlayerId);
            this.UpdateIndicator(this.refs.defenderOfCyrevioContainer, this.refs.defenderOfCyrevioIcon, this.refs.defenderOfCyrevioValue, position, false);

        }

        private void UpdateSeafarerIslandIndicator(CyrevioGameState gameState)
        {
            int position = SeafarerBuildSettlementRule.GetPlayerPointsForIsland(this.PlayerId, gameState);
            this.UpdateIndicator(this.refs.newIslandContainer, this.refs.newIslandIcon, this.refs.newIslandValue, position, false);
        }

        private void UpdateCardVictoryPointIndicator(CyrevioGameState gameState)
        {
            int position = CakVictoryPointsRule.GetProgressCardVictoryPoints(this.PlayerId, gameState);
            this.UpdateIndicator(this.refs.devProgressContainer, this.refs.progressVictoryCardIcon, this.refs.progressVictoryCardValue, position, false);
        }

        /// <summary>
        /// Worked cases: outside CAK the position is -1, so the container hides unless the player
        /// holds the merchant, which forces 1. Inside CAK it is 0 without and 1 with the merchant,
        /// so the widget always shows.
        /// </summary>
        private void UpdateMerchantIndicator(CyrevioGameState gameState)
        {
            int position = CyrevioGameUtils.IsCakOrCakSfExpansion(gameState.StaticState.RuleId) ? 0 : -1;
            var hasMerchant = CakProgressCardMerchantRule.HasPlayerTheMerchant(gameState, PlayerId);
            position = hasMerchant ? 1 : position;
            this.UpdateIndicator(this.refs.merchantContainer, this.refs.merchantIcon, this.refs.merchantValue, position, hasMerchant);

            // The canvasRenderer alpha multiplies the color alpha UpdateIndicator just set. A
            // player without the merchant at size 0 gets full color alpha there but ends up dimmed
            // to 0.3 here.
            this.refs.merchantIcon.canvasRenderer.SetAlpha(GetAlpha(hasMerchant));
            this.refs.merchantValue.canvasRenderer.SetAlpha(GetAlpha(hasMerchant));
        }

        private void UpdateCityImprovementIndicator(CyrevioGameState gameState)
        {
            this.UpdateIndicators(gameState, PlayerId);
        }

        /// <summary>
        /// Shows the number of entries in the player's inventory card collection.
        /// </summary>
        private void UpdateDevProgressIndicator(CyrevioGameState gameState)
        {
            int devProgressValue = gameState.Player[this.PlayerId].Inventory.Cards.Count;
            this.refs.devProgressIndicatorValue.text = devProgressValue.ToString();
        }

        private void UpdateResourceAmount(string amount)
        {
            this.refs.resourceIndicatorValue.text = amount;
        }

        private float GetAlpha(bool hasAlpha)
        {
            return hasAlpha ? ALPHA_ONE : ALPHA_ZERO;
        }

        /// <summary>
        /// In CAK rule sets, shows the panel and, for each CityImprovementType value, lights the
        /// level pips and sets the crown; otherwise hides every crown, every pip and the panel.
        /// </summary>
        public void UpdateIndicators(CyrevioGameState gameState, int playerId)
        {
            if (CyrevioGameUtils.IsCakOrCakSfExpansion(gameState.StaticState.RuleId))
            {
                this.refs.ciPanel.SetActive(true);

                // Enum.GetValues yields every value of the enum, so each value needs a pip array
                // in CheckImprovementLevel and a slot in ciCrones.
                foreach (CityImprovementType ciType in System.Enum.GetValues(typeof(CityImprovementType)))
                {
                    CheckImprovementLevel(gameState, playerId, ciType);
                    CheckMetropolCrone(gameState, playerId, ciType);
                }
            }
            else
            {
                DisableCityImprovements();
                this.refs.ciPanel.SetActive(false);
            }
        }

        /// <summary>
        /// Deactivates every crown and every level pip of the three tracks; the panel's own active
        /// state is left as it is.
        /// </summary>
        private void DisableCityImprovements()
        {
            foreach (var elem in this.refs.ciCrones)
            {
                elem.SetActive(false);
            }

            foreach (var elem in this.refs.ciTradeIndicators)
            {
                elem.SetActive(false);
            }

            foreach (var elem in this.refs.ciPoliticIndicators)
            {
                elem.SetActive(false);
            }

            foreach (var elem in this.refs.ciScienceIndicators)
            {
                elem.SetActive(false);
            }
        }

        /// <summary>
        /// Activates pips 0 to level-1 of the track for the given type; for example, level 3 on
        /// Science turns on ciScienceIndicators[0], [1] and [2]. Pips are never turned off here,
        /// and the level must not exceed the array length.
        /// </summary>
        private void CheckImprovementLevel(CyrevioGameState gameState, int playerId, CityImprovementType type)
        {
            int ciLevel = CakCityImprovementRule.GetCityImprovementLevel(gameState, playerId, type);
            GameObject[] indicators = null;

            switch (type)
            {
                case CityImprovementType.Politics:
                    indicators = this.refs.ciPoliticIndicators;
                    break;

                case CityImprovementType.Science:
                    indicators = this.refs.ciScienceIndicators;
                    break;

                case CityImprovementType.Trade:
                    indicators = this.refs.ciTradeIndicators;
                    break;
            }

            for (int index = 0; index < ciLevel; index++)
            {
                indicators[index].SetActive(true);
            }
        }

        /// <summary>
        /// Crowns are looked up by the enum's integer value, so ciCrones must follow
        /// CityImprovementType order; unlike pips, a crown is switched both on and off here.
        /// </summary>
        private void CheckMetropolCrone(CyrevioGameState gameState, int playerId, CityImprovementType type)
        {
            bool hasMetropol = CakBuildMetropolRule.HasPlayerMetropolOfType(gameState, playerId, type);

            this.refs.ciCrones[(int)type].SetActive(hasMetropol);
        }

        /// <summary>
        /// Writes size as the text. Worked cases: a size of -1 hides the container, while a size of
        /// 0 or more shows it at full alpha. Its icon is in the slot color when shouldHighlight is
        /// true and in HUD white otherwise. The text keeps its own RGB and takes only the alpha.
        /// </summary>
        private void UpdateIndicator(GameObject container, Image image, LocalizedTextComponent text, int size, bool shouldHighlight)
        {
            float alpha = 0;
            Color color;
            var textColor = text.color;

            text.text = size.ToString();
            alpha = GetAlpha(size >= 0);

            // merchant is handled in own function
            if (shouldHighlight)
            {
                color = ColorHelper.GetHudColorBySlotId(slotIdx);
            }
            else
            {
                color = CyrevioGameColor.AsHudColor(GameColor.White);
            }
            color.a = alpha;
            textColor.a = alpha;
            text.color = textColor;
            image.color = color;
            container.SetActive(size > -1);
        }

        /// <summary>
        /// Reads only this player's entry: PlayerCardsSelected feeds the give widgets and
        /// OpponentCardsSelected feeds the want widgets.
        /// </summary>
        void OnTradePreferencesUpdated()
        {
            var preferences = TradePreferencesController.Instance.GetPreferencesForPlayerIndex(PlayerId);

            SetTradePreferencesValues(preferences.PlayerCardsSelected, this.refs.resourceGiveValue, this.refs.resourceGiveIcon, this.refs.resourceGiveArrow);
            SetTradePreferencesValues(preferences.OpponentCardsSelected, this.refs.resourceWantValue, this.refs.resourceWantIcon, this.refs.resourceWantArrow);
        }

        /// <summary>
        /// Clears the widgets, then shows only the first resource in iteration order whose count is
        /// above zero and stops. For example, an entry with count 2 after entries with 0 shows that
        /// entry's icon and the text 2. If no count is above zero, the widgets stay cleared.
        /// </summary>
        void SetTradePreferencesValues(ResourceVector cards, LocalizedTextComponent text, Image image, Image arrow)
        {
            this.DisablePreferences(text, image, arrow);

            foreach (var card in cards)
            {
                var value = (int)card.Value;
                var resource = card.Key;

                if (value > 0)
                {
                    image.sprite = MonoBehaviourSingleton<ResourceToIconMapping>.Instance.GetIconForResourceIndex(resource);
                    image.enabled = true;

                    // Arrows are optional, so a null arrow is skipped here and in
                    // DisablePreferences.
                    if (arrow != null)
                    {
                        arrow.enabled = true;
                    }
                    text.text = value.ToString();
                    return;
                }
            }
        }

        private void DisablePreferences(LocalizedTextComponent text, Image image, Image arrow)
        {
            text.text = string.Empty;
            image.enabled = false;

            if (arrow != null)
            {
                arrow.enabled = false;
            }
        }

    }
}
