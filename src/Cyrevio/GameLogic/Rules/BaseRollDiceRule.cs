/*
 * Produces and records dice rolls. GenerateDiceState and GenerateCakDiceState build two or three
 * die values, either from a FastRandom or, when the dice stack option is on, from the front entry
 * of a shuffled stack. Apply stores the values in the match once per turn, updates dice statistics
 * and then advances the stack. Generating reads DiceStack[0] without removing it and only Apply
 * removes it, so each generated stack roll must be applied before the next roll is generated, or
 * the next roll repeats the same entry.
 */
using System.Linq;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using System.Collections.Generic;
using Common.GameLogic.Model;
using Cyrevio.Helper;

namespace Cyrevio.GameLogic.Rules
{
    public static class BaseRollDiceRule
    {
        /// <summary>
        /// Indices into Match.DiceValues; DiceEvent is the third value, which exists only in
        /// three-die rolls.
        /// </summary>
        public enum DiceId
        {
            DiceA,
            DiceB,
            DiceEvent,
        }
        
        /// <summary>
        /// Only the active player may roll.
        /// </summary>
        public static bool IsValid(int playerId, CyrevioGameState gameState)
        {
            return gameState.Match.GetActivePlayerId(gameState) == playerId;
        }

        public static void Apply(CommonGameState gameState, CyrevioGameActionState action)
        {
            // Values are stored only when no roll is recorded for the turn; a second Apply does
            // nothing until BaseEndTurnRule.EndTurnByPlayer clears DiceValues.
            if (gameState.CyrevioGameState.Match.DiceValues == null || (gameState.CyrevioGameState.Match.DiceValues != null && gameState.CyrevioGameState.Match.DiceValues.Count == 0))
            {
                // A new list is built from the action's values, so the match does not hold the
                // action's own list.
                gameState.CyrevioGameState.Match.DiceValues = new List<int>(action.AsBaseRollDice.DiceValues);
                CyrevioStatisticHelper.UpdateDiceStatistic(gameState.CyrevioGameState, action);

                ApplyDiceStack(gameState);
            }
        }

        /// <summary>
        /// With the stack on, removes the front entry that GetFromDiceStack and GetFromDiceStackCak
        /// read. When the last entry is used, a full new stack is built from
        /// gameState.CreateRNG(36).
        /// </summary>
        private static void ApplyDiceStack(CommonGameState gameState)
        {
            if (gameState.CyrevioGameState.StaticState.DiceStackActive.GetValueOrDefault(false) == true)
            {
                gameState.CyrevioGameState.DiceStack.RemoveAt(0);
                if (gameState.CyrevioGameState.DiceStack.Count == 0)
                    gameState.CyrevioGameState.DiceStack = GenerateTotalDiceStack(gameState.CreateRNG(36));
            }
        }

        public static Base_RollDice_GameActionState GenerateDiceState(CommonGameState gameState)
        {
            var diceState = Base_RollDice_GameActionState.CreateEmpty();

            if (gameState.CyrevioGameState.StaticState.DiceStackActive.GetValueOrDefault(false) == true)
            {
                diceState.DiceValues = GetFromDiceStack(gameState);
            }
            else
            {
                // The RNG comes from the context's NextUniqueId, or 0 if it is unset.
                diceState.DiceValues = GenerateDices(gameState.CreateRNG(gameState.ContextState.NextUniqueId.GetValueOrDefault( 0)));
            }
            return diceState;
        }

        public static Base_RollDice_GameActionState GenerateCakDiceState(CommonGameState gameState)
        {
            var diceState = Base_RollDice_GameActionState.CreateEmpty();

            if (gameState.CyrevioGameState.StaticState.DiceStackActive.GetValueOrDefault(false) == true)
            {
                // In stack mode the first two dice come from the stack entry and only the third
                // die is random.
                diceState.DiceValues = GetFromDiceStackCak(gameState);
            }
            else
            {
                diceState.DiceValues = GenerateDicesCaK(gameState.CreateRNG(gameState.ContextState.NextUniqueId.GetValueOrDefault(0)));
            }
            return diceState;
        }

