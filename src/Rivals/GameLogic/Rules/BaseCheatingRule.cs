/*
 * Debug cheat actions. Apply dispatches on the cheat type: the dice and event cheats change the
 * game state at once, while the turn-resource and draw-card cheats only set public static flags,
 * of which this class itself reads only isActiveAiDrawCard. The draw cheat moves selected cards
 * from a draw stack into a hand and records them in AiData. The turn-resource cheat steps a
 * resource region's rotation and wraps it back to zero. Every validation here requires the acting
 * player to be the active player.
 */
namespace Rivals.GameLogic.Rules
{
    using System.Collections.Generic;
    using Rivals.AI;
    using Rivals.GameLogic.Model;
    using Rivals.GameLogic.Model.Cheating;
    using UnityEngine;

    public static class BaseCheatingRule
    {
        /// <summary>
        /// These flags are static, so they are shared by every game state in the process and keep
        /// their values until a cheat changes them.
        /// </summary>
        public static bool isActiveTurnResource = false;
        public static bool isActiveDrawCard;
        public static bool isActiveAiDrawCard;

        public static bool IsValidCheatDrawACard(RivalsGameActionState action, bool validationBeforeApply, RivalsGameState gameState, int playerID)
        {
            if (gameState.MatchState.GetActivePlayerId(gameState) != playerID)
            {
                return false;
            }

            if (validationBeforeApply)
            {
                // Both the stack-draw check and the card-selection check must pass before the
                // selected indices are used.
                if (!BaseDrawCardRule.CanSelectedCardsBeDrawnFromStack(gameState, action))
                {
                    return false;
                }

                if (!BaseStackSearchRule.IsCardSelectionValid(gameState, action))
                {
                    return false;
                }
            }

            return true;
        }

        public static void ApplyCheatDrawACard(RivalsGameState gameState, RivalsGameActionState action, int playerID)
        {
            var stackIndex = action.DrawSelectedCards.DrawStackIndex;
            var cardList = gameState.DrawStacks[stackIndex].Cards;

            // Replaces any earlier AiData with a fresh one that lists the cards and stack affected
            // by this draw.
            action.AiData = AIData.CreateEmpty();

            // With the AI flag set, the drawn cards go to the AI player's hand, even though
            // validation checked the acting player.
            if (isActiveAiDrawCard)
            {
                playerID = RivalsAiUtils.GetAiPlayerIndex();
            }

            // The indices refer to the stack as it was. Cards are only removed afterwards by
            // RemoveSelectedCardIndicesFromStack, so removing them inside this loop would shift
            // later indices.
            foreach (var index in action.DrawSelectedCards.SelectedCardIndices)
            {
                var drawnCard = cardList[index];
                gameState.PlayerState[playerID].HandCards.Add(drawnCard);

                action.AiData.AffectedCardsForAI.Add(drawnCard.CardData);
            }

            action.AiData.AffectedStackForAI.Add(stackIndex);

            BaseDrawCardRule.RemoveSelectedCardIndicesFromStack(action, cardList);
        }

        public static bool IsValidCheatTurnResourceField(RivalsGameActionState action, bool validationBeforeApply, RivalsGameState gameState, int playerID)
        {
            if (gameState.MatchState.GetActivePlayerId(gameState) != playerID)
            {
                return false;
            }

            if (validationBeforeApply)
            {
                if (action.ChosenBoardCard == null)
                {
                    return false;
                }

                if (!action.ChosenBoardCard.CardData.IsResource())
                {
                    return false;
                }
            }

            return true;
        }

        public static void ApplyCheatTurnResourceField(RivalsGameState gameState, RivalsGameActionState action, int playerID)
        {
            // The principality is the card owner's, or player 0's when the owner is null, not
            // necessarily the acting player's.
            var principality = gameState.BoardState.Principalities[action.ChosenBoardCard.CardData.OwnerPlayerID.GetValueOrDefault()];
            var card = action.ChosenBoardCard.CardData.GetCardState(principality);

            // Cycles the resource amount: a card whose rotation gives 3 or more is reset to 0, and
            // any other card is rotated one step further. Example: 1 becomes 2, 3 becomes 0.
            if (card.GetTotalAttributeAmountFromRotation() >= 3)
            {
                card.SetRotation(0, principality);
            }
            else
            {
                card.IncreaseRotation(1, principality);
            }
        }

        /// <summary>
        /// Only the active player check applies; the action and the validationBeforeApply flag are
        /// not looked at.
        /// </summary>
        public static bool IsValid(RivalsGameActionState action, bool validationBeforeApply, RivalsGameState gameState, int playerID)
        {
            return gameState.MatchState.GetActivePlayerId(gameState) == playerID;
        }

