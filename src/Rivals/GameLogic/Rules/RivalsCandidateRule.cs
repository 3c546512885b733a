/*
 * Computes the grid positions where a card may be placed in a player's principality.
 * GetCandidateSelection and the private GetCandidates read the card being built from the
 * intermediate build state and look up its definition. The public GetCandidates then chooses one
 * Create...Candidates method based on that definition's placing type. Each Create method reads the
 * player's principality state and finds existing anchor cards through RivalsPrincipalityManager.
 * It asks QuadGridUtil for the positions around those cards and keeps the ones that pass an
 * occupancy or card-type test. All methods are static and only read game state, and each call
 * builds a new list.
 */
using System.Collections.Generic;

using Rivals.GameLogic.Model;

using Common.GameLogic.Model;
using Rivals.GameLogic.Utilities;

/*
 * This class contains the rules for the RivalsGameMode
 */
namespace Rivals.GameLogic.Rules {

    public static class RivalsCandidateRule
    {
        /// <summary>
        /// Wraps the candidate list for the card currently being built in a fresh selection.
        /// Candidates ends up null when the placing type has no matching branch in GetCandidates,
        /// because that method returns null in that case.
        /// </summary>
        public static BaseCandidateSelection GetCandidateSelection(CommonGameState gameState, int playerId)
        {
            BaseCandidateSelection candidateSelection = BaseCandidateSelection.CreateEmpty();
            candidateSelection.Candidates = GetCandidates(gameState.RivalsGameState, playerId);
            return candidateSelection;
        }

        private static List<CardGridPosition> GetCandidates(RivalsGameState gameState, int playerID)
        {
            // Resolves the definition through the CardDefinitionsResourceComponent singleton,
            // using only the Id of IntermediateState.BuildCardDefinition. The build card must
            // therefore be set in the intermediate state before this runs.
            RivalsGameCardDefinition cardDef = CardDefinitionsResourceComponent.Instance.GetCardDefinitionById(gameState.IntermediateState.BuildCardDefinition.Id);
            return GetCandidates(cardDef, gameState, playerID);
        }

        /// <summary>
        /// Maps a placing type to its generator, and is also called directly by
        /// ThemeOpenBuildStackRule. A type without a branch logs an error and falls through to
        /// return null rather than an empty list, so callers must test for null.
        /// </summary>
        public static List<CardGridPosition> GetCandidates(RivalsGameCardDefinition cardDef, RivalsGameState gameState, int playerID)
        {
            switch (cardDef.PlacingType)
            {
                case RivalsCardLocations.CenterRoad:
                    return CreateRoadCandidates(gameState, playerID);
                case RivalsCardLocations.CenterSettlement:
                    return CreateSettlementCandidates(gameState, playerID);
                case RivalsCardLocations.CenterCity:
                    return CreateCityCandidates(gameState, playerID);
                case RivalsCardLocations.ExpansionSettlement:
                    return CreateExpansionSettlementCandidates(gameState, playerID);
                case RivalsCardLocations.ExpansionCity:
                    return CreateExpansionCityCandidates(gameState, playerID);
                case RivalsCardLocations.ExpansionRegion:
                    return CreateExpansionRegionCandidates(gameState, playerID);
                case RivalsCardLocations.OnTopOfParishHallWithCity:
                    return CreateOnTopOfParishHallWithCityCandidates(gameState, playerID);
                default:
                    UnityEngine.Debug.LogError("No candidates created for location type '" + cardDef.PlacingType + "'.");
                    break;
            }
            return null;
        }

        /*
         * Next to cards with City and Settlment
         */
        public static List<CardGridPosition> CreateRoadCandidates(RivalsGameState gameState, int playerID)
        {
            List<CardGridPosition> candidateList = new List<CardGridPosition>();

            // Every query below works on this one principality state, so only the given player's
            // own cards act as anchors or block a position.
            RivalsPrincipalityState principalityState = gameState.GetPrincipalityStateForPlayer(playerID);
            // Only Settlement and City cards count as anchors. Each anchor contributes its left
            // and right neighbour in the same row, so a settlement at (2,0) offers (3,0) and
            // (1,0). A neighbour is kept only if no card occupies it.
            List<RivalsCardData> validCards = RivalsPrincipalityManager.cards.GetCardsOfTypes(principalityState, new HashSet<RivalsCardIds>() { RivalsCardIds.Settlement, RivalsCardIds.City });
            foreach (RivalsCardData validCard in validCards)
            {
                List<CardGridPosition> candidateNeighbors = QuadGridUtil.GetGridNeighborsInLine(validCard.GridPosition);
                foreach (CardGridPosition candidateNeighbor in candidateNeighbors)
                {
                    if (RivalsPrincipalityManager.cards.GetCardAtPosition(principalityState, candidateNeighbor) == null)
                    {
                        candidateList.Add(candidateNeighbor);
                    }
                }
            }
            return candidateList;
        }

