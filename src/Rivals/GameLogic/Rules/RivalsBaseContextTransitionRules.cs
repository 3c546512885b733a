/*
 * Static predicates over a CommonGameState that decide which game-context transition applies next.
 * Most of them compare ContextState.LastPlayedActionId with one Rivals action id, wrapped by
 * CommonActionId.AsRivalsId so that both sides of Equals are CommonActionId values. The others
 * read fields of RivalsGameState.IntermediateState or call other rule classes. Many come in
 * complementary pairs (X and !X), so exactly one of the two branches out of a state holds. Two
 * factory methods return TransitionDelegate closures that capture a card id or dice event type.
 * Nothing here writes game state; the only shared data is the static implementedEventCards array.
 */
using System;
using Rivals.GameLogic.Model;
using Common.GameLogic.Model;
using Common.GameLogic.Actions;

namespace Rivals.GameLogic.Rules
{
    public static class RivalsBaseContextTransitionRules {
	
        /// <summary>
        /// Event cards that have their own follow-up state. DrawEventCardToActionPhase sends any
        /// drawn event card missing from this list straight to the action phase.
        /// IsEventCardImplemented searches the array linearly with Array.IndexOf.
        /// </summary>
        private static RivalsCardIds[] implementedEventCards = new RivalsCardIds[]{
            RivalsCardIds.YearOfPlenty, 
            RivalsCardIds.Yule, 
            RivalsCardIds.Feud,
            RivalsCardIds.Invention,
            RivalsCardIds.FraternalFeuds,
            RivalsCardIds.TradeShipsRace,
            RivalsCardIds.TravelingMerchant,
            RivalsCardIds.EOP_Plague,
            RivalsCardIds.EOG_GiftForThePrince,
            RivalsCardIds.EOT_Riots
        };

