/*
 * Lets the local player buy city improvements by clicking one of three category objects in the
 * scene, and shows badges when a purchase unlocks a bonus or a metropolis. Setup registers
 * callbacks with the player controller. Availability events fill a per-type dictionary of playable
 * buy actions and switch the category components on; the not-available event and the player's own
 * purchase clear it. Update turns a short press and release into a raycast, picks the stored
 * action for the hit category and opens a confirmation overlay; confirming plays that action.
 * While a badge is open, the controller's delayed event is held and released when the badge
 * closes, and tutorial events fire at each step of the dialog.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.ViewControllers;
using Common.Net;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity;
using Common.Unity.Audio;
using Common.Unity.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Cyrevio.Unity.UI
{
    public class BuildCityImprovementComponent : UnityGameBase.GameComponent<GameRoot>
    {
        public event Action tutorialExecuteDialogOpenEvent;
        /// <summary>
        /// Besides being notified, a subscriber to this event enables quest gating: while it has
        /// any handler, a clicked action is dropped unless the tutorial quest reports fulfilled.
        /// </summary>
        public event Action<CityImprovementType> tutorialExecuteTypeClickedEvent;
        public event Action tutorialExecuteDialogConfirmEvent;
        public event Action tutorialExecuteDialogCancelEvent;

        #region UI references
        [SerializeField]
        private CityImprovementCategoryComponent improvementScience;
        [SerializeField]
        private CityImprovementCategoryComponent improvementTrade;
        [SerializeField]
        private CityImprovementCategoryComponent improvementPolitic;
        #endregion

        #region Private Member
        /// <summary>
        /// Holds at most one playable buy action per improvement type for this component's player.
        /// It is created in Setup, so Setup must run before Update reaches the dictionary lookups.
        /// </summary>
        private Dictionary<CityImprovementType, CommonGameActionState> actionDict;
        /// <summary>
        /// Set by a click in Update and played when the buy overlay is confirmed; null means the
        /// click selected nothing buyable.
        /// </summary>
        private CommonGameActionState lastSelectedAction;
        private int playerIdx;
        /// <summary>
        /// The controller event held while a badge is showing, or null when none is held; it is
        /// stored by SaveAndWaitForDelayedEvent and cleared by ReleaseDelayedEvent.
        /// </summary>
        private DelayedControllerEvent delayedEvent;

        [SerializeField]
        private float clickDistanceTolerance = 5f;
        private Vector3 lastPos;
        private bool startedClick;
        #endregion

        #region Public Methods
        /// <summary>
        /// Tiles are set up before subscribing. Every subscription passes this component as owner,
        /// so OnDestroy can remove them all in one call.
        /// </summary>
        public void Setup(CyrevioGameState gameState, int playerId)
        {
            this.playerIdx = playerId;
            this.actionDict = new Dictionary<CityImprovementType, CommonGameActionState>();

            this.InitializeTiles(gameState);

            UnityPlayerController.Instance.WhenActionIsAvailable(CyrevioGameActionId.Cak_BuyCityImprovement.AsCyrevioId(), this, this.SetImproveCityAvailable);
            UnityPlayerController.Instance.WhenActionIsNotAvailable(CyrevioGameActionId.Cak_BuyCityImprovement.AsCyrevioId(), this, this.SetImproveCityNotAvailable);
            UnityPlayerController.Instance.WhenActionPlayed(CyrevioGameActionId.Cak_BuyCityImprovement.AsCyrevioId(), this, this.CityImprovementBought);
            // Losing a metropolis only has an availability callback here; the badge is shown when
            // that action becomes available for this player.
            UnityPlayerController.Instance.WhenActionIsAvailable(CyrevioGameActionId.Cak_LoseMetropol.AsCyrevioId(), this, this.ShowLoseMetropolDialog);
        }

        /// <summary>
        /// Set true after this player buys while active and set false again when availability
        /// arrives or is withdrawn; nothing in this class reads it.
        /// </summary>
        public bool IsBusy
        {
            get;
            internal set;
        }

        /// <summary>
        /// Any value outside the three handled types yields null.
        /// </summary>
        public CityImprovementCategoryComponent GetComponentForCategory(CityImprovementType type)
        {
            switch(type)
            {
                case CityImprovementType.Politics: return this.improvementPolitic;
                case CityImprovementType.Science: return this.improvementScience;
                case CityImprovementType.Trade: return this.improvementTrade;
                default: return null;
            }
        }

        #endregion

        #region Unity Methods

        /// <summary>
        /// The instance check covers teardown where the controller singleton is already gone.
        /// </summary>
        private void OnDestroy()
        {
            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        /// <summary>
        /// A category reference left unassigned in the inspector is skipped rather than set up.
        /// </summary>
        private void InitializeTiles(CyrevioGameState gameState)
        {
            if (this.improvementTrade != null)
            {
                this.improvementTrade.SetupTiles(gameState, this.playerIdx);
            }
            if (this.improvementScience != null)
            {
                this.improvementScience.SetupTiles(gameState, this.playerIdx);
            }
            if (this.improvementPolitic != null)
            {
                this.improvementPolitic.SetupTiles(gameState, this.playerIdx);
            }
        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        private void Update()
        {
            // Only presses that begin outside UI elements can become a scene click.
            if (Input.GetMouseButtonDown(0) && !Utilities.IsPointerOverGameObject())
            {
                // save possible click pos
                this.lastPos = Input.mousePosition;
                this.startedClick = true;
            }

            // Checked every frame, so the tutorial can cancel a pending click at any time between
            // press and release.
            if(this.startedClick && MonoBehaviourSingleton<IngameTutorialController>.Instance.DeactivateCityImprovementsForTutorial())
            {
                this.startedClick = false;
            }

            if (Input.GetMouseButtonUp(0) && this.startedClick)
            {
                this.startedClick = false;

                // abort if pos has changed...
                if (Vector3.Distance(this.lastPos, Input.mousePosition) > this.clickDistanceTolerance)
                {
                    return;
                }

                // Only objects on the city improvement layer are hit, so a non-null result is
                // expected to carry a category component.
                GameObject go = CameraController.Instance.RaycastObjectFromMousePosition(CameraController.UserLayers.CityImprovement);

                if (go != null)
                {
                    // any overlay open?
                    if (!OverlayGenerator.Instance.IsShowingOverlay(OverlayLayer.WINDOW) && !Utilities.IsPointerOverGameObject())
                    {
                        CityImprovementCategoryComponent category = go.GetComponent<CityImprovementCategoryComponent>();
                        // Science is only a default. If the hit category has no stored action,
                        // lastSelectedAction stays null and no dialog opens, yet the tutorial
                        // event below still reports Science; for example, clicking Trade with no
                        // Trade entry reports Science.
                        CityImprovementType type = CityImprovementType.Science;

                        this.lastSelectedAction = null;

                        if (category == this.improvementScience && this.actionDict.ContainsKey(CityImprovementType.Science))
                        {
                            type = CityImprovementType.Science;
                            this.lastSelectedAction = this.actionDict[type];
                        }
                        else if (category == this.improvementTrade && this.actionDict.ContainsKey(CityImprovementType.Trade))
                        {
                            type = CityImprovementType.Trade;
                            this.lastSelectedAction = this.actionDict[type];
                        }
                        else if (category == this.improvementPolitic && this.actionDict.ContainsKey(CityImprovementType.Politics))
                        {
                            type = CityImprovementType.Politics;
                            this.lastSelectedAction = this.actionDict[type];
                        }

                        // Outside the tutorial this event has no handlers and the selection stands
                        // as chosen above.
                        if(this.tutorialExecuteTypeClickedEvent != null)
                        {
                            this.tutorialExecuteTypeClickedEvent(type);
                            // In case of Tutorial, we have to check, if this is allowed by tutorial quest:
                            if (this.lastSelectedAction != null && !MonoBehaviourSingleton<IngameTutorialController>.Instance.IsQuestFulfilled())
                            {
                                this.lastSelectedAction = null;
                            }
                        }

                        if (this.lastSelectedAction != null)
                        {
                            this.ShowBuyConfirmDialog();
                        }
                    }
                }
            }
        }
        #endregion

        #region Controller Events / Callbacks

        /// <summary>
        /// Actions for other players are ignored; a missing PlayerId becomes -1. A repeated type
        /// replaces the stored action with the newest one, and only a type seen for the first time
        /// switches its component to buyable.
        /// </summary>
        private void SetImproveCityAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if (action.PlayerId.GetValueOrDefault(-1) == this.playerIdx)
            {
                if (this.actionDict.ContainsKey(action.CyrevioGameActionState.AsImprovementCost.Type))
                {
                    this.actionDict[action.CyrevioGameActionState.AsImprovementCost.Type] = action;
                }
                else
                {
                    this.actionDict.Add(action.CyrevioGameActionState.AsImprovementCost.Type, action);

                    if (action.CyrevioGameActionState.AsImprovementCost.Type == CityImprovementType.Science)
                    {
                        this.improvementScience.CanBuyImprovement = true;
                    }
                    else if (action.CyrevioGameActionState.AsImprovementCost.Type == CityImprovementType.Trade)
                    {
                        this.improvementTrade.CanBuyImprovement = true;
                    }
                    else if (action.CyrevioGameActionState.AsImprovementCost.Type == CityImprovementType.Politics)
                    {
                        this.improvementPolitic.CanBuyImprovement = true;
                    }
                }

                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Unlike the available callback, this does not check the player, so withdrawal for any
        /// player clears every stored action and disables all three categories.
        /// </summary>
        private void SetImproveCityNotAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            this.actionDict.Clear();
            this.IsBusy = false;

            this.SetImprovementsGOsNotAvailable();
        }

        private void SetImprovementsGOsNotAvailable()
        {
            this.improvementScience.CanBuyImprovement = false;
            this.improvementTrade.CanBuyImprovement = false;
            this.improvementPolitic.CanBuyImprovement = false;
        }

        /// <summary>
        /// Two independent parts follow: badge dialogs run only when this component belongs to the
        /// local player, and the sound, effect and reset run only when this player bought during
        /// their own turn.
        /// </summary>
        private void CityImprovementBought(CommonGameActionState action, DelayedControllerEvent delayed)
        {
            int buyerIndex = action.PlayerId.GetValueOrDefault(-1);
            int currentPlayerIdx = delayed.CyrevioGameState.Match.GetActivePlayerId(delayed.CyrevioGameState);

            if (this.playerIdx == CommonNetworking.Instance.LocalPlayer.Details.Index) // local player dialog stuff
            {
                CityImprovementType improvementType = action.CyrevioGameActionState.AsImprovementCost.Type;
                // CurrentExtensionLevel is the level before this purchase, so a value of 2 gives a
                // new level of 3 to compare against the rule thresholds.
                int newImprovementLevel = (action.CyrevioGameActionState.AsImprovementCost.CurrentExtensionLevel + 1);

                // The bonus level is matched exactly and checked first; the metropolis branch
                // applies at or above its level.
                if (newImprovementLevel == CakCityImprovementRule.BONUS_IMPROVEMENT_LEVEL)
                {
                    // Holding the delayed event keeps the controller waiting until the badge's
                    // close callback releases it through HideBonusDialog.
                    this.SaveAndWaitForDelayedEvent(delayed);
                    this.ShowBonusDialog(improvementType, delayed.GameState.CommonPlayerStates[buyerIndex].CommunicationId);
                }
                else if (newImprovementLevel >= CakCityImprovementRule.METROPOL_IMPROVEMENT_LEVEL)
                {
                    int metropolsOwnerIndex = -1;
                    // When someone already holds the metropolis of this type, a badge appears only
                    // if the buyer is someone else and now exceeds the holder's level. Example:
                    // holder at 5, new level 5 shows nothing; new level 6 shows the badge.
                    if (delayed.CyrevioGameState.MetropolsOwner.TryGetValue(improvementType, out metropolsOwnerIndex))
                    {
                        int metropolsLevel = delayed.CyrevioGameState.Player[metropolsOwnerIndex].Inventory.CityImprovements[improvementType];

                        if (newImprovementLevel > metropolsLevel &&
                            metropolsOwnerIndex != buyerIndex)
                        {
                            this.SaveAndWaitForDelayedEvent(delayed);
                            this.ShowBuildMetropolDialog(improvementType, delayed.GameState.CommonPlayerStates[buyerIndex].CommunicationId);
                        }
                    }
                    else
                    {
                        // No holder exists for this type yet, so reaching the threshold always
                        // shows the build badge.
                        this.SaveAndWaitForDelayedEvent(delayed);
                        this.ShowBuildMetropolDialog(improvementType, delayed.GameState.CommonPlayerStates[buyerIndex].CommunicationId);
                    }
                }
            }

            if (this.playerIdx == buyerIndex && buyerIndex == currentPlayerIdx) // UI stuff
            {
                AudioResources.Play(FX.UpgradeCityBonus); 

                CityImprovementCategoryComponent component = null;

                // Types outside the three cases leave component null.
                switch (action.CyrevioGameActionState.AsImprovementCost.Type)
                {
                    case CityImprovementType.Politics:
                        component = this.improvementPolitic;
                        break;
                    case CityImprovementType.Science:
                        component = this.improvementScience;
                        break;
                    case CityImprovementType.Trade:
                        component = this.improvementTrade;
                        break;
                }

                // Play FX animation on City Improvement button, which was clicked previously 
                component.ImprovementBought();

                // The purchase has been played, so stored actions are dropped and the categories
                // stay disabled until the next availability callback refills them.
                this.IsBusy = true;

                this.actionDict.Clear();
                this.SetImprovementsGOsNotAvailable();
            }
        }

        /// <summary>
        /// The headline text is the same for all types; only the badge colour depends on the type,
        /// with BarbariansLose left for any other value. Closing the badge runs HideBonusDialog,
        /// which releases the held event.
        /// </summary>
        private void ShowBuildMetropolDialog(CityImprovementType improvementType, string communicationId)
        {
            string headlineString = "sur_metropol_gain_text";
            BadgeConfiguration.ConfigType config = BadgeConfiguration.ConfigType.BarbariansLose;

            switch (improvementType)
            {
                case CityImprovementType.Politics:
                    config = BadgeConfiguration.ConfigType.MetropolBlue;
                    break;
                case CityImprovementType.Trade:
                    config = BadgeConfiguration.ConfigType.MetropolYellow;
                    break;
                case CityImprovementType.Science:
                    config = BadgeConfiguration.ConfigType.MetropolGreen;
                    break;
            }

            string headline = new LString(headlineString);
            string playerName = PlayerCollection.Instance.GetNameById(communicationId);

            MonoBehaviourSingleton<BadgeGenerator>.Instance.ShowBadge(config, headline, playerName, this.HideBonusDialog);
        }

        /// <summary>
        /// Picks the headline key and badge colour per type; an unhandled type keeps an empty key
        /// and the BarbariansLose badge.
        /// </summary>
        private void ShowBonusDialog(CityImprovementType type, string playerId)
        {
            string headlineString = string.Empty;
            BadgeConfiguration.ConfigType config = BadgeConfiguration.ConfigType.BarbariansLose;

            switch (type)
            {
                case CityImprovementType.Politics:
                    headlineString = "badge_politics_bonus_unlocked";
                    config = BadgeConfiguration.ConfigType.MetropolBlue;
                    break;
                case CityImprovementType.Trade:
                    headlineString = "badge_trade_bonus_unlocked";
                    config = BadgeConfiguration.ConfigType.MetropolYellow;
                    break;
                case CityImprovementType.Science:
                    headlineString = "badge_science_bonus_unlocked";
                    config = BadgeConfiguration.ConfigType.MetropolGreen;
                    break;
            }

            string headline = new LString(headlineString);
            string playerName = PlayerCollection.Instance.GetNameById(playerId);

            MonoBehaviourSingleton<BadgeGenerator>.Instance.ShowBadge(config, headline, playerName, this.HideBonusDialog);
        }

        /// <summary>
        /// The overlay is enqueued with this component as owner so HideBonusDialog can remove it.
        /// No delayed event is held for it, and the tutorial open event fires after it is queued.
        /// </summary>
        private void ShowBuyConfirmDialog()
        {
            string headline = new LString("sur_city_improvement_headline");
            string text = new LString("sur_buy_city_improvement");

            OverlaySetup setup = OverlaySetup.CreateWithOrientation(OverlayType.INGAME_BLOCKING, text, headline, this.OnBuyDialogConfirm, this.OnBuyDialogCancel, null);
            OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, setup);

            if(this.tutorialExecuteDialogOpenEvent != null)
            {
                this.tutorialExecuteDialogOpenEvent();
            }
        }

        /// <summary>
        /// The tutorial confirm event fires before the stored action is played, then the overlay is
        /// hidden.
        /// </summary>
        private void OnBuyDialogConfirm()
        {
            if (this.tutorialExecuteDialogConfirmEvent != null)
            {
                this.tutorialExecuteDialogConfirmEvent();
            }

            UnityPlayerController.Instance.PlayAction(this.lastSelectedAction);
            this.HideBonusDialog();
        }

        private void OnBuyDialogCancel()
        {            
            if (this.tutorialExecuteDialogCancelEvent != null)
            {
                this.tutorialExecuteDialogCancelEvent();
            }

            this.HideBonusDialog();
        }

        /// <summary>
        /// Shared close path for the buy overlay and both badge types; it removes this component's
        /// window overlays and releases a held event if one exists.
        /// </summary>
        private void HideBonusDialog()
        {
            OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
            this.ReleaseDelayedEvent();
        }

        /// <summary>
        /// Only the player who lost the metropolis sees this badge; the name is read by indexing
        /// the current game's players with this component's player index.
        /// </summary>
        private void ShowLoseMetropolDialog(CommonGameActionState action, DelayedControllerEvent delayed)
        {
            int loserPlayerIndex = action.PlayerId.GetValueOrDefault(-1);

            if (this.playerIdx == loserPlayerIndex)
            {
                this.SaveAndWaitForDelayedEvent(delayed);
                string playername = PlayerCollection.Instance.PlayersInCurrentGame[this.playerIdx].Name;
                string headlineString = new LString("sur_metropol_lose_headline");

                // Closing only releases the held event and hides no overlay, unlike the other
                // badges, which close through HideBonusDialog.
                MonoBehaviourSingleton<BadgeGenerator>.Instance.ShowBadge(BadgeConfiguration.ConfigType.MetropolLost, headlineString, playername, () => { this.ReleaseDelayedEvent(); });
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Clearing the field makes further calls no-ops, so the close paths can call this whether
        /// or not an event is held.
        /// </summary>
        private void ReleaseDelayedEvent()
        {
            if (this.delayedEvent != null)
            {
                this.delayedEvent.Release(this);
                this.delayedEvent = null;
            }
        }

        /// <summary>
        /// Wait and the later Release are both called with this component as the argument, pairing
        /// the hold with its release; a new call replaces whatever event was stored before.
        /// </summary>
        private void SaveAndWaitForDelayedEvent(DelayedControllerEvent delayed)
        {
            this.delayedEvent = delayed;
            this.delayedEvent.Wait(this);
        }
        #endregion
    }
}
