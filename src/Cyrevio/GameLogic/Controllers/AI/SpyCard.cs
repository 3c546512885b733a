/*
 * Decides whether the AI plays Spy, which opponent it targets and which card it takes from that
 * opponent's hand. The constructor sets the rank from whether an opponent holds a Spy or the AI
 * holds too many cards. It gets a target from ResourceEngine and picks a card with
 * ChoseCardFromOpponent. Each opponent card is scored by building that card type's own evaluator
 * and taking its DecisionNr, plus, on Hard, a bonus from synergyTable for matching cards the AI
 * holds. SetupAction later writes the stored player and card into the action.
 */
using System.Collections.Generic;
using System.Linq;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Controllers.AI
{
    class SpyCard : ProgressCard
    {
        // ProgressCardType, synergy cards
        private Dictionary<ProgressCardType, List<ProgressCardType>> synergyTable =
        new Dictionary<ProgressCardType, List<ProgressCardType>>()
        {
            {ProgressCardType.Mining, new List<ProgressCardType>(){ ProgressCardType.Medicine, ProgressCardType.Irrigation, ProgressCardType.Merchant, ProgressCardType.MerchantFleet } },
            {ProgressCardType.Irrigation, new List<ProgressCardType>(){ ProgressCardType.Medicine, ProgressCardType.Mining, ProgressCardType.Merchant, ProgressCardType.MerchantFleet } },
            {ProgressCardType.Medicine, new List<ProgressCardType>(){ ProgressCardType.Irrigation, ProgressCardType.Mining } },
            {ProgressCardType.Merchant, new List<ProgressCardType>(){ ProgressCardType.Irrigation, ProgressCardType.Mining, ProgressCardType.ResourceMonopoly } },
            {ProgressCardType.MerchantFleet, new List<ProgressCardType>(){ ProgressCardType.Irrigation, ProgressCardType.Mining, ProgressCardType.ResourceMonopoly } },

            {ProgressCardType.Deserter, new List<ProgressCardType>(){ ProgressCardType.Smith, ProgressCardType.Warlord } },
            {ProgressCardType.Smith, new List<ProgressCardType>(){ ProgressCardType.Deserter } },
            {ProgressCardType.Warlord, new List<ProgressCardType>(){ ProgressCardType.Deserter } },

            {ProgressCardType.Crane, new List<ProgressCardType>(){ ProgressCardType.MasterMerchant, ProgressCardType.CommercialHarbor, ProgressCardType.TradeMonopoly } },
            {ProgressCardType.CommercialHarbor, new List<ProgressCardType>(){ ProgressCardType.Crane } },
            {ProgressCardType.TradeMonopoly, new List<ProgressCardType>(){ ProgressCardType.Crane } }
        };

        /// <summary>
        /// -1 marks no choice, and ShouldPlay stays false unless both fields hold other values.
        /// </summary>
        int chosenOpponentId = -1;
        /// <summary>
        /// On Medium and Hard this is a position in the opponent's card list as read during
        /// construction.
        /// </summary>
        int chosenCardId = -1;

        public SpyCard(CyrevioPlayerDataCache aiData) : base(aiData)
        {
            // When neither condition holds, DecisionNr keeps the int default 0.
            if(OpponentHasSpyCard(aiData))
            {
                DecisionNr = 70;
            }
            else if (CakDiscardProgressCardRule.PlayerHasTooManyCards(aiData.GameState, aiData.PlayerId))
            {
                DecisionNr = 69;
            }

            SequenceNr = 110;
            Type = ProgressCardType.Spy;

            chosenOpponentId = ResourceEngine.GetOpponentWithMoreThan2Cards(aiData);
            chosenCardId = ChoseCardFromOpponent(aiData, chosenOpponentId);

            ShouldPlay = chosenOpponentId != -1 && chosenCardId != -1;
        }

        /// <summary>
        /// Returns true if one of the opponents has a spy card in his hand
        /// </summary>
        private bool OpponentHasSpyCard(CyrevioPlayerDataCache aiData)
        {
            foreach (int opponentId in aiData.OpponentIds)
            {
                List<GameCard> cards = InventoryOperations.GetCards(opponentId, aiData.GameState);
                if (cards.Find(c => c.AsProgressCard.CardType == ProgressCardType.Spy) != null)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the index of the card chosen from the hand of the opponent <c>opponentId</c>, or -1 if none is chosen
        /// </summary>
        public int ChoseCardFromOpponent(CyrevioPlayerDataCache aiData, int opponentId)
        {
            // A negative id, such as -1 when the opponent search found no one, means no target.
            if (opponentId < 0)
                return -1;

            ChooseHighest<int> bestChoice = new ChooseHighest<int>();
            List<GameCard> opponentCards = InventoryOperations.GetCards(opponentId, aiData.GameState);
            List<GameCard> myCards = InventoryOperations.GetCards(aiData.PlayerId, aiData.GameState);

            int id = 0;

            //Chose a random card
            if (aiData.Difficulty == AIDifficulty.Easy)
            {
                return CyrevioAIPlayerController.ChooseRandomProgressCard(opponentCards);
            }

            // Position in opponentCards; it advances for every card, including those without an
            // evaluator, so it stays aligned with the list.
            foreach (GameCard opponentCard in opponentCards)
            {
                ProgressCardType cardType = opponentCard.AsProgressCard.CardType;

                //If the spy is found, target this spy
                if (cardType == ProgressCardType.Spy)
                {
                    // An opponent's Spy is taken at once, ahead of any scored card.
                    return id;
                }

                ProgressCard progressCard = aiData.CreateProgressCard(cardType);
                if (progressCard != null)
                {
                    int synergyBonus = 0;
                    
                    if (aiData.Difficulty == AIDifficulty.Hard)
                    {
                        synergyBonus = GetSynergyBonusOfCard(aiData, progressCard, myCards);
                    }

                    // Example on Medium: for an opponent hand of Wedding then Saboteur, with
                    // exactly one opponent ahead of the AI on points, Wedding scores 7 and
                    // Saboteur 21, so index 1 is returned.
                    bestChoice.Add(id, progressCard.DecisionNr + synergyBonus, double.MaxValue, double.MaxValue);
                }
                id++;
            }

            // If no card got a score, the result is -1.
            return (bestChoice.HasHighest == true) ? bestChoice.Highest : -1;
        }

        /// <summary>
        /// For the opponent card's type, adds the DecisionNr of each own card listed as its partner
        /// whose evaluator has ShouldPlay set; types missing from synergyTable give 0. For example,
        /// an opponent Warlord ranked 10 with a playable Deserter in the AI's hand scores 10 plus
        /// the Deserter's DecisionNr, and two Deserters add it twice.
        /// </summary>
        private int GetSynergyBonusOfCard(CyrevioPlayerDataCache aiData, ProgressCard aiCard, List<GameCard> ownCards)
        {
            int bonus = 0;

            if(synergyTable.ContainsKey(aiCard.Type))
            {
                foreach(GameCard ownCard in ownCards)
                {
                    if(!synergyTable[aiCard.Type].Contains(ownCard.AsProgressCard.CardType))
                    {
                        continue;
                    }

                    ProgressCard opponentCard = aiData.CreateProgressCard(ownCard.AsProgressCard.CardType);
                    if (opponentCard.ShouldPlay)
                    {
                        bonus += opponentCard.DecisionNr;
                    }
                }
            }

            return bonus;
        }

        public override void SetupAction(ref Common.GameLogic.Model.CommonGameActionState action)
        {
            // When the action state offers a player selection, only the target player is set;
            // otherwise both player and card go into the spy state.
            if(action.CyrevioGameActionState.AsSelectAblePlayers != null)
            {
                action.CyrevioGameActionState.AsSelectAblePlayers.SelectedPlayer = chosenOpponentId;
            }
            else
            {
                action.CyrevioGameActionState.AsSpy.SelectedPlayer = chosenOpponentId;
                action.CyrevioGameActionState.AsSpy.SelectedCard = chosenCardId;
            }
        }
    }
}
