/*
 * Keeps an AI-side memory of where each card is believed to be and picks one action for each
 * decision the game asks of the AI. SetupCards seeds that memory once from the game state.
 * UpdateMemory is then fed every executed action with its affected cards and stacks, and it moves
 * the matching card records between location lists held by RivalsAIManager. Think tests the phase
 * predicates in a fixed order and lets the matching handler pick an action from actionSorted and
 * fill in its parameters. Several handlers rebuild the shared buildingProjects list, and the trade
 * and action-phase handlers later read it. blockedBuildPositions reserves grid positions for one
 * card id until the AI builds there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.GameLogic.Model;
using Rivals.AI;
using Rivals.GameLogic.Model;
using Rivals.GameLogic;
using Rivals.GameLogic.Rules;
using Common.Net;
using Common.Unity.Utilities;
using Rivals.Unity.AI;

///<summary>
///Brain of the AI. It keeps track of where the cards are known to be and decides, for each kind of action round, which of the available actions the AI executes.
///When an action is decided, the action is sent with its parameters for execution from the AI.
///</summary>
namespace Rivals.AI
{
    /// <summary>
    /// Unity serializes the public field and the one marked SerializeField. It skips the other
    /// private fields, so availableResources and blockedBuildPositions start fresh on a
    /// deserialized instance.
    /// </summary>
    [System.Serializable]
    public class RivalsBrain
    {

        /// <summary>
        /// Up to four candidate builds, ordered from highest to lowest decision value.
        /// CreateBuildingProjects clears and refills this list on every call, so each reader sees
        /// the projects from the most recent rebuild.
        /// </summary>
        [SerializeField]
        private List<RivalsBuildingProject> buildingProjects = new List<RivalsBuildingProject>();
        /// <summary>
        /// Refreshed through a ref call to RivalsAIResourceUtils.UpdateAvailableResources in the
        /// action phase and the traveling merchant event. It stays null until the first refresh,
        /// and GetCurrentBuildingProject subtracts build costs from it.
        /// </summary>
        private RivalsResourceModel availableResources;
        /// <summary>
        /// Maps a grid position to the card id that reserved it. GetCurrentBuildingProject will not
        /// place any other card id there. AddBlockedField adds entries, and an AI build at the
        /// position removes its entry.
        /// </summary>
        private Dictionary<CardGridPosition, RivalsCardIds> blockedBuildPositions = new Dictionary<CardGridPosition, RivalsCardIds>();

        /// <summary>
        /// Set only at the end of SetupCards. UpdateMemory does nothing while it is false, so
        /// memory updates before seeding are dropped.
        /// </summary>
        public bool isInitialized = false;

        public RivalsBrain() { }

        ///<summary>Fills the list of known cards with the cards the player should know from the presets as well the strategies for the AI so the AI can make an informed decision or even a decision at all.
        ///<param name="gameState">The current state of the game.</param>
        ///</summary>
        public void SetupCards(CommonGameState gameState)
        {
            // Seeding runs once per instance. A repeat call returns here and leaves the records
            // from the first call untouched.
            if (isInitialized)
            {
                return; 
            }

            // Shared counter passed by ref to every factory call. Whatever the factory advances
            // carries over from principalities to stacks, hands and the discard stack instead of
            // restarting for each group.
            int cardIndex = 0;
            foreach (RivalsPrincipalityState principalityState in gameState.RivalsGameState.BoardState.Principalities)
            {
                // Ownership is decided by network index. Any principality not owned by the local
                // player's index is recorded as the AI's, and the local player's own principality
                // is recorded as the opponent's.
                RivalsAICardLocation cardLoc = (principalityState.PlayerId != CommonNetworking.Instance.LocalPlayer.Details.Index)
                    ? RivalsAICardLocation.PrincipalityAI : RivalsAICardLocation.PrincipalityOpponent;

                // A grid position maps to a list of cards, so every card placed at a position is
                // registered, not just one per position.
                foreach (System.Collections.Generic.KeyValuePair<CardGridPosition, List<RivalsGameCardState>> cards in principalityState.PlacedCards)
                {
                    RivalsBrainCardFactory.GenerateListOfCards(cards.Value, cardLoc, ref cardIndex);
                }
            }

            // Closed and open build stacks share the BuildStack location. OpenBuildStacks may be
            // null and is checked first, while BuildStacks is used without a check.
            foreach (RivalsCardStack aState in gameState.RivalsGameState.BuildStacks.Values)
            {
                RivalsBrainCardFactory.GenerateListOfCards(aState.Cards, RivalsAICardLocation.BuildStack, ref cardIndex);
            }
            if (gameState.RivalsGameState.OpenBuildStacks != null)
                foreach (RivalsCardStack aState in gameState.RivalsGameState.OpenBuildStacks.Values)
                    RivalsBrainCardFactory.GenerateListOfCards(aState.Cards, RivalsAICardLocation.BuildStack, ref cardIndex);

            // Cards in each draw stack are registered under the Unknown location, stack by stack
            // in index order.
            for(int stackIndex = 0; stackIndex < gameState.RivalsGameState.DrawStacks.Count; stackIndex++)
            {
                RivalsCardStack drawStack = gameState.RivalsGameState.DrawStacks[stackIndex];
                RivalsAICardLocation cardLocation = RivalsAICardLocation.DrawStack0 + stackIndex;
                RivalsBrainCardFactory.GenerateListOfCards(drawStack.Cards, RivalsAICardLocation.Unknown, ref cardIndex);
            }

            // Hand ownership here is decided by player type, not by network index as for
            // principalities. Hands of PermanentAI players become HandcardsAI, and every other
            // player's hand becomes HandcardsOpponent.
            foreach (RivalsPlayerState pState in gameState.RivalsGameState.PlayerState)
            {
                RivalsAICardLocation pCardLocation = (pState.PlayerType == PlayerType.PermanentAI) ? RivalsAICardLocation.HandcardsAI : RivalsAICardLocation.HandcardsOpponent;
                RivalsBrainCardFactory.GenerateListOfCards(pState.HandCards, pCardLocation, ref cardIndex);
            }

            // The discard stack is open information, so its cards are registered with their real
            // location.
            RivalsBrainCardFactory.GenerateListOfCards(gameState.RivalsGameState.DiscardStack.Cards, RivalsAICardLocation.DiscardStack, ref cardIndex);

            // Runs after every card record exists. If anything above throws, isInitialized stays
            // false and the next call tries the whole seeding again.
            RivalsAIManager.Instance.GenerateGenericTrade();

            isInitialized = true;
        }

        /// <summary>
        /// Routes one executed action to the matching update. Only the first branch whose test
        /// passes runs, so the order matters: the Guido and Gustav ids are tested before the
        /// generic action-card test. Single-card branches read AffectedCardsForAI[0], so those
        /// actions must report at least one card. AffectedStackForAI is read by index alongside
        /// AffectedCardsForAI. The principality refresh at the end runs whether or not any branch
        /// matched.
        /// </summary>
        internal void UpdateMemory(CommonGameActionState action, AIData aiData,CommonGameState gameState)
        {
            if(aiData != null && isInitialized)
            {
                // A built card moves into a principality. When the AI built it, any reservation
                // held at that grid position is released as well.
                if (RivalsAiUtils.IsBuildAction(action.CommonActionId.RivalsActionId.Value))
                    {
                    UpdateAfterBuilding(aiData.AffectedCardsForAI[0], RivalsAiUtils.IsAiAction(action));
                    if (RivalsAiUtils.IsAiAction(action))
                    {
                        ReleasedBlockedField(aiData.AffectedCardsForAI[0].GridPosition, aiData.AffectedCardsForAI[0].ThemeCardDefinition.Id);
                    }
                }
                else if (RivalsAiUtils.IsDrawAction(action.CommonActionId.RivalsActionId.Value))
                {
                    // Drawn cards go to the drawer's hand. aiData.AffectedStackForAI must give a
                    // source stack for each drawn card.
                    UpdateAfterDraw(aiData.AffectedCardsForAI, RivalsAiUtils.IsAiAction(action), aiData.AffectedStackForAI);
                }
                else if (RivalsAiUtils.IsDiscardActionPlayed(action.CommonActionId.RivalsActionId.Value))
                {
                    // Card records leave a hand for a draw stack. Only the AI's own cards are
                    // moved; see UpdateAfterDiscard.
                    UpdateAfterDiscard(aiData.AffectedCardsForAI, RivalsAiUtils.IsAiAction(action), aiData.AffectedStackForAI);
                }
                else if (action.CommonActionId.RivalsActionId.Value == RivalsGameActionId.EOP_ActionCardGuido || action.CommonActionId.RivalsActionId.Value == RivalsGameActionId.EOP_ActionCardGustav)
                {
                    UpdateAfterTakeFromDiscardStack(aiData.AffectedCardsForAI, RivalsAiUtils.IsAiAction(action));
                    UpdateAfterActionCard(aiData.PlayedActionCard.GetCardDefinition().Id, aiData.PlayedActionCard.ThemeCardDefinition.ThemeSet, RivalsAiUtils.IsAiAction(action));
                }
                else if (RivalsAiUtils.IsActionCardPlayed(aiData))
                {
                    RivalsCardIds cardId = aiData.PlayedActionCard.GetCardDefinition().Id;
                    RivalsThemeSetTypes themeSet = aiData.PlayedActionCard.ThemeCardDefinition.ThemeSet;
                    UpdateAfterActionCard(cardId, themeSet, RivalsAiUtils.IsAiAction(action));
                }
                else if (RivalsAiUtils.IsCardRemovedFromPrincipality(action.CommonActionId.RivalsActionId.Value))
                {
                    RivalsCardIds cardId = aiData.AffectedCardsForAI[0].GetCardDefinition().Id;
                    RivalsThemeSetTypes themeSet = aiData.AffectedCardsForAI[0].ThemeCardDefinition.ThemeSet;
                    UpdateAfterRemoveFromPrincipality(cardId, themeSet, RivalsAiUtils.IsAiAction(action));
                }
                else if (action.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Theme_OnBuild_DestroyShip)
                {
                    UpdateAfterRemoveFromPrincipality(aiData.AffectedCardsForAI[0].GetCardDefinition().Id, aiData.AffectedCardsForAI[0].ThemeCardDefinition.ThemeSet, RivalsAiUtils.IsAiAction(action));
                }
                else if (RivalsAiUtils.IsCardToStackFromPrincipality(action.CommonActionId.RivalsActionId.Value))
                {
                    RivalsCardIds cardId = aiData.AffectedCardsForAI[0].GetCardDefinition().Id;
                    RivalsThemeSetTypes themeSet = aiData.AffectedCardsForAI[0].ThemeCardDefinition.ThemeSet;
                    UpdateAfterRemoveFromPrincipalityToStack(cardId, themeSet, RivalsAiUtils.IsAiAction(action), aiData.AffectedStackForAI[0]);
                }
                else if (RivalsAiUtils.IsStackSearched(action.CommonActionId.RivalsActionId.Value))
                {
                    UpdateAfterStackSearch(RivalsAiUtils.IsAiAction(action), aiData.AffectedStackForAI, gameState.RivalsGameState);
                    if(RivalsAiUtils.IsAiAction(action))
                    {
                        UpdateAfterDraw(aiData.AffectedCardsForAI, RivalsAiUtils.IsAiAction(action), aiData.AffectedStackForAI);
                    }
                }
                else if (RivalsAiUtils.IsFraternalFeudSelectCards(action.CommonActionId.RivalsActionId.Value))
                {
                    UpdateOpponentHandcard(gameState, aiData.AffectedCardsForAI, RivalsAiUtils.IsAiAction(action), aiData.AffectedStackForAI);
                }
                else if (action.CommonActionId.RivalsActionId.Value == RivalsGameActionId.EOT_ActionCardTraitorStealCard)
                {
                    UpdateAfterSteal(aiData.AffectedCardsForAI, RivalsAiUtils.IsAiAction(action));
                }
                else if(action.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Cheat_DrawACard)
                {
                    Debug.Log("#### woop woop CHEAT");
                    UpdateAfterDraw(aiData.AffectedCardsForAI, Rivals.GameLogic.Rules.BaseCheatingRule.isActiveAiDrawCard, aiData.AffectedStackForAI);
                }
                //Cards need always be updated to correct visualize extension set gain or loss
                UpdateCardsPosForPrincipalities(gameState.RivalsGameState.GetPrincipalityStateForAI(), RivalsAICardLocation.PrincipalityAI);
                // Both principalities are refreshed after every action, whatever branch ran above.
                UpdateCardsPosForPrincipalities(gameState.RivalsGameState.GetPrincipalityStateForLocalPlayer(), RivalsAICardLocation.PrincipalityOpponent);
            }
        }

        /// <summary>
        /// Update the correct amount of cards for the extension sets in the player principality area
        /// </summary>
        /// <param name="principality">players principality state</param>
        /// <param name="location"> player principality location (AI or Opponent)</param>
        private void UpdateCardsPosForPrincipalities(RivalsPrincipalityState principality, RivalsAICardLocation location)
        {
            // Copies current card data from the real principality into the AI's records, one card
            // id at a time. For each id it pairs the i-th principality card of that id with the
            // i-th record of that id, so the location list must hold at least as many records of
            // an id as the principality has cards of it. For example, two road records and two
            // placed roads give road 0 to record 0 and road 1 to record 1.
            List<RivalsAICardBase> cardsAI = RivalsAIManager.Instance.GetList(location);
            List<RivalsAICardBase> updatedCards = new List<RivalsAICardBase>();
            foreach (RivalsAICardBase card  in cardsAI)
            {
                // Records already paired earlier in this call are skipped, so a group that was
                // filled from its first record is not filled again when the loop reaches its later
                // records.
                if (updatedCards.Contains(card))
                {
                    continue;
                }
                //update Data
                List<RivalsCardData> principlitiyCards = RivalsPrincipalityManager.cards.GetCardsOfType(principality, card.GetCardId());
                List<RivalsAICardBase> cardsToUpdate = cardsAI.FindAll(c => c.GetCardId() == card.GetCardId());
                int i = 0;
                foreach (RivalsCardData principleCard in principlitiyCards)
                {
                    cardsToUpdate[i].UpdateCardData(principleCard);
                    updatedCards.Add(cardsToUpdate[i]);
                    
                    i++;
                }
            }
        }
        /// <summary>
        /// Update the cards as everything drawn cards are then known to the AI
        /// </summary>
        /// <param name="affectedCards">Affected cards from action</param>
        /// <param name="isAiAction">Was it an AI Action</param>
        /// <param name="sourceStacks">Where do the cards come from</param>
        private void UpdateAfterDraw(List<RivalsCardData> affectedCards, bool isAiAction, List<int> sourceStacks)
        {
            // Every drawn card lands in the drawer's hand. For card i, the previous locations
            // given are the draw stack sourceStacks[i], then Unknown, then the opponent's hand,
            // because a record may have been kept in any of these. For example, a card drawn from
            // stack 2 uses the enum value two past DrawStack0.
            RivalsAICardLocation destinationLocation = (isAiAction) ? RivalsAICardLocation.HandcardsAI : RivalsAICardLocation.HandcardsOpponent;
            for(int i =0; i < affectedCards.Count; i++)
            {
                RivalsAICardLocation[] prevLocation = new RivalsAICardLocation[] { RivalsAICardLocation.DrawStack0 + sourceStacks[i]
                    , RivalsAICardLocation.Unknown, RivalsAICardLocation.HandcardsOpponent};
                RivalsAiUtils.SetLocationForCard(affectedCards[i].GetCardDefinition().Id, affectedCards[i].ThemeCardDefinition.ThemeSet, prevLocation, destinationLocation);
            }

        }

        /// <summary>
        /// Moves a built card record into the builder's principality. An AI build can only come
        /// from its own hand or a build stack. An opponent build also lists Unknown and Known,
        /// because a record for a card the opponent held may still sit in one of those.
        /// </summary>
        internal void UpdateAfterBuilding(RivalsCardData card, bool isAiAction)
        {
            RivalsAICardLocation destinationLocation;
            RivalsAICardLocation[] prevLocations;
            if(isAiAction)
            {
                destinationLocation = RivalsAICardLocation.PrincipalityAI;
                prevLocations = new RivalsAICardLocation[]
                {
                    RivalsAICardLocation.HandcardsAI,
                    RivalsAICardLocation.BuildStack
                };
            }
            else
            {
                destinationLocation = RivalsAICardLocation.PrincipalityOpponent;
                prevLocations = new RivalsAICardLocation[]
                {
                    RivalsAICardLocation.HandcardsOpponent,
                    RivalsAICardLocation.BuildStack,
                    RivalsAICardLocation.Unknown,
                    RivalsAICardLocation.Known
                };
            }
            RivalsAiUtils.SetLocationForCard(card.GetCardDefinition().Id, card.ThemeCardDefinition.ThemeSet, prevLocations, destinationLocation);
        }

        /// <summary>
        /// The Traitor: the cards stolen go from the other player's hand into the thief's
        /// </summary>
        private void UpdateAfterSteal(List<RivalsCardData> affectedCards, bool isAiAction)
        {
            // When the AI steals, the card may be recorded in the opponent's hand, Unknown or
            // Known. When the opponent steals, the card can only come from the AI's hand, which
            // the AI tracks exactly.
            RivalsAICardLocation destinationLocation = (isAiAction) ? RivalsAICardLocation.HandcardsAI : RivalsAICardLocation.HandcardsOpponent;
            RivalsAICardLocation[] prevLocations = (isAiAction)
                ? new RivalsAICardLocation[] { RivalsAICardLocation.HandcardsOpponent, RivalsAICardLocation.Unknown, RivalsAICardLocation.Known }
                : new RivalsAICardLocation[] { RivalsAICardLocation.HandcardsAI };
            foreach (RivalsCardData card in affectedCards)
            {
                RivalsAiUtils.SetLocationForCard(card.GetCardDefinition().Id, card.ThemeCardDefinition.ThemeSet, prevLocations, destinationLocation);
            }
        }

        /// <summary>
        /// Guido and Gustav: the cards taken from the discard stack go into the player's hand
        /// </summary>
        private void UpdateAfterTakeFromDiscardStack(List<RivalsCardData> affectedCards, bool isAiAction)
        {
            // Only DiscardStack is given as the previous location, since these cards are taken
            // from the open discard stack.
            RivalsAICardLocation destinationLocation = (isAiAction) ? RivalsAICardLocation.HandcardsAI : RivalsAICardLocation.HandcardsOpponent;
            foreach (RivalsCardData card in affectedCards)
            {
                RivalsAiUtils.SetLocationForCard(card.GetCardDefinition().Id, card.ThemeCardDefinition.ThemeSet, new RivalsAICardLocation[] { RivalsAICardLocation.DiscardStack }, destinationLocation);
            }
        }

        /// <summary>
        /// Moves a played action card to the discard stack. The AI's own card must be in its hand
        /// record. An opponent's card may be recorded in its hand, in Unknown or in Known.
        /// </summary>
        private void UpdateAfterActionCard(RivalsCardIds id, RivalsThemeSetTypes themeSet, bool isAiAction)
        {
            RivalsAICardLocation destinationLocation = RivalsAICardLocation.DiscardStack;
            RivalsAICardLocation[] prevLocations;
            if (isAiAction)
            {
                prevLocations = new RivalsAICardLocation[]
                {
                    RivalsAICardLocation.HandcardsAI
                };
            }
            else
            {
                prevLocations = new RivalsAICardLocation[]
                {
                    RivalsAICardLocation.HandcardsOpponent,
                    RivalsAICardLocation.Unknown,
                    RivalsAICardLocation.Known
                };
            }

            RivalsAiUtils.SetLocationForCard(id, themeSet, prevLocations, destinationLocation);
        }

        private void UpdateAfterDiscard(List<RivalsCardData> affectedCards, bool isAiAction, List<int> sourceStacks)
        {

            // Opponent cards are left where they are recorded; only the AI's own cards are moved.
            if(!isAiAction)
            {
                return;
            }
            //we only need to track our action, but we don't know which stack we will discard without asking the player
            
            for (int i = 0; i < affectedCards.Count; i++)
            {
                // The destination is a draw stack location, not DiscardStack. Card i goes to the
                // stack sourceStacks[i] reports for it.
                RivalsAICardLocation discardLocation = RivalsAICardLocation.DrawStack0 + sourceStacks[i];
                RivalsAICardLocation[] prevLocations = new RivalsAICardLocation[]
                {
                    RivalsAICardLocation.HandcardsAI
                };
                RivalsAiUtils.SetLocationForCard(affectedCards[i].GetCardDefinition().Id, affectedCards[i].ThemeCardDefinition.ThemeSet, prevLocations, discardLocation);
            }
        }

        /// <summary>
        /// Single-card removal: the record leaves the actor's principality and goes to the discard
        /// stack.
        /// </summary>
        private void UpdateAfterRemoveFromPrincipality(RivalsCardIds id, RivalsThemeSetTypes themeSet, bool isAiAction)
        {
            RivalsAICardLocation prevLocation = (isAiAction) ? RivalsAICardLocation.PrincipalityAI : RivalsAICardLocation.PrincipalityOpponent;
            RivalsAICardLocation[] locations = new RivalsAICardLocation[] { prevLocation };
            RivalsAiUtils.SetLocationForCard(id,themeSet, locations, RivalsAICardLocation.DiscardStack);
        }

        /// <summary>
        /// Moves the record from the actor's principality to the draw stack whose index is given.
        /// For example, index 1 gives the enum value one past DrawStack0.
        /// </summary>
        private void UpdateAfterRemoveFromPrincipalityToStack(RivalsCardIds id, RivalsThemeSetTypes themeSet, bool isAiAction, int affectedStack)
        {
            RivalsAICardLocation prevLocation = (isAiAction) ? RivalsAICardLocation.PrincipalityAI : RivalsAICardLocation.PrincipalityOpponent;
            RivalsAICardLocation[] locations = new RivalsAICardLocation[] { prevLocation };
            RivalsAICardLocation destination = RivalsAICardLocation.DrawStack0 + affectedStack;
            RivalsAiUtils.SetLocationForCard(id, themeSet, locations, destination);
        }

        private void UpdateAfterRemoveFromPrincipality(List<RivalsCardData> affectedCards, bool isAiAction, List<int> sourceStacks)
        {
            RivalsAICardLocation prevLocation = (isAiAction) ? RivalsAICardLocation.PrincipalityAI : RivalsAICardLocation.PrincipalityOpponent;
            RivalsAICardLocation[] locations = new RivalsAICardLocation[] { prevLocation };
            for (int i =0; i < affectedCards.Count ; i++)
            {
                RivalsAiUtils.SetLocationForCard(affectedCards[i].GetCardDefinition().Id, affectedCards[i].ThemeCardDefinition.ThemeSet, locations, RivalsAICardLocation.DrawStack0 + sourceStacks[i]);
            }
        }

        /// <summary>
        /// Runs once for each searched stack index. The AI sees the cards when it searches, so the
        /// manager stores that stack's real order from the game state. After an opponent's search
        /// only the stack's sorted flag is set, with false, because the order stays hidden from the
        /// AI.
        /// </summary>
        private void UpdateAfterStackSearch(bool isAiAction, List<int> sourceStacks,RivalsGameState rivalsGameState)
        {
            for(int i = 0; i < sourceStacks.Count; i++)
            {
                RivalsAICardLocation stackLocation = RivalsAICardLocation.DrawStack0 + sourceStacks[i];
                if(isAiAction)
                {
                    //order cards from stack i and set order for cards in stack i
                    RivalsAIManager.Instance.SetStackAsKnownWithOrder(rivalsGameState.DrawStacks[sourceStacks[i]].Cards, sourceStacks[i]);
                }
                else
                {
                    //order cards from stack i
                    RivalsAIManager.Instance.SetStackAsSorted(stackLocation, false);
                }
            }
        }

        /// <summary>
        /// Fraternal feud sends hand cards onto draw stacks. The flag is inverted for the first
        /// call: when the opponent selected, UpdateAfterDiscard runs as if the AI acted and moves
        /// the AI's own selected cards out of its hand. When the AI selected, the loop below moves
        /// the opponent's cards instead. Cards and stack indices are paired by position.
        /// </summary>
        private void UpdateOpponentHandcard(CommonGameState gameState,List<RivalsCardData> affectedCardsForAI, bool isAiAction, List<int> affectedStackForAI)
        {
            bool isOpponentAction = !isAiAction;

            UpdateAfterDiscard(affectedCardsForAI, isOpponentAction, affectedStackForAI);

            if(isAiAction)
            {
                for(int i = 0; i < affectedCardsForAI.Count; i++)
                {
                    //if AI selects for player, AI knows what player has and that's it, so always Known
                    RivalsAICardLocation[] prevLocation = new RivalsAICardLocation[] { RivalsAICardLocation.HandcardsOpponent, RivalsAICardLocation.Unknown, RivalsAICardLocation.Known };
                    RivalsAICardLocation destination = RivalsAICardLocation.DrawStack0 + affectedStackForAI[i];
                    RivalsAiUtils.SetLocationForCard(affectedCardsForAI[i].GetCardDefinition().Id, affectedCardsForAI[i].ThemeCardDefinition.ThemeSet, prevLocation, destination);
                }
            }

        }

        ///<summary>The main think function, which decided based on the current game state, which kind of action round comes right next, and what action will be executed by the AI.
        ///<para>It does so by testing if the action requested is in connection with the given current game state and also if any last test to setup the action state is needed
        ///to execute the action in as expected, when executing the action setting.</para>
        ///<param name="gameState">The current state of the game</param>
        ///<param name="actionSorted">The actions that are possible to decide between by the AI. The AI needs to pick one and will return that action knowing no other actions needs to be checked.</param>
        ///</summary>
        internal CommonGameActionState Think(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            // Known-list state from earlier decisions is cleared before any phase handler runs.
            // Phases are then tested in a fixed order, and each matching test overwrites the
            // result. If both the gain-resource and marketplace-bonus tests hold, for instance,
            // the marketplace handler's choice is returned.
            RivalsAIManager.Instance.ClearKnownList();

            CommonGameActionState commonGameActionState = null;

            if (RivalsAiUtils.IsStartPhase(gameState))
            {
                commonGameActionState = HandleStartPhase(gameState, actionSorted);
            }

            if (RivalsAiUtils.IsRollDicePhase(gameState))
            {
                commonGameActionState = HandleRollDice(gameState, actionSorted);
            }

            if (RivalsAiUtils.IsBrigittaPhase(gameState))
            {
                commonGameActionState = HandleBrigitta(gameState, actionSorted);
            }

            if (RivalsAiUtils.IsActionPhase(gameState))
            {
                commonGameActionState = HandleActionPhase(gameState, actionSorted);
            }

            if (RivalsAiUtils.IsScoutEnterPhase(gameState))
            {
                commonGameActionState = HandleScoutEnter(gameState, actionSorted);
            }

            if (RivalsAiUtils.IsScoutPhase(gameState))
            {
                commonGameActionState = HandleScout(gameState, actionSorted);
            }

            if (RivalsAiUtils.IsRelocationPhase(gameState))
            {
                commonGameActionState = HandleRelocation(gameState, actionSorted);
            }

            if (RivalsAiUtils.IsBuildRegionsPhase(gameState))
            {
                commonGameActionState = HandleBuildRegions(gameState, actionSorted);
            }

            if (RivalsAiUtils.IsPayResourcePhase(gameState))
            {
                commonGameActionState = HandlePayResourcePhase(gameState, actionSorted);
            }

            if (RivalsAiUtils.IsGainingResource(gameState))
            {
                commonGameActionState = HandleGainResource(gameState, actionSorted);
            }

            if (RivalsAiUtils.IsGainingResourceByCelebration(gameState))
            {
                commonGameActionState = HandleGainResourceByCelebration(gameState, actionSorted);
            }

            if (RivalsAiUtils.IsMarketplaceBonusResource(gameState))
            {
                commonGameActionState = HandleMarketplaceBonusResource(gameState, actionSorted);
            }

            if (RivalsAiUtils.IsInventorGainingResource(gameState))
            {
                commonGameActionState = HandleInventorGainResource(gameState, actionSorted);
            }

            if(RivalsAiUtils.IsFraternalFeud(gameState))
            {
                commonGameActionState = HandleFraternalFeud(gameState, actionSorted);
            }

            if(RivalsAiUtils.IsFeudSelectPossibleBuildings(gameState))
            {
                commonGameActionState = HandleFeudSelectPossibleBuildings(gameState, actionSorted);
            }

            if (RivalsAiUtils.IsFeudSelectBuilding(gameState))
            {
                commonGameActionState = HandleFeudSelectBuilding(gameState, actionSorted);
            }

            if(RivalsAiUtils.IsTravelingMerchant(gameState))
            {
                commonGameActionState = HandleTravelingMerchant(gameState, actionSorted);
            }

            if (RivalsAiUtils.IsDiscardACard(gameState))
            {
                commonGameActionState = HandleDiscardACard(gameState, actionSorted);
            }

            if(RivalsAiUtils.IsTradeResourcePhase(gameState))
            {
                commonGameActionState = HandleTradeResource(gameState, actionSorted);
            }

            if (RivalsAiUtils.IsLargeTradeShipPhase(gameState))
            {
                commonGameActionState = HandleLargeTradeShip(gameState, actionSorted);
            }

            if (RivalsAiUtils.IsMerchantCaravanPhase(gameState))
            {
                commonGameActionState = HandleMerchantCaravan(gameState, actionSorted);
            }

            if (RivalsAiUtils.IsGoldsmithPhase(gameState))
            {
                commonGameActionState = HandleGoldsmith(gameState, actionSorted);
            }

            if (RivalsAiUtils.IsBonusPlentyfulHarvest(gameState))
            {
                commonGameActionState = HandleBonusGold(gameState, actionSorted);
            }


            // End-of-turn handling runs only when no earlier phase produced a choice. If it also
            // finds nothing, null is returned.
            if (commonGameActionState == null && RivalsAiUtils.IsEndTurnPhase(gameState))
            {
                commonGameActionState = HandleEndTurnPhase(gameState, actionSorted);
            }

            return commonGameActionState;
        }

        /// <summary>
        /// Collects the distinct resource types of the selectable fields and takes the first type
        /// GetPreferredResourceType ranks for them. Among fields of that type it keeps the one
        /// whose GetTotalAttributeAmountFromRotation is lowest; on a tie the earlier field stays.
        /// For example, amounts 2, 0 and 1 select the field with 0. A ChosenBoardCard that was
        /// already set also takes part in the comparison.
        /// </summary>
        private CommonGameActionState HandleMarketplaceBonusResource(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            CommonGameActionState choice = actionSorted.Find(a => a.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_MarketplaceBonusResource);

            List<RivalsCardAttribute> selectedResources = new List<RivalsCardAttribute>();
            foreach(RivalsGameCardState field in choice.RivalsGameActionState.TargetFields.SelectedFields)
            {
                if(!selectedResources.Contains(field.CardData.GetResourceType()))
                {
                    selectedResources.Add(field.CardData.GetResourceType());
                }
            }
            RivalsCardAttribute wantedResource = RivalsAIResourceUtils.GetPreferredResourceType(gameState, selectedResources.ToArray())[0];


            //Select preferred resource determined by building projects.
            List<RivalsGameCardState> possibleFields = choice.RivalsGameActionState.TargetFields.SelectedFields.FindAll(c => c.CardData.GetResourceType() == wantedResource);
            foreach(RivalsGameCardState field in possibleFields)
            {
                if(choice.RivalsGameActionState.ChosenBoardCard == null)
                {
                    choice.RivalsGameActionState.ChosenBoardCard = field;
                    continue;
                }

                if(field.GetTotalAttributeAmountFromRotation() < choice.RivalsGameActionState.ChosenBoardCard.GetTotalAttributeAmountFromRotation())
                {
                    choice.RivalsGameActionState.ChosenBoardCard = field;
                }
            }

            return choice;
        }

        /// <summary>
        /// Travelling merchant Event will be played for the AI plus the AI will decide what resource it wants to pay.
        /// </summary>
        private CommonGameActionState HandleTravelingMerchant(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            // Gains up to two non-gold resources, paid for with the same number of gold. Projects
            // are walked in order against a working copy of the resources. Each project whose
            // costs leave a deficit gets regions chosen for its missing non-gold types until the
            // gain budget runs out. For example, with 3 gold and a project missing 1 lumber and 2
            // brick, the budget is 2: lumber takes 1, brick takes the last 1, and 2 gold are paid.
            CommonGameActionState choice = actionSorted.Find(a => a.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_EventCardTravelingMerchant);
            
            RivalsAIResourceUtils.UpdateAvailableResources(ref availableResources,gameState);
            // A working copy, so subtracting project costs below leaves the field unchanged.
            RivalsResourceModel resources = new RivalsResourceModel(availableResources);

            // Projects are rebuilt from the current hand before being walked.
            CreateBuildingProjects(gameState);

            // The budget is the smaller of the gold on hand and 2, so the AI never plans to gain
            // more than it can pay for.
            int remainingGainAmount = Math.Min(resources.GetResources()[RivalsCardAttribute.Gold], 2);
            
            int totalPayAmount = 0;
            foreach (RivalsBuildingProject bp in buildingProjects)
            {
                resources -= bp.Card.GetBuildCosts();
                
                // An affordable project keeps its costs subtracted, so the projects after it are
                // checked against what is left.
                if (resources.HasPositiveBalance())
                {
                    continue;
                }

                RivalsResourceModel gainResorces = new RivalsResourceModel();
                foreach (System.Collections.Generic.KeyValuePair<RivalsCardAttribute, int> resource in resources.GetResources())
                {
                    if(resource.Value < 0 && resource.Key != RivalsCardAttribute.Gold)
                    {
                        // Each missing type gets at most its own deficit and never more than the
                        // budget left.
                        int gainAmount = Math.Min(remainingGainAmount, Math.Abs(resource.Value));
                        for (int i = 0; i < gainAmount; i++)
                        {
                            // The picks made so far are passed in, so each call can take regions
                            // already chosen into account.
                            RivalsCardData region = RivalsAIResourceUtils.GetRegionForGain(resource.Key, gameState.RivalsGameState, choice.RivalsGameActionState.SpecialTradeState.SelectedFieldsGain);
                            // The same region can be chosen more than once; repeated picks raise
                            // its count instead of adding a new entry.
                            if (choice.RivalsGameActionState.SpecialTradeState.SelectedFieldsGain.ContainsKey(region.GridPosition))
                            {
                                choice.RivalsGameActionState.SpecialTradeState.SelectedFieldsGain[region.GridPosition] += 1;
                            }
                            else
                            {
                                choice.RivalsGameActionState.SpecialTradeState.SelectedFieldsGain.Add(region.GridPosition, 1);
                            }
                        }

                        remainingGainAmount -= gainAmount;
                        totalPayAmount += gainAmount;
                        if(remainingGainAmount <= 0)
                        {
                            break;
                        }
                        // Units gained for this project are added back after its loop, so later
                        // projects see them as already covered.
                        gainResorces.Add(resource.Key, gainAmount);
                    }
                }
                if(remainingGainAmount <= 0)
                {
                    break;
                }
                resources += gainResorces;
            }

            // Gold is taken for exactly the number of units gained. Null is passed in place of a
            // blocked-resource list.
            Dictionary<RivalsCardData, int> payResources = RivalsAIResourceUtils.GetRegionForPay(RivalsCardAttribute.Gold, gameState.RivalsGameState, totalPayAmount, null);
            foreach (KeyValuePair<RivalsCardData, int> payAmount in payResources)
            {
                // Dictionary.Add throws on a duplicate key, so SelectedFieldsPay is expected to
                // start without these positions.
                choice.RivalsGameActionState.SpecialTradeState.SelectedFieldsPay.Add(payAmount.Key.GridPosition, payAmount.Value);
            }

            return choice;
        }

        #region EventCardFrataernalFeud
        /// <summary>
        /// Scores each card in the local player's hand from that player's point of view and keeps
        /// the two best hand indices. Each kept card is then sent to a draw stack. Card records are
        /// looked up among the opponent-hand, Unknown and Known lists.
        /// </summary>
        private CommonGameActionState HandleFraternalFeud(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            CommonGameActionState choice = actionSorted.Find(a => a.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_EventCardFraternalFeudsSelectCards);

            List<RivalsAICardBase> sourceEvaluateCards = new List<RivalsAICardBase>();
            sourceEvaluateCards.AddRange(RivalsAIManager.Instance.GetList(RivalsAICardLocation.HandcardsOpponent));
            sourceEvaluateCards.AddRange(RivalsAIManager.Instance.GetList(RivalsAICardLocation.Unknown));
            sourceEvaluateCards.AddRange(RivalsAIManager.Instance.GetList(RivalsAICardLocation.Known));


            // Keys are hand indices and values are decision values. At most two entries are kept.
            Dictionary<int, int> highestCardList = new Dictionary<int, int>();


            // The hand belongs to the local player, whose index is read from the network layer.
            List<RivalsGameCardState> handCards = gameState.RivalsGameState.PlayerState[CommonNetworking.Instance.LocalPlayer.Details.Index].HandCards;
            for (int i = 0; i < handCards.Count; i++)
            {
                // Matching is by card id only. Two identical hand cards resolve to the first
                // record with that id.
                RivalsAICardBase card = sourceEvaluateCards.Find(c => c.GetCardId() == handCards[i].CardData.GetCardDefinition().Id);
                if(card == null)
                {
                    Debug.LogError("#### HandleFraternalFeud: No card was found");
                    continue;
                }

                // The card's record is now pinned to the opponent's hand, since the hand contents
                // are visible here.
                card.SetLocation(RivalsAICardLocation.HandcardsOpponent);

                // Scored for the local player with the update flag true.
                int decisionValue = card.GetDecisionValue(gameState, CommonNetworking.Instance.LocalPlayer.Details.Index,true);

                // A card enters when fewer than two stored values exceed it. When two are already
                // stored, the entry removed is the highest stored value that is not above the new
                // one. For example, stored 80 and 50 with a new 70: only 80 is higher, 50 is the
                // removal candidate, and the result is 80 and 70.
                int amountHigherNumbers = 0;
                int possibleWeakestValue = int.MinValue;
                int indexOfProbableWeakest = 0;
                
                foreach (KeyValuePair<int,int> blah in highestCardList)
                {
                    if(blah.Value > decisionValue)
                    {
                        amountHigherNumbers++;
                    }
                    else if(possibleWeakestValue < blah.Value)
                    {
                        possibleWeakestValue = blah.Value;
                        indexOfProbableWeakest = blah.Key;
                    }
                }

                if(amountHigherNumbers < 2)
                {
                    if(highestCardList.Count >= 2)
                    {                        
                        highestCardList.Remove(indexOfProbableWeakest);
                    }

                    highestCardList.Add(i, decisionValue);
                }
            }

            // Each kept hand index is mapped to a stack from GetRandomStackIndex for the card's
            // theme set. The keys come from the dictionary and so never repeat.
            foreach(KeyValuePair<int,int> keyPair in highestCardList)
            {
                RivalsGameCardState selectedHandCard = handCards[keyPair.Key];
                //Set Stack
                int stackIndex = RivalsAiUtils.GetRandomStackIndex(gameState, selectedHandCard.CardData.ThemeCardDefinition.ThemeSet);
                choice.RivalsGameActionState.AsFraternalFeuds.SelectedHandCardToStackDict.Add(keyPair.Key, stackIndex);
            }

            return choice;
        }
        #endregion

        #region EventCardFeudSelectBuilding
        /// <summary>
        /// Picks one of the offered cards that also has a record in the AI's principality. The pick
        /// is the one with the lowest total build cost; on equal cost, the one with the higher
        /// decision value for the AI wins. For example, costs 3 and 2 select the card costing 2. At
        /// least one candidate must match a record, because the stack index below reads the
        /// selected card's theme set.
        /// </summary>
        private CommonGameActionState HandleFeudSelectBuilding(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            CommonGameActionState choice = actionSorted.Find(a => a.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_EventCardFeudSelectBuilding);
            List<RivalsAICardBase> sourceEvaluateCards = RivalsAIManager.Instance.GetList(RivalsAICardLocation.PrincipalityAI);

            RivalsAICardBase card = null;
            RivalsCardData selectedCard = null;
            foreach (RivalsCardData candidate in gameState.RivalsGameState.IntermediateState.SelectedCardsData)
            {

                RivalsAICardBase candidateAICard = sourceEvaluateCards.Find(c => c.GetCardId() == candidate.GetCardDefinition().Id);

                if (candidateAICard != null)
                {
                    if (selectedCard == null)
                    {
                        selectedCard = candidate;
                        card = candidateAICard;
                    }
                    else if(card.GetBuildCosts().GetTotal() > candidateAICard.GetBuildCosts().GetTotal())
                    {
                        selectedCard = candidate;
                        card = candidateAICard;
                    }
                    else if(card.GetBuildCosts().GetTotal() == candidateAICard.GetBuildCosts().GetTotal() 
                        && card.GetDecisionValue(gameState,RivalsAiUtils.GetAiPlayerIndex(),false) < candidateAICard.GetDecisionValue(gameState,RivalsAiUtils.GetAiPlayerIndex(), false))
                    {
                        selectedCard = candidate;
                        card = candidateAICard;
                    }
                }
            }

            choice.RivalsGameActionState.AsFeud.SelectedCard = selectedCard;
            choice.RivalsGameActionState.AsFeud.StackIndex = RivalsAiUtils.GetRandomStackIndex(gameState, selectedCard.ThemeCardDefinition.ThemeSet);

            return choice;
        }
        #endregion

        #region EventCardFeudSelectPossibleBuildings
        /// <summary>
        /// Selects up to three of the opponent's candidate buildings that have records in the
        /// opponent principality list. The first match is stored directly. A later candidate is
        /// appended when it beats one of the first stored entries (at most three) on total build
        /// cost, or ties on cost and has a higher decision value scored for the local player. Both
        /// parallel lists are then cut back to three by dropping index 3.
        /// </summary>
        private CommonGameActionState HandleFeudSelectPossibleBuildings(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            CommonGameActionState choice = actionSorted.Find(a => a.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_EventCardFeudSelectPossibleBuildings);
            List<RivalsAICardBase> sourceEvaluateCards = RivalsAIManager.Instance.GetList(RivalsAICardLocation.PrincipalityOpponent);
            List<RivalsAICardBase> highestBuildCost = new List<RivalsAICardBase>();
            List<RivalsCardData> selectedBestCards = new List<RivalsCardData>();

            foreach (RivalsCardData candidate in choice.RivalsGameActionState.AsFeud.Candidates)
            {
                
                RivalsAICardBase card = sourceEvaluateCards.Find(c => c.GetCardId() == candidate.GetCardDefinition().Id);

                if(card != null)
                {
                    if(selectedBestCards.Count == 0)
                    {
                        selectedBestCards.Add(candidate);
                        highestBuildCost.Add(card);
                    }
                    else
                    {
                        for (int i = 0; i < System.Math.Min(selectedBestCards.Count,3); i++)
                        {
                            if(highestBuildCost[i].GetBuildCosts().GetTotal() < card.GetBuildCosts().GetTotal())
                            {
                                selectedBestCards.Add(candidate);
                                highestBuildCost.Add(card);
                                break;
                            }
                            else if(highestBuildCost[i].GetBuildCosts().GetTotal() == card.GetBuildCosts().GetTotal() 
                                && highestBuildCost[i].GetDecisionValue(gameState, CommonNetworking.Instance.LocalPlayer.Details.Index,false) < card.GetDecisionValue(gameState, CommonNetworking.Instance.LocalPlayer.Details.Index, false))
                            {
                                selectedBestCards.Add(candidate);
                                highestBuildCost.Add(card);
                                break;
                            }
                        }

                        if(selectedBestCards.Count > 3)
                        {
                            selectedBestCards.RemoveAt(3);
                            highestBuildCost.RemoveAt(3);
                        }
                    }
                }
            }

            choice.RivalsGameActionState.AsFeud.SelectedCandidates = selectedBestCards;

            return choice;
        }
        #endregion

        #region ActionCardMerchantCaravan
        /// <summary>
        /// Merchant caravan and goldsmith share the special-trade filling, each with its own play
        /// and cancel ids.
        /// </summary>
        private CommonGameActionState HandleMerchantCaravan(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            return HandleSpecialTrade(RivalsGameActionId.Base_ActionCardMerchantCaravan, RivalsGameActionId.Base_ActionCardMerchantCaravanCancel, gameState, actionSorted);
        }
        #endregion

        #region ActionCardGoldsmith
        private CommonGameActionState HandleGoldsmith(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            return HandleSpecialTrade(RivalsGameActionId.Base_ActionCardGoldsmith, RivalsGameActionId.Base_ActionCardGoldsmithCancel, gameState, actionSorted);
        }

        /// <summary>
        /// Copies pay and gain selections from the trade data of the building projects into the
        /// play action. RequiredAmount and GainedAmount are the totals of those selections. Every
        /// project with trade data overwrites the last, so the last one in the list wins. When the
        /// play action is not offered, the cancel action is returned. When it is offered but no
        /// project has trade data, it is returned unfilled.
        /// </summary>
        private CommonGameActionState HandleSpecialTrade(RivalsGameActionId playActionId, RivalsGameActionId cancelAction, CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            CommonGameActionState choice = actionSorted.Find(a => a.CommonActionId.RivalsActionId.Value == playActionId);
            for (int i = 0; i < buildingProjects.Count; i++)
            {
                if (choice != null && buildingProjects[i].tradeData != null)
                {
                    choice.RivalsGameActionState.SpecialTradeState.SelectedFieldsPay = buildingProjects[i].tradeData.payResources;
                    choice.RivalsGameActionState.SpecialTradeState.RequiredAmount = BaseActionCardGoldsmithRule.GetTotalAmountForSelection(buildingProjects[i].tradeData.payResources);

                    choice.RivalsGameActionState.SpecialTradeState.SelectedFieldsGain = buildingProjects[i].tradeData.gainResources;
                    choice.RivalsGameActionState.SpecialTradeState.GainedAmount = BaseActionCardGoldsmithRule.GetTotalAmountForSelection(buildingProjects[i].tradeData.gainResources);

                    //Debug only
                    foreach(KeyValuePair<CardGridPosition,int> pay in buildingProjects[i].tradeData.payResources)
                    {
                        Debug.Log("#### woop woop Paying: " + pay.Value + "x "+ pay.Key.ToString());
                    }
                    foreach (KeyValuePair<CardGridPosition, int> gain in buildingProjects[i].tradeData.gainResources)
                    {
                        Debug.Log("#### woop woop Gaining: " + gain.Value + "x " + gain.Key.ToString());
                    }

                }
            }

            // The fallback covers only a missing play action.
            if (choice == null)
            {
                choice = actionSorted.Find(a => a.CommonActionId.RivalsActionId.Value == cancelAction);
            }

            return choice;
        }
        #endregion

        #region BonusPlentifulHarvest
        /// <summary>
        /// Picks TargetAmount gold regions one at a time. The growing ChosenRegions list is passed
        /// to each call so that earlier picks are taken into account.
        /// </summary>
        private CommonGameActionState HandleBonusGold(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            CommonGameActionState choice = actionSorted.Find(a => a.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_BonusResourcesAfterPlentifulHarvest);
            RivalsPrincipalityState aiPrincipality = gameState.RivalsGameState.BoardState.Principalities[RivalsAiUtils.GetAiPlayerIndex()];

            for (int i = 0; i < choice.RivalsGameActionState.GoldOnPlentifulHarvest.TargetAmount; i++)
            {
                RivalsCardData data = RivalsAIResourceUtils.GetRegionForGain(RivalsCardAttribute.Gold, gameState.RivalsGameState, choice.RivalsGameActionState.GoldOnPlentifulHarvest.ChosenRegions);
                choice.RivalsGameActionState.GoldOnPlentifulHarvest.ChosenRegions.Add(data);
            }

            return choice;
        }
        #endregion

        #region ActionTradeResource
        /// <summary>
        /// Pays with the project's pay selection and gains at the first key of its gain selection,
        /// in the dictionary's enumeration order. As in HandleSpecialTrade, the last project with
        /// trade data wins. The cancel action is used only when the trade action is not offered.
        /// </summary>
        private CommonGameActionState HandleTradeResource(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            CommonGameActionState choice = actionSorted.Find(a => a.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_TradeResource);
            for (int i = 0; i < buildingProjects.Count; i++)
            {
                if (choice != null && buildingProjects[i].tradeData != null)
                {
                    choice.RivalsGameActionState.Trade.SelectedFieldsPay = buildingProjects[i].tradeData.payResources;
                    
                    Dictionary<CardGridPosition, int>.KeyCollection.Enumerator gainEnumerator = buildingProjects[i].tradeData.gainResources.Keys.GetEnumerator();
                    gainEnumerator.MoveNext();
                    choice.RivalsGameActionState.Trade.SelectedFieldGain = gainEnumerator.Current;
                }
            }

            if(choice == null)
            {
                choice = actionSorted.Find(a => a.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_CancelTradeResource);
            }

            return choice;
        }
        #endregion

        #region ActionLargeTradeShip
        /// <summary>
        /// Only projects that rely on a large trade ship card supply the trade, using their first
        /// pay and first gain entries. Without such a project, the action is returned unfilled, or
        /// null when it is not offered.
        /// </summary>
        private CommonGameActionState HandleLargeTradeShip(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            CommonGameActionState choice = actionSorted.Find(a => a.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_ActiveSkillLargeTradeShip);
            for (int i = 0; i < buildingProjects.Count; i++)
            {
                if (choice != null && buildingProjects[i].tradeData != null && buildingProjects[i].usedCardForProject is LargeTradeShipAICard)
                {
                    choice.RivalsGameActionState.LargeTradeShipData.SelectedCardPay = buildingProjects[i].tradeData.GetFirstPayResource();
                    choice.RivalsGameActionState.LargeTradeShipData.SelectedCardGain = buildingProjects[i].tradeData.GetFirstGainResource();
                }
            }
            return choice;
        }
        #endregion

        #region PhasePayResource
        /// <summary>
        /// Selects first resource which is available 
        /// </summary>
        private CommonGameActionState HandlePayResourcePhase(CommonGameState gameState, List<CommonGameActionState> actionList)
        {
             CommonGameActionState selection = actionList.Find(a => a.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_SelectResourcesForBuild);

             foreach (KeyValuePair<RivalsCardAttribute, int> costResources in selection.RivalsGameActionState.BuildCost.Cost)
             {
                Dictionary<RivalsCardData, int> regions = RivalsAIResourceUtils.GetRegionForPay(costResources.Key, gameState.RivalsGameState, costResources.Value, RivalsAIManager.Instance.blockedResources);
                foreach (KeyValuePair<RivalsCardData, int> pair in regions)
                {
                     for (int i = 0; i < pair.Value; i++)
                     {
                        BaseBuildRule.AddToSpendResources(selection.RivalsGameActionState, pair.Key);
                     }
                }
            }

            return selection;
        }
        #endregion

        /// <summary>
        /// Picks a handler from the current context id. Contexts not listed return null, so Think
        /// returns null as well.
        /// </summary>
        private CommonGameActionState HandleEndTurnPhase(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            switch (gameState.ContextState.CurrentContextId.RivalsContextId.Value)
            {
                case RivalsGameActionContextId.Base_DrawCard:
                    return HandleDrawCard(gameState, actionSorted);
                case RivalsGameActionContextId.Base_SwapHandCardDrop:
                    return HandleSwapHandCardDrop(gameState,actionSorted);
                case RivalsGameActionContextId.Base_SwapHandCardDraw:
                    return HandleSwapCardDraw(gameState,actionSorted);
                case RivalsGameActionContextId.Base_SwapHandCardPayStackSearch:
                    return HandleSwapCardPay(gameState, actionSorted);
                case RivalsGameActionContextId.Base_SwapHandCardStackSearch:
                    return HandleSwapCardStackSearch(gameState, actionSorted);
            }

            return null;
        }

        #region EventCardInvention
        /// <summary>
        /// ResourcesToChoose falls back to 1 when it has no value. Each pick first tries the types
        /// the building projects need. When no region of those types gives a card state in the AI
        /// principality, it falls back to the general preference over all types.
        /// </summary>
        private CommonGameActionState HandleInventorGainResource(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            CommonGameActionState selection = actionSorted.Find(a => a.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_EventCardInventionGainResources);
            RivalsPrincipalityState ownPlayerState = gameState.RivalsGameState.BoardState.Principalities[RivalsAiUtils.GetAiPlayerIndex()];

            for (int i = 0; i < selection.RivalsGameActionState.InventionCard.ResourcesToChoose.GetValueOrDefault(1); i++)
            {
                RivalsCardAttribute[] preferredResourceType = GetPreferredResourcesByBuildingProject(gameState);
                RivalsGameCardState selectedRegion = RivalsAIResourceUtils.GetRegionForGain(preferredResourceType, gameState).GetCardState(ownPlayerState);
                if(selectedRegion == null)
                {
                    preferredResourceType = RivalsAIResourceUtils.GetPreferredResourceType(gameState, null);
                    selectedRegion = RivalsAIResourceUtils.GetRegionForGain(preferredResourceType, gameState).GetCardState(ownPlayerState);
                }

                // A grid position is added once per iteration, so the Selected list grows by one
                // for each resource to choose.
                selection.RivalsGameActionState.InventionCard.Selected.Add(selectedRegion.CardData.GridPosition);
            }
            return selection;
        }
        /// <summary>
        /// First resource type of inventor is used to build or highest resource type available.
        /// </summary>
        private RivalsCardAttribute[] GetPreferredResourcesByBuildingProject(CommonGameState gameState)
        {
            RivalsPrincipalityState principality = gameState.RivalsGameState.GetPrincipalityStateForAI();

            if (buildingProjects != null)
            {
                CreateBuildingProjects(gameState);
            }

            if (buildingProjects != null)
            {
                List<RivalsCardAttribute> wantedResources = new List<RivalsCardAttribute>();
                for (int i = 0; wantedResources.Count <= 0 && i < buildingProjects.Count; i++)
                {
                    RivalsResourceModel buildCosts = buildingProjects[i].Card.GetBuildCosts();
                    foreach (KeyValuePair<RivalsCardAttribute, int> buildResource in buildCosts.GetResources())
                    {
                        int actualResources = RivalsPrincipalityManager.regions.GetAttributeAmount(principality, buildResource.Key);
                        if (buildResource.Value - actualResources > 0)
                        {
                            wantedResources.Add(buildResource.Key);
                        }
                    }
                }

                if (wantedResources.Count > 0)
                {
                    return RivalsAIResourceUtils.GetPreferredResourceType(gameState, wantedResources.ToArray());
                }
            }

            return RivalsAIResourceUtils.GetPreferredResourceType(gameState, null);
        }
        #endregion

        /// <summary>
        /// Refreshes resources and projects before choosing, so the selection reflects the current
        /// board. When no project qualifies, the turn is finished.
        /// </summary>
        private CommonGameActionState HandleActionPhase(CommonGameState gameState, List<CommonGameActionState> actionList)
        {

            RivalsAIResourceUtils.UpdateAvailableResources(ref availableResources,gameState);
            CreateBuildingProjects(gameState);

            RivalsBuildingProject currentBP = GetCurrentBuildingProject(gameState, actionList);

            CommonGameActionState selectedChoice = null;

            if (currentBP != null)
            {
                // The building project itself picks one of the offered actions and fills its
                // parameters.
                selectedChoice = currentBP.ChooseAndFillAction(gameState, actionList);
            }
            else
            {
                selectedChoice = actionList.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_TurnFinished);
                Debug.Log("#### Woop woop ####");
            }

            return selectedChoice;
        }

        /// <summary>
        /// Only reacts in the start-card draw context when the first offered action is the
        /// start-card draw. It draws from stack 0, or from stack 1 when the previous pick was stack
        /// 0, which spreads the start draws over both stacks. Otherwise it returns null.
        /// </summary>
        private CommonGameActionState HandleStartPhase(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            if (gameState.ContextState.CurrentContextId.RivalsContextId.Value == RivalsGameActionContextId.Base_DrawStartCard)
            {
                CommonGameActionState selectionState = actionSorted[0];
                RivalsGameActionId actionId = actionSorted[0].CommonActionId.RivalsActionId.Value; ;
                if (actionId == RivalsGameActionId.FC_DrawStartCard)
                {
                    //go for stack 0
                    selectionState.RivalsGameActionState.DrawStackInteraction.StackIndex = 0;
                    if (gameState.RivalsGameState.IntermediateState.StartDrawCardsLastSelectedStack.HasValue && gameState.RivalsGameState.IntermediateState.StartDrawCardsLastSelectedStack.Value == 0)
                    {
                        //go for stack 1 if 0 was selected before
                        selectionState.RivalsGameActionState.DrawStackInteraction.StackIndex = 1;
                    }
                    return selectionState;
                }
            }
            return null;
        }

        /// <summary>
        /// When the Brigitta enter action is offered, the projects are rebuilt without Brigitta and
        /// the card decides whether setting the dice beats a normal roll; it may change
        /// diceSelection through ref. The Brigitta record must be in the AI's hand for the cast and
        /// the call. In every other case the regular roll is chosen.
        /// </summary>
        private CommonGameActionState HandleRollDice(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            //if brigitta is in play, then see if brigitta is beneficial or the regular roll should be taken.
            CommonGameActionState diceSelection = actionSorted.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_ActionCardBrigittaEnter);
            if (diceSelection != null)
            {
                CreateBuildingProjects(gameState, new List<RivalsCardIds>() { RivalsCardIds.BrigittaTheWiseWoman });
                BrigittaAICArd brigittaCard = (BrigittaAICArd) RivalsAIManager.Instance.GetList(RivalsAICardLocation.HandcardsAI).Find(c => c.GetCardId() == RivalsCardIds.BrigittaTheWiseWoman);
                
                if (brigittaCard.IsBrigittaPlayable(gameState, buildingProjects, ref diceSelection, RivalsAiUtils.GetAiPlayerIndex()))
                {
                    return diceSelection;
                }
            }

            diceSelection = actionSorted.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_RollDice);

            return diceSelection;
        }

        /// <summary>
        /// Adds the dice value the Brigitta record holds. Without that record in the AI's hand, the
        /// action is returned with no value added.
        /// </summary>
        private CommonGameActionState HandleBrigitta(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            CommonGameActionState dice = actionSorted.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_ActionCardBrigitta);

            BrigittaAICArd brigittaCard = (BrigittaAICArd)RivalsAIManager.Instance.GetList(RivalsAICardLocation.HandcardsAI).Find(c => c.GetCardId() == RivalsCardIds.BrigittaTheWiseWoman);

            if (brigittaCard != null)
            {
                int diceResult = brigittaCard.GetDiceValue();
                dice.RivalsGameActionState.RolledDice.DiceValues.Add(diceResult);
            }

            return dice;
        }

        /// <summary>
        /// Tries a region of a type the building projects need. When that gives no card state in
        /// the AI principality, it uses the general preference over all types.
        /// </summary>
        private CommonGameActionState HandleGainResource(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            CommonGameActionState resourceActionState = actionSorted.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_ChooseAResource);
            RivalsPrincipalityState ownPlayerState = gameState.RivalsGameState.BoardState.Principalities[RivalsAiUtils.GetAiPlayerIndex()];
            RivalsCardAttribute[] preferredResourceType = GetPreferredResourcesByBuildingProject(gameState);
            resourceActionState.RivalsGameActionState.ChosenBoardCard = RivalsAIResourceUtils.GetRegionForGain(preferredResourceType, gameState).GetCardState(ownPlayerState);
            if(resourceActionState.RivalsGameActionState.ChosenBoardCard == null)
            {
                preferredResourceType = RivalsAIResourceUtils.GetPreferredResourceType(gameState, null);
                resourceActionState.RivalsGameActionState.ChosenBoardCard = RivalsAIResourceUtils.GetRegionForGain(preferredResourceType, gameState).GetCardState(ownPlayerState);
            }
            return resourceActionState;
        }

        /// <summary>
        /// Only the top-ranked needed type is used for each pick. The chosen regions so far are
        /// passed in so that repeats can be taken into account. One region is added per
        /// TargetAmount.
        /// </summary>
        private CommonGameActionState HandleGainResourceByCelebration(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            CommonGameActionState resourceActionState = actionSorted.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_CelebrationResourceChoice);
            RivalsPrincipalityState ownPlayerState = gameState.RivalsGameState.BoardState.Principalities[RivalsAiUtils.GetAiPlayerIndex()];

            for (int i = 0; i < resourceActionState.RivalsGameActionState.CelebrationResourceChoice.TargetAmount; i++)
            {
                RivalsCardAttribute[] preferredResourceType = GetPreferredResourcesByBuildingProject(gameState);
                resourceActionState.RivalsGameActionState.CelebrationResourceChoice.ChosenRegions.Add(RivalsAIResourceUtils.GetRegionForGain(preferredResourceType[0], gameState.RivalsGameState, resourceActionState.RivalsGameActionState.CelebrationResourceChoice.ChosenRegions).GetCardState(ownPlayerState).CardData);
            }

            return resourceActionState;
        }

        /// <summary>
        /// Enters the scout phase only when the enter action is offered and a scout is found in the
        /// AI's hand; otherwise the phase is skipped.
        /// </summary>
        private CommonGameActionState HandleScoutEnter(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            CommonGameActionState resourceActionState = actionSorted.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_ActionCardScoutEnter);

            if (resourceActionState != null)
            {
                resourceActionState.RivalsGameActionState.HandCardIndex = RivalsAiUtils.GetHandCardIndex(gameState, RivalsCardIds.Scout);
            }
            //No scout card in hand then skip phase
            if (resourceActionState == null || !resourceActionState.RivalsGameActionState.HandCardIndex.HasValue)
            {
                resourceActionState = actionSorted.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_ActionCardScoutSkip);
            }

            return resourceActionState;
        }

        /// <summary>
        /// For each region next to the settlement just built, takes the first region-stack card of
        /// the same resource type that is not yet selected. When there is none, it takes the first
        /// unselected card of any type. For example, neighbours wool and brick with a stack of
        /// brick, ore and wool select indices 2 and then 0.
        /// </summary>
        private CommonGameActionState HandleScout(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            CommonGameActionState resourceActionState = actionSorted.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_ActionCardScout);

            CardGridPosition settlementPosition = gameState.RivalsGameState.IntermediateState.LastBuildSettlement;
            RivalsPrincipalityState ownPlayerState = gameState.RivalsGameState.BoardState.Principalities[RivalsAiUtils.GetAiPlayerIndex()];
            RivalsGameCardState settlementCardState = RivalsPrincipalityManager.cards.GetCardAtPosition(ownPlayerState, settlementPosition);
            List<RivalsGameCardState> adjacentList = RivalsPrincipalityManager.cards.GetAdjacentRegionsForSettlement(ownPlayerState, settlementCardState);
            RivalsCardStack regionStack = gameState.RivalsGameState.BuildStacks[StackType.RegionStack];

            foreach (RivalsGameCardState cardState in adjacentList)
            {
                bool hasFoundCard = false;
                for (int i = 0; i < regionStack.Cards.Count; i++)
                {
                    if (cardState.CardData.GetResourceType() == regionStack.Cards[i].CardData.GetResourceType()
                        && !resourceActionState.RivalsGameActionState.DrawSelectedCards.SelectedCardIndices.Contains(i))
                    {
                        resourceActionState.RivalsGameActionState.DrawSelectedCards.SelectedCardIndices.Add(i);
                        hasFoundCard = true;
                        break;
                    }
                }

                if (!hasFoundCard)
                {
                    for (int i = 0; i < regionStack.Cards.Count; i++)
                    {
                        if (!resourceActionState.RivalsGameActionState.DrawSelectedCards.SelectedCardIndices.Contains(i))
                        {
                            resourceActionState.RivalsGameActionState.DrawSelectedCards.SelectedCardIndices.Add(i);
                            break;
                        }
                    }
                }
            }

            return resourceActionState;
        }

        /// <summary>
        /// The relocation record supplies at least two positions, and the first two are swapped.
        /// Without the card in the AI's hand, the action is returned unfilled.
        /// </summary>
        private CommonGameActionState HandleRelocation(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            CommonGameActionState resourceActionState = actionSorted.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_ActionCardRelocation);
            RivalsAICardBase relocationHandCard = RivalsAIManager.Instance.GetList(RivalsAICardLocation.HandcardsAI).Find(c => c.GetCardId() == RivalsCardIds.Relocation);

            if (relocationHandCard != null)
            {
                RelocationAICard relocationAiCard = (RelocationAICard)relocationHandCard;
                List<CardGridPosition> swapCards = relocationAiCard.GetCardsToSwap(gameState.RivalsGameState);

                resourceActionState.RivalsGameActionState.CardExchange.SelectedFirst = swapCards[0];
                resourceActionState.RivalsGameActionState.CardExchange.SelectedSecond = swapCards[1];
            }

            return resourceActionState;
        }

        /// <summary>
        /// Only acts when exactly two regions are offered. For each candidate position i, it builds
        /// a temporary card from the region at the other index and checks whether any region next
        /// to position i has the same resource type. The first match triggers the swap, and the two
        /// regions trade places in Regions.
        /// </summary>
        private CommonGameActionState HandleBuildRegions(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            CommonGameActionState resourceActionState = actionSorted.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_BuildRegions);

            //Crappy regionswap
            RivalsPrincipalityState playerState = gameState.RivalsGameState.BoardState.Principalities[RivalsAiUtils.GetAiPlayerIndex()];
            if (resourceActionState != null && resourceActionState.RivalsGameActionState.RegionSelection != null && resourceActionState.RivalsGameActionState.RegionSelection.Regions.Count == 2)
            {
                bool needsSwap = false;

                for (int i = 0; i < 2; i++)
                {
                    int otherIndex = (i == 0) ? 1 : 0;
                    ThemeCardDefinition regionOne = resourceActionState.RivalsGameActionState.RegionSelection.Regions[otherIndex];
                    RivalsGameCardState card = RivalsGameCardState.CreateCard(regionOne, RivalsAiUtils.GetAiPlayerIndex(), resourceActionState.RivalsGameActionState.RegionSelection.Candidates[i], true);
                    CardGridPosition buildPosition = resourceActionState.RivalsGameActionState.RegionSelection.Candidates[i];

                    
                    List<RivalsGameCardState> targets = RivalsPrincipalityManager.cards.GetAdjacentRegionsForRegion(playerState, buildPosition);
                    foreach (RivalsGameCardState targetCard in targets)
                    {
                        if (targetCard.CardData.GetResourceType() == card.CardData.GetResourceType())
                        {
                            needsSwap = true;
                            break;
                        }
                    }

                    if (needsSwap)
                    {
                        break;
                    }
                }

                if (needsSwap)
                {
                    // Holds a copy of region 0 while the two slots are exchanged.
                    ThemeCardDefinition region = resourceActionState.RivalsGameActionState.RegionSelection.Regions[0].Copy();
                    resourceActionState.RivalsGameActionState.RegionSelection.Regions[0] = resourceActionState.RivalsGameActionState.RegionSelection.Regions[1];
                    resourceActionState.RivalsGameActionState.RegionSelection.Regions[1] = region;
                }
            }

            return resourceActionState;
        }

        /// <summary>
        /// Sorts the list GetList returns by decision value, highest first, so the last element is
        /// the weakest card. That card is discarded to a random stack for its theme set. With an
        /// empty hand, the action is returned unfilled.
        /// </summary>
        private CommonGameActionState HandleDiscardACard(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            CommonGameActionState resourceActionState = actionSorted.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_DiscardACard);
            List<RivalsAICardBase> handList = RivalsAIManager.Instance.GetList(RivalsAICardLocation.HandcardsAI);
            handList.Sort(new AiCardIdCompare());

            //Discard worst value city
            if (handList.Count > 0)
            {
                RivalsAICardBase card = handList[handList.Count - 1];
                resourceActionState.RivalsGameActionState.DrawStackInteraction.StackIndex = RivalsAiUtils.GetRandomStackIndex(gameState, card.GetCardData().ThemeCardDefinition.ThemeSet);
                resourceActionState.RivalsGameActionState.DrawStackInteraction.HandCardIndex = RivalsAiUtils.GetHandCardIndex(gameState, card.GetCardId());
            }
            return resourceActionState;
        }

        /// <summary>
        /// Chooses a draw stack in two passes. The first pass uses threshold 160 and refreshes
        /// scores; the second uses 100 and reads them without refreshing. Each pass tries, in
        /// order, the visible tops of known stacks, known card locations, then any promising
        /// unknown card. When both passes fail, a stack is chosen at random.
        /// </summary>
        private CommonGameActionState HandleDrawCard(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            CommonGameActionState resourceActionState = actionSorted.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_DrawACard);
            RivalsGameState rivalsGameState = gameState.RivalsGameState;
            int playerIndex = RivalsAiUtils.GetAiPlayerIndex();
            
            RivalsPrincipalityState playerPrincipality = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerIndex);
            int totalAllowedAmount = RivalsPrincipalityManager.cards.GetAmountOfAllowedHandCards(playerPrincipality);

            // Free hand slots. A full or over-full hand makes this zero or negative, and then no
            // stack cards are examined below.
            int remainingAmount = totalAllowedAmount - rivalsGameState.PlayerState[playerIndex].HandCards.Count;


            Dictionary<RivalsAICardLocation, List<RivalsAICardBase>> knownStacks = RivalsAIManager.Instance.GetKnownStacks(true);
            int compareDecisionNumber = 160;
            bool shouldUpdate = true;

            for (int j = 0; j < 2; j++)
            {
                foreach (KeyValuePair<RivalsAICardLocation, List<RivalsAICardBase>> stacks in knownStacks)
                {
                    // Looks at indices 0 to maxIterate, which is one more card than the free
                    // slots, capped by the stack size. For example, 1 free slot and a stack of 4
                    // examine indices 0 and 1.
                    int maxIterate = Mathf.Min(remainingAmount, stacks.Value.Count - 1);
                    for (int i = 0; i <= maxIterate; i++)
                    {
                        int decisionValue = stacks.Value[i].GetDecisionValue(gameState, RivalsAiUtils.GetAiPlayerIndex(), shouldUpdate);
                        if (decisionValue > compareDecisionNumber)
                        {
                            resourceActionState.RivalsGameActionState.DrawStackInteraction.StackIndex = RivalsAiUtils.GetStackIndex(stacks.Key);
                            return resourceActionState;
                        }
                    }

                }

                //Check if we have a known card coming up next based on all the information We already have.
                List<RivalsAICardBase> knownCards = RivalsAIManager.Instance.GetList(RivalsAICardLocation.Known);
                RivalsAICardBase card = knownCards.Find(c => c.GetDecisionValue(gameState, RivalsAiUtils.GetAiPlayerIndex(), shouldUpdate) > compareDecisionNumber);
                if (card != null)
                {
                    // A known card's location is turned into the stack index to draw from.
                    resourceActionState.RivalsGameActionState.DrawStackInteraction.StackIndex = RivalsAiUtils.GetStackIndex(card.GetLocation());
                    return resourceActionState;
                }

                //Check if we can play a card
                List<RivalsAICardBase> playableCard = RivalsAIManager.Instance.GetList(RivalsAICardLocation.Unknown);
                RivalsAICardBase unknownCard = playableCard.Find(c => c.GetDecisionValue(gameState, RivalsAiUtils.GetAiPlayerIndex(), shouldUpdate) > compareDecisionNumber);
                if (unknownCard != null)
                {
                    // A promising unknown card could be anywhere, so the largest stack is chosen;
                    // on equal sizes the lower index is kept.
                    RivalsCardStack stack = rivalsGameState.DrawStacks[0];
                    resourceActionState.RivalsGameActionState.DrawStackInteraction.StackIndex = 0;
                    for (int i = 1; i < rivalsGameState.DrawStacks.Count; i++)
                    {
                        if (rivalsGameState.DrawStacks[i].Cards.Count > stack.Cards.Count)
                        {
                            stack = rivalsGameState.DrawStacks[i];
                            resourceActionState.RivalsGameActionState.DrawStackInteraction.StackIndex = i;
                        }
                    }
                    return resourceActionState;
                }

                compareDecisionNumber = 100;
                shouldUpdate = false;
            }

            //Ok no known cards left, we gonna draw from collective knowledge.
            int randomStackIndex = gameState.CreateRNG(42).Next(0, rivalsGameState.DrawStacks.Count);
            // Steps forward with wrap-around until a non-empty stack is found. For example, with 3
            // stacks, start 2 and stack 2 empty, index 0 is tried next.
            while (rivalsGameState.DrawStacks[randomStackIndex].Cards.Count <= 0)
            {
                randomStackIndex = (randomStackIndex + 1) % rivalsGameState.DrawStacks.Count;
            }

            resourceActionState.RivalsGameActionState.DrawStackInteraction.StackIndex = randomStackIndex;
            return resourceActionState;
        }

        /// <summary>
        /// Decides whether to drop a hand card as part of a swap. It first looks for a strong card,
        /// scoring above 160, among stacks whose order is known, then anywhere, then a card above
        /// 100. When one is found it looks for a hand card scoring below the drop threshold. That
        /// threshold rises from 100 to 110 when the target scores above 180 against the current
        /// hand. The weakest such card goes to a random stack for its theme set; without one, the
        /// swap is skipped.
        /// </summary>
        private CommonGameActionState HandleSwapHandCardDrop(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            CommonGameActionState resourceActionState;
            int compareValue = 100;
            CreateBuildingProjects(gameState);

            // RivalsAICardSwap keeps static state. fromOrderedStack, highestCard and
            // remainingResources, left by the searches below, are read later by HandleSwapCardDraw
            // and HandleSwapCardPay. This handler therefore has to run first in a swap.
            RivalsAICardSwap.Reset();
            RivalsAICardBase highestCard = RivalsAICardSwap.TryGetCardAboveValueFromOrdereStacks(gameState, 160);
            bool stockCheck = false;
            if (highestCard == null)
            {
                bool hasRemainingResources = RivalsAICardSwap.HasRemainingResourcesAfterBuildingProjects(gameState, buildingProjects);
                highestCard = RivalsAICardSwap.TryGetCardAboveValue(gameState, 160);
                if (highestCard != null)
                {
                    stockCheck = hasRemainingResources;
                }
                else
                {
                    highestCard = RivalsAICardSwap.TryGetCardAboveValue(gameState, compareValue);
                    if (highestCard != null)
                    {
                        stockCheck = (hasRemainingResources || RivalsAICardSwap.ShouldGetVictoryPointCard(gameState, highestCard));
                    }
                }
            }

            if(highestCard != null)
            {
                if (highestCard.GetDecisionValueConsideringHandCards(gameState, RivalsAiUtils.GetAiPlayerIndex(),false) > 180)
                {
                    compareValue = 110;
                }

                RivalsAICardBase lowestCard = RivalsAICardSwap.TryGetHandCardBelowValue(gameState,compareValue);
                if(lowestCard != null)
                {
                    resourceActionState = actionSorted.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_SwapHandCardDropToStack);

                    resourceActionState.RivalsGameActionState.DrawStackInteraction.HandCardIndex = RivalsAiUtils.GetHandCardIndex(gameState, lowestCard.GetCardId());
                    resourceActionState.RivalsGameActionState.DrawStackInteraction.StackIndex = RivalsAiUtils.GetRandomStackIndex(gameState, lowestCard.GetCardData().ThemeCardDefinition.ThemeSet);
                    return resourceActionState;
                }
            }

            resourceActionState = actionSorted.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_SkipSwapACard);

            return resourceActionState;
        }

        /// <summary>
        /// Reads the state the drop step left behind. With a target found in an ordered stack, it
        /// draws from that stack. Otherwise, when the remaining resources cover the stack-search
        /// cost, it enters the paid search. Failing both, it draws from the best stack for the
        /// target's location.
        /// </summary>
        private CommonGameActionState HandleSwapCardDraw(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            CommonGameActionState resourceActionState = null;
            RivalsPrincipalityState playerState = gameState.RivalsGameState.GetPrincipalityStateForAI();

            if (RivalsAICardSwap.fromOrderedStack)
            {
                resourceActionState = actionSorted.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_SwapHandCardDrawFromStack);
                resourceActionState.RivalsGameActionState.DrawStackInteraction.StackIndex = RivalsAiUtils.GetStackIndex(RivalsAICardSwap.highestCard.GetLocation());
            }
            else if (RivalsAICardSwap.ResourceCount() >= RivalsPrincipalityManager.regions.GetHandCardSwapSearchStackCosts(playerState))
            {
                resourceActionState = actionSorted.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_SwapHandCardPayResourcesEnter);
            }
            else
            {
                resourceActionState = actionSorted.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_SwapHandCardDrawFromStack);
                resourceActionState.RivalsGameActionState.DrawStackInteraction.StackIndex = RivalsAiUtils.GetBestStackIndex(RivalsAICardSwap.highestCard.GetLocation(), gameState);
            }
            return resourceActionState;
        }

        /// <summary>
        /// Pays the stack-search cost greedily from the resources left after projects. Each region
        /// covers the smaller of its amount and what is still owed. For example, owing 2 with brick
        /// region A:1 and wool region B:3 pays A:1 and B:1. A cost of zero returns at once, with
        /// the stack index already set.
        /// </summary>
        private CommonGameActionState HandleSwapCardPay(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            CommonGameActionState resourceActionState = actionSorted.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_SwapHandCardPayResourcesForStackSearch);

            resourceActionState.RivalsGameActionState.DrawStackInteraction.StackIndex = RivalsAiUtils.GetBestStackIndex(RivalsAICardSwap.highestCard.GetLocation(), gameState);

            RivalsPrincipalityState playerState = gameState.RivalsGameState.GetPrincipalityStateForAI();
            // This local shadows the field of the same name and holds only the remaining resources
            // left by the swap evaluation.
            Dictionary<RivalsCardAttribute, int> availableResources = RivalsAICardSwap.remainingResources;
            int requiredResources = RivalsPrincipalityManager.regions.GetHandCardSwapSearchStackCosts(playerState);
            if(requiredResources == 0)
            {
                return resourceActionState;
            }

            foreach (KeyValuePair<RivalsCardAttribute, int> resourceType in availableResources)
            {
                Dictionary<RivalsCardData, int> possibleSelection = RivalsAIResourceUtils.GetRegionForPay(resourceType.Key, gameState.RivalsGameState, resourceType.Value, null);
                foreach (KeyValuePair<RivalsCardData, int> data in possibleSelection)
                {
                    int amount = System.Math.Min(requiredResources, data.Value);
                    resourceActionState.RivalsGameActionState.BuildCost.SelectedFields.Add(data.Key.GridPosition, amount);
                    requiredResources -= amount;
                    if (requiredResources <= 0)
                    {
                        return resourceActionState;
                    }
                }
            }
            return resourceActionState;
        }

        /// <summary>
        /// The stack to search is already set in DrawSelectedCards.DrawStackIndex. One card index
        /// is added, the best one in that stack for the AI.
        /// </summary>
        private CommonGameActionState HandleSwapCardStackSearch(CommonGameState gameState, List<CommonGameActionState> actionSorted)
        {
            CommonGameActionState resourceActionState = actionSorted.Find(c => c.CommonActionId.RivalsActionId.Value == RivalsGameActionId.Base_SwapHandCardStackSearch);
            Debug.Log("#### woop woop HandleSwapCardStackSearch");
            RivalsCardStack cardStack = gameState.RivalsGameState.DrawStacks[resourceActionState.RivalsGameActionState.DrawSelectedCards.DrawStackIndex];
            resourceActionState.RivalsGameActionState.DrawSelectedCards.SelectedCardIndices.Add(RivalsAiUtils.GetBestCardIndexInStack(cardStack, gameState, RivalsAiUtils.GetAiPlayerIndex()));
            return resourceActionState;
        }

        /// <summary>
        /// Returns the first project worth pursuing, walking them in decision order. The walk stops
        /// at a score of 50 or less, and at 60 or less while the resource count used for the robber
        /// is below 7. An action-card project is returned once its action is offered. A building
        /// project needs a position and either enough resources or a way to get them. Costs of
        /// skipped projects scoring 200 or more are carried into the checks of later ones.
        /// </summary>
        private RivalsBuildingProject GetCurrentBuildingProject(CommonGameState gameState, List<CommonGameActionState> actionList)
        {
            RivalsResourceModel lastResources = new RivalsResourceModel();
            RivalsPrincipalityState principalityState = gameState.RivalsGameState.BoardState.Principalities[RivalsAiUtils.GetAiPlayerIndex()];
            int totalCardAmount = RivalsPrincipalityManager.regions.GetTotalAmountOfResourcesForRobber(principalityState);
                       
            for (int i = 0; i < buildingProjects.Count; i++)
            {
                RivalsAICardBase currentBuildingProject = buildingProjects[i].Card;

                if (currentBuildingProject.GetDecisionValue(gameState, RivalsAiUtils.GetAiPlayerIndex(), false) <= 50)
                {
                    //Don't build if decision value is under 50 for certain, because it is just not worth it and we would have even skip further choices.
                    break;
                }

                if(currentBuildingProject.GetDecisionValue(gameState, RivalsAiUtils.GetAiPlayerIndex(), false) <= 60 && totalCardAmount < 7)
                {
                    //Stop if we can't play robber close to winning to not lose cards to the robber, because we use too many cards in the process.
                    break;
                }

                //Look if it's an action card, if yes let's go for it.
                if(currentBuildingProject.GetCardType() == RivalsAICardType.ActionCard)
                {
                    CommonGameActionState currentActionState = actionList.Find(a => a.CommonActionId.RivalsActionId.Value == currentBuildingProject.GetBuildAction());
                    if(currentActionState != null)
                    {
                        return buildingProjects[i];
                    }
                }

                // Only a build project reaches this point. This includes an action card whose
                // action was not offered.
                List<CardGridPosition> buildCandidates = currentBuildingProject.GetOrderedCandidates(gameState.RivalsGameState);
                bool hasBuildPosition = (buildCandidates != null && buildCandidates.Count > 0);
                bool hasResources = true;

                if (hasBuildPosition && hasResources)
                {
                    // The first candidate position that is free or reserved for this same card id.
                    buildingProjects[i].Position = buildCandidates.Find(c => !blockedBuildPositions.ContainsKey(c) || (blockedBuildPositions[c] == currentBuildingProject.GetCardId()));
                    
                    //To check if we have enough of required resources for this build, according to the building projects, we add all the failed previous building project resources (from last round) to our current resource amount for the CURRENT building project to see if we can build it.
                    RivalsResourceModel currentBuildCosts = currentBuildingProject.GetBuildCosts();
                    List<RivalsCardAttribute> attributes = new List<RivalsCardAttribute>(currentBuildCosts.GetResources().Keys);
                    // Only resource types already in the current cost are raised by the carried
                    // amounts. For example, a skipped project costing brick 2 turns a cost of
                    // brick 1 and wool 1 into brick 3 and wool 1, while a carried ore amount would
                    // not be added.
                    foreach (RivalsCardAttribute attribute in attributes)
                    {
                        if (lastResources.GetResources().ContainsKey(attribute))
                        {
                            if (lastResources.GetResources()[attribute] > 0)
                            {
                                currentBuildCosts.GetResources()[attribute] += lastResources.GetResources()[attribute];
                            }
                        }
                    }

                    bool allIngredientsAvailable = RivalsAiUtils.HasEnoughResources(gameState.RivalsGameState, currentBuildCosts);                                        
                    if (allIngredientsAvailable)
                    {
                        return buildingProjects[i];
                    }
                    else
                    {
                        // The pool after paying the raised cost decides whether the missing
                        // resources can still be obtained through the offered actions.
                        RivalsResourceModel currentResourcePool = availableResources - currentBuildCosts;
                        if (RivalsAIResourceUtils.CanGetResources(currentResourcePool, buildingProjects[i], gameState, actionList))
                        {
                            return buildingProjects[i];
                        }
                        else
                        {
                            // Only projects scoring 200 or more reserve their costs for later
                            // checks; weaker ones are passed over without reserving anything.
                            if (currentBuildingProject.GetDecisionValue(gameState, RivalsAiUtils.GetAiPlayerIndex(), false) >= 200)
                            {
                                lastResources += currentBuildingProject.GetBuildCosts();
                            }                            
                        }
                    }                        
                }
            }

            return null;
        }


        /// <summary>
        /// Refills buildingProjects from the AI hand plus cards that AddFirstCardFromStack adds for
        /// the settlement, city and road ids, minus any ids in ignoreCards. It also resets the
        /// manager's blocked resources to null. The top four by decision value become projects.
        /// </summary>
        private void CreateBuildingProjects(CommonGameState gameState, List<RivalsCardIds> ignoreCards = null)
        {
                buildingProjects.Clear();
                RivalsAIManager.Instance.blockedResources = null;
                List<RivalsAICardBase> handCard = new List<RivalsAICardBase>();

                handCard.AddRange(RivalsAIManager.Instance.GetList(RivalsAICardLocation.HandcardsAI));
                RivalsAiUtils.AddFirstCardFromStack(handCard, RivalsCardIds.Settlement);
                RivalsAiUtils.AddFirstCardFromStack(handCard, RivalsCardIds.City);
                RivalsAiUtils.AddFirstCardFromStack(handCard, RivalsCardIds.Road);
                if(ignoreCards != null)
                {
                    handCard.RemoveAll(c => ignoreCards.Contains(c.GetCardId()));
                }

                foreach (RivalsAICardBase card in handCard)
                {
                    // Scores are refreshed before sorting, because the comparer reads the stored
                    // values from GetDecisionValueFromMemory.
                    card.GetDecisionValue(gameState, RivalsAiUtils.GetAiPlayerIndex(), true);
                }

                handCard.Sort(new AiCardIdCompare());

                for (int i = 0; i < Math.Min(handCard.Count, 4); i++)
                {
                    buildingProjects.Add(new RivalsBuildingProject(handCard[i]));
                    Debug.Log("Creating Building Project: " + handCard[i].GetCardId() + " with decision number " + handCard[i].GetDecisionValueFromMemory());
                }
        }

        /// <summary>
        /// The indexer assignment overwrites an existing reservation and Add creates a new one, so
        /// a position always ends up reserved for the latest card id given.
        /// </summary>
        internal void AddBlockedField(CardGridPosition cardGridPosition, RivalsCardIds rivalsCardIds)
        {
            if (blockedBuildPositions.ContainsKey(cardGridPosition))
            {
                blockedBuildPositions[cardGridPosition] = rivalsCardIds;
            }
            else
            {
                blockedBuildPositions.Add(cardGridPosition, rivalsCardIds);
            }
        }

        /// <summary>
        /// Removes any reservation at the position whatever card id it was made for; the id
        /// argument is not compared.
        /// </summary>
        internal void ReleasedBlockedField(CardGridPosition cardGridPosition, RivalsCardIds rivalsCardIds)
        {
            if(blockedBuildPositions != null && cardGridPosition != null && blockedBuildPositions.ContainsKey(cardGridPosition))
            {
                blockedBuildPositions.Remove(cardGridPosition);
            }
        }

        /// <summary>
        /// Only build actions trigger a recheck of the building and advantage strategies.
        /// </summary>
        public void UpdateStrategy(CommonGameActionState action, CommonGameState gameState)
        {
            if(RivalsAiUtils.IsBuildAction(action.CommonActionId.RivalsActionId.Value))
            {
                RivalsAIManager.Instance.CheckBuildingStrategy(gameState);
                RivalsAIManager.Instance.CheckAdvantageStrategy(gameState);
            }
        }

        /// <summary>
        /// Picks a uniformly random selectable field. UnityEngine.Random.Range with int arguments
        /// excludes the upper bound, so every index is valid. An empty list gives null.
        /// </summary>
        internal RivalsGameCardState GetRandomNotMaxedOutResource(RivalsGameActionState action)
        {
            RivalsGameCardState outField = null;
            List<RivalsGameCardState> selectableFields = action.TargetFields.SelectedFields;
            if (selectableFields.Count > 0)
            {
                outField = selectableFields[UnityEngine.Random.Range(0, selectableFields.Count)];
            }
            return outField;
        }

        /// <summary>
        /// Starts at a random index and walks the list once with wrap-around, returning the first
        /// region not already in chosenRegions by ContainsEqually. For example, 4 regions with
        /// start 2 are checked in the order 2, 3, 0, 1. Null means the list is empty or every
        /// region is already chosen.
        /// </summary>
        internal RivalsCardData GetRandomNotMaxedOutResourceFromLists(RivalsGameActionState action, List<RivalsCardData> possibleRegions, List<RivalsCardData> chosenRegions)
        {
            if (possibleRegions.Count > 0)
            {
                int start = UnityEngine.Random.Range(0, possibleRegions.Count);
                for (int i = 0; i < possibleRegions.Count; i++)
                {
                    int index = (start + i) % possibleRegions.Count;
                    RivalsCardData nextRegion = possibleRegions[index];
                    if (ExtensionMethods.ContainsEqually(chosenRegions, nextRegion))
                    {
                        continue;
                    }
                    return nextRegion;
                }
            }
            return null;
        }

        /// <summary>
        /// Orders cards by their stored decision value, highest first. For example, 120 sorts
        /// before 80. Callers must refresh the values before sorting.
        /// </summary>
        private class AiCardIdCompare : IComparer<RivalsAICardBase>
        {
            public int Compare(RivalsAICardBase x, RivalsAICardBase y)
            {
                // y is compared with x, the reverse of the usual order, which produces the
                // descending sort.
                return y.GetDecisionValueFromMemory().CompareTo(x.GetDecisionValueFromMemory());
            }
        }
    }
}
