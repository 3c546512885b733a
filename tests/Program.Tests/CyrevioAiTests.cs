using Common.GameLogic.Model;
using Common.Net;
using Cyrevio.GameLogic.Rules;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    [Collection("StandIn")]
    public class CyrevioAiTests
    {
        // jobs 3 and 5: a game against two computer players, set up from the scenario data, runs to a winner
        [Theory]
        [InlineData(ExpansionsEnum.CyrevioBaseGame, "firstisland", AIDifficulty.Easy)]
        [InlineData(ExpansionsEnum.CyrevioBaseGame, "firstisland", AIDifficulty.Hard)]
        [InlineData(ExpansionsEnum.CyrevioSeafarer, "SfHeadingForNewShores3Players", AIDifficulty.Normal)]
        public void ComputerPlayersPlayAGameToAWinner(ExpansionsEnum expansion, string scenario, AIDifficulty difficulty)
        {
            var game = SingleplayerGame.Create(expansion, scenario, difficulty);
            game.StartIngame();

            Assert.True(StandIn.RunUntil(() => game.Logic.GameFinished, 60000));
            var winners = WinRule.GetWinners(game.Logic.GameState);
            Assert.Single(winners);
            Assert.True(game.Logic.GameState.CyrevioGameState.Match.TurnNumber > 10);
        }
    }
}
