/*
 * Tracks which board card's active skill is in use and how many charges each card has spent, all
 * in the game's intermediate state. ApplyEnterActiveCardSkill records the chosen card's grid
 * position. UseSkillChargeAndResetLastPlayedSkill later reads that position back, adds one charge
 * for that card, logs it as the played card and clears the position, while
 * ApplyResetLastSelectedActiveSkillCard clears it without spending a charge.
 * ClearIntermediateStateActiveSkillChargesUsed resets the per-card counts, and
 * GetCardDataListWithChargesLeft narrows a player's active skills to cards that can still be used.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using System.Collections.Generic;

namespace Rivals.GameLogic.Rules
{

    public static class BaseActiveSkillCommonRule
    {
        /// <summary>
        /// Stores only the grid position, not the card, so action.ChosenBoardCard must already be
        /// set, for example by SuccessfullyStoredSelectedCard.
        /// </summary>
        public static void ApplyEnterActiveCardSkill(RivalsGameState gameState, RivalsGameActionState action, int playerID)
        {
            gameState.IntermediateState.LastSelectedActiveSkillCard = action.ChosenBoardCard.CardData.GridPosition;
        }

        public static void ApplyResetLastSelectedActiveSkillCard(RivalsGameState gameState, RivalsGameActionState action, int playerID)
        {
            gameState.IntermediateState.LastSelectedActiveSkillCard = null;
        }

        public static void UseSkillChargeAndResetLastPlayedSkill(RivalsGameState gameState, RivalsGameActionState action, int playerID)
        {
            RivalsPrincipalityState playerPrincipality = gameState.BoardState.Principalities[playerID];
            // Depends on ApplyEnterActiveCardSkill having run first, because the card is found
            // through the stored grid position.
            RivalsCardData playedCardData = RivalsPrincipalityManager.cards.GetCardAtPosition(playerPrincipality, gameState.IntermediateState.LastSelectedActiveSkillCard).CardData;
            // The first use of a card adds an entry of 0, so the increment below makes it 1 and a
            // second use makes it 2; counts are kept per card data.
            if (!gameState.IntermediateState.ActiveSkillUsedCharges.ContainsKey(playedCardData)) 
            {
                gameState.IntermediateState.ActiveSkillUsedCharges.Add(playedCardData, 0);
            }
            gameState.IntermediateState.ActiveSkillUsedCharges[playedCardData]++;
            action.GamelogData = BaseGamelogData.CreateEmpty();
            // The card is looked up again here, before the next line clears the position it is
            // looked up by.
            action.GamelogData.PlayedCard = RivalsPrincipalityManager.cards.GetCardAtPosition(playerPrincipality, gameState.IntermediateState.LastSelectedActiveSkillCard);
            gameState.IntermediateState.LastSelectedActiveSkillCard = null;
        }

        /// <summary>
        /// Creates the dictionary when it is null and otherwise empties it in place, so the charge
        /// count of every card restarts from nothing.
        /// </summary>
        public static void ClearIntermediateStateActiveSkillChargesUsed(RivalsGameState gameState)
        {
            if (gameState.IntermediateState.ActiveSkillUsedCharges == null)
            {
                gameState.IntermediateState.ActiveSkillUsedCharges = new Dictionary<RivalsCardData, int>();
            }
            else
            {
                gameState.IntermediateState.ActiveSkillUsedCharges.Clear();
            }
        }

        public static List<RivalsCardData> GetCardDataListWithChargesLeft(RivalsGameState gameState, List<RivalsSkillActive> activeSkillDataList, int playerID)
        {
            // A null or empty skill list gives null rather than an empty list, so callers must
            // handle both results.
            if (activeSkillDataList == null || activeSkillDataList.Count <= 0)
            {
                return null;
            }
            
            RivalsPrincipalityState principality = gameState.GetPrincipalityStateForPlayer(playerID);
            List<RivalsCardData> cardList = new List<RivalsCardData>();
            foreach (RivalsSkillActive skillData in activeSkillDataList)
            {
                // Each skill is matched to its card through the skill's grid position in this
                // player's principality.
                RivalsGameCardState cardState = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, skillData.GridPosition);
                if (RivalsPrincipalityManager.activeSkills.HasActiveSkillChargesLeft(principality, gameState, skillData.SkillID, cardState.CardData))
                {
                    cardList.Add(cardState.CardData);
                }
            }

            return cardList;
        }

        public static bool SuccessfullyStoredSelectedCard(RivalsGameActionState action, RivalsGameCardState card, 
                                                          RivalsCardIds requiredCardID)
        {
            // On a mismatch the action is left unchanged and false is returned.
            if (card.CardData.ThemeCardDefinition.Id != requiredCardID)
            {
                return false;
            }
            action.ChosenBoardCard = card;
            return true;
        }
    }
}
