/*
 * Decides who holds the largest army, based on each player's number of played knight development
 * cards. CreateActionState sets the bar at the current holder's played-knight count, or at 2 when
 * nobody holds the title. It gives the title to whichever player strictly beats that bar and flags
 * the overlay. Apply commits the resulting player id to the match. GetVirtualArmySizeOfPlayer
 * counts knight cards through GetCardsOfType instead of played ones, and it plays no part in
 * CreateActionState.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;
using System;

namespace Cyrevio.GameLogic.Rules {
    public class BaseCheckLargestArmyRule {

        static int NO_PLAYER = -1;
        static int LARGESTARMY_MINIMUM = 3;

        public static Boolean HasPlayerLargestArmy(CyrevioGameState gameState, int playerId) {
            return playerId == gameState.Match.LargestArmyPlayerId;
        }

        public static int GetArmySizeOfPlayer(CyrevioGameState gameState, int playerId) {
            int armySize = PlayerUtil.GetPlayedDevelopmentCardsOfType(gameState.Player[playerId], DevelopmentCardType.Knight).Count;
            return armySize;
        }

        public static int GetVirtualArmySizeOfPlayer(CyrevioGameState gameState, int playerId) {
            int armySize = PlayerUtil.GetCardsOfType(gameState.Player[playerId], DevelopmentCardType.Knight).Count;
            return armySize;
        }

        public static void Apply(CyrevioGameState gameState, CyrevioGameActionState actionState) {
            gameState.Match.LargestArmyPlayerId = actionState.AsLargestArmy.CurrentLargestArmyPlayerId;
        }

        public static LargestArmy_GameActionState CreateActionState(CommonGameState gameState) {
            var largestArmyActionState = LargestArmy_GameActionState.CreateEmpty();
            largestArmyActionState.NeedToShowOverlay = false;
            largestArmyActionState.CurrentLargestArmyPlayerId = gameState.CyrevioGameState.Match.LargestArmyPlayerId;
            largestArmyActionState.PreviousLargestArmyPlayerId = largestArmyActionState.CurrentLargestArmyPlayerId;

            // Without a holder, a player needs 3 played knights. With a holder, a player needs
            // more than the holder, so 3 against 3 keeps the title where it is.
            int armySize = LARGESTARMY_MINIMUM - 1;
            if (largestArmyActionState.CurrentLargestArmyPlayerId != NO_PLAYER) {
                armySize = PlayerUtil.GetPlayedDevelopmentCardsOfType(gameState.CyrevioGameState.Player[largestArmyActionState.CurrentLargestArmyPlayerId], DevelopmentCardType.Knight).Count;
            }

            for (int i = 0; i < gameState.CyrevioGameState.Player.Count; i++) {
                // The holder is compared as well, but cannot beat their own count, so they never
                // set the overlay flag.
                int playerArmySize = PlayerUtil.GetPlayedDevelopmentCardsOfType(gameState.CyrevioGameState.Player[i], DevelopmentCardType.Knight).Count;
                if (playerArmySize > armySize) {
                    armySize = playerArmySize;
                    largestArmyActionState.CurrentLargestArmyPlayerId = i;
                    largestArmyActionState.NeedToShowOverlay = true;
                }
            }
            return largestArmyActionState;
        }
    }
}
