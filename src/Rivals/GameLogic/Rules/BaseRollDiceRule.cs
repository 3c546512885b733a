/*
 * Handles the two dice: the production die, which selects the region cards that yield resources,
 * and the event die, which selects a turn event. GenerateDice builds the value pair from an RNG
 * created from the game state and keeps any die already fixed. Apply writes the values into the
 * match state only for dice not yet set.
 */
using System.Collections.Generic;
using Rivals.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;
using UnityGameBase.Core.Globalization;

namespace Rivals.GameLogic.Rules {
    public static class BaseRollDiceRule {
        public const int minimumDiceValue = 1;
        public const int maximumDiceValue = 6;

        public static bool IsValid(int playerId, RivalsGameState gameState) {
            // Rolling is allowed only for the active player, and only once the game has started.
            return gameState.MatchState.GetActivePlayerId(gameState) == playerId && gameState.MatchState.IsGameStarted;
        }

        public static void Apply(RivalsGameState gameState, RivalsGameActionState action) {
            // A die that is already set is never overwritten, so a second Apply for the same roll
            // leaves the first values in place.
            if (!gameState.MatchState.DieProduction.HasValue) {
                // Values are read by DieType index, so the list built by GenerateDice must hold
                // the production value at DieType.Produce and the event value at DieType.Event.
                gameState.MatchState.DieProduction = action.RolledDice.DiceValues[(int)DieType.Produce];
            }

            if (!gameState.MatchState.DieEvent.HasValue) {
                gameState.MatchState.DieEvent = action.RolledDice.DiceValues[(int)DieType.Event];
            }
        }

        public static bool HasDiceEventShown(RivalsGameState gameState, DiceEventType diceEvent) {
            return gameState.MatchState.DieEvent.Value == (int)diceEvent;
        }

        public static int GetRandomDieValue(CommonGameState gameState) {
            var rng = gameState.CreateRNG(7); // 7 is just a random salt (different from ActivePlayerId)
            // The upper bound is passed as maximumDiceValue + 1, that is 7, with minimumDiceValue
            // as the lower bound.
            return rng.Next(minimumDiceValue, maximumDiceValue + 1);
        }

        public static List<int> GenerateDice(CommonGameState gameState) {
            FastRandom random = gameState.CreateRNG(7); // 7 is just a random salt (different from ActivePlayerId)
            var diceValues = new List<int>();
            // A die that is already set keeps its value and uses no random draw, so the event die
            // then takes the first draw.
            int productionDie = gameState.RivalsGameState.MatchState.DieProduction.HasValue ? gameState.RivalsGameState.MatchState.DieProduction.Value : random.Next(minimumDiceValue, maximumDiceValue + 1);
            diceValues.Add(productionDie);
            int eventDie = gameState.RivalsGameState.MatchState.DieEvent.HasValue ? gameState.RivalsGameState.MatchState.DieEvent.Value : random.Next(minimumDiceValue, maximumDiceValue + 1);
            diceValues.Add(eventDie);
            return diceValues;
        }

        public static string GetEventDiceResultTextFromValue(int diceValue) {
            // Maps event die faces to localized gamelog texts; faces 5 and 6 share the event-card
            // text, and any value outside 1 to 6 falls back to a fixed unlocalized string.
            switch(diceValue) {
                case 1:
                    return (string)new LString("rivals_gamelog_dice_result_robber");
                case 2:
                    return (string)new LString("rivals_gamelog_dice_result_trade");
                case 3:
                    return (string)new LString("rivals_gamelog_dice_result_celebration");
                case 4:
                    return (string)new LString("rivals_gamelog_dice_result_plentiful_harvest");
                case 5:
                    return (string)new LString("rivals_gamelog_dice_result_event_card");
                case 6:
                    return (string)new LString("rivals_gamelog_dice_result_event_card");
                default:
                    return "Event dice result: KNF!";
            }
        }
    }
}
