/*
 * Decides, for a game action context, which player indices should get a bubble.
 * GetValidPlayersByContext switches on the context id and passes the DelayedControllerEvent to one
 * checker. Most checkers loop over the static players list and keep each index for which a rule
 * class reports the action valid or the bubble due. Others compare indices with the active player
 * from the match state and with the local player index from CommonNetworking. Several checkers
 * build a fresh action state per player, run the rule's setup on it and then validate it. Contexts
 * without a case get an empty list.
 */
using Rivals.GameLogic.Model;
using System.Collections.Generic;
using Common.GameLogic.Controllers;
using Rivals.GameLogic.Rules;
using Common.Net;

namespace Rivals.Unity.UI.BubbleSystem
{
    public class BubbleRule
    {
        /// <summary>
        /// Shared, mutable and public. Every loop-based checker iterates it, so its contents decide
        /// which indices can ever be returned; with {0, 1} each such checker returns at most two.
        /// </summary>
        public static List<int> players = new List<int>() { 0, 1 };

        /// <summary>
        /// Each call returns a newly built list, so callers may change it without affecting later
        /// calls or players.
        /// </summary>
        public static List<int> GetValidPlayersByContext(RivalsGameActionContextId contextId, DelayedControllerEvent delayedEvent)
        {
            List<int> validPlayers;

            switch (contextId)
            {
                case RivalsGameActionContextId.EOG_EventCardGiftForThePrince:
                    validPlayers = CheckGiftForThePrince(delayedEvent);
                    break;
                case RivalsGameActionContextId.Theme_RearrangeRegions:
                    // Every player gets a bubble here; the list is copied so a caller changing the
                    // result leaves players intact.
                    validPlayers = new List<int>(players);
                    break;
                //DRAW START CARD PER PLAYER
                case RivalsGameActionContextId.Base_DrawStartCard:
                    validPlayers = CheckDrawStartCard(delayedEvent);
                    break;
				//CONTEXTS, which needs to checked against drawer
				case RivalsGameActionContextId.Base_DrawCard:
                case RivalsGameActionContextId.Base_DiscardCard:
                case RivalsGameActionContextId.Base_SwapHandCardDrop:
                case RivalsGameActionContextId.Base_SwapHandCardDraw:
                case RivalsGameActionContextId.Base_SwapHandCardPayStackSearch:
                case RivalsGameActionContextId.Base_SwapHandCardStackSearch:
                case RivalsGameActionContextId.Base_Build:
                case RivalsGameActionContextId.Base_BuildRegions:
                case RivalsGameActionContextId.Base_ActionCardGoldsmith:
                case RivalsGameActionContextId.Base_ActionCardMerchantCaravan:
                case RivalsGameActionContextId.Base_ActionCardScoutEnterOrSkip:
                case RivalsGameActionContextId.Base_ActionCardScout:
                case RivalsGameActionContextId.Base_ActionCardRelocation:
                case RivalsGameActionContextId.Base_ActiveSkillLargeTradingShip:
                case RivalsGameActionContextId.Base_TradeResource:
                case RivalsGameActionContextId.Theme_OnBuild_DrawStackSearch:
                case RivalsGameActionContextId.Theme_OnBuild_DrawStackSearchSelectCard:
                case RivalsGameActionContextId.EOG_DistributeGoldAfterResourceDistribution:
                case RivalsGameActionContextId.EOG_DistributeGoldAfterBenjamin:
                case RivalsGameActionContextId.EOG_ActionCardMerchantPayResources:
                case RivalsGameActionContextId.EOG_ActionCardMerchantDefineResources:
                case RivalsGameActionContextId.EOG_ActiveSkillMint:
                case RivalsGameActionContextId.EOG_ActionCardGudrunGain:
                case RivalsGameActionContextId.EOG_ActionCardTradeMasterGainResources:
                case RivalsGameActionContextId.EOT_ActionCardVoyageOfPlunderGainResources:
                    // Keeps only the active player, and only when that player is not local.
                    // Example: active 1 and local 0 gives [1]; active 0 and local 0 gives [].
                    validPlayers = CheckEnemyAction(delayedEvent);
                    break;
                case RivalsGameActionContextId.EOG_ActionCardMerchantGainResources:
                case RivalsGameActionContextId.EOG_ActionCardMerchantStoreResources:
                case RivalsGameActionContextId.Theme_OnBuild_DestroyShip:
                case RivalsGameActionContextId.EOG_ActionCardTradeMasterPayResources:
                case RivalsGameActionContextId.EOG_ActionCardGudrunPay:
                case RivalsGameActionContextId.EOT_ActionCardVoyageOfPlunderPayResources:
                    // Keeps indices that are neither the active nor the local player. With two
                    // players the result is non-empty only when the local player is active.
                    // Example: active 1 and local 1 gives [0]; active 0 and local 1 gives [].
                    validPlayers = CheckEnemyActionInactive(delayedEvent);
                    break;
                case RivalsGameActionContextId.Base_EventCardTravelingMerchant:
                    validPlayers = CheckTravelingMerchant(delayedEvent);
                    break;
                case RivalsGameActionContextId.Base_RollDice:
                    validPlayers = CheckRollDice(delayedEvent);
                    break;
                case RivalsGameActionContextId.Base_ActionCardBrigitta:
                    validPlayers = CheckBrigitta(delayedEvent);
                    break;
                case RivalsGameActionContextId.Base_MarketplaceBonusResource:
                    validPlayers = CheckMarketplace(delayedEvent);
                    break;
                case RivalsGameActionContextId.Base_DiceEventPlentifulHarvest:
                case RivalsGameActionContextId.Base_EventCardTradeShipsRace:
                    validPlayers = CheckChooseAResource(delayedEvent);
                    break;
                case RivalsGameActionContextId.Base_DiceEventCelebration:
                    validPlayers = CheckCelebration(delayedEvent);
                    break;
                case RivalsGameActionContextId.Base_DiceEventTradeAdvanceGainResources:
                  validPlayers = CheckTradeAdvantageGain(delayedEvent);
                  break;
                case RivalsGameActionContextId.Base_DiceEventTradeAdvancePayResources:
                  validPlayers = CheckTradeAdvantagePay(delayedEvent);
                  break;
                case RivalsGameActionContextId.Base_BonusResourcesAfterPlentifulHarvest:
                    validPlayers = CheckPlentifulHarvestBonusResource(delayedEvent);
                    break;
                case RivalsGameActionContextId.Base_ActionPhase:
                    validPlayers = CheckActionPhase(delayedEvent);
                    break;
                case RivalsGameActionContextId.Base_EventCardFraternalFeud:
                    validPlayers = CheckFraternalFeuds(delayedEvent);
                    break;
                case RivalsGameActionContextId.Base_EventCardInvention:
                    validPlayers = CheckInvention(delayedEvent);
                    break;
                case RivalsGameActionContextId.Base_EventCardFeudSelectPossibleBuildings:
                    validPlayers = CheckFeudPossibleBuildings(delayedEvent);
                    break;
                case RivalsGameActionContextId.Base_EventCardFeudSelectBuilding:
                    validPlayers = CheckFeudDestroyBuilding(delayedEvent);
                    break;
                case RivalsGameActionContextId.EOT_EventCardRiots:
                    validPlayers = CheckRiotVictims(delayedEvent);
                    break;
                case RivalsGameActionContextId.EOP_BuildingCardPharmacy:
                    validPlayers = CheckPharmacyGainResources(delayedEvent);
                    break;
                case RivalsGameActionContextId.EOT_SebastianProtectsFromRiots:
                case RivalsGameActionContextId.EOT_SebastianProtectsFromFeud:
                case RivalsGameActionContextId.EOT_SebastianProtectsFromFraternalFeud:
                    validPlayers = CheckSebastianProtectedEnemy(delayedEvent);
                    break;
                case RivalsGameActionContextId.EOT_Irmgard:
                    validPlayers = CheckIrmgardBubble(delayedEvent);
                    break;
                default:
                    // Contexts with no case show no bubble.
                    validPlayers = new List<int>();
                    break;
            }

            return validPlayers;
        }

