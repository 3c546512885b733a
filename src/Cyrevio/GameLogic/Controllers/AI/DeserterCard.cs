/*
 * Decides whether the AI plays the Deserter progress card and which opponent it targets. The
 * constructor asks the deserter rule which opponents are eligible and ranks the card higher during
 * a barbarian emergency. It sets ShouldPlay if any of three knight-strength tests passes, then
 * picks a victim. SetupAction passes that victim to the action only when the action offers a
 * player selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Controllers.AI
{
    internal class DeserterCard : ProgressCard
    {
        /// <summary>
        /// -1 means no victim. It stays -1 when the deserter rule returns no eligible opponents,
        /// and SetupAction passes it on unchanged.
        /// </summary>
        private int victimId = -1;

        public DeserterCard(CyrevioPlayerDataCache aiData)
            : base(aiData)
        {
            var possiblePlayers = CakProgressCardDeserterRule.GetPossiblePlayers(aiData.GameState, aiData.OpponentIds);
            // The higher decision number applies only when a barbarian emergency exists and at
            // least one opponent is eligible.
            if (ProgressCards.HasBarbarianEmergency(aiData) && possiblePlayers.Count > 0)
            {
                DecisionNr = 53;
            }
            else
            {
                DecisionNr = 26;
            }
            SequenceNr = 170;
            Type = ProgressCardType.Deserter;
            // The victim is chosen after this, whatever value ShouldPlay takes.
            ShouldPlay = CanTakeOverKnight(aiData) || OpponentIsCloseToWinAndHasStrongestArmy(aiData, possiblePlayers) || OpponentLosesLeadAfterLosingWeakestKnight(aiData, possiblePlayers);
            victimId = ChooseVictim(aiData, possiblePlayers);
        }

        /// <summary>
        /// True when the AI's own inventory holds at least one knight piece of weak, strong or
        /// mighty type.
        /// </summary>
        private bool CanTakeOverKnight(CyrevioPlayerDataCache aiData)
        {
            var list = InventoryOperations.GetGamePiecesOfTypes(new List<GamePieceType> {GamePieceType.Knight_Weak, GamePieceType.Knight_Strong, GamePieceType.Knight_Mighty},
                                                                aiData.PlayerId, aiData.GameState);

            return (list.Count > 0);
        }

        /// <summary>
        /// True when any opponent tied for the highest hypothetical knight strength passes
        /// EndGame.OpponentNeedsVPToWin with a threshold of 2.
        /// </summary>
        private bool OpponentIsCloseToWinAndHasStrongestArmy(CyrevioPlayerDataCache aiData, List<int> opponents)
        {
            var leadingBaronPlayers = GetPlayersWithHighestKnightStrength(aiData, opponents);
            foreach (var leadingBaronPlayer in leadingBaronPlayers)
            {
                if (EndGame.OpponentNeedsVPToWin(aiData, leadingBaronPlayer, 2))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Takes the strongest opponents as leaders, then finds the strongest among all other
        /// players, the AI included. Returns false if the AI already outranks the leaders, and true
        /// if no other player remains. Otherwise returns true when a leader's strength minus its
        /// weakest knight falls to or below the runner-up or the AI. Example: a leader at 6 with a
        /// weakest knight of 1 drops to 5, so a runner-up at 5 gives true.
        /// </summary>
        private bool OpponentLosesLeadAfterLosingWeakestKnight(CyrevioPlayerDataCache aiData, List<int> opponents)
        {
            var myPlayerBaronPlayers = GetPlayersWithHighestKnightStrength(aiData, aiData.OpponentIds);
            var opponentPlayers = aiData.PlayerIds.Except(myPlayerBaronPlayers).ToList();
            var opponentBaronPlayers = GetPlayersWithHighestKnightStrength(aiData, opponentPlayers);

            var myKnightStrength = CakBarbarianRule.GetKnightStrengthByPlayer(aiData.GameState, aiData.PlayerId, true);
            if (myPlayerBaronPlayers.Count > 0 && myKnightStrength > CakBarbarianRule.GetKnightStrengthByPlayer(aiData.GameState, myPlayerBaronPlayers[0], true))
                return false;

            if (opponentBaronPlayers.Count == 0)
                return true;

            var opponentStrength = CakBarbarianRule.GetKnightStrengthByPlayer(aiData.GameState, opponentBaronPlayers[0], true);

            foreach (var myPlayer in myPlayerBaronPlayers)
            {
                var knightStrength = CakBarbarianRule.GetKnightStrengthByPlayer(aiData.GameState, myPlayer, true);
                var weakestKnight = CakBarbarianRule.GetWeakestKnightValueOfPlayer(aiData.GameState, myPlayer);
                var strengthDiff = knightStrength - weakestKnight;
                if (strengthDiff <= opponentStrength)
                    return true;
                if (strengthDiff <= myKnightStrength)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns every player tied for the highest hypothetical knight strength. The maximum
        /// starts at 0, so players at 0 are kept when nobody is stronger. Example: strengths 3, 5,
        /// 5 return the last two players; an empty input returns an empty list.
        /// </summary>
        private List<int> GetPlayersWithHighestKnightStrength(CyrevioPlayerDataCache aiData, List<int> opponents)
        {
            List<int> players = new List<int>();
            int maxStrength = 0;
            foreach (var opponent in opponents)
            {
                var hypotheticalKnightStrength = CakBarbarianRule.GetKnightStrengthByPlayer(aiData.GameState, opponent, true);
                if (hypotheticalKnightStrength < maxStrength)
                    continue;
                if (hypotheticalKnightStrength > maxStrength)
                {
                    maxStrength = hypotheticalKnightStrength;
                    players.Clear();
                }
                players.Add(opponent);
            }
            return players;
        }

        /// <summary>
        /// Opponents with only strong knights are added to ChooseLowest, keyed by their sympathy
        /// value. If none qualify, the leading players are added instead. If neither step adds
        /// anyone, the first eligible opponent is used.
        /// </summary>
        private int ChooseVictim(CyrevioPlayerDataCache aiData, List<int> opponents)
        {
            if (opponents.Count == 0)
                return -1;

            // First option : player with only strong knights
            var onlyStrongKnights = new ChooseLowest<int>(0);
            foreach (var opponent in opponents)
            {
                if (HasOnlyStrongKnights(aiData, opponent))
                {
                    onlyStrongKnights.Add(opponent, Sympathy.GenerateSympathyForOpponent(aiData, opponent), double.MaxValue, double.MaxValue);
                }
            }

            if (!onlyStrongKnights.HasLowest)
            {
                var leadingplayers = EndGame.GetLeadingPlayers(aiData, opponents);
                foreach (var leadingPlayer in leadingplayers)
                {
                    onlyStrongKnights.Add(leadingPlayer, Sympathy.GenerateSympathyForOpponent(aiData, leadingPlayer), double.MaxValue, double.MaxValue);
                }
            }
            return (onlyStrongKnights.HasLowest ? onlyStrongKnights.Lowest : opponents[0]);
        }

        /// <summary>
        /// Returns false as soon as a unit with knight strength value 1 turns up. Returns true only
        /// if at least one unit has a value above 1. Units with value 0 do not affect the result.
        /// </summary>
        private bool HasOnlyStrongKnights(CyrevioPlayerDataCache aiData, int opponentId)
        {
            var pieces = BoardQuery.GetAllUnitsByPlayer(aiData.GameState, opponentId);
            var hasStrongKnight = false;

            foreach (var piece in pieces)
            {
     
                if (CakBarbarianRule.GetKnightStrengthValue(piece.Piece.Type) == 1)
                {
                    return false;
                }
                if (CakBarbarianRule.GetKnightStrengthValue(piece.Piece.Type) > 1)
                {
                    hasStrongKnight = true;
                }
            }
            return hasStrongKnight;
        }

        public override void SetupAction(ref Common.GameLogic.Model.CommonGameActionState action)
        {
            // victimId is written only when the action offers a player selection.
            if (action.CyrevioGameActionState.AsSelectAblePlayers != null)
            {
                action.CyrevioGameActionState.AsSelectAblePlayers.SelectedPlayer = victimId;
            }
        }
    }
}
