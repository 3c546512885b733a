/*
 * Builds the dice choice offered by the Alchemist card and writes the chosen dice as the match's
 * roll.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;

namespace Cyrevio.GameLogic.Rules
{
    public static class CakProgressCardAlchemistRule
    {
        public static SelectDiceValue_GameAction CreateDiceState(FastRandom random)
        {
            var action =  SelectDiceValue_GameAction.CreateEmpty();

            // White and red are preset to 1, while the event die is drawn from the given random
            // source.
            action.WhiteDice = 1;
            action.RedDice = 1;
            action.EventDice = BaseRollDiceRule.GenerateOneDiceValue(random);

            return action;
        }
        public static bool IsValid(CyrevioGameState gameState, int playerId)
        {
            if (gameState.Match.GetActivePlayerId(gameState) != playerId)
            {
                return false;
            }

            return true;
        }

        public static void Apply(CyrevioGameState gameState, CyrevioGameActionState actionState)
        {
            if (gameState.Match.DiceValues == null)
            {
                gameState.Match.DiceValues = new System.Collections.Generic.List<int>();
            }

            // Old values are cleared, so afterwards the list holds exactly three entries in the
            // order white, red, event.
            gameState.Match.DiceValues.Clear();
            gameState.Match.DiceValues.Add(actionState.AsSelectDices.WhiteDice);
            gameState.Match.DiceValues.Add(actionState.AsSelectDices.RedDice);
            gameState.Match.DiceValues.Add(actionState.AsSelectDices.EventDice);

        }
    }
}