        /// <summary>
        /// Any nonzero gain counts, so a negative amount also qualifies a player.
        /// </summary>
        private static List<int> CheckGiftForThePrince(DelayedControllerEvent delayedEvent)
        {
            List<int> validPlayers = new List<int>();

            foreach (var playerId in players)
            {
                // Reads the amount from the generic GameState for each index; nothing is changed
                // here.
                int gainAmount = EOGEventCardGiftForThePrinceRule.GetGainAmount(delayedEvent.GameState, playerId);
                if (gainAmount != 0)
                {
                    validPlayers.Add(playerId);
                }
            }

            return validPlayers;
        }

        /// <summary>
        /// Returns at most one index, the active start player, and nothing when that id is not in
        /// players. The id is recomputed on each pass.
        /// </summary>
        public static List<int> CheckDrawStartCard(DelayedControllerEvent delayedEvent)
        {
          List<int> validPlayers = new List<int>();

          foreach (var playerId in players)
          {
            if (delayedEvent.RivalsGameState.MatchState.GetActiveStartPlayerId(delayedEvent.RivalsGameState) == playerId)
            {
              validPlayers.Add(playerId);
              continue;
            }
          }

          return validPlayers;

        }

        /// <summary>
        /// Keeps each index for which BaseRollDiceRule.IsValid accepts that player in the current
        /// RivalsGameState.
        /// </summary>
        public static List<int> CheckRollDice(DelayedControllerEvent delayedEvent)
        {
          List<int> validPlayers = new List<int>();

          foreach (var playerId in players)
          {
            if (BaseRollDiceRule.IsValid(playerId, delayedEvent.RivalsGameState))
            {
              validPlayers.Add(playerId);
              continue;
            }
          }

          return validPlayers;

        }

