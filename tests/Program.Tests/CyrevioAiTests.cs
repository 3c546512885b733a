using Common.GameLogic.Model;
using Common.Net;
using Cyrevio.GameLogic.Rules;
using Cyrevio.GameLogic.Utilities;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    [Collection("StandIn")]
    public class CyrevioAiTests
    {
        // jobs 3, 4 and 5: a game against two computer players, set up from the scenario data with the victory points its
        // rules require (base 10, Cities & Knights 13, Heading for New Shores 14), runs to one winner who has them
        [Theory]
        [InlineData(ExpansionsEnum.CyrevioBaseGame, "firstisland", AIDifficulty.Easy, 10)]
        [InlineData(ExpansionsEnum.CyrevioCitiesAndKnights, "cakfirstisland", AIDifficulty.Hard, 13)]
        [InlineData(ExpansionsEnum.CyrevioSeafarer, "SfHeadingForNewShores3Players", AIDifficulty.Normal, 14)]
        public void ComputerPlayersPlayAGameToAWinner(ExpansionsEnum expansion, string scenario, AIDifficulty difficulty, int victoryPoints)
        {
            var game = SingleplayerGame.Create(expansion, scenario, difficulty);
            game.Scenario.GameInfo.VictoryPoints = victoryPoints;
            game.StartIngame();

            Assert.True(StandIn.RunUntil(() => game.Logic.GameFinished, 60000));
            var state = game.Logic.GameState.CyrevioGameState;
            Assert.Equal(victoryPoints, state.StaticState.VictoryPoints);
            int winner = Assert.Single(WinRule.GetWinners(game.Logic.GameState));
            Assert.True(CyrevioGameUtils.GetVictoryPointsForCurrentExpansion(winner, state, true, -1) >= victoryPoints);
            Assert.True(state.Match.TurnNumber > 10);
        }
    }
}
