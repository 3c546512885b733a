using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cyrevio.GameLogic.Model;
using Common.Net;
using Common.Unity.Settings;
using Common.Unity.Utilities;
using Cyrevio.GameLogic.Controllers;
using GameSparks.Core;
using Common.GameLogic.Unity;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Controllers;
using Cyrevio.GameLogic.Utilities;
using Common.Unity.Utilities;
using Common.GameLogic.Model;
using Cyrevio.Unity.UI.Resources;
using Cyrevio.Unity.UI.BubbleSystem;
using Common.Unity.UI;
using Common.Unity.UI.PlayerView;
using Common.Unity.Audio;

namespace Cyrevio.Unity.UI.PlayerView
{
    /// <summary>
    /// Displays the information of the player on the HUD
    /// </summary>
    public class PlayerView : PlayerViewBase
    {
        /// <summary>
        /// Used to automatically set up the player indicator sub-list
        /// <param name="name">The name of the indicator, which will be parsed to the enum <c>IndicatorType</c></param>
        /// <param name="indicators">The list of the indicator helpers</param>
        /// </summary>
        [System.Serializable]
        public struct PlayerIndicator
        {
            /// <summary>
            /// Must equal an IndicatorType member name exactly, case included. Setup parses it with
            /// Enum.Parse, which throws ArgumentException for any other string.
            /// </summary>
            public string name;
            public PlayerViewIndicatorHelper[] indicators;
        }

        /// <summary>
        /// The text fields for the resource indicator
        /// </summary>
        [SerializeField]
        private Text[] resourceAmountTexts;

        /// <summary>
        /// The list of the indicator fields
        /// </summary>
        [SerializeField]
        private PlayerIndicator[] IndicatorList;

        /// <summary>
        /// The text fields for the victory point indicator
        /// </summary>
        [SerializeField]
        private Text[] victoryPointsIndicators;

        /// <summary>
        /// The background image of the victory point indicator
        /// </summary>
        [SerializeField]
        private Image VictoryBackgroundImage;

        /// <summary>
        /// The placeholder for the resources
        /// </summary>
        [SerializeField]
        private Image ResourceTargetPlaceholder;

        /// <summary>
        /// The city improvement indicators for this player
        /// </summary>
        [SerializeField]
        private PlayerViewCityImprovement[] cityImprovementIndicators;

        /// <summary>
        /// The text fields for the dev progress
        /// </summary>
        [SerializeField]
        private Text[] devCardAmountTexts;

        /// <summary>
        /// The animator for the dev progress
        /// </summary>
        [SerializeField]
        private Animator DevCardIndicator;

        /// <summary>
        /// The animator for the resource progress
        /// </summary>
        [SerializeField]
        private Animator ResourceIndicatorAnim;

        /// <summary>
        /// The component of the bubble view
        /// </summary>
        [SerializeField]
        private BubbleLogic bubbleLogic;

        /// <summary>
        /// The component of the dices
        /// </summary>
        [SerializeField]
        private CyrevioDicesComponent[] diceComps;

        /// <summary>
        /// The targets to be distributed from the <c>DistributeCardAnimation</c>, only one will be used if active for each client
        /// </summary>
        [SerializeField]
        private RectTransform[] distributeTargetRects;

        /// <summary>
        /// The highlights for the distribute animation target
        /// </summary>
        [SerializeField]
        private ColorHighlight[] distributeColorHighlights;

        [SerializeField]
        private ResourceEventOverlays resourceEventOverlays;

        [SerializeField]
        private VictoryPointEventOverlay victoryPointEventOverlay;

        /// <summary>
        /// The dictionary to store the sub-lists defined in the inspector
        /// </summary>
        private Dictionary<IndicatorType, PlayerIndicator> playerIndicators = new Dictionary<IndicatorType, PlayerIndicator>();

        #region MonoBehaviour Lifecycle

