/*
 * Sets out the shape of the AI's per-card evaluators and the shared helpers they use. Each
 * subclass's constructor works out the card Type, whether to play it (ShouldPlay), a DecisionNr
 * for ranking and a SequenceNr. SetupAction later fills the game action from those choices.
 * ProgressCards builds the evaluator for a card type and offers static checks on knight strength,
 * emergency cases, opponents' cards and building projects. ChooseCardToDiscard and
 * IsAboutToPlayProgressCardOfType read evaluators back through aiData.ProgressCard, which can
 * return null, and handle that case.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Controllers.AI
{
    public abstract class ProgressCard
    {
        /// <summary>
        /// Writes the choices made in the constructor into the action state passed by reference;
        /// each subclass fills only the fields its card needs, and the warlord evaluation leaves it
        /// unchanged.
        /// </summary>
        public abstract void SetupAction(ref CommonGameActionState action);

        /// <summary>
        /// Only stores the cache; subclass constructors set the other properties after this runs.
        /// </summary>
        public ProgressCard(CyrevioPlayerDataCache aiData)
        {
            AIData = aiData;
        }

        public ProgressCardType Type { get; protected set; }
        public bool ShouldPlay { get; protected set; }
        /// <summary>
        /// Ranking value: ChooseCardToDiscard drops the card with the lowest one, and the spy
        /// evaluation takes the opponent card with the highest score built on it.
        /// </summary>
        public int DecisionNr { get; protected set; }
        /// <summary>
        /// Fixed per card type, for example 110 for Spy, 150 for Warlord and 710 for Saboteur.
        /// </summary>
        public int SequenceNr { get; protected set; }
        public CyrevioPlayerDataCache AIData { get; protected set; }
    }

    public static class ProgressCards
    {
        /// <summary>
        /// Maps each listed card type to its evaluator class, whose constructor runs the whole
        /// evaluation at once; any other type gives null, so callers must handle null.
        /// </summary>
        public static ProgressCard CreateProgressCard(CyrevioPlayerDataCache aiData, ProgressCardType cardType)
        {
            switch (cardType)
            {
                case ProgressCardType.Alchemist:
                    return new AlchemistCard(aiData);
                case ProgressCardType.Crane:
                    return new CraneCard(aiData);
                case ProgressCardType.Bishop:
                    return new BishopCard(aiData);
                case ProgressCardType.Irrigation:
                    return new IrrigationCard(aiData);
                case ProgressCardType.Medicine:
                    return new MedicineCard(aiData);
                case ProgressCardType.Mining:
                    return new MiningCard(aiData);
                case ProgressCardType.Smith:
                    return new SmithCard(aiData);
                case ProgressCardType.Inventor:
                    return new InventorCard(aiData);
                case ProgressCardType.Engineer:
                    return new EngineerCard(aiData);
                case ProgressCardType.RoadBuilding:
                    return new RoadBuildingCard(aiData);
                case ProgressCardType.Warlord:
                    return new WarlordCard(aiData);
                case ProgressCardType.Spy:
                    return new SpyCard(aiData);
                case ProgressCardType.Wedding:
                    return new WeddingCard(aiData);
                case ProgressCardType.Saboteur:
                    return new SaboteurCard(aiData);
                case ProgressCardType.Intrigue:
                    return new IntrigueCard(aiData);
                case ProgressCardType.Deserter:
                    return new DeserterCard(aiData);
                case ProgressCardType.Diplomat:
                    return new DiplomacyCard(aiData);
                case ProgressCardType.ResourceMonopoly:
                    return new ResourceMonopolyCard(aiData);
                case ProgressCardType.TradeMonopoly:
                    return new TradeMonopolyCard(aiData);
                case ProgressCardType.MasterMerchant:
                    return new MasterMerchantCard(aiData);
                case ProgressCardType.Merchant:
                    return new MerchantCard(aiData);
                case ProgressCardType.MerchantFleet:
                    return new MerchantFleetCard(aiData);
                case ProgressCardType.CommercialHarbor:
                    return new CommercialHarborCard(aiData);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Ranks every entry of aiData.Board.players by CakBarbarianRule.GetKnightStrengthByPlayer
        /// with the last argument false. It returns ChooseLowest's Lowest, which is the dictionary
        /// key of the lowest-ranked entry; the strength serves only as the ranking value.
        /// </summary>
        public static int KnightStrengthActiveWeakestPlayer(CyrevioPlayerDataCache aiData)
        {
            ChooseLowest<int> lowestPlayer = new ChooseLowest<int>();

            foreach (var playerActiveKnight in aiData.Board.players)
            {
                lowestPlayer.Add(playerActiveKnight.Key, CakBarbarianRule.GetKnightStrengthByPlayer(aiData.GameState, playerActiveKnight.Key, false));
            }

            return lowestPlayer.Lowest;
        }

        /// <summary>
        /// Same ranking as the method above, but with the last strength argument true.
        /// </summary>
        public static int KnightStrengthMaxWeakestPlayer(CyrevioPlayerDataCache aiData)
        {
            ChooseLowest<int> lowestPlayer = new ChooseLowest<int>();

            foreach (var playerActiveKnight in aiData.Board.players)
            {
                lowestPlayer.Add(playerActiveKnight.Key, CakBarbarianRule.GetKnightStrengthByPlayer(aiData.GameState, playerActiveKnight.Key, true));
            }

            return lowestPlayer.Lowest;
        }

        /// <summary>
        /// Uses the strength with the last argument true and returns, through ChooseHighest, the
        /// key of the highest-ranked entry rather than the strength.
        /// </summary>
        public static int KnightStrengthMaxStrongestPlayer(CyrevioPlayerDataCache aiData)
        {
            ChooseHighest<int> lowestPlayer = new ChooseHighest<int>();

            foreach (var playerActiveKnight in aiData.Board.players)
            {
                lowestPlayer.Add(playerActiveKnight.Key, CakBarbarianRule.GetKnightStrengthByPlayer(aiData.GameState, playerActiveKnight.Key, true));
            }

            return lowestPlayer.Highest;
        }

        /// <summary>
        /// The current emergency situation is caused by the barbarian
        /// </summary>
        public static bool HasBarbarianEmergency(CyrevioPlayerDataCache aiData)
        {
            return aiData.IsCaseOfEmergency(CaseOfEmergencyType.CaK_Barbarians);
        }

        /// <summary>
        /// There is a case of Emergency regarding the longest road
        /// </summary>
        public static bool HasLongestRoadEmergency(CyrevioPlayerDataCache aiData)
        {
            // True when any of the listed longest-road cases is active; evaluation stops at the
            // first match.
            return aiData.IsCaseOfEmergency(CaseOfEmergencyType.LongestRoadEmergencyI) ||
                   aiData.IsCaseOfEmergency(CaseOfEmergencyType.LongestRoadEmergencyIa) ||
                   aiData.IsCaseOfEmergency(CaseOfEmergencyType.LongestRoadEmergencyII) ||
                   aiData.IsCaseOfEmergency(CaseOfEmergencyType.LongestRoadEmergencyIIa) ||
                   aiData.IsCaseOfEmergency(CaseOfEmergencyType.LongestRoadEmergencyIII) ||
                   aiData.IsCaseOfEmergency(CaseOfEmergencyType.LongestRoadEmergencyV) ||
                   aiData.IsCaseOfEmergency(CaseOfEmergencyType.LongestRoadEmergencyVa);
        }

        /// <summary>
        /// There is a case of Emergency regarding income
        /// </summary>
        public static bool HasIncomeEmergency(CyrevioPlayerDataCache aiData)
        {
            // True when any of the listed building-point, road, end-game or seafarer settlement
            // cases is active.
            return aiData.IsCaseOfEmergency(CaseOfEmergencyType.BestBuildingPointEmergencyI) ||
                   aiData.IsCaseOfEmergency(CaseOfEmergencyType.BestBuildingPointEmergencyII) ||
                   aiData.IsCaseOfEmergency(CaseOfEmergencyType.BestBuildingPointEmergencyIII) ||
                   aiData.IsCaseOfEmergency(CaseOfEmergencyType.BestBuildingPointEmergencyV) ||
                   aiData.IsCaseOfEmergency(CaseOfEmergencyType.BestBuildingPointEmergencyVI) ||
                   aiData.IsCaseOfEmergency(CaseOfEmergencyType.DisconnectRoadEmergency) ||
                   aiData.IsCaseOfEmergency(CaseOfEmergencyType.EndGameWinByCity) ||
                   aiData.IsCaseOfEmergency(CaseOfEmergencyType.EndGameWinBySettlement) ||
                   aiData.IsCaseOfEmergency(CaseOfEmergencyType.Seafarer_BuildSettlementForLanding) ||
                   aiData.IsCaseOfEmergency(CaseOfEmergencyType.Seafarer_BuildSettlementForShipping) ||
                   aiData.IsCaseOfEmergency(CaseOfEmergencyType.Seafarer_BuildSettlementForShipping_ToBestBuildingPoint);
        }

        /// <summary>
        /// There is a case of Emergency regarding metropol
        /// </summary>
        public static bool HasMetropolisEmergency(CyrevioPlayerDataCache aiData)
        {
            return aiData.IsCaseOfEmergency(CaseOfEmergencyType.CaK_Metropol_Race) ||
                   aiData.IsCaseOfEmergency(CaseOfEmergencyType.CaK_Metropol_Defense) ||
                   aiData.IsCaseOfEmergency(CaseOfEmergencyType.CaK_Metropol_TakeOver);
        }

        /// <summary>
        /// Choosing the card with the lowest decision number
        /// </summary>
        public static GameCard ChooseCardToDiscard(CyrevioPlayerDataCache aiData)
        {
            // Ranks each card in the AI's hand by the DecisionNr of its evaluator, with cards that
            // have no evaluator ranked 0. For example, a Wedding evaluator at -2, with no opponent
            // ahead and too many cards, is discarded before an Intrigue at 0 or a Saboteur at 21.
            ChooseLowest<GameCard> bestChoice = new ChooseLowest<GameCard>();

            foreach (GameCard card in InventoryOperations.GetCards(aiData.PlayerId, aiData.GameState))
            {
                ProgressCard prgCard = aiData.ProgressCard(card.AsProgressCard.CardType);

                if (prgCard != null)
                {
                    bestChoice.Add(card, prgCard.DecisionNr);
                }
                else
                {
                    bestChoice.Add(card, 0);
                }
            }
            return bestChoice.Lowest;
        }

        /// <summary>
        /// Returns true if an opponent has a Merchant Card
        /// </summary>
        public static bool OpponentHasMerchant(CyrevioPlayerDataCache aiData)
        {
            // Stops at the first opponent the merchant rule reports; with no opponents the result
            // is false.
            foreach (int playerId in aiData.OpponentIds)
            {
                if (CakProgressCardMerchantRule.HasPlayerTheMerchant(aiData.GameState, playerId))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true if building project is a certain type
        /// </summary>
        public static bool BuildingProjectIsTypeOf(CyrevioPlayerDataCache aiData, AIBuildingProject.BuildProjectType type)
        {
            // Any project of the type counts, wherever it sits in the list.
            AIBuildingProject buildingProject = aiData.BuildingProjects.Find(p => p.GetBuildingProjectType() == type);
            return buildingProject != null;
        }

        /// <summary>
        /// Returns true if any possible action will play a specific card type
        /// </summary>
        public static bool IsAboutToPlayProgressCardOfType(CyrevioPlayerDataCache data, ProgressCardType type)
        {
            // Goes through each legal play-card action and looks up the evaluator for its card
            // type. The result is true only if that evaluator exists, has ShouldPlay set and
            // carries the asked Type.
            var possibleActions = data.GetAllActions(CyrevioGameActionId.Cak_PlayProgressCard);

            foreach (var action in possibleActions)
            {
                ProgressCardType actionType = action.CyrevioGameActionState.AsPlayCard.Card.AsProgressCard.CardType;
                ProgressCard card = data.ProgressCard(actionType);
                if (card != null)
                {
                    if (card.ShouldPlay)
                    {
                        if (card.Type == type)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public static void GenerateCache(CyrevioPlayerDataCache data)
        {
            // Calls data.CreateProgressCard for the card type of each legal play-card action in
            // action order, so a type offered by several actions is passed more than once.
            var possibleActions = data.GetAllActions(CyrevioGameActionId.Cak_PlayProgressCard);

            foreach (var action in possibleActions)
            {
                ProgressCardType actionType = action.CyrevioGameActionState.AsPlayCard.Card.AsProgressCard.CardType;
                ProgressCard card = data.CreateProgressCard(actionType);
            }
        }
    }
}