        /*
         * Next to cards with Road
         */
        public static List<CardGridPosition> CreateSettlementCandidates(RivalsGameState gameState, int playerID)
        {
            List<CardGridPosition> candidateList = new List<CardGridPosition>();

            RivalsPrincipalityState principalityState = gameState.GetPrincipalityStateForPlayer(playerID);
            // Roads are the anchors here, and candidates are again only the free horizontal
            // neighbours. A road at (1,0) offers (2,0) and (0,0) when those cells are empty.
            List<RivalsCardData> validCards = RivalsPrincipalityManager.cards.GetCardsOfType(principalityState, RivalsCardIds.Road);
            foreach (RivalsCardData validCard in validCards)
            {
                List<CardGridPosition> candidateNeighbors = QuadGridUtil.GetGridNeighborsInLine(validCard.GridPosition);
                foreach (CardGridPosition candidateNeighbor in candidateNeighbors)
                {
                    if (RivalsPrincipalityManager.cards.GetCardAtPosition(principalityState, candidateNeighbor) == null)
                    {
                        candidateList.Add(candidateNeighbor);
                    }
                }
            }
            return candidateList;
        }

        /*
        * On Top of cards with Settlement
        */
        public static List<CardGridPosition> CreateCityCandidates(RivalsGameState gameState, int playerID)
        {
            List<CardGridPosition> candidateList = new List<CardGridPosition>();
            RivalsPrincipalityState principalityState = gameState.GetPrincipalityStateForPlayer(playerID);

            // The candidate is the settlement's own position, because a city goes on top of it
            // rather than beside it. A settlement counts as already upgraded when any City card
            // has an equal GridPosition.
            List<RivalsCardData> settlementsList = RivalsPrincipalityManager.cards.GetCardsOfType(principalityState, RivalsCardIds.Settlement);
            // remove any settlement that has a city on top of
            List<RivalsCardData> cityList = RivalsPrincipalityManager.cards.GetCardsOfType(principalityState, RivalsCardIds.City);
            foreach (RivalsCardData settlementCard in settlementsList)
            {
                bool addCandidate = true;
                foreach (RivalsCardData cityCard in cityList)
                {
                    // Positions are compared with Equals, and the break stops the scan at the
                    // first city found on this settlement's cell. For example, with settlements at
                    // (0,0) and (2,0) and a city at (2,0), only (0,0) is returned.
                    if (settlementCard.GridPosition.Equals(cityCard.GridPosition))
                    {
                        addCandidate = false;
                        break;
                    }
                }
                if (addCandidate)
                {
                    candidateList.Add(settlementCard.GridPosition);
                }
            }

            return candidateList;
        }

        /*
        * On empty diagonal corners for the Settlement
        */
        public static List<CardGridPosition> CreateRegionCandidates(RivalsGameState gameState, int playerID)
        {
            List<CardGridPosition> candidateList = new List<CardGridPosition>();

            RivalsPrincipalityState principalityState = gameState.GetPrincipalityStateForPlayer(playerID);
            // The anchor is the card at IntermediateState.LastBuildSettlement, not every
            // settlement. If no card is found there, the list stays empty.
            RivalsGameCardState settlementCardState = RivalsPrincipalityManager.cards.GetCardAtPosition(principalityState, gameState.IntermediateState.LastBuildSettlement);
            if (settlementCardState != null)
            {
                // Uses diagonal cells only: a settlement at (0,0) yields (1,1), (1,-1), (-1,-1)
                // and (-1,1). Each one is kept only if it is empty.
                List<CardGridPosition> cornerCandidates = QuadGridUtil.GetGridCorners(settlementCardState.CardData.GridPosition);
                foreach (CardGridPosition cornerCandidate in cornerCandidates)
                {
                    if (RivalsPrincipalityManager.cards.GetCardAtPosition(principalityState, cornerCandidate) == null)
                    {
                        candidateList.Add(cornerCandidate);
                    }
                }
            }
            return candidateList;
        }

        /*
         * Next to Cities
         */
        public static List<CardGridPosition> CreateExpansionSettlementCandidates(RivalsGameState gameState, int playerID)
        {
            List<CardGridPosition> candidateList = new List<CardGridPosition>();

            RivalsPrincipalityState principalityState = gameState.GetPrincipalityStateForPlayer(playerID);
            List<RivalsCardData> settlements = RivalsPrincipalityManager.cards.GetCardsOfType(principalityState, RivalsCardIds.Settlement);
            List<RivalsCardData> cities = RivalsPrincipalityManager.cards.GetCardsOfType(principalityState, RivalsCardIds.City);
            // Cities reach two rows up and down, so a city at (0,0) yields (0,-1), (0,1), (0,-2)
            // and (0,2). Each is added when empty, with no check against positions already in the
            // list.
            foreach (RivalsCardData card in cities)
            {
                List<CardGridPosition> candidateNeighbors = QuadGridUtil.GetGridNeighborsInColumn(card.GridPosition, 2);
                foreach (CardGridPosition candidateNeighbor in candidateNeighbors)
                {
                    if (RivalsPrincipalityManager.cards.GetCardAtPosition(principalityState, candidateNeighbor) != null)
                        continue;
                    candidateList.Add(candidateNeighbor);
                }
            }

            // add settlements

            foreach (RivalsCardData settlementCard in settlements)
            {
                // Settlements reach only one row each way. The Contains check below skips a free
                // cell already offered by a city or by an earlier settlement.
                List<CardGridPosition> candidateNeighbors = QuadGridUtil.GetGridNeighborsInColumn(settlementCard.GridPosition, 1);
                foreach (CardGridPosition candidateNeighbor in candidateNeighbors)
                {
                    if (RivalsPrincipalityManager.cards.GetCardAtPosition(principalityState, candidateNeighbor) != null)
                        continue;
                    if (candidateList.Contains(candidateNeighbor))
                        continue;
                    candidateList.Add(candidateNeighbor);

                }
            }

            return candidateList;
        }

