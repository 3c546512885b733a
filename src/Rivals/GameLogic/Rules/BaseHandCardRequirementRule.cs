/*
 * Decides whether a player meets a card definition's play requirements.
 * AreCardRequirementsFulfilled is the entry point: a missing or Empty requirement set passes at
 * once, and a conjunction other than And, Or, Negate or Empty goes to the special-requirement
 * branch. Otherwise each listed requirement is evaluated to one boolean, and
 * IsRequirementListFulfilled combines them. Attribute, card, category and token checks read the
 * player's own principality through RivalsPrincipalityManager, while the more-than and less-than
 * checks also read the other player's. The per-call results are gathered in one static list that
 * is cleared before each evaluation.
 */
using System.Collections.Generic;
using Rivals.GameLogic.Model;
using Common.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
    public static class BaseHandCardRequirementRule
    {
        /// <summary>
        /// Reused by every AreCardRequirementsFulfilled call instead of allocating a new list; its
        /// contents only mean something between the Clear and the final combine in that method.
        /// </summary>
        static List<bool> tempRequirements = new List<bool>();

        public static bool AreCardRequirementsFulfilled(
            RivalsGameCardDefinition cardDef,
            CommonGameState commonGameState,
            int playerID
        ) {

            if(cardDef.Requirements == null || cardDef.Requirements.Conjuction == RivalsRequirementsConjuction.Empty) {
                return true;
            }

            var principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);

            // A special conjunction skips every requirement list below, so the card passes or
            // fails on the special check alone.
            if(HasSpecialRequirement(cardDef)) {
                return IsSpecialRequirementFulfilled(cardDef, commonGameState, playerID, principality);
            }

            // Clearing is required because the list is static; without it, leftover results from a
            // previous card would be combined with this card's.
            tempRequirements.Clear();

            // Each loop appends one entry per listed requirement, so the list length equals the
            // total number of requirements across all six collections; the order does not change
            // the combined result.
            foreach(var attribute in cardDef.Requirements.RequiredAttributes) {
                tempRequirements.Add(IsRequiredAttributeFulfilled(attribute.Key, attribute.Value, principality));
            }

            foreach (var cardInfo in cardDef.Requirements.RequiredCardsWithMinimumRotation) {
                tempRequirements.Add(IsRequiredRequiredCardWithRotationFulfilled(cardInfo.CardID, cardInfo.RotationState, principality));
            }

            foreach (var ctg in cardDef.Requirements.RequiredCardsOfCategory) {
                tempRequirements.Add(IsRequiredCardsByCategoryFulfilled(ctg.Key, ctg.Value, principality));
            }

            foreach (var token in cardDef.Requirements.RequiredAdvantageTokens) {
                tempRequirements.Add(IsRequiredAdvantageTokenFulfilled(token, principality));
            }

            // Assumes exactly two players: player 0's enemy is 1, and any other ID, including 1,
            // maps to 0.
            int enemyPlayerId = playerID == 0 ? 1 : 0;
            var enemyPrincipality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(enemyPlayerId);

            foreach(var attribute in cardDef.Requirements.RequiredMoreThanEnemyAttributes) {
                tempRequirements.Add(IsRequiredMoreAttributeThanEnemyFulfilled(attribute, principality, enemyPrincipality));
            }

            foreach (var attribute in cardDef.Requirements.RequiredLessThanEnemyAttributes) {
                tempRequirements.Add(IsRequiredLessAttributeThanEnemyFulfilled(attribute, principality, enemyPrincipality));
            }

            return IsRequirementListFulfilled(tempRequirements, cardDef.Requirements.Conjuction);
        }

        /// <summary>
        /// An empty list passes whatever the conjunction. Example with [true, false]: Or passes,
        /// And fails, and Negate fails because one requirement is met. With [false, false], Or and
        /// And fail and Negate passes.
        /// </summary>
        public static bool IsRequirementListFulfilled(List<bool> requirements, RivalsRequirementsConjuction conjuction) {
            if(requirements.Count <= 0) {
                //if no requirements are set, simply return true
                return true;
            }

            if(conjuction == RivalsRequirementsConjuction.Or) {
                foreach(var req in requirements) {
                    if(req == true) {
                        return true;
                    }
                }
                return false;
            }
            else if(conjuction == RivalsRequirementsConjuction.And) {
                foreach(var req in requirements) {
                    if(req == false) {
                        return false;
                    }
                }

                return true;
            }
            else if(conjuction == RivalsRequirementsConjuction.Negate) {
                foreach(var req in requirements) {
                    if(req == true) {
                        return false;
                    }
                }

                return true;
            }

            //non-vaild conjunction type given, return true
            return true;
        }

        /// <summary>
        /// Compares the player's total of the attribute, as counted by GetAttributeAmount, against
        /// the amount; equality counts, so a requirement of 2 is met by exactly 2.
        /// </summary>
        public static bool IsRequiredAttributeFulfilled(RivalsCardAttribute cardAttribute, int amount, RivalsPrincipalityState principality) {
            int attributeAmount = RivalsPrincipalityManager.regions.GetAttributeAmount(principality, cardAttribute);

            if(attributeAmount >= amount) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Passes if at least one card with this ID has a rotation state at or above the minimum,
        /// compared by enum order; with no such card in the principality it fails.
        /// </summary>
        public static bool IsRequiredRequiredCardWithRotationFulfilled(RivalsCardIds cardID, RotationStates minRotationState, RivalsPrincipalityState principality) {
            List<RivalsCardData> cardList = RivalsPrincipalityManager.cards.GetCardsOfType(principality, cardID);

            foreach(var card in cardList) {
                var cardState = card.GetCardState(principality);
                if(cardState.RotationState >= minRotationState) {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Counts the cards that GetHashedCardsByCategory returns for the category; an amount of 2
        /// is met by 2 or more cards, and an amount of 0 is met even with none.
        /// </summary>
        public static bool IsRequiredCardsByCategoryFulfilled(RivalsCardCategory category, int amount, RivalsPrincipalityState principality) {
            List<RivalsCardData> cardList = RivalsPrincipalityManager.cards.GetHashedCardsByCategory(principality, category);
            
            if(cardList.Count >= amount) {
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// Only the strength and trade advantage tokens are checked; any other token value passes.
        /// </summary>
        public static bool IsRequiredAdvantageTokenFulfilled(RivalsAdvantageTokens token, RivalsPrincipalityState principality) {
            if(token == RivalsAdvantageTokens.StrengthAdvantage && !principality.HasStrengthAdvantage) {
                return false;
            }

            if (token == RivalsAdvantageTokens.TradeAdvantage && !principality.HasTradeAdvantage) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Strict comparison: equal totals, such as 3 against 3, fail both this check and the
        /// less-than check below.
        /// </summary>
        public static bool IsRequiredMoreAttributeThanEnemyFulfilled(RivalsCardAttribute cardAttribute, RivalsPrincipalityState principality, RivalsPrincipalityState enemyPrincipality) {
            int attributeAmount = RivalsPrincipalityManager.regions.GetAttributeAmount(principality, cardAttribute);
            int enemyAttributeAmount = RivalsPrincipalityManager.regions.GetAttributeAmount(enemyPrincipality, cardAttribute);

            if(attributeAmount > enemyAttributeAmount) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Mirror of the more-than check; the player must have strictly less of the attribute than
        /// the enemy.
        /// </summary>
        public static bool IsRequiredLessAttributeThanEnemyFulfilled(RivalsCardAttribute cardAttribute, RivalsPrincipalityState principality, RivalsPrincipalityState enemyPrincipality) {
            int attributeAmount = RivalsPrincipalityManager.regions.GetAttributeAmount(principality, cardAttribute);
            int enemyAttributeAmount = RivalsPrincipalityManager.regions.GetAttributeAmount(enemyPrincipality, cardAttribute);

            if(attributeAmount < enemyAttributeAmount) {
                return true;
            }

            return false;
        }




        /// Special methods
        public static bool HasSpecialRequirement(RivalsGameCardDefinition cardDef) {
            // A definition counts as special only when its conjunction is none of And, Negate,
            // Empty or Or; Requirements must not be null here, which AreCardRequirementsFulfilled
            // ensures by checking first.
            if (cardDef.Requirements.Conjuction == RivalsRequirementsConjuction.And) {
                return false;
            }

            if (cardDef.Requirements.Conjuction == RivalsRequirementsConjuction.Negate) {
                return false;
            }

            if (cardDef.Requirements.Conjuction == RivalsRequirementsConjuction.Empty) {
                return false;
            }

            if(cardDef.Requirements.Conjuction == RivalsRequirementsConjuction.Or) {
                return false;
            }

            return true;
        }

        public static bool IsSpecialRequirementFulfilled(RivalsGameCardDefinition cardDef, CommonGameState commonGameState, int playerID, RivalsPrincipalityState principality) {

            // Only SpecialEopGoldCache has a check; any other special conjunction makes the card
            // fail.
            switch(cardDef.Requirements.Conjuction) {
                case RivalsRequirementsConjuction.SpecialEopGoldCache:
                    return IsSpecialRequirementFulfilled_GoldCache(cardDef, commonGameState, playerID, principality);
                default:
                    return false;
            }
        }


        /// <summary>
        /// Met when the player has at least one UnitHero card whose total strength points reach 1
        /// or more; the loop stops at the first such card.
        /// </summary>
        public static bool IsSpecialRequirementFulfilled_GoldCache(RivalsGameCardDefinition cardDef, CommonGameState commonGameState, int playerID, RivalsPrincipalityState principality) {
            List<RivalsCardData> cardList = RivalsPrincipalityManager.cards.GetHashedCardsByCategory(principality, RivalsCardCategory.UnitHero);

            foreach(var card in cardList) {
                var cardState = card.GetCardState(principality);
                int strengthPoints = cardState.GetTotalAttributesOfType(RivalsCardAttribute.StrengthPoint);
                if(strengthPoints >= 1) {
                    return true;
                }
            }
            
            return false;
        }

    }
}