        /// <summary>
        /// Asks the Brigitta rule per player with the Rivals-specific state.
        /// </summary>
        public static List<int> CheckBrigitta(DelayedControllerEvent delayedEvent)
        {
            List<int> validPlayers = new List<int>();

            foreach (var playerId in players)
            {
                if (BaseActionCardBrigittaRule.IsValidByPlayer(playerId, delayedEvent.RivalsGameState))
                {
                    validPlayers.Add(playerId);
                    continue;
                }
            }

            return validPlayers;
        }

        /// <summary>
        /// The rule checks a prepared action, not a bare player id.
        /// </summary>
        public static List<int> CheckMarketplace(DelayedControllerEvent delayedEvent)
        {
          List<int> validPlayers = new List<int>();

          foreach (var playerId in players)
          {
            // A new state is created on each pass, so setup data for one player does not carry
            // into the next player's check.
            var state = Common.GameLogic.Model.CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_MarketplaceBonusResource);
            // Setup writes the player into the state before validation; IsValid then judges that
            // prepared state.
            BaseMarketplaceRule.SetupMarketplaceAction(delayedEvent.GameState, state, playerId);
            if (BaseMarketplaceRule.IsValid(state, delayedEvent.GameState, false))
            {
              validPlayers.Add(playerId);
              continue;
            }
          }

          return validPlayers;
        }

        /// <summary>
        /// Both the Plentiful Harvest dice event and the Trade Ships Race event use this per-player
        /// choose-a-resource check.
        /// </summary>
        public static List<int> CheckChooseAResource(DelayedControllerEvent delayedEvent)
        {
          List<int> validPlayers = new List<int>();

          foreach (var playerId in players)
          {
            if (BaseChooseAResourceRule.IsValidForPlayer(delayedEvent.GameState, playerId))
            {
              validPlayers.Add(playerId);
              continue;
            }
          }

          return validPlayers;
        }

        /// <summary>
        /// Per-player Celebration check against the generic GameState.
        /// </summary>
        public static List<int> CheckCelebration(DelayedControllerEvent delayedEvent)
        {
          List<int> validPlayers = new List<int>();

          foreach (var playerId in players)
          {
            if (BaseCelebrationRule.IsValidForPlayer(delayedEvent.GameState, playerId))
            {
              validPlayers.Add(playerId);
              continue;
            }
          }

          return validPlayers;
        }

        /// <summary>
        /// Same prepare-then-validate pattern as CheckMarketplace, here with BaseTollBridgeRule and
        /// the Plentiful Harvest bonus action id.
        /// </summary>
        public static List<int> CheckPlentifulHarvestBonusResource(DelayedControllerEvent delayedEvent)
        {
          List<int> validPlayers = new List<int>();

          foreach (var playerId in players)
          {
            var state = Common.GameLogic.Model.CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_BonusResourcesAfterPlentifulHarvest);
            BaseTollBridgeRule.SetupBonusPlentifulHarvestAction(delayedEvent.GameState, state, playerId);
            if (BaseTollBridgeRule.IsValid(state, delayedEvent.GameState, false))
            {
              validPlayers.Add(playerId);
              continue;
            }
          }

