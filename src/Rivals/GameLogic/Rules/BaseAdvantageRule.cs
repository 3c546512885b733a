/*
 * Decides when the strength and trade advantages change hands between players 0 and 1, and applies
 * those changes. A player holds an advantage only with strictly more of the attribute than the
 * opponent and at least amountRequiredForAdvantage of it. A tie, or both players below the
 * threshold, clears both flags. Each attribute has an IsValid method, which compares the stored
 * flags on the principalities against the current totals, and an Apply method. The Apply method
 * records the previous holder in IntermediateState and then recomputes both flags by reference.
 */
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
    public class BaseAdvantageRule
    {
        /// <summary>
        /// Minimum amount of an attribute a player needs before holding its advantage; players
        /// below it lose any advantage they hold.
        /// </summary>
        public const int amountRequiredForAdvantage = 3;

        /// <summary>
        /// Reports whether the stored flags disagree with the current totals. Examples: 4 vs 2 with
        /// no holder gives true (player 0 should gain it). 3 vs 3 with player 1 holding gives true
        /// (the tie clears it). 2 vs 1 with player 0 holding gives true through the below-threshold
        /// check. 4 vs 2 with only player 0 holding gives false.
        /// </summary>
        static bool ShouldAdvantageChangeBePlayed(RivalsGameState gameState, RivalsCardAttribute attributeType, bool hasAdvantagePlayer0, bool hasAdvantagePlayer1)
        {
            RivalsPrincipalityState principality0 = gameState.GetPrincipalityStateForPlayer(0);
            RivalsPrincipalityState principality1 = gameState.GetPrincipalityStateForPlayer(1);
            
            int currentAttributeAmount0 = RivalsPrincipalityManager.regions.GetAttributeAmount(principality0, attributeType);
            int currentAttributeAmount1 = RivalsPrincipalityManager.regions.GetAttributeAmount(principality1, attributeType);

            // On a tie nobody may hold the advantage, so a change is due only if someone currently
            // holds it.
            if (currentAttributeAmount0 == currentAttributeAmount1)
            {
                if (hasAdvantagePlayer0 || hasAdvantagePlayer1)
                {
                    return true;
                }
            }
            else
            {
                // The leader gains the advantage only if they don't already hold it and have
                // reached the threshold. Example: 2 vs 0 is not enough.
                if (currentAttributeAmount0 > currentAttributeAmount1)
                {
                    if (!hasAdvantagePlayer0 && currentAttributeAmount0 >= amountRequiredForAdvantage)
                    {
                        return true;
                    }
                }
                else
                {
                    if (!hasAdvantagePlayer1 && currentAttributeAmount1 >= amountRequiredForAdvantage)
                    {
                        return true;
                    }
                }
            }
            // Runs after either branch, so a holder whose amount has dropped below 3 loses the
            // advantage even when nothing else changed.
            if (currentAttributeAmount0 < amountRequiredForAdvantage && hasAdvantagePlayer0)
            {
                return true;
            }
            if (currentAttributeAmount1 < amountRequiredForAdvantage && hasAdvantagePlayer1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes through ref parameters so one routine serves both the strength and trade flags.
        /// Example: 5 vs 3 sets player 0 true and player 1 false, while 2 vs 1 sets both false. The
        /// two UpdatePrincipality calls run after the assignment, so they see the new flags.
        /// </summary>
        static void ApplyAdvantageChangeToBoolReferences(RivalsGameState gameState, RivalsCardAttribute attributeType, ref bool hasAdvantagePlayer0, ref bool hasAdvantagePlayer1)
        {
            RivalsPrincipalityState principality0 = gameState.GetPrincipalityStateForPlayer(0);
            RivalsPrincipalityState principality1 = gameState.GetPrincipalityStateForPlayer(1);
            
            int currentAttributeAmount0 = RivalsPrincipalityManager.regions.GetAttributeAmount(principality0, attributeType);
            int currentAttributeAmount1 = RivalsPrincipalityManager.regions.GetAttributeAmount(principality1, attributeType);

            if (currentAttributeAmount0 == currentAttributeAmount1
                || (currentAttributeAmount0 < amountRequiredForAdvantage && currentAttributeAmount1 < amountRequiredForAdvantage))
            {
                hasAdvantagePlayer0 = false;
                hasAdvantagePlayer1 = false;
            }
            else if (currentAttributeAmount0 > currentAttributeAmount1)
            {
                hasAdvantagePlayer0 = true;
                hasAdvantagePlayer1 = false;
            }
            else
            {
                hasAdvantagePlayer0 = false;
                hasAdvantagePlayer1 = true;
            }

            RivalsPrincipalityManager.UpdatePrincipality(principality0);
            RivalsPrincipalityManager.UpdatePrincipality(principality1);
        }

        /// <summary>
        /// The result depends only on board totals and stored flags; action and
        /// validationBeforeApply are not used.
        /// </summary>
        public static bool IsValidStrengthAdvantage(Common.GameLogic.Model.CommonGameActionState action, RivalsGameState gameState, bool validationBeforeApply)
        {
            RivalsPrincipalityState principality0 = gameState.BoardState.Principalities[0];
            RivalsPrincipalityState principality1 = gameState.BoardState.Principalities[1];

            return ShouldAdvantageChangeBePlayed(gameState, RivalsCardAttribute.StrengthPoint, principality0.HasStrengthAdvantage, principality1.HasStrengthAdvantage);
        }

        /// <summary>
        /// Records, before recomputing, which player held the strength advantage, checking player 0
        /// first, or null if neither did. That value is the previous holder even if that player
        /// keeps the advantage after the recompute.
        /// </summary>
        public static void ApplyStrengthAdvantage(RivalsGameState gameState, RivalsGameActionState action)
        {
            RivalsPrincipalityState principality0 = gameState.BoardState.Principalities[0];
            RivalsPrincipalityState principality1 = gameState.BoardState.Principalities[1];

            if (principality0.HasStrengthAdvantage)
            {
                gameState.IntermediateState.LostStrengthAdvantagePlayer = 0;
            }
            else if (principality1.HasStrengthAdvantage)
            {
                gameState.IntermediateState.LostStrengthAdvantagePlayer = 1;
            }
            else
            {
                gameState.IntermediateState.LostStrengthAdvantagePlayer = null;
            }
            // Must come after the recording above, because the recompute overwrites the flags it
            // reads.
            ApplyAdvantageChangeToBoolReferences(gameState, RivalsCardAttribute.StrengthPoint, ref principality0.HasStrengthAdvantage, ref principality1.HasStrengthAdvantage);
        }

        /// <summary>
        /// Same test as the strength version, applied to trade points and the trade advantage
        /// flags.
        /// </summary>
        public static bool IsValidTradeAdvantage(Common.GameLogic.Model.CommonGameActionState action, RivalsGameState gameState, bool validationBeforeApply)
        {
            RivalsPrincipalityState principality0 = gameState.BoardState.Principalities[0];
            RivalsPrincipalityState principality1 = gameState.BoardState.Principalities[1];

            return ShouldAdvantageChangeBePlayed(gameState, RivalsCardAttribute.TradePoint, principality0.HasTradeAdvantage, principality1.HasTradeAdvantage);
        }

        /// <summary>
        /// Mirrors ApplyStrengthAdvantage for the trade advantage: it records the previous holder
        /// into LostTradeAdvantagePlayer, then recomputes both trade flags.
        /// </summary>
        public static void ApplyTradeAdvantage(RivalsGameState gameState, RivalsGameActionState action)
        {
            RivalsPrincipalityState principality0 = gameState.BoardState.Principalities[0];
            RivalsPrincipalityState principality1 = gameState.BoardState.Principalities[1];

            if (principality0.HasTradeAdvantage)
            {
                gameState.IntermediateState.LostTradeAdvantagePlayer = 0;
            }
            else if (principality1.HasTradeAdvantage)
            {
                gameState.IntermediateState.LostTradeAdvantagePlayer = 1;
            }
            else
            {
                gameState.IntermediateState.LostTradeAdvantagePlayer = null;
            }
            ApplyAdvantageChangeToBoolReferences(gameState, RivalsCardAttribute.TradePoint, ref principality0.HasTradeAdvantage, ref principality1.HasTradeAdvantage);
        }
    }
}