    	/// <summary>
    	/// True only when the action just played is the turn-finished action. The action-id
    	/// predicates below follow the same pattern, each with a different RivalsGameActionId.
    	/// </summary>
    	public static bool ValidateTurnEnded (CommonGameState commonGameState)
		{
			return commonGameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.Base_TurnFinished));
		}

		public static bool ValidateStartTradeResource (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.Base_StartTradeResource));
		}

		public static bool ValidateDiscardBoardCard (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.Theme_DiscardBoardCard));
		}

		public static bool ValidateEnterGoldsmith (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.Base_ActionCardGoldsmithEnter));
		}

		public static bool ValidateEnterMerchantCaravan (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.Base_ActionCardMerchantCaravanEnter));
		}

		public static bool ValidateEnterLargeTradeShip (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.Base_ActiveSkillLargeTradeShipEnter));
		}

		public static bool ValidateEnterMint (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.EOG_ActiveSkillMintTradeGoldEnter));
		}

		public static bool ValidateEnterMerchant (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.EOG_ActionCardMerchantEnter));
		}

		public static bool ValidateEnterTradeMaster (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.EOG_ActionCardTradeMasterEnter));
		}

		public static bool ValidateEnterVoyageOfPlunder (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.EOT_ActionCardVoyageOfPlunderEnter));
		}

		public static bool ValidateEnterRelocation (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.Base_ActionCardRelocationEnter));
		}

		public static bool ValidateEnterMineralMining (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.EOP_ActionCardMineralMiningEnter));
		}

		public static bool ValidateEnterThreeFieldSystem (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.EOP_ActionCardThreeFieldSystemEnter));
		}

		public static bool ValidateEnterDoctor (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.EOP_ActionCardDoctorEnter));
		}

		public static bool ValidateEnterBrigands (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.Theme_ActionCardBrigandsEnter));
		}

		public static bool ValidateEnterGudrun (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.EOG_ActionCardGudrunEnter));
		}

		public static bool ValidateEnterActionCardTraitor (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.EOT_ActionCardTraitorEnter));
		}

		public static bool ValidateEnterActionCardArcher (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.EOT_ActionCardArcherEnter));
		}

		public static bool ValidateEnterActionCardArsonist (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.EOT_ActionCardArsonistEnter));
		}
		
		/// <summary>
		/// The flag is nullable. A null value, meaning no outcome has been recorded, counts as not
		/// successful.
		/// </summary>
		public static bool ValidateProtectionAgainstEOTActionCardsSuccessful (CommonGameState gameState)
		{
			return gameState.RivalsGameState.IntermediateState.IsEOTActionCardProtectionSuccessful.HasValue &&
				gameState.RivalsGameState.IntermediateState.IsEOTActionCardProtectionSuccessful.Value;
		}

        /// <summary>
        /// Plain negation of the success check, so it is also true when the protection outcome is
        /// still null. For any state, exactly one of the two protection predicates holds.
        /// </summary>
        public static bool ValidateProtectionAgainstEOTActionCardsFailed (CommonGameState gameState)
		{
			return !ValidateProtectionAgainstEOTActionCardsSuccessful (gameState);
		}

		public static bool ValidateEnterGuido (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.EOP_ActionCardGuidoEnter));
		}

		public static bool ValidateEnterGustav (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
                CommonActionId.AsRivalsId (RivalsGameActionId.EOP_ActionCardGustavEnter));
		}

		/// <summary>
		/// The skip branch is keyed to cancelling the resource choice for a build, and the continue
		/// branch below is keyed to selecting resources for it. Any other last action matches
		/// neither.
		/// </summary>
		public static bool ValidateSkipAction (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.Base_CancelBuildChooseResource));
		}

		public static bool ValidateContinueAction (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.Base_SelectResourcesForBuild));
		}

		/// <summary>
		/// A pending settlement in LastBuildSettlement routes to region building; a null value
		/// means the build is done. This method and the next are exact complements.
		/// </summary>
		public static bool ValidateBuildFinished (CommonGameState gameState)
		{
			return gameState.RivalsGameState.IntermediateState.LastBuildSettlement == null;
		}

		public static bool ValidateBuildRegions (CommonGameState gameState)
		{
			return gameState.RivalsGameState.IntermediateState.LastBuildSettlement != null;
		}

		public static bool ValidateEnterScout (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.Base_ActionCardScoutEnter));
		}

		public static bool ValidateSkipScout (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.Base_ActionCardScoutSkip));
		}

		public static bool ValidateOnBuildDrawStackSearch (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.Theme_OnBuild_DrawStackSearch));
		}

		/// <summary>
		/// Complement of the draw-stack-search check, so every other last action leaves the
		/// on-build branch through this transition.
		/// </summary>
		public static bool ValidateNotOnBuildDrawStackSearch (CommonGameState gameState)
		{
			return !gameState.ContextState.LastPlayedActionId.Equals (
                CommonActionId.AsRivalsId (RivalsGameActionId.Theme_OnBuild_DrawStackSearch));
		}

		/// <summary>
		/// The game ends as soon as IntermediateState records a victorious player;
		/// ValidateContinueGame is its exact complement.
		/// </summary>
		public static bool ValidateEndGame (CommonGameState gameState)
		{
            return gameState.RivalsGameState.IntermediateState.VictoriousPlayer != null;
		}
		public static bool ValidateContinueGame (CommonGameState gameState)
		{
            return gameState.RivalsGameState.IntermediateState.VictoriousPlayer == null;
		}

		/*
		 * intermediate state validate start
		 */
		private static bool IsEventCardSet(CommonGameState gameState) {
            // Returns false when either the intermediate state or its played event card is null.
            // Callers use it as a guard before the CardData chain is dereferenced.
            if(gameState.RivalsGameState.IntermediateState == null ||
               gameState.RivalsGameState.IntermediateState.PlayedEventCard == null){
                return false;
            }
            return true;
        }

        private static bool IsEventCardImplemented (CommonGameState gameState)
        {
            // Looks up the played card's theme definition id in implementedEventCards. It
            // dereferences PlayedEventCard without checking, so callers run IsEventCardSet first.
            return Array.IndexOf(implementedEventCards, gameState.RivalsGameState.IntermediateState.PlayedEventCard.CardData.ThemeCardDefinition.Id) >= 0;
        }

        /// <summary>
        /// True when no event card is set, or when the card is not in implementedEventCards. For
        /// YearOfPlenty it returns false, and the per-card delegate from
        /// DrawEventCardToState(YearOfPlenty) selects the next state instead.
        /// </summary>
        public static bool DrawEventCardToActionPhase (CommonGameState gameState)
		{
            if(!IsEventCardSet(gameState)){
                return true;
            }
            if(!IsEventCardImplemented(gameState)){
                return true;
            }
			return false;
		}

        /// <summary>
        /// Each call returns a new closure that captures cardId. For example,
        /// DrawEventCardToState(RivalsCardIds.Yule) yields true only when the played event card's
        /// definition id equals Yule, and false when no card is set.
        /// </summary>
        public static ActionContextTransitions.TransitionDelegate DrawEventCardToState (RivalsCardIds cardId)
        {
            return (gameState) => {
                if (!IsEventCardSet(gameState))
                {
                    return false;
                }
                return gameState.RivalsGameState.IntermediateState.PlayedEventCard.CardData.ThemeCardDefinition.Id == cardId;
            };
        }

		/// <summary>
		/// Whether a Feud can be played is decided entirely by BaseDiceEventCardFeudRule; the next
		/// method is its negation.
		/// </summary>
		public static bool DrawEventCardToFeudIsPlayable (CommonGameState gameState)
		{
			return BaseDiceEventCardFeudRule.IsFeudPlayable(gameState);
		}

        public static bool DrawEventCardToFeudIsNotPlayable (CommonGameState gameState)
		{
			return !DrawEventCardToFeudIsPlayable (gameState);
		}

        /// <summary>
        /// Returns false for every state, so any transition guarded by this predicate never fires.
        /// The same holds for DrawEventCardToFeudToActionPhase.
        /// </summary>
        public static bool DrawEventCardToFeudSelectBuilding (CommonGameState gameState)
		{
			return false;
		}
        
        public static bool DrawEventCardToFeudToActionPhase (CommonGameState gameState)
		{
			return false;
		}

		/// <summary>
		/// The draw-start state loops back to itself until BaseDrawStartCardRule reports the phase
		/// finished; then the roll-dice transition below takes over. The two predicates are exact
		/// complements.
		/// </summary>
		public static bool ValidateDrawCardToDrawCardTransition (CommonGameState gameState)
		{
			return !BaseDrawStartCardRule.IsDrawStartPhaseFinished (gameState.RivalsGameState);
		}

		public static bool ValidateDrawCardToRollDiceTransition (CommonGameState gameState)
		{
			return BaseDrawStartCardRule.IsDrawStartPhaseFinished (gameState.RivalsGameState);
		}

		/// <summary>
		/// A non-null BuildCardDefinition in the intermediate state means a card build is pending.
		/// </summary>
		public static bool ValidateBuildACard (CommonGameState gameState)
		{
            return gameState.RivalsGameState.IntermediateState.BuildCardDefinition != null;
		}

		/// <summary>
		/// The two cheat actions keep the game in the action phase. Any other last action fails
		/// this predicate.
		/// </summary>
		public static bool ValidateActionPhaseToActionPhase (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.Cheat_DrawACard)) ||
				gameState.ContextState.LastPlayedActionId.Equals (
					CommonActionId.AsRivalsId (RivalsGameActionId.Cheat_TurnResourceField));
		}

		/// <summary>
		/// Only playing the Benjamin action card leads from the action phase to gold distribution.
		/// </summary>
		public static bool ValidateActionPhaseToGoldDistribution (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.EOP_ActionCardBenjamin));
		}

		/// <summary>
		/// Skip versus swap is decided by the last action alone, and ValidateDoSwapHandCard is its
		/// exact negation. The two stack-search pairs below follow the same pattern.
		/// </summary>
		public static bool ValidateSkipSwapHandCard (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (CommonActionId.AsRivalsId (RivalsGameActionId.Base_SkipSwapACard));
		}

		public static bool ValidateDoSwapHandCard (CommonGameState gameState)
		{
			return !ValidateSkipSwapHandCard (gameState);
        }

        public static bool ValidateSwapHandCardEnterPayStackSearch (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (CommonActionId.AsRivalsId (RivalsGameActionId.Base_SwapHandCardPayResourcesEnter));
        }

        public static bool ValidateSwapHandCardNormalDraw (CommonGameState gameState)
		{
			return !ValidateSwapHandCardEnterPayStackSearch (gameState);
        }

        public static bool ValidateSwapHandCardStartStackSearch (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (CommonActionId.AsRivalsId (RivalsGameActionId.Base_SwapHandCardPayResourcesForStackSearch));
        }

        public static bool ValidateSwapHandCardCancelStackSearch (CommonGameState gameState)
		{
			return !ValidateSwapHandCardStartStackSearch (gameState);
		}

    	/// <summary>
    	/// The draw state repeats for the active player while BaseDrawCardRule allows them more
    	/// cards, and ValidateLeaveDrawACard is the exit when it does not.
    	/// </summary>
    	public static bool ValidateDrawACardAgain(CommonGameState gameState)
	    {
		    var rivalsGameState = gameState.RivalsGameState;
		    var firstPlayer = rivalsGameState.MatchState.GetActivePlayerId(rivalsGameState);
		    bool playerAllowedToHoldMoreCards = BaseDrawCardRule.IsPlayerAllowedToHoldMoreCards(rivalsGameState, firstPlayer);
		    return playerAllowedToHoldMoreCards;
		}

	    public static bool ValidateLeaveDrawACard (CommonGameState gameState)
	    {
		    return !ValidateDrawACardAgain(gameState);
	    }

		/// <summary>
		/// Compares the active player's hand size with the limit their principality allows. The
		/// test is strict: with a limit of 3, holding 3 cards gives false and holding 4 gives true,
		/// so discarding continues only while the hand is over the limit.
		/// </summary>
		public static bool ValidateDiscardACard (CommonGameState gameState)
		{
            var state = gameState.RivalsGameState;
            var playerId = state.MatchState.GetActivePlayerId(state);
			var cardCount = BaseDrawCardRule.GetCurrentCardsCount (state, playerId);
            var principalityState = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerId);
			var allowedCardsInHand = RivalsPrincipalityManager.cards.GetAmountOfAllowedHandCards(principalityState);
  			var isOverCardLimit = cardCount > allowedCardsInHand;
            return isOverCardLimit;
		}

	    public static bool ValidateLeaveDiscardACard (CommonGameState gameState)
	    {
		    return !ValidateDiscardACard (gameState);
	    }

		/// <summary>
		/// Brigitta and the roll-again actions are checked first. Because each of those checks
		/// matches a distinct last action, exactly one of the four roll-dice exits holds: Brigitta,
		/// roll again, robber, or resource distribution. The last two split on whether the robber
		/// showed up.
		/// </summary>
		public static bool ValidateRollDiceToDiceEventRobber (CommonGameState gameState)
		{
			if (ValidateRollDiceToBrigitta (gameState) || ValidateRollDiceToRollDice (gameState)) {
				return false;
			}

			return BaseRobberRule.IsRobberShowUp (gameState.RivalsGameState);
		}

		/// <summary>
		/// Mirrors the robber predicate with the robber test negated, so after the same exclusions
		/// exactly one of the two applies.
		/// </summary>
		public static bool ValidateRollDiceToResourceDistribution (CommonGameState gameState)
		{
			if (ValidateRollDiceToBrigitta (gameState) || ValidateRollDiceToRollDice (gameState)) {
				return false;
			}

			return !BaseRobberRule.IsRobberShowUp (gameState.RivalsGameState);
		}

		public static bool ValidateRollDiceToBrigitta (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.Base_ActionCardBrigittaEnter));
		}

		/// <summary>
		/// Either the Reiner card or the command-line cheat returns the game to rolling dice.
		/// </summary>
		public static bool ValidateRollDiceToRollDice (CommonGameState gameState)
		{
			return gameState.ContextState.LastPlayedActionId.Equals (
				CommonActionId.AsRivalsId (RivalsGameActionId.EOG_ActionCardReiner)) ||
				gameState.ContextState.LastPlayedActionId.Equals (
					CommonActionId.AsRivalsId (RivalsGameActionId.Cheat_CommandLine));
		}

        /// <summary>
        /// Returns a closure that captures diceEventType and asks BaseRollDiceRule whether that
        /// event appeared on the last roll.
        /// </summary>
        public static ActionContextTransitions.TransitionDelegate DiceEventToState (DiceEventType diceEventType)
		{
			return (gameState) => {
				return BaseRollDiceRule.HasDiceEventShown (gameState.RivalsGameState, diceEventType);
			};
		}

		/// <summary>
		/// A die event value of 5 or 6 routes resource distribution to drawing an event card. Any
		/// other value returns false.
		/// </summary>
		public static bool ValidateResourceDistributionToDrawEventCard (CommonGameState gameState)
		{
			if(gameState.RivalsGameState.MatchState.DieEvent.Value == 5 ||
				gameState.RivalsGameState.MatchState.DieEvent.Value == 6){
				return true;
			}
			return false;
		}

		/// <summary>
		/// The action phase is reached only when no event card is due and none of the celebration,
		/// plentiful-harvest or trade dice events showed. For example, a die event value of 5 gives
		/// false no matter what the dice event is.
		/// </summary>
		public static bool ValidateResourceDistributionToActionPhase (CommonGameState gameState)
		{
			return !ValidateResourceDistributionToDrawEventCard (gameState) &&
				!DiceEventToState (DiceEventType.DiceEventCelebration).Invoke (gameState) &&
				!DiceEventToState (DiceEventType.DiceEventPlentifulHarvest).Invoke (gameState) &&
				!DiceEventToState (DiceEventType.DiceEventTrade).Invoke (gameState);
		}

        /*
		 * intermediate state validate end
		 */
    }
}
