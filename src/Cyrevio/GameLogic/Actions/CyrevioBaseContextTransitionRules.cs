/*
 * Supplies the guard predicates and a few state setters that decide which game context follows the
 * current one. The bool methods read the shared CommonGameState, mostly the IntermediateState
 * fields and ContextState.LastPlayedActionId. The void methods write ContextToReturn, which the
 * longest-road and BackTo predicates read to know where to resume. Many predicates end with
 * !WinRule.IsWon, so they turn false once the game is won and Any_To_Win can take over. Several
 * pairs are exact negations of each other, such as HasFreeRoads and HasNoFreeRoads or HasTreasure
 * and HasNoTreasure.
 */
using System.Linq;

using Common.GameLogic.Model;

using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Cyrevio.GameLogic.Utilities;

namespace Cyrevio.GameLogic.Actions {
    public static class CyrevioBaseContextTransitionRules {
        /// <summary>
        /// True only right after the Test_SkipStart action, because it compares the last played
        /// action id rather than a stored flag; IsNotTesting is its exact negation.
        /// </summary>
        public static bool IsTesting(CommonGameState gameState) {
            return gameState.ContextState.LastPlayedActionId.Equals(CommonActionId.AsCyrevioId(CyrevioGameActionId.Test_SkipStart));
        }

        public static bool IsNotTesting(CommonGameState gameState) {
            return !gameState.ContextState.LastPlayedActionId.Equals(CommonActionId.AsCyrevioId(CyrevioGameActionId.Test_SkipStart));
        }

        /// <summary>
        /// Keeps the start phase going while BaseStartPhaseRule reports it unfinished and no second
        /// settlement position is recorded yet; once SecondSettlementPosition is set, this is false
        /// even if the phase is still unfinished.
        /// </summary>
        public static bool ContinueStartPhase(CommonGameState gameState) {
            bool tmpIsStartphaseFinished = BaseStartPhaseRule.IsStartphaseFinished(gameState.CyrevioGameState);
            bool tmpStartPhase2ndSettlementPositionEmpty = gameState.CyrevioGameState.IntermediateState.SecondSettlementPosition == null;

            return (!tmpIsStartphaseFinished && tmpStartPhase2ndSettlementPositionEmpty);
        }

        /// <summary>
        /// Only a partial complement of ContinueStartPhase: with the phase unfinished but a second
        /// settlement position already set, neither predicate holds.
        /// </summary>
        public static bool FinishStartPhase(CommonGameState gameState) {
            return BaseStartPhaseRule.IsStartphaseFinished(gameState.CyrevioGameState);
        }

        /// <summary>
        /// The robber transition also waits until no development card state is open. If the robber
        /// shows up while DevCardState is set, neither this nor ResourceDistributionTransition
        /// holds.
        /// </summary>
        public static bool RobberTransition(CommonGameState gameState) {
            return (BaseRobberRule.IsRobberShowUp(gameState.CyrevioGameState) && gameState.CyrevioGameState.IntermediateState.DevCardState == null);
        }

        public static bool ResourceDistributionTransition(CommonGameState gameState) {
            return !BaseRobberRule.IsRobberShowUp(gameState.CyrevioGameState);
        }

        /// <summary>
        /// Holds only when the last played action was Base_Cheat, so the transition it guards is
        /// taken only right after that action.
        /// </summary>
        public static bool EndTurn_To_EndTurn(CommonGameState gameState) {
            return gameState.ContextState.LastPlayedActionId.Equals(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_Cheat));
        }

        /// <summary>
        /// The treasure check is triggered whenever a last placed path piece is recorded; the field
        /// is only read here, not cleared.
        /// </summary>
        public static bool CheckForTreasure(CommonGameState gameState) {
            return gameState.CyrevioGameState.IntermediateState.LastPlacedPathPiece != null;
        }

