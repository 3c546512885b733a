using System;
using System.Collections.Generic;
using System.Linq;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Cyrevio.GameLogic.Actions;
using Cyrevio.GameLogic.Controllers;
using Cyrevio.GameLogic.Controllers.AI;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Rules;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.Unity.Components;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    [Collection("StandIn")]
    public class CyrevioAiTests
    {
        // Cities & Knights: once the medicine card is played, the computer player must place its city (the only action there)
        // on one of its settlements, whatever its building projects rank first
        [Fact]
        public void AComputerPlayerPlacesTheCityOfAPlayedMedicineCardOnOneOfItsSettlements()
        {
            var state = FirstTurnOfAGame(ExpansionsEnum.CyrevioCitiesAndKnights, "cakfirstisland");
            state.ContextState.CurrentContextId = CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_PlayProgressCard_Medicine_BuildCity);

            var match = state.CyrevioGameState.Match;
            int players = state.CyrevioGameState.Player.Count;
            for (int p = 0; p < players; p++)
            {
                match.StartPlayerId = ((p - match.TurnNumber) % players + players) % players;
                var actions = new List<CommonGameActionState>();
                CyrevioCak_Medicine_BuildCity_GameAction.GenerateAll(state, p, ref actions);
                var ai = new CyrevioAIPlayerController();
                ai.InitForHandleTurn(state, p);
                ai.HandleActions(actions, state, p);
                var candidates = actions[0].CyrevioGameActionState.AsCandidates;
                Assert.NotEmpty(candidates.ValidPositions);
                Assert.Contains(candidates.SelectedPosition, candidates.ValidPositions);
            }
        }

        // a development card played while the computer player looks for an alternative project (Year of Plenty) leaves a
        // choice with no end of turn: the player chooses its two resources instead of thinking again without end
        [Fact]
        public void AComputerPlayerLookingForAnAlternativeProjectChoosesTheResourcesOfItsCard()
        {
            var state = FirstTurnOfAGame(ExpansionsEnum.CyrevioBaseGame, "firstisland");
            int p = state.CyrevioGameState.Match.GetActivePlayerId(state.CyrevioGameState);
            var actions = new List<CommonGameActionState>();
            CyrevioBase_DevCard_Inventor_SelectResources_GameAction.GenerateAll(state, p, ref actions);
            var ai = new CyrevioAIPlayerController();
            ai.InitForHandleTurn(state, p);
            var memory = (AIMemoryState)typeof(CyrevioAIPlayerController)
                .GetField("aiMemoryState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ai);
            Assert.True(memory.SetThinkPhase(Cyrevio.GameLogic.Controllers.AI.DecisionTable.ThinkPhase.AlternativeProject));

            ai.HandleActions(actions, state, p);
            Assert.Equal(2, actions[0].CyrevioGameActionState.AsResourcesToChoose.ChosenResources.ToResourceVector().Sum);
        }

        // Cities & Knights: with the barbarians coming, the computer player's one grain activates its one inactive knight; an
        // opponent's inactive knight is no need of its own, so the Irrigation card is not rated as the barbarians' emergency;
        // a knight just built is inactive as well, and with it the one grain is too little, so the card is the emergency
        [Fact]
        public void AComputerPlayerCountsOnlyItsOwnInactiveKnightsForIrrigationInTheBarbariansEmergency()
        {
            var state = FirstTurnOfAGame(ExpansionsEnum.CyrevioCitiesAndKnights, "cakfirstisland").CyrevioGameState;
            int p = state.Match.GetActivePlayerId(state), q = (p + 1) % state.Player.Count;
            foreach (var player in new[] { p, q })
            {
                var position = BuildOperations.GetKnightPositions(player, state)[0];
                CommonOperations.PlaceOnBoardFromInventory(GamePieceType.Knight_Weak, position, player, state);
                BoardOperations.SetActivaStateOfUnitAtPosition(state, position, false);
            }
            InventoryOperations.GetResources(p, state).SetAmount(BaseResourceType.Grain, 1);
            var cache = new CyrevioPlayerDataCache(p, state, new ActionMultiMap());
            Assert.True(cache.IsCaseOfEmergency(CaseOfEmergencyType.CaK_Barbarians));
            Assert.NotEqual(56, new IrrigationCard(cache).DecisionNr);

            CommonOperations.PlaceOnBoardFromInventory(GamePieceType.Knight_Weak, BuildOperations.GetKnightPositions(p, state)[0], p, state);
            cache = new CyrevioPlayerDataCache(p, state, new ActionMultiMap());
            Assert.True(cache.IsCaseOfEmergency(CaseOfEmergencyType.CaK_Barbarians));
            Assert.Equal(56, new IrrigationCard(cache).DecisionNr);
        }

        // an endgame where the computer player's two roads of three lie three free roads apart, which linked outrun the
        // longest road (an opponent's five): the computer player builds toward the link that wins the game
        [Fact]
        public void AComputerPlayerThreeRoadsFromLinkingTheWinningLongestRoadBuildsTheLink()
        {
            var state = FirstTurnOfAGame(ExpansionsEnum.CyrevioBaseGame, "firstisland").CyrevioGameState;
            int p = state.Match.GetActivePlayerId(state), q = (p + 1) % state.Player.Count;
            foreach (var player in new[] { p, q })
                foreach (var piece in BoardQuery.GetAllBuildingsByPlayer(state, player).Concat(BoardQuery.GetAllPathesByPlayer(state, player)).ToList())
                    CommonOperations.PlaceInInventoryFromBoard(piece.Piece.Type, piece.Position, player, state);
            var path = FreeShortestPath(state, 9, new List<FastCorner>());
            Lay(state, p, path.Take(4));
            Lay(state, p, path.Skip(6).Reverse());
            Lay(state, q, FreeShortestPath(state, 5, path));
            state.Match.LongestRoadPlayerId = q;
            state.StaticState.VictoryPoints = 4;

            var projects = DecisionTable.GenerateRowOfDecision(new CyrevioPlayerDataCache(p, state, new ActionMultiMap()));
            Assert.Contains(projects, project => project.EmergencyType == CaseOfEmergencyType.EndGameWinByConnecting3MoreVirtualLongestRoad);
        }

        // a settlement of the player on the first corner and its roads along the others
        static void Lay(CyrevioGameState state, int player, IEnumerable<FastCorner> corners)
        {
            var list = corners.ToList();
            CommonOperations.PlaceOnBoardFromInventory(GamePieceType.Settlement, list[0].hexGridPosition, player, state);
            for (int i = 1; i < list.Count; i++)
                CommonOperations.PlaceOnBoardFromInventory(GamePieceType.Road, list[i - 1].edges[list[i - 1].neighbors.IndexOf(list[i])].hexGridPosition, player, state);
        }

        // a shortest way of the given number of free roads whose corners are empty and not among those to avoid
        static List<FastCorner> FreeShortestPath(CyrevioGameState state, int roads, List<FastCorner> avoid)
        {
            var graph = new CyrevioPlayerDataCache(0, state, new ActionMultiMap()).CornerGraph.edges;
            Func<FastCorner, IEnumerable<FastCorner>> next = c => graph[c].Where(e => e.roadOwner == -1).Select(e => e.to);
            Func<FastCorner, bool> empty = c => c.piece == null && !avoid.Contains(c);
            foreach (var from in graph.Keys.Where(empty))
            {
                var distance = new Dictionary<FastCorner, int> { [from] = 0 };
                var queue = new Queue<FastCorner>(new[] { from });
                for (var c = from; queue.Count > 0; )
                    foreach (var n in next(c = queue.Dequeue()).Where(n => !distance.ContainsKey(n)))
                    {
                        distance[n] = distance[c] + 1;
                        queue.Enqueue(n);
                    }
                foreach (var to in distance.Keys.Where(c => distance[c] == roads && empty(c)))
                {
                    var path = new List<FastCorner> { to };
                    while (path.Count <= roads && next(path[0]).FirstOrDefault(c => distance.TryGetValue(c, out int d) && d == roads - path.Count && empty(c)) is FastCorner before)
                        path.Insert(0, before);
                    if (path.Count == roads + 1) return path;
                }
            }
            return null;
        }

        // a computer game frozen at its first turn after the start phase; the game's players are disconnected, so what a
        // computer player chooses is only kept in its action
        static CommonGameState FirstTurnOfAGame(ExpansionsEnum expansion, string scenario)
        {
            var game = SingleplayerGame.Create(expansion, scenario, AIDifficulty.Normal);
            game.StartIngame();
            Assert.True(StandIn.RunUntil(() => game.Logic.GameState.ContextState.CurrentContextId.CyrevioContextId == CyrevioGameActionContextId.Base_InTurn, 20000));
            var state = Thrift.Utilities.Serializer.Clone(game.Logic.GameState);
            CyrevioGameComponent.Instance.CyrevioServer.DestroyGameLogic();
            return state;
        }

        // Cities & Knights: each computer player's city wall goes on its city, the building it placed second in the start phase
        [Fact]
        public void AComputerPlayersCityWallGoesOnItsCity()
        {
            var state = FirstTurnOfAGame(ExpansionsEnum.CyrevioCitiesAndKnights, "cakfirstisland");
            for (int p = 0; p < state.CyrevioGameState.Player.Count; p++)
            {
                var cache = new Cyrevio.GameLogic.Model.Advanced.CyrevioPlayerDataCache(p, state.CyrevioGameState, new Cyrevio.GameLogic.Model.Advanced.ActionMultiMap());
                var city = Cyrevio.GameLogic.Queries.BoardQuery.GetAllBuildingsByPlayer(state.CyrevioGameState, p).Single(b => b.Piece.Type == GamePieceType.City);
                var wall = cache.BestPointForCityWall(p);
                Assert.NotNull(wall);
                Assert.Equal(city.Position.AsCornerPos, wall.Value);
            }
        }
    }
}