        public static void Apply(RivalsGameState gameState, RivalsGameActionState actionState, int playerID)
        {
            var cheatAction = actionState.AsCheatingState.CheatAction;
            if (cheatAction == CheatAction.DiceResult)
            {
                ApplyCheatDiceRoll(gameState, actionState, playerID);
            }
            else if (cheatAction == CheatAction.EventCard)
            {
                ApplyCheatEventCard(gameState, actionState, playerID);
            }
            else if (cheatAction == CheatAction.TurnResources)
            {
                var cheatState = actionState.AsCheatingState;
                // Any parameter count other than exactly one leaves the flag unchanged without a
                // message.
                if (cheatState.ParameterList.Count == 1)
                {
                    // Any value other than On turns the turn-resource cheat off.
                    isActiveTurnResource = cheatState.ParameterList[0].GameStateValue == GameStateValues.On;
                }
            }
            else if (cheatAction == CheatAction.DrawCard)
            {
                var cheatState = actionState.AsCheatingState;
                if (cheatState.ParameterList.Count == 1)
                {
                    // On enables drawing for the player, Ai enables drawing into the AI's hand,
                    // and any other value disables both.
                    switch (cheatState.ParameterList[0].GameStateValue)
                    {
                        case GameStateValues.On:
                            isActiveDrawCard = true;
                            isActiveAiDrawCard = false;
                            break;
                        case GameStateValues.Ai:
                            isActiveDrawCard = true;
                            isActiveAiDrawCard = true;
                            break;
                        default:
                            isActiveDrawCard = false;
                            isActiveAiDrawCard = false;
                            break;
                    }
                }
            }
        }

        public static void ApplyCheatDiceRoll(RivalsGameState gameState, RivalsGameActionState action, int playerID)
        {
            var cheatState = action.AsCheatingState;

            // Expects one Dice parameter whose Amount list holds the production die value first
            // and the event die second. With fewer than two amounts it logs a warning and leaves
            // both dice unchanged.
            if (cheatState.ParameterList.Count == 1 && cheatState.ParameterList[0].GameStateValue == GameStateValues.Dice)
            {
                var amount = cheatState.ParameterList[0].Amount;

                if (amount.Count < 2)
                {
                    Debug.LogWarning("The dice cheat requires two arguments: Parameter #1: first dice is a number, Parameter #2: is a symbol. " +
                                     "Please take a look in the documentation for more details!");
                    return;
                }

                gameState.MatchState.DieProduction = amount[0];
                gameState.MatchState.DieEvent = amount[1];
            }
        }

        public static void ApplyCheatEventCard(RivalsGameState gameState, RivalsGameActionState action, int playerID)
        {
            var cheatState = action.AsCheatingState;

            if (cheatState.ParameterList.Count == 1)
            {
                // Each listed event value maps to the matching card id; any other value does
                // nothing.
                switch (cheatState.ParameterList[0].GameStateValue)
                {
                    case GameStateValues.Feud:
                        AddCard(RivalsCardIds.Feud, gameState, action, playerID);
                        break;

                    case GameStateValues.FraternalFeuds:
                        AddCard(RivalsCardIds.FraternalFeuds, gameState, action, playerID);
                        break;

                    case GameStateValues.TradeShipRace:
                        AddCard(RivalsCardIds.TradeShipsRace, gameState, action, playerID);
                        break;

                    case GameStateValues.Invention:
                        AddCard(RivalsCardIds.Invention, gameState, action, playerID);
                        break;

                    case GameStateValues.TravelingMerchant:
                        AddCard(RivalsCardIds.TravelingMerchant, gameState, action, playerID);
                        break;

                    case GameStateValues.YearOfPlenty:
                        AddCard(RivalsCardIds.YearOfPlenty, gameState, action, playerID);
                        break;

                    case GameStateValues.Yule:
                        AddCard(RivalsCardIds.Yule, gameState, action, playerID);
                        break;

                    case GameStateValues.EOP_Plague:
                        AddCard(RivalsCardIds.EOP_Plague, gameState, action, playerID);
                        break;

                    case GameStateValues.EOG_GiftForThePrince:
                        AddCard(RivalsCardIds.EOG_GiftForThePrince, gameState, action, playerID);
                        break;

                    case GameStateValues.EOT_Riots:
                        AddCard(RivalsCardIds.EOT_Riots, gameState, action, playerID);
                        break;
                }
            }
        }

        /// <summary>
        /// Inserts a copy of every scenario event card with the matching id at index 0 of the event
        /// stack, so the scenario cards stay in place. If several match, the last one found ends up
        /// first; if none match, the stack is unchanged.
        /// </summary>
        private static void AddCard(RivalsCardIds id, RivalsGameState gameState, RivalsGameActionState action, int playerID)
        {
            foreach (var card in gameState.ScenarioEventCards.Cards)
            {
                if (id == card.CardData.ThemeCardDefinition.Id)
                {
                    gameState.EventStack.Cards.Insert(0, card.Copy());
                }
            }
        }
    }
}