        /// <summary>
        /// Register at the player controller for distinct game actions
        /// </summary>
        private void Start()
        {
            // Any action refreshes all HUD values. The subscriptions below also refresh the
            // active-player highlight at game start, at Cak setup and on start-phase turns.
            // Regular turns go through OnNextPlayer.
            UnityPlayerController.Instance.WhenAnyActionPlayed(this, OnAnyAction);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartGame), this, OnUpdateActivePlayer);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_SetupGame), this, OnUpdateActivePlayer);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartPhase_NextPlayer), this, OnUpdateActivePlayer);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_NextPlayer), this, OnNextPlayer);
        }

        #endregion

        /// <summary>
        /// Sets up the view for the given player
        /// </summary>
        public override void Setup(CommonGameState gameState, CommonPlayerState player)
        {
            base.Setup(gameState, player);

            foreach (var d in diceComps)
            {
                d.Setup(PlayerIdx);
            }

            foreach (var indicator in IndicatorList)
            {
                // Throws for a name that is not an IndicatorType member.
                IndicatorType type = (IndicatorType)System.Enum.Parse(typeof(IndicatorType), indicator.name);

                // Dictionary.Add throws if two entries parse to the same type, or if Setup runs
                // twice on this view, because playerIndicators is not cleared here.
                playerIndicators.Add(type, indicator);

                for (int i = 0; i < indicator.indicators.Length; i++)
                {
                    // Everything starts hidden. UpdateIndicator shows only the types the current
                    // rule set writes, so indicators for other expansions stay hidden.
                    indicator.indicators[i].Show(false);
                }
            }

            if (VictoryBackgroundImage != null)
            {
                VictoryBackgroundImage.color = ColorHelper.GetHudColorBySlotId(this.slotIdx);
            }

            // Update all indicators:
            UpdateActivePlayerIndicator(gameState.CyrevioGameState);
            // Must come after playerIndicators is filled. Otherwise UpdateIndicator finds no
            // entries and shows nothing.
            UpdateHUDElements(gameState.CyrevioGameState, gameState.CyrevioGameState.Player[PlayerIdx], player.Id);

            if (this.bubbleLogic != null)
            {
                this.bubbleLogic.Setup(gameState, player);
            }

            if (this.resourceEventOverlays != null)
            {
                this.resourceEventOverlays.Setup(gameState, this.PlayerIdx);
            }

            if (this.victoryPointEventOverlay != null)
            {
                this.victoryPointEventOverlay.Setup(this.PlayerIdx);
            }
        }

        /// <summary>
        /// Returns the RectTransform of the resources this player owns
        /// </summary>
        /// <returns>returns the RectTransform of the resources this player owns</returns>
        public RectTransform GetDistributeTarget()
        {
            // The first target active in the hierarchy wins. Null when none is active.
            foreach (RectTransform rect in distributeTargetRects)
            {
                if (rect.gameObject.activeInHierarchy)
                {
                    return rect;
                }
            }
            return null;
        }

        /// <summary>
        /// Visualizing the corners of the boundies (for debugging purposes only)
        /// </summary>
        private void OnDrawGizmos()
        {
            if (ResourceTargetPlaceholder == null)
                return;

            foreach (Transform child in ResourceTargetPlaceholder.transform)
            {
                RectTransform rectTransform = child.GetComponent<RectTransform>();
                RectTransformTools.Boundary boundary = new RectTransformTools.Boundary(RectTransformTools.GetWorldSpaceBoundsOfRectTransform(rectTransform, Camera.main, 1f));

                // Sphere radius in world units for the corner markers.
                float sphereSize = 0.004f;

                Gizmos.color = Color.yellow;
                Gizmos.DrawSphere(boundary.TopLeft, sphereSize);

                Gizmos.color = Color.blue;
                Gizmos.DrawSphere(boundary.TopRight, sphereSize);

                Gizmos.color = Color.green;
                Gizmos.DrawSphere(boundary.BottomLeft, sphereSize);

                Gizmos.color = Color.red;
                Gizmos.DrawSphere(boundary.BottomRight, sphereSize);
            }
        }

        /// <summary>
        /// Unregister from the player controller for game actions
        /// </summary>
        private void OnDestroy()
        {
            if (UnityPlayerController.Instance != null)
            {
                // Subscriptions are removed only while a controller instance still exists.
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        #region GameAction Delegates

        /// <summary>
        /// Called when the next player action has been played
        /// </summary>
        /// <param name="action"></param>
        /// <param name="delayedEvent"></param>
        private void OnNextPlayer(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Uses the regular-turn active player only, not the start-phase one.
            bool isActive = (delayedEvent.GameState.CyrevioGameState.Match.GetActivePlayerId(delayedEvent.GameState.CyrevioGameState) == this.PlayerIdx);
            this.PlayerStatus.SetIsActive(isActive);

            UpdateHUDElements(delayedEvent.GameState.CyrevioGameState, delayedEvent.GameState.CyrevioGameState.Player[PlayerIdx], delayedEvent.PlayerState.Id);
        }

        /// <summary>
        /// Called when A game action has been played
        /// </summary>
        /// <param name="action">the played (remote) action (unused by now)</param>
        /// <param name="delayedEvent">a wrapper for gamestate, player_state and more</param>
        private void OnAnyAction(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            UpdateHUDElements(delayedEvent.GameState.CyrevioGameState, delayedEvent.GameState.CyrevioGameState.Player[PlayerIdx], delayedEvent.PlayerState.Id);
        }

        private void OnUpdateActivePlayer(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            UpdateActivePlayerIndicator(delayedEvent.CyrevioGameState);
        }

        #endregion

        /// <summary>
        /// Updates all Hud-elements of this player
        /// </summary>
        /// <param name="gameState">the game state</param>
        /// <param name="playerState">the player state</param>
        /// <param name="localPlayerId">player id (mainly used for tweening of certain hud-elements)</param>
        private void UpdateHUDElements(CyrevioGameState gameState, CyrevioPlayerState playerState, int localPlayerId)
        {
            UpdateResourceAmount(playerState.Inventory.Resources.GetTotalAmount().ToString());
            UpdateVictoryPointsIndicator(localPlayerId, gameState);
            UpdateLongestRoadIndicator(gameState);
            UpdateLargestArmyIndicator(gameState);
            UpdateCityImprovementIndicator(gameState);
            UpdateKnightStrenghtIndicator(gameState);
            UpdateDevProgressIndicator(gameState);
            UpdateHarborMasterIndicator(gameState);
            UpdateDefenderOfCyrevioIndicator(gameState);
            UpdateMerchantIndicator(gameState);
            UpdateSeafarerIslandIndicator(gameState);
            UpdateCardVictoryPointIndicator(gameState);
        }

        /// <summary>
        /// Updates all the indicators and frame elements
        /// </summary>
        /// <param name="gameState">the game state</param>
        private void UpdateTotalPlayerFrame(CommonGameState gameState)
        {
            this.UpdateActivePlayerIndicator(gameState.CyrevioGameState);
            // Passes the local networking index as localPlayerId, where the action handlers pass
            // the event's PlayerState.Id.
            this.UpdateHUDElements(gameState.CyrevioGameState, gameState.CyrevioGameState.Player[PlayerIdx], CommonNetworking.Instance.LocalPlayer.Details.Index);
        }

        /// <summary>
        /// Updates the active player indicator.
        /// </summary>
        /// <param name="gameState">Game state.</param>
        private void UpdateActivePlayerIndicator(CyrevioGameState gameState)
        {
            bool isActive = false;

            // During the start phase the active player comes from the start-phase order instead of
            // the regular turn order.
            if (gameState.Match.IsStartPhase(gameState))
            {
                isActive = (gameState.Match.GetActiveStartPhasePlayerId(gameState) == this.PlayerIdx);
            }
            else
            {
                isActive = (gameState.Match.GetActivePlayerId(gameState) == this.PlayerIdx);
            }

            this.PlayerStatus.SetIsActive(isActive);
        }

        /// <summary>
        /// Updates the victory points.
        /// </summary>
        /// <param name="localPlayerId">Local player id.</param>
        /// <param name="gameState">Game state.</param>
        private void UpdateVictoryPointsIndicator(int localPlayerId, CyrevioGameState gameState)
        {
            int prev = 0;
            // The previous value is read back from the first text field, so the array needs at
            // least one element. Non-numeric text leaves prev at 0.
            int.TryParse(this.victoryPointsIndicators[0].text, out prev);
            int points = CyrevioGameUtils.GetVictoryPointsForCurrentExpansion(PlayerIdx, gameState, false, localPlayerId);

            // Only an increase animates. The background jumps to 1.3x its scale and tweens back
            // elastically over AnimationSpeed * 0.4; with AnimationSpeed 1 that is 0.4 s.
            if (points > prev)
            {
                if (VictoryBackgroundImage != null)
                {
                    var scale = VictoryBackgroundImage.transform.localScale;
                    VictoryBackgroundImage.transform.localScale = scale * 1.3f;
                    Go.to(VictoryBackgroundImage.transform, CyrevioUniverseSettings.AnimationSpeed * 0.4f, new GoTweenConfig().scale(scale, false).setEaseType(GoEaseType.ElasticOut));
                }
            }

            foreach (Text indicator in this.victoryPointsIndicators)
            {
                indicator.text = points.ToString();
            }
        }

        /// <summary>
        /// Updates the longest road indicator.
        /// </summary>
        /// <param name="gameState">Game state.</param>
        private void UpdateLongestRoadIndicator(CyrevioGameState gameState)
        {
            bool hasLongestRoad = BaseCheckLongestRoadRule.HasPlayerLongestRoad(gameState, this.PlayerIdx);
            int length = BaseCheckLongestRoadRule.CalculateRoadLengthOfPlayer(gameState, this.PlayerIdx);

            UpdateIndicator(IndicatorType.LongestRoad, length, hasLongestRoad);
        }

        /// <summary>
        /// Updates the largest army image indicator.
        /// </summary>
        /// <param name="gameState">Game state.</param>
        private void UpdateLargestArmyIndicator(CyrevioGameState gameState)
        {
            // In Cak and CakSf the LargestArmy slot shows knight strength instead
            // (UpdateKnightStrenghtIndicator). The two conditions exclude each other, so only one
            // writer updates the slot.
            if (CyrevioGameUtils.IsCakOrCakSfExpansion(gameState.StaticState.RuleId) == false)
            {
                bool hasLargestArmy = BaseCheckLargestArmyRule.HasPlayerLargestArmy(gameState, this.PlayerIdx);
                int size = BaseCheckLargestArmyRule.GetArmySizeOfPlayer(gameState, this.PlayerIdx);

                UpdateIndicator(IndicatorType.LargestArmy, size, hasLargestArmy);
            }
        }

        /// <summary>
        /// Updates the harbor master image indicator.
        /// </summary>
        /// <param name="gameState">Game state.</param>
        private void UpdateHarborMasterIndicator(CyrevioGameState gameState)
        {
            if (CyrevioGameUtils.IsHarbormaster(gameState.StaticState.RuleId))
            {
                // Harbormaster rule sets other than BaseHarborMaster show the indicator with value
                // 0 and no highlight.
                if (gameState.StaticState.RuleId != CyrevioGameRuleId.BaseHarborMaster)
                {
                    UpdateIndicator(IndicatorType.HarborMaster, 0, false);
                    return;
                }

                bool hasHarborMaster = BaseCheckHarborMasterRule.IsHarborMasterPlayer(gameState, this.PlayerIdx);
                int points = BaseCheckHarborMasterRule.GetHarborPointsOfPlayer(gameState, this.PlayerIdx);

                UpdateIndicator(IndicatorType.HarborMaster, points, hasHarborMaster);
            }
        }

        /// <summary>
        /// Updates the knight strenght image indicator for Cak
        /// </summary>
        /// <param name="gameState">Game state.</param>
        private void UpdateKnightStrenghtIndicator(CyrevioGameState gameState)
        {
            if (CyrevioGameUtils.IsCakOrCakSfExpansion(gameState.StaticState.RuleId))
            {
                int knightStrength = CakBarbarianRule.GetKnightStrengthByPlayer(gameState, this.PlayerIdx, false);

                // Reuses the LargestArmy slot. It is never highlighted.
                UpdateIndicator(IndicatorType.LargestArmy, knightStrength, false);
            }
        }

        /// <summary>
        /// Updates the victory points received by defending Cyrevio
        /// </summary>
        /// <param name="gameState">Game state.</param>
        private void UpdateDefenderOfCyrevioIndicator(CyrevioGameState gameState)
        {
            if (CyrevioGameUtils.IsCakOrCakSfExpansion(gameState.StaticState.RuleId))
            {
                int defenderPoints = CakDefenderOfCyrevioRule.GetDefenderPoints(gameState, this.PlayerIdx);

                UpdateIndicator(IndicatorType.DefenderOfCyrevio, defenderPoints, false);
            }
        }

        /// <summary>
        /// Updates the victory points received from the new islands
        /// </summary>
        /// <param name="gameState">Game state.</param>
        private void UpdateSeafarerIslandIndicator(CyrevioGameState gameState)
        {
            if (CyrevioGameUtils.IsSeafarerOrCakSfExpansion(gameState.StaticState.RuleId))
            {
                int pointsOfIslands = SeafarerBuildSettlementRule.GetPlayerPointsForIsland(this.PlayerIdx, gameState);

                UpdateIndicator(IndicatorType.NewIslands, pointsOfIslands, false);
            }
        }

        /// <summary>
        /// Updates the victory points received by progress cards.
        /// </summary>
        /// <param name="gameState">Game state.</param>
        private void UpdateCardVictoryPointIndicator(CyrevioGameState gameState)
        {
            int cardVictoryPoints = 0;

            CyrevioGameRuleId ruleId = gameState.StaticState.RuleId;

            if (CyrevioGameUtils.IsCakOrCakSfExpansion(ruleId))
            {
                cardVictoryPoints = CakVictoryPointsRule.GetProgressCardVictoryPoints(this.PlayerIdx, gameState);

                UpdateIndicator(IndicatorType.CardVictoryPoints, cardVictoryPoints, false);
            }
        }

        /// <summary>
        /// Updates the merchant victory points received 
        /// </summary>
        /// <param name="gameState"></param>
        private void UpdateMerchantIndicator(CyrevioGameState gameState)
        {
            if (CyrevioGameUtils.IsCakOrCakSfExpansion(gameState.StaticState.RuleId))
            {
                bool hasMerchant = CakProgressCardMerchantRule.HasPlayerTheMerchant(gameState, this.PlayerIdx);

                // A size of -1 hides the text and passes true to SetAlpha. The loop below must
                // come after this call, because it overrides that alpha with !hasMerchant.
                UpdateIndicator(IndicatorType.Merchant, -1, hasMerchant);

                if (playerIndicators.ContainsKey(IndicatorType.Merchant))
                {
                    foreach (PlayerViewIndicatorHelper indicatorHelper in playerIndicators[IndicatorType.Merchant].indicators)
                        indicatorHelper.SetAlpha(!hasMerchant);
                }
            }
        }

        /// <summary>
        /// Updates a certain indicator.
        /// </summary>
        /// <param name="type">Indicator Type</param>
        /// <param name="size">Indicator Value</param>
        /// <param name="shouldHighlight">Wether the indicator should be highlighted or not</param>
        private void UpdateIndicator(IndicatorType type, int size, bool shouldHighlight)
        {
            // Types not set up in the inspector are skipped silently.
            if (!playerIndicators.ContainsKey(type))
                return;

            PlayerIndicator indicator = playerIndicators[type];

            string sizeString = size.ToString();

            // The owner gets the slot's HUD color; everyone else gets white.
            if (shouldHighlight)
            {
                foreach (PlayerViewIndicatorHelper helper in indicator.indicators)
                {
                    helper.TintImage(ColorHelper.GetHudColorBySlotId(this.slotIdx));
                }
            }
            else
            {
                foreach (PlayerViewIndicatorHelper helper in indicator.indicators)
                {
                    helper.TintImage(CyrevioGameColor.AsHudColor(GameColor.White));
                }
            }

            foreach (PlayerViewIndicatorHelper helper in indicator.indicators)
            {
                helper.Show(true);
                // A negative size means an icon only, with the text hidden and SetAlpha(true). A
                // value of 0 or more shows the number.
                helper.ShowText(size >= 0);
                helper.SetAlpha(size < 0);
                helper.SetText(size.ToString());
            }
        }

        /// <summary>
        /// Updates the city improvement image indicator.
        /// </summary>
        /// <param name="gameState">Game state.</param>
        private void UpdateCityImprovementIndicator(CyrevioGameState gameState)
        {
            foreach (PlayerViewCityImprovement cityImprovementIndicator in cityImprovementIndicators)
            {
                cityImprovementIndicator.UpdateIndicators(gameState, PlayerIdx);
            }
        }

        /// <summary>
        /// Updates the dev card image indicator.
        /// </summary>
        private void UpdateDevProgressIndicator(CyrevioGameState gameState)
        {
            int cardCount = gameState.Player[PlayerIdx].Inventory.Cards.Count;

            bool shouldAnimate = false;

            foreach (Text txt in devCardAmountTexts)
            {
                // Only a changed count rewrites the text. However many text fields change, the
                // "show" trigger fires at most once per update.
                if (txt.text != cardCount.ToString())
                {
                    txt.text = cardCount.ToString();
                    shouldAnimate = true;
                }
            }

            if (shouldAnimate && DevCardIndicator != null)
            {
                DevCardIndicator.SetTrigger("show");
            }
        }

        /// <summary>
        /// Updates the resource amount.
        /// </summary>
        /// <param name="amount">Amount.</param>
        private void UpdateResourceAmount(string amount)
        {
            bool shouldAnimate = false;

            foreach (Text resourceText in resourceAmountTexts)
            {
                // Same rule as the card count: unchanged text does not retrigger the "show"
                // animation.
                if (!resourceText.text.Equals(amount))
                {
                    resourceText.text = amount;
                    shouldAnimate = true;
                }
            }

            if (shouldAnimate && ResourceIndicatorAnim != null)
            {
                ResourceIndicatorAnim.SetTrigger("show");
            }
        }

        /// <summary>
        /// Returns the boundaries of the slots for this player
        /// </summary>
        /// <param name="camera">The camera to be used for elements in screenspace overlay</param>
        /// <param name="zDistance">The z-distance to be used for elements in screenspace camera</param>
        /// <returns>the RectTransform of the boundaries of the slots</returns>
        public List<RectTransformTools.Boundary> GetSlotBoundaries(Camera camera, float zDistance)
        {
            List<RectTransformTools.Boundary> boundaries = new List<RectTransformTools.Boundary>();

            // Each direct child of the placeholder is one slot, in hierarchy order. The list index
            // therefore matches the child order.
            foreach (Transform child in ResourceTargetPlaceholder.transform)
            {
                RectTransform rectTransform = child.GetComponent<RectTransform>();
                RectTransformTools.Boundary boundary = new RectTransformTools.Boundary(RectTransformTools.GetWorldSpaceBoundsOfRectTransform(rectTransform, camera, zDistance));
                boundaries.Add(boundary);
            }

            return boundaries;
        }

        /// <summary>
        /// Returns the boundaries of the slots for this player
        /// </summary>
        /// <param name="camera">The camera to be used for elements in screenspace overlay</param>
        /// <param name="zDistance">The z-distance to be used for elements in screenspace camera</param>
        /// <returns>the RectTransform of the boundaries of the slots</returns>
        public List<RectTransformTools.Boundary> GetSlotBoundariesLocalSpace(Camera camera, Transform targetParent, float zDistance)
        {
            List<RectTransformTools.Boundary> boundaries = new List<RectTransformTools.Boundary>();

            foreach (Transform child in ResourceTargetPlaceholder.transform)
            {
                RectTransform rectTransform = child.GetComponent<RectTransform>();
                RectTransformTools.Boundary boundary = new RectTransformTools.Boundary(RectTransformTools.GetLocalSpaceBoundsOfRectTransform(rectTransform, camera, zDistance, targetParent));
                boundaries.Add(boundary);
            }

            return boundaries;
        }

        /// <summary>
        /// Triggered from the distribute animation to highlight the targets
        /// </summary>
        public void ShowDistributeColorHighlight()
        {
            foreach (ColorHighlight colorHighlight in this.distributeColorHighlights)
            {
                // Inactive highlights are skipped, matching GetDistributeTarget's use of active
                // targets only.
                if (colorHighlight.gameObject.activeInHierarchy)
                {
                    colorHighlight.Highlight();
                }
            }
        }
    }
}