        #region ### InTurn ###
        /// <summary>
        /// Stays in the turn only while nothing is pending. Each field checked below drives its own
        /// transition elsewhere in this class (longest road, dev card, progress card, trade,
        /// metropolis, robber, harbor master, knight replacement, free roads, win), so any set
        /// field hands control there instead. An end-turn action makes this false and is handled by
        /// InTurn_To_NextPlayer.
        /// </summary>
        public static bool InTurn_To_InTurn(CommonGameState gameState) {
            return (!gameState.ContextState.LastPlayedActionId.Equals(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_EndTurn)) &&
                (!gameState.CyrevioGameState.IntermediateState.NeedToCheckLongestRoad.GetValueOrDefault() &&
                 gameState.CyrevioGameState.IntermediateState.DevCardState == null &&
                 gameState.CyrevioGameState.IntermediateState.ProgressCardState == null &&
                 gameState.CyrevioGameState.IntermediateState.Trade == null &&
                 !gameState.CyrevioGameState.IntermediateState.BuildMetropolType.HasValue &&
                 !gameState.CyrevioGameState.IntermediateState.NeedToReplaceRobber.HasValue &&
                 !gameState.CyrevioGameState.IntermediateState.NeedToCheckHarborMaster.GetValueOrDefault(false) &&
                 gameState.CyrevioGameState.IntermediateState.ToReplacedKnight == null &&
                 !HasFreeRoads(gameState) &&
                 !WinRule.IsWon(gameState)));
        }

        /// <summary>
        /// Leaving the turn after Base_EndTurn is held back while a harbor master check is pending
        /// or the game is won.
        /// </summary>
        public static bool InTurn_To_NextPlayer(CommonGameState gameState) {
            return (gameState.ContextState.LastPlayedActionId.Equals(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_EndTurn)) &&
                (!gameState.CyrevioGameState.IntermediateState.NeedToCheckHarborMaster.GetValueOrDefault(false) &&
                !WinRule.IsWon(gameState)));
        }

        /// <summary>
        /// NeedToCheckLongestRoad is read with a false default, so a null flag never starts the
        /// longest-road check.
        /// </summary>
        public static bool ToLongestRoad(CommonGameState gameState) {
            return (gameState.CyrevioGameState.IntermediateState.NeedToCheckLongestRoad.GetValueOrDefault(false) &&
                !WinRule.IsWon(gameState));
        }

        /// <summary>
        /// After ContextToReturn is cleared, LongestRoad_To_InTurn treats the next return as going
        /// back to the turn. LongestRoad_To_TurnEnded, BackToInTurn and BackToTurnEnded all become
        /// false.
        /// </summary>
        public static void ResetContextToReturn(CommonGameState gameState) {
            gameState.CyrevioGameState.IntermediateState.ContextToReturn = null;
        }

        /// <summary>
        /// A missing ContextToReturn counts as Base_InTurn here. The return is also blocked while a
        /// played progress card must continue, free roads remain, a harbor master check waits or
        /// the game is won. Example with everything else clear: ContextToReturn null and
        /// FreeRoadCount 1 gives false, and FreeRoadCount 0 gives true.
        /// </summary>
        public static bool LongestRoad_To_InTurn(CommonGameState gameState) {
            return ((!gameState.CyrevioGameState.IntermediateState.ContextToReturn.HasValue ||
                (gameState.CyrevioGameState.IntermediateState.ContextToReturn.HasValue && gameState.CyrevioGameState.IntermediateState.ContextToReturn.GetValueOrDefault() == CyrevioGameActionContextId.Base_InTurn)) &&
                 !PlayProgressCard(gameState) &&
                 !WinRule.IsWon(gameState) &&
                 !HasFreeRoads(gameState) &&
                 !Any_To_CheckHarborMaster(gameState));
        }

        /// <summary>
        /// Unlike the in-turn case, this needs ContextToReturn explicitly set to Base_TurnEnded,
        /// and it does not wait for progress cards or the harbor master check.
        /// </summary>
        public static bool LongestRoad_To_TurnEnded(CommonGameState gameState) {
            return ((gameState.CyrevioGameState.IntermediateState.ContextToReturn.HasValue && gameState.CyrevioGameState.IntermediateState.ContextToReturn.GetValueOrDefault() == CyrevioGameActionContextId.Base_TurnEnded) &&
                 !WinRule.IsWon(gameState) &&
                 !HasFreeRoads(gameState));
        }

        /// <summary>
        /// A null FreeRoadCount counts as zero. Because a won game makes this false, HasNoFreeRoads
        /// is true after a win even with roads left: FreeRoadCount 2 with IsWon true gives
        /// HasFreeRoads false.
        /// </summary>
        public static bool HasFreeRoads(CommonGameState gameState) {
            return gameState.CyrevioGameState.IntermediateState.FreeRoadCount.GetValueOrDefault(0) > 0 &&
                !WinRule.IsWon(gameState);
        }

        public static bool HasNoFreeRoads(CommonGameState gameState) {
            return !HasFreeRoads(gameState);
        }

        /// <summary>
        /// Reads the return target that SetPlayDevelopmentCardFromTurnEnded writes; it is false
        /// after ResetContextToReturn or once the game is won.
        /// </summary>
        public static bool BackToTurnEnded(CommonGameState gameState) {
            return (gameState.CyrevioGameState.IntermediateState.ContextToReturn.HasValue && gameState.CyrevioGameState.IntermediateState.ContextToReturn.GetValueOrDefault() == CyrevioGameActionContextId.Base_TurnEnded) &&
                !WinRule.IsWon(gameState);
        }

        /// <summary>
        /// Counterpart for the target that SetPlayDevelopmentCardFromInTurn writes.
        /// </summary>
        public static bool BackToInTurn(CommonGameState gameState) {
            return (gameState.CyrevioGameState.IntermediateState.ContextToReturn.HasValue && gameState.CyrevioGameState.IntermediateState.ContextToReturn.GetValueOrDefault() == CyrevioGameActionContextId.Base_InTurn) &&
                !WinRule.IsWon(gameState);
        }

        /// <summary>
        /// Each null level is checked before PlayedDevCard.Value is read, so a missing dev card
        /// state or an unplayed card gives false instead of throwing.
        /// </summary>
        public static bool Any_To_DevelopmentCard_Knight(CommonGameState gameState) {
            return (gameState.CyrevioGameState.IntermediateState.DevCardState != null &&
                gameState.CyrevioGameState.IntermediateState.DevCardState.PlayedDevCard != null &&
                gameState.CyrevioGameState.IntermediateState.DevCardState.PlayedDevCard.Value == DevelopmentCardType.Knight);
        }

        /// <summary>
        /// Records Base_InTurn as the context to resume after the development card flow;
        /// BackToInTurn and LongestRoad_To_InTurn read it.
        /// </summary>
        public static void SetPlayDevelopmentCardFromInTurn(CommonGameState gameState) {
            gameState.CyrevioGameState.IntermediateState.ContextToReturn = CyrevioGameActionContextId.Base_InTurn;
        }

        /// <summary>
        /// Records Base_TurnEnded instead; BackToTurnEnded and LongestRoad_To_TurnEnded read it.
        /// </summary>
        public static void SetPlayDevelopmentCardFromTurnEnded(CommonGameState gameState) {
            gameState.CyrevioGameState.IntermediateState.ContextToReturn = CyrevioGameActionContextId.Base_TurnEnded;
        }

        /// <summary>
        /// Same null-guarded check as the knight case, here for the road-building card.
        /// </summary>
        public static bool Any_To_DevelopmentCard_RoadConstruction(CommonGameState gameState) {
            return (gameState.CyrevioGameState.IntermediateState.DevCardState != null &&
                gameState.CyrevioGameState.IntermediateState.DevCardState.PlayedDevCard != null &&
                gameState.CyrevioGameState.IntermediateState.DevCardState.PlayedDevCard.Value == DevelopmentCardType.RoadBuilding);
        }

        /// <summary>
        /// Continues a played progress card only when none of its follow-up steps is pending. Each
        /// negated predicate below guards a more specific transition, so that step is taken first.
        /// </summary>
        public static bool PlayProgressCard(CommonGameState gameState) {
            bool tmpProgressCardNotNull = gameState.CyrevioGameState.IntermediateState.ProgressCardState != null;
            // The && short-circuit keeps PlayedProgressCard from being read when ProgressCardState
            // is null.
            bool tmpPlayedProgressCardNotNull = (tmpProgressCardNotNull && gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard != null);
            bool tmpProgressCardPlayed = (tmpProgressCardNotNull && tmpPlayedProgressCardNotNull);

            return tmpProgressCardPlayed &&
                !ToLongestRoad(gameState) &&
                !NeedToHandoverResources(gameState) && 
                !NeedToTradeCommodityItem(gameState) && 
                !NeedToRobFromPlayers(gameState) && 
                !NeedToChooseKnight(gameState) && 
                !NeedToChooseACard(gameState) && 
                !HasFreeRoads(gameState) &&
                !NeedToReplaceKnight(gameState) &&
                !NeedsToBuildCity(gameState) &&
                !WinRule.IsWon(gameState);
        }

        /// <summary>
        /// Ends the progress card context only after ProgressCardState has been cleared and no
        /// knight replacement, diplomat road or longest-road check is left.
        /// </summary>
        public static bool IsProgressCardFinished(CommonGameState gameState) {
            return (gameState.CyrevioGameState.IntermediateState.ProgressCardState == null &&
                !NeedToReplaceKnight(gameState) &&
                !NeedsToPlaceDiplomatRoad(gameState) &&
                !ToLongestRoad(gameState) &&
                !WinRule.IsWon(gameState));
        }

        /// <summary>
        /// After a longest-road check, a still-played progress card resumes. Unlike
        /// PlayProgressCard, only free roads and a win hold it back.
        /// </summary>
        public static bool LongestRoadToProgressCard(CommonGameState gameState) {
            bool tmpProgressCardNotNull = gameState.CyrevioGameState.IntermediateState.ProgressCardState != null;
            bool tmpPlayedProgressCardNotNull = (tmpProgressCardNotNull && gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard != null);
            bool tmpProgressCardPlayed = (tmpProgressCardNotNull && tmpPlayedProgressCardNotNull);

            return tmpProgressCardPlayed && !HasFreeRoads(gameState) && !WinRule.IsWon(gameState);
        }

        /// <summary>
        /// A chosen resource type or a chosen commodity type alone is enough; the ProgressCardState
        /// null check guards both reads.
        /// </summary>
        public static bool NeedToHandoverResources(CommonGameState gameState) {
            bool tmpProgressCardNotNull = gameState.CyrevioGameState.IntermediateState.ProgressCardState != null;
            bool tmpHasChosenResourceType = (tmpProgressCardNotNull && (gameState.CyrevioGameState.IntermediateState.ProgressCardState.ChosenResourceType != null));
            bool tmpHaschosenCommodity = (tmpProgressCardNotNull && (gameState.CyrevioGameState.IntermediateState.ProgressCardState.ChosenCommodityType != null));

            return (tmpHasChosenResourceType || tmpHaschosenCommodity) && !WinRule.IsWon(gameState);
        }

        /// <summary>
        /// This predicate and the similar Need predicates below depend on LastPlayedActionId. Each
        /// holds only directly after its own progress card action and only while ProgressCardState
        /// is still set.
        /// </summary>
        public static bool NeedToTradeCommodityItem(CommonGameState gameState) {
            bool tmpProgressCardPlayed = (gameState.CyrevioGameState.IntermediateState.ProgressCardState != null);

            bool tmpLastPlayedActionId = gameState.ContextState.LastPlayedActionId.Equals(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_CommercialHarbor));

            return tmpProgressCardPlayed && tmpLastPlayedActionId && !WinRule.IsWon(gameState);
        }

        /// <summary>
        /// Same pattern, for the Bishop action.
        /// </summary>
        public static bool NeedToRobFromPlayers(CommonGameState gameState) {
            bool tmpProgressCardPlayed = gameState.CyrevioGameState.IntermediateState.ProgressCardState != null;
            bool tmpLastPlayedActionId = gameState.ContextState.LastPlayedActionId.Equals(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Bishop));

            return tmpProgressCardPlayed && tmpLastPlayedActionId && !WinRule.IsWon(gameState);
        }

        /// <summary>
        /// Same pattern, for the Deserter action.
        /// </summary>
        public static bool NeedToChooseKnight(CommonGameState gameState) {
            bool tmpProgressCardPlayed = gameState.CyrevioGameState.IntermediateState.ProgressCardState != null;
            bool tmpLastPlayedActionId = gameState.ContextState.LastPlayedActionId.Equals(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Deserter));

            return tmpProgressCardPlayed && tmpLastPlayedActionId && !WinRule.IsWon(gameState);
        }

        /// <summary>
        /// Unlike most predicates here, this one also tolerates a null IntermediateState.
        /// </summary>
        public static bool NeedToReplaceKnight(CommonGameState gameState) {
            bool tmpNeedToReplaceKnight = (gameState.CyrevioGameState.IntermediateState != null && gameState.CyrevioGameState.IntermediateState.ToReplacedKnight != null);

            return tmpNeedToReplaceKnight && !WinRule.IsWon(gameState);
        }

        public static bool NeedsToPlaceDiplomatRoad(CommonGameState gameState) {
            return gameState.ContextState.LastPlayedActionId.Equals(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Diplomat)) ||
                gameState.ContextState.LastPlayedActionId.Equals(CommonActionId.AsCyrevioId(CyrevioGameActionId.CakSf_PlayProgressCard_Diplomat)) &&
                !WinRule.IsWon(gameState);
        }

        /// <summary>
        /// Same pattern, for the Spy action.
        /// </summary>
        public static bool NeedToChooseACard(CommonGameState gameState) {
            bool tmpProgressCardPlayed = gameState.CyrevioGameState.IntermediateState.ProgressCardState != null;
            bool tmpLastPlayedActionId = gameState.ContextState.LastPlayedActionId.Equals(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Spy));

            return tmpProgressCardPlayed && tmpLastPlayedActionId && !WinRule.IsWon(gameState);
        }

        /// <summary>
        /// Road building moves on to the longest-road check once FreeRoadsLeft is zero or below and
        /// a check was flagged. With FreeRoadsLeft null, neither this nor the looping predicate
        /// below holds. Example: FreeRoadsLeft 2 keeps looping, and 0 with NeedToCheckLongestRoad
        /// true moves on.
        /// </summary>
        public static bool DevelopmentCard_RoadConstruction_To_LongestRoad(CommonGameState gameState) {
            return (gameState.CyrevioGameState.IntermediateState.DevCardState != null && gameState.CyrevioGameState.IntermediateState.DevCardState.FreeRoadsLeft.HasValue &&
                gameState.CyrevioGameState.IntermediateState.DevCardState.FreeRoadsLeft.Value <= 0 &&
                gameState.CyrevioGameState.IntermediateState.NeedToCheckLongestRoad.GetValueOrDefault(false) &&
                !WinRule.IsWon(gameState));
        }

        public static bool DevelopmentCard_RoadConstruction_To_DevelopmentCard_RoadConstruction(CommonGameState gameState) {
            return (gameState.CyrevioGameState.IntermediateState.DevCardState != null && gameState.CyrevioGameState.IntermediateState.DevCardState.FreeRoadsLeft.HasValue &&
                gameState.CyrevioGameState.IntermediateState.DevCardState.FreeRoadsLeft.Value > 0 && !WinRule.IsWon(gameState));
        }
        #endregion

        /// <summary>
        /// Any_To_Win and Any_To_NotWin are exact negations over WinRule.IsWon.
        /// </summary>
        public static bool Any_To_Win(CommonGameState gameState) {
            return WinRule.IsWon(gameState);
        }

        public static bool Any_To_NotWin(CommonGameState gameState) {
            return !WinRule.IsWon(gameState);
        }

        #region ### Trade ###
        /// <summary>
        /// An offer is sent only for an open trade where the give side or the want side has a
        /// positive total amount; with both totals at 0 it is not sent.
        /// </summary>
        public static bool TradeSendOffer(CommonGameState gameState) {
            return (gameState.CyrevioGameState.IntermediateState.Trade != null &&
                !gameState.CyrevioGameState.IntermediateState.Trade.CanceledOrFinished.GetValueOrDefault(false) &&
                (gameState.CyrevioGameState.IntermediateState.Trade.Offer.Give.GetTotalAmount() > 0 ||
                gameState.CyrevioGameState.IntermediateState.Trade.Offer.Want.GetTotalAmount() > 0));
        }

        /// <summary>
        /// Holds for an open trade whose SelectedTradePlayerId is still -1; any other id gives
        /// false.
        /// </summary>
        public static bool OfferAcceptOrDeny(CommonGameState gameState) {
            if (gameState.CyrevioGameState.IntermediateState.Trade == null || gameState.CyrevioGameState.IntermediateState.Trade.CanceledOrFinished.GetValueOrDefault(false)) {
                return false;
            }

            return (gameState.CyrevioGameState.IntermediateState.Trade.SelectedTradePlayerId == -1);
        }

        /// <summary>
        /// Exactly the opposite of the open-trade guard above: a missing trade, or one flagged
        /// canceled or finished, ends the trade, and a null flag counts as not finished.
        /// </summary>
        public static bool TradeEnd(CommonGameState gameState) {
            if (gameState.CyrevioGameState.IntermediateState.Trade == null || gameState.CyrevioGameState.IntermediateState.Trade.CanceledOrFinished.GetValueOrDefault(false)) {
                return true;
            }

            return false;
        }
        #endregion

        #region ### Dev cards ###
        /// <summary>
        /// Compares the nullable PlayedDevCard directly with the enum value; the explicit null
        /// checks keep the chain of member reads from throwing.
        /// </summary>
        public static bool InTurn_To_DevCardMonopolyChooseResourceType(CommonGameState gameState) {
            return (gameState.CyrevioGameState.IntermediateState != null &&
                gameState.CyrevioGameState.IntermediateState.DevCardState != null &&
                gameState.CyrevioGameState.IntermediateState.DevCardState.PlayedDevCard != null &&
                gameState.CyrevioGameState.IntermediateState.DevCardState.PlayedDevCard == DevelopmentCardType.Monopoly);
        }

        /// <summary>
        /// Same checks as the Monopoly case, for the YearOfPlenty card.
        /// </summary>
        public static bool InTurn_To_DevCardInventorSelectResources(CommonGameState gameState) {
            return (gameState.CyrevioGameState.IntermediateState != null &&
                gameState.CyrevioGameState.IntermediateState.DevCardState != null &&
                gameState.CyrevioGameState.IntermediateState.DevCardState.PlayedDevCard != null &&
                gameState.CyrevioGameState.IntermediateState.DevCardState.PlayedDevCard == DevelopmentCardType.YearOfPlenty);
        }
        #endregion

        /// <summary>
        /// A null QuitGame flag counts as false.
        /// </summary>
        public static bool Any_To_QuitGame(CommonGameState gameState) {
            return gameState.CyrevioGameState.IntermediateState.QuitGame.GetValueOrDefault(false);
        }

        #region ### Metropol ###
        /// <summary>
        /// A set BuildMetropolType opens the metropolis context and also keeps InTurn_To_InTurn
        /// false. Clearing it finishes the build, unless the game is won.
        /// </summary>
        public static bool MetropolAvailable(CommonGameState gameState) {
            return gameState.CyrevioGameState.IntermediateState.BuildMetropolType.HasValue;
        }

        public static bool MetropolBuildFinished(CommonGameState gameState) {
            return !gameState.CyrevioGameState.IntermediateState.BuildMetropolType.HasValue &&
                !WinRule.IsWon(gameState);
        }
        #endregion

        #region ### Dice ###
        /// <summary>
        /// Holds whenever any dice values are stored on the match; a null list or an empty list
        /// gives false.
        /// </summary>
        public static bool TurnEnded_To_HandleEventDice(CommonGameState gameState) {
            return (gameState.CyrevioGameState.Match.DiceValues != null &&
                gameState.CyrevioGameState.Match.DiceValues.Count > 0);
        }
        #endregion

        #region ### Robber ###
        /// <summary>
        /// A null NeedToReplaceRobber counts as false here.
        /// </summary>
        public static bool CheasingRobber(CommonGameState gameState) {
            return (gameState.CyrevioGameState.IntermediateState.NeedToReplaceRobber.GetValueOrDefault());
        }
        #endregion

        #region ### HarborMaster ###
        /// <summary>
        /// Leaving the harbor master check needs only that the game is not won.
        /// </summary>
        public static bool CheckHarborMaster_To_InTurn(CommonGameState gameState) {
            return !WinRule.IsWon(gameState);
        }

        /// <summary>
        /// The harbor master check waits until the longest-road check is done and no trade is open;
        /// the HasValue and Value pair treats a null flag as false.
        /// </summary>
        public static bool Any_To_CheckHarborMaster(CommonGameState gameState) {
            return (gameState.CyrevioGameState.IntermediateState != null &&
                !gameState.CyrevioGameState.IntermediateState.NeedToCheckLongestRoad.GetValueOrDefault(false) &&
                gameState.CyrevioGameState.IntermediateState.Trade == null &&
                gameState.CyrevioGameState.IntermediateState.NeedToCheckHarborMaster.HasValue &&
                gameState.CyrevioGameState.IntermediateState.NeedToCheckHarborMaster.Value &&
                !WinRule.IsWon(gameState));
        }
        #endregion

        #region ### Barbarians ###
        public static bool BarbariansNotArrived(CommonGameState gameState) {
            return gameState.CyrevioGameState.IntermediateState.BarbarArrivedResult == null;
        }

        public static bool BarbariansArrived(CommonGameState gameState) {
            return (gameState.CyrevioGameState.IntermediateState.BarbarArrivedResult != null);
        }

        public static bool NeedToMoveRobber(CommonGameState gameState) {
            return !SkipMoveRobber(gameState);
        }

        /// <summary>
        /// The robber move is skipped only under the Cak and CakSf rule sets while the barbarians
        /// have not arrived once, with null counting as not arrived. Under other rule sets
        /// NeedToMoveRobber, its exact negation, holds.
        /// </summary>
        public static bool SkipMoveRobber(CommonGameState gameState) {
            return
                CyrevioGameUtils.IsCakOrCakSfExpansion(gameState.CyrevioGameState.StaticState.RuleId) &&
                !gameState.CyrevioGameState.StaticState.BarbarianArrivedOnced.GetValueOrDefault(false);
        }

        /// <summary>
        /// Needs BarbarArrivedResult and its AffectedPlayers to be set. The phase ends when no
        /// choosing index is set or the index has reached the number of affected players. Example:
        /// with 3 affected players, index 2 continues and index 3 leaves.
        /// </summary>
        public static bool LeaveBarbariansAlone(CommonGameState gameState) {
            return (!gameState.CyrevioGameState.IntermediateState.BarbarArrivedResult.IndexOfLastChoosingPlayer.HasValue ||
                gameState.CyrevioGameState.IntermediateState.BarbarArrivedResult.IndexOfLastChoosingPlayer.Value >= gameState.CyrevioGameState.IntermediateState.BarbarArrivedResult.AffectedPlayers.Count);
        }

        public static bool ContinueBarbarPhase(CommonGameState gameState) {
            return !LeaveBarbariansAlone(gameState);
        }

        #endregion

        #region ### Treasure ###
        public static bool HasTreasure(CommonGameState gameState) {
            return gameState.CyrevioGameState.IntermediateState.ActiveTreasure.HasValue;
        }

        public static bool HasNoTreasure(CommonGameState gameState) {
            return !gameState.CyrevioGameState.IntermediateState.ActiveTreasure.HasValue;
        }
        #endregion

        /// <summary>
        /// Same pattern as the other progress card follow-ups, for the Medicine action;
        /// PlayProgressCard waits while it holds.
        /// </summary>
        public static bool NeedsToBuildCity(CommonGameState gameState) {
            bool tmpProgressCardPlayed = gameState.CyrevioGameState.IntermediateState.ProgressCardState != null;
            bool tmpLastPlayedActionId = gameState.ContextState.LastPlayedActionId.Equals(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Medicine));

            return tmpProgressCardPlayed && tmpLastPlayedActionId && !WinRule.IsWon(gameState);
        }
    }
}