        /*
         * Next to Cities
         */
        public static List<CardGridPosition> CreateExpansionCityCandidates(RivalsGameState gameState, int playerID)
        {
            List<CardGridPosition> candidateList = new List<CardGridPosition>();

            RivalsPrincipalityState principalityState = gameState.GetPrincipalityStateForPlayer(playerID);
            List<RivalsCardData> cities = RivalsPrincipalityManager.cards.GetCardsOfType(principalityState, RivalsCardIds.City);

            foreach (RivalsCardData card in cities)
            {
                // Uses the same two-row reach as the city pass of
                // CreateExpansionSettlementCandidates but has no settlement pass, so only cities
                // anchor candidates here.
                List<CardGridPosition> candidateNeighbors = QuadGridUtil.GetGridNeighborsInColumn(card.GridPosition, 2);
                foreach (CardGridPosition candidateNeighbor in candidateNeighbors)
                {
                    if (RivalsPrincipalityManager.cards.GetCardAtPosition(principalityState, candidateNeighbor) != null)
                        continue;
                    candidateList.Add(candidateNeighbor);
                }
            }
            return candidateList;
        }

        /*
         * On top of the 2 Rows in the Principality side
         */
        public static List<CardGridPosition> CreateExpansionRegionCandidates(RivalsGameState gameState, int playerID)
        {
            List<CardGridPosition> candidateList = new List<CardGridPosition>();
            RivalsPrincipalityState principalityState = gameState.GetPrincipalityStateForPlayer(playerID);
            // Anchors include the special region cards returned by GetRegionCardsIncludingSpecial,
            // as well as ordinary regions.
            List<RivalsCardData> existingRegionCards = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principalityState);
            foreach (RivalsCardData regionCard in existingRegionCards)
            {
                List<CardGridPosition> candidateNeighbors = QuadGridUtil.GetGridNeighborsInColumn(regionCard.GridPosition, 1);
                foreach (CardGridPosition candidateNeighbor in candidateNeighbors)
                {
                    // Only rows 2 and -2 qualify. A region at (3,1) offers (3,0) and (3,2), and
                    // only (3,2) survives, if it is empty. A region at (3,-1) likewise offers only
                    // (3,-2).
                    if ((candidateNeighbor.PositionY == 2 || candidateNeighbor.PositionY == -2)
                        && RivalsPrincipalityManager.cards.GetCardAtPosition(principalityState, candidateNeighbor) == null)
                        candidateList.Add(candidateNeighbor);
                }
            }
            return candidateList;
        }

        /*
         * On top of Parish Halls that have a city right below
         */
        public static List<CardGridPosition> CreateOnTopOfParishHallWithCityCandidates(RivalsGameState gameState, int playerID)
        {
            List<CardGridPosition> candidateList = new List<CardGridPosition>();

            RivalsPrincipalityState principalityState = gameState.GetPrincipalityStateForPlayer(playerID);
            List<RivalsCardData> parishHalls = RivalsPrincipalityManager.cards.GetCardsOfType(principalityState, RivalsCardIds.ParishHall);
            foreach (RivalsCardData parishHallCard in parishHalls)
            {
                // Checks the cells within two rows above and below the hall, in the order below 1,
                // above 1, below 2, above 2. A match requires a card whose theme definition Id is
                // City; empty cells and other cards are skipped.
                List<CardGridPosition> candidateNeighbors = QuadGridUtil.GetGridNeighborsInColumn(parishHallCard.GridPosition, 2);
                foreach (CardGridPosition candidateNeighbor in candidateNeighbors)
                {
                    RivalsGameCardState cardState = RivalsPrincipalityManager.cards.GetCardAtPosition(principalityState, candidateNeighbor);
                    if (cardState == null)
                        continue;
                    if (cardState.CardData.ThemeCardDefinition.Id != RivalsCardIds.City)
                        continue;

                    // there is a city right below
                    candidateList.Add(parishHallCard.GridPosition);
                    // Ending the inner loop here adds each hall's position at most once, even when
                    // several cities are in reach. The candidate is the hall's own cell, because
                    // the new card goes on top of it.
                    break;
                }
            }

            return candidateList;
        }

    }
}