          return validPlayers;
        }

        /// <summary>
        /// Consults no rule and does not read players. The bubble goes to the opponent of the local
        /// player, but only while that opponent is the active player.
        /// </summary>
        public static List<int> CheckActionPhase(DelayedControllerEvent delayedEvent)
        {
          List<int> validPlayers = new List<int>();

          // When the local player is active, the list stays empty.
          if (delayedEvent.RivalsGameState.MatchState.GetActivePlayerId(delayedEvent.RivalsGameState) == CommonNetworking.Instance.LocalPlayer.Details.Index)
          {
            return validPlayers;
          }

          // Opponent index is derived directly: local 0 gives 1, any other local index gives 0.
          // Example: local 1 with active 0 returns [0].
          int playerId = CommonNetworking.Instance.LocalPlayer.Details.Index == 0 ? 1 : 0;
          validPlayers.Add(playerId);
          return validPlayers;
        }

        /// <summary>
        /// Per-player Fraternal Feud check using the Rivals-specific state.
        /// </summary>
        public static List<int> CheckFraternalFeuds(DelayedControllerEvent delayedEvent)
        {
          List<int> validPlayers = new List<int>();

          foreach (var playerId in players)
          {
            if (BaseEventcardFraternalFeudsRule.IsValidForPlayer(delayedEvent.RivalsGameState, playerId))
            {
              validPlayers.Add(playerId);
              continue;
            }
          }

          return validPlayers;
        }

        /// <summary>
        /// Prepares an Invention gain-resources action per player and keeps those whose prepared
        /// action is valid.
        /// </summary>
        public static List<int> CheckInvention(DelayedControllerEvent delayedEvent)
        {
          List<int> validPlayers = new List<int>();

          foreach (var playerId in players)
          {
            var state = Common.GameLogic.Model.CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_EventCardInventionGainResources);
            // PlayerId is set before Setup, since Setup receives only the state and the game
            // state.
            state.PlayerId = playerId;
            BaseEventCardInventionRule.Setup(state, delayedEvent.GameState);
            if (BaseEventCardInventionRule.IsValid(state, delayedEvent.GameState, false))
            {
              validPlayers.Add(playerId);
              continue;
            }
          }

          return validPlayers;
        }

        /// <summary>
        /// Only non-local players are considered. For each one, a Traveling Merchant action is
        /// prepared and validated.
        /// </summary>
        public static List<int> CheckTravelingMerchant(DelayedControllerEvent delayedEvent)
        {
          List<int> validPlayers = new List<int>();

          foreach (var playerId in players)
          {

            if (playerId == CommonNetworking.Instance.LocalPlayer.Details.Index) continue;

            var state = Common.GameLogic.Model.CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_EventCardTravelingMerchant);
            state.PlayerId = playerId;
            // Setup receives the Rivals part of the action state and the player id, while
            // validation receives the whole state.
            BaseEventCardTravelingMerchantRule.SetupTravelingMerchantAction(delayedEvent.RivalsGameState, state.RivalsGameActionState, playerId);
            if (BaseEventCardTravelingMerchantRule.IsValidTravelingMerchantPlay(state, delayedEvent.GameState, false))
            {
              validPlayers.Add(playerId);
              continue;
            }
          }

          return validPlayers;
        }

        /// <summary>
        /// Keeps players for whom the Feud rule allows selecting candidate buildings.
        /// </summary>
        public static List<int> CheckFeudPossibleBuildings(DelayedControllerEvent delayedEvent)
        {
          List<int> validPlayers = new List<int>();

          foreach (var playerId in players)
          {
            if (BaseDiceEventCardFeudRule.IsValidSelectCandidatesForPlayer(delayedEvent.GameState, playerId))
            {
              validPlayers.Add(playerId);
              continue;
            }
          }

          return validPlayers;
        }

        /// <summary>
        /// Keeps players for whom the Feud rule allows the building-destruction step.
        /// </summary>
        public static List<int> CheckFeudDestroyBuilding(DelayedControllerEvent delayedEvent)
        {
          List<int> validPlayers = new List<int>();

          foreach (var playerId in players)
          {
            if (BaseDiceEventCardFeudRule.IsValidDestroyBuildingForPlayer(delayedEvent.GameState, playerId))
            {
              validPlayers.Add(playerId);
              continue;
            }
          }

          return validPlayers;
        }

        /// <summary>
        /// Keeps each player the Riots rule flags as having to pay. Unlike most checkers here, the
        /// local player is not excluded.
        /// </summary>
        private static List<int> CheckRiotVictims(DelayedControllerEvent delayedEvent)
        {
          List<int> validPlayers = new List<int>();

          foreach (var playerId in players)
          {
            if (EOTEventCardRiotsRule.PlayerHasToPayBubbleCheck(delayedEvent.GameState, playerId))
            {
              validPlayers.Add(playerId);
            }
          }

          return validPlayers;
        }

        /// <summary>
        /// Used for the three Sebastian protection contexts. Only non-local players for whom
        /// Sebastian is playable are kept.
        /// </summary>
        private static List<int> CheckSebastianProtectedEnemy(DelayedControllerEvent delayedEvent)
        {
          List<int> validPlayers = new List<int>();

          foreach (var playerId in players)
          {
            if (playerId == CommonNetworking.Instance.LocalPlayer.Details.Index) continue;

            if (EOT_ActionCardSebastianRule.SebastianPlayable(delayedEvent.GameState, playerId))
            {
              validPlayers.Add(playerId);
            }
          }

          return validPlayers;
        }

        /// <summary>
        /// Skips the local player and keeps others for whom the Irmgard rule reports a valid
        /// bubble.
        /// </summary>
        private static List<int> CheckIrmgardBubble(DelayedControllerEvent delayedEvent)
        {
          List<int> validPlayers = new List<int>();

          foreach (var playerId in players)
          {
            if (playerId == CommonNetworking.Instance.LocalPlayer.Details.Index) continue;

            if (EOTIrmgardRule.IsBubbleValidForPlayer(delayedEvent.GameState, playerId))
            {
              validPlayers.Add(playerId);
            }
          }

          return validPlayers;
        }

        /// <summary>
        /// Keeps each player for whom the Pharmacy rule says a bubble should show, local player
        /// included.
        /// </summary>
        private static List<int> CheckPharmacyGainResources(DelayedControllerEvent delayedEvent)
        {
          List<int> validPlayers = new List<int>();

          foreach (var playerId in players)
          {
            if (EOPPharmacyRule.ShowBubble(delayedEvent.GameState, playerId))
            {
              validPlayers.Add(playerId);
            }
          }

          return validPlayers;
        }

        /// <summary>
        /// Gain side of the Trade Advance dice event, checked per player.
        /// </summary>
        public static List<int> CheckTradeAdvantageGain(DelayedControllerEvent delayedEvent)
        {
          List<int> validPlayers = new List<int>();

          foreach (var playerId in players)
          {
              if (BaseDiceEventTradeAdvanceRule.IsValidForPlayerGain(delayedEvent.GameState, playerId))
              {
                  validPlayers.Add(playerId);
                  continue;
              }
          }

          return validPlayers;
        }

        /// <summary>
        /// Pay side of the Trade Advance dice event, kept separate from the gain check so each
        /// context can flag different players.
        /// </summary>
        public static List<int> CheckTradeAdvantagePay(DelayedControllerEvent delayedEvent)
        {
          List<int> validPlayers = new List<int>();

          foreach (var playerId in players)
          {
              if (BaseDiceEventTradeAdvanceRule.IsValidForPlayerPay(delayedEvent.GameState, playerId))
              {
                  validPlayers.Add(playerId);
                  continue;
              }
          }

          return validPlayers;
        }

        /// <summary>
        /// Called for all the drawer-checked contexts listed in the switch. The active player id is
        /// recomputed on each pass.
        /// </summary>
        public static List<int> CheckEnemyAction(DelayedControllerEvent delayedEvent)
  		  {
          List<int> validPlayers = new List<int>();

          foreach (var playerId in players)
          {
            if(playerId == delayedEvent.RivalsGameState.MatchState.GetActivePlayerId(delayedEvent.RivalsGameState) && playerId != CommonNetworking.Instance.LocalPlayer.Details.Index)
              validPlayers.Add(playerId);
          }

          return validPlayers;
        }

        /// <summary>
        /// Counterpart of CheckEnemyAction for contexts where the bubble belongs to the player who
        /// is not taking the turn.
        /// </summary>
        public static List<int> CheckEnemyActionInactive(DelayedControllerEvent delayedEvent)
    	  {
            List<int> validPlayers = new List<int>();

            foreach (var playerId in players)
            {
              if(playerId!=delayedEvent.RivalsGameState.MatchState.GetActivePlayerId(delayedEvent.RivalsGameState) && playerId != CommonNetworking.Instance.LocalPlayer.Details.Index)
                validPlayers.Add(playerId);
            }

            return validPlayers;
        }
    }
}