        /// <summary>
        /// Uses three draws from the generator, so the second die comes from the third draw. In
        /// GenerateDicesCaK the three dice take three draws in a row.
        /// </summary>
        public static List<int> GenerateDices(FastRandom random)
        {
            var listDices = new List<int>();

            // Würfeln
            listDices.Add(random.Next(1, 7));
            random.NextInt(); // Give random some more space before starting next number
            listDices.Add(random.Next(1, 7));

            return listDices;
        }

        public static List<int> GenerateDicesCaK(FastRandom random)
        {
            var listDices = new List<int>();

            // Würfeln
            listDices.Add(random.Next(1, 7));
            listDices.Add(random.Next(1, 7));
            listDices.Add(random.Next(1, 7));

            return listDices;
        }

        private static List<int> GetFromDiceStack(CommonGameState gameState)
        {
            var value = gameState.CyrevioGameState.DiceStack[0];
            var listDices = new List<int>();
            listDices.Add(value.DiceOne);
            listDices.Add(value.DiceTwo);

            return listDices;
        }
        /// <summary>
        /// The third die uses gameState.CreateRNG(36), the same call that rebuilds the stack, so in
        /// stack mode it does not depend on NextUniqueId.
        /// </summary>
        private static List<int> GetFromDiceStackCak(CommonGameState gameState)
        {
            var value = gameState.CyrevioGameState.DiceStack[0];
            var listDices = new List<int>();
            
            listDices.Add(value.DiceOne);
            listDices.Add(value.DiceTwo);

            // addtional third die
            var random = gameState.CreateRNG(36);
            listDices.Add(random.Next(1, 7));

            return listDices;
        }

        public static int GenerateOneDiceValue(FastRandom random)
        {
            return random.Next(1, 7);
        }

        /// <summary>
        /// Needs at least three dice values, as from a CaK roll. Event die 1 gives Science, 2
        /// Politic, 3 Trade, and 4, 5 or any other value Barbarian.
        /// </summary>
        public static EventDiceState GetEventDiceState(CyrevioGameState gameState)
        {
            switch (gameState.Match.DiceValues[(int)DiceId.DiceEvent])
            {
                    case 1 : return EventDiceState.Science;
                    case 2 : return EventDiceState.Politic;
                    case 3 : return EventDiceState.Trade;
                    case 4 : return EventDiceState.Barbarian;
                    case 5 : return EventDiceState.Barbarian;
                    default: return EventDiceState.Barbarian;
            }
        }

        #region Dice Stack

        /// <summary>
        /// Joins two separately shuffled half stacks and shuffles the result, giving 36 entries.
        /// Each half holds 18 different ordered pairs, so a given pair can appear 0, 1 or 2 times
        /// in the full stack.
        /// </summary>
        public static List<DiceValue> GenerateTotalDiceStack(FastRandom random)
        {
            var stack1 = GenerateDiceStack(random);
            var stack2 = GenerateDiceStack(random);

            var totalStack = new List<DiceValue>();
            totalStack.AddRange(stack1);
            totalStack.AddRange(stack2);

            random.ShuffleList<DiceValue>(ref totalStack);

            return totalStack;
        }

        /// <summary>
        /// Builds all 36 ordered pairs (y, x) with both values from 1 to 6, shuffles them and drops
        /// the first 18, so a random 18 remain.
        /// </summary>
        private static List<DiceValue> GenerateDiceStack(FastRandom random)
        {
            var stack = new List<DiceValue>();

            for (int y = 1; y <= 6; y++)
            {
                for (int x = 1; x <= 6; x++)
                {
                    var value = new DiceValue();
                    value.DiceOne = y;
                    value.DiceTwo = x;
                    stack.Add(value);
                }
            }

            random.ShuffleList<DiceValue>(ref stack);

            // Remove 1/x elements from array
            stack.RemoveRange(0, 18);

            return stack;
        }
        #endregion
    }
}
