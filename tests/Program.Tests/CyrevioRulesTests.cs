/*
 * Builds the game's rules data in code and checks that the binary resource files under
 * src/Assets/Resources match it byte for byte, then tests single rules on games set up the way the
 * game itself sets them up. CyrevioRulesData.Build walks every CyrevioGameRuleId, reads from its
 * name whether the mode is cak, sea or both, and fills one entry per table. The data-file tests
 * serialize that data and the scenario boards in Thrift binary format, rewriting the files first
 * when CYREVIO_WRITE_DATA is 1. CyrevioGame.Start replaces the logic of a started singleplayer
 * game with a new server on a loaded scenario, with a fixed random seed and one silent Seat per
 * player. The rule tests then change the state directly and call the rules' methods on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cyrevio.GameLogic.Model;
using Thrift.Collections;
using Thrift.Utilities;
using Xunit;

namespace Program.Tests
{
    public class CyrevioRulesTests
    {
        // src/Assets/Resources/rules/cyrevio/CyrevioGameRules.bytes is made from CyrevioRulesData below:
        //   CYREVIO_WRITE_DATA=1 dotnet test tests/Program.Tests --filter CyrevioRulesDataFile
        [Fact]
        public void CyrevioRulesDataFileIsMadeFromItsSource()
        {
            string path = Path.Combine(CyrevioRulesData.RepositoryRoot(), "src/Assets/Resources/rules/cyrevio/CyrevioGameRules.bytes");
            // CurrentFormat is a static setting read by Save, so it has to be binary before the
            // bytes are made.
            Serializer.CurrentFormat = Serializer.Format.binary;
            byte[] made = Serializer.Save(CyrevioRulesData.Build());
            // With CYREVIO_WRITE_DATA=1 the file is rewritten before the comparison, which then
            // passes by construction; without it, any change to Build not yet written to the file
            // fails the byte comparison below.
            if (Environment.GetEnvironmentVariable("CYREVIO_WRITE_DATA") == "1")
            {
                File.WriteAllBytes(path, made);
            }
            Assert.Equal(made, File.ReadAllBytes(path));
        }
    }

    /// <summary>
    /// The readable source of rules/cyrevio/CyrevioGameRules: the quantities of the base game, Cities &amp; Knights
    /// and Seafarers, and for each CyrevioGameRuleId the actions its games enable.
    /// </summary>
    public static class CyrevioRulesData
    {
        /// <summary>
        /// Every rule id gets an entry in every table: the same nine build costs, empty starting
        /// resources and starting development cards, and zero in all three city improvements; only
        /// the enabled actions, the pieces and the card stacks depend on the mode.
        /// </summary>
        public static CyrevioGameRules Build()
        {
            var rules = CyrevioGameRules.CreateEmpty();
            rules.InitialCityImprovements = new Dictionary<CyrevioGameRuleId, Dictionary<CityImprovementType, int>>();
            // These two tables are created here; the loop below then writes one entry per rule id
            // into each table.
            rules.ProgressCardStacks = new Dictionary<CyrevioGameRuleId, ProgressCardStacks>();
            foreach (CyrevioGameRuleId ruleId in Enum.GetValues(typeof(CyrevioGameRuleId)))
            {
                string name = ruleId.ToString();
                // The mode is read from the rule id's name, case-sensitively: CakSfFogIsland
                // starts with Cak and contains Sf, so it is both cak and sea, while TutorialCak
                // matches neither name test and is listed by itself.
                bool cak = name.StartsWith("Cak") || name.Contains("CitiesAndKnight") || ruleId == CyrevioGameRuleId.TutorialCak;
                bool sea = name.Contains("Sf") || name.StartsWith("Seafarer");

                rules.GameRules[ruleId] = new THashSet<CyrevioGameActionId>();
                foreach (var id in EnabledActions(ruleId, cak, sea))
                {
                    rules.GameRules[ruleId].Add(id);
                }
                rules.BuildCosts[ruleId] = BuildCosts();
                rules.InitialGamePieces[ruleId] = GamePieces(cak, sea);
                rules.InitialResources[ruleId] = CardBundleModel.CreateEmpty();
                // Cak modes get an empty development card stack and, below, the filled progress
                // card stacks instead; the other modes get the development cards and the basic
                // progress stacks without any cards added.
                rules.DevCardStack[ruleId] = cak ? DevelopmentCardDefinition.CreateEmpty() : DevelopmentCards();
                rules.InitialDevCards[ruleId] = DevelopmentCardDefinition.CreateEmpty();
                rules.InitialCityImprovements[ruleId] = new Dictionary<CityImprovementType, int>
                {
                    { CityImprovementType.Trade, 0 }, { CityImprovementType.Politics, 0 }, { CityImprovementType.Science, 0 }
                };
                rules.ProgressCardStacks[ruleId] = cak ? ProgressCards() : ProgressCardStacks.CreateBasic();
            }
            return rules;
        }

        /// <summary>
        /// Each argument adds one card of its type, so repeats count: Cost(G, G, O, O, O) is two
        /// grain and three ore, and no argument gives an empty bundle.
        /// </summary>
        static CardBundleModel Cost(params BaseResourceType[] resources)
        {
            var bundle = CardBundleModel.CreateEmpty();
            foreach (var resource in resources)
            {
                bundle.AddAmount(resource, 1);
            }
            return bundle;
        }

        static CyrevioBuildCosts BuildCosts()
        {
            const BaseResourceType L = BaseResourceType.Lumber, B = BaseResourceType.Brick, W = BaseResourceType.Wool,
                G = BaseResourceType.Grain, O = BaseResourceType.Ore;
            // All nine costs, the sea and cak ones included, go to every mode, whatever its flags.
            var costs = CyrevioBuildCosts.CreateEmpty();
            costs.Costs[CyrevioBuildCostType.Base_Road] = Cost(L, B);
            costs.Costs[CyrevioBuildCostType.Base_Settlement] = Cost(L, B, W, G);
            costs.Costs[CyrevioBuildCostType.Base_City] = Cost(G, G, O, O, O);
            costs.Costs[CyrevioBuildCostType.Base_DevelopmentCard] = Cost(W, G, O);
            costs.Costs[CyrevioBuildCostType.Sea_Ship] = Cost(L, W);
            costs.Costs[CyrevioBuildCostType.CaK_CityWall] = Cost(B, B);
            costs.Costs[CyrevioBuildCostType.CaK_BuyKnight] = Cost(W, O);
            costs.Costs[CyrevioBuildCostType.CaK_ActivateKnight] = Cost(G);
            costs.Costs[CyrevioBuildCostType.CaK_UpgradeKnight] = Cost(W, O);
            return costs;
        }

        /// <summary>
        /// Base counts of 15 roads, 5 settlements and 4 cities; sea adds 15 ships, and cak adds 3
        /// walls and 2 of each of the three knight grades, so a mode that is both gets eight piece
        /// types.
        /// </summary>
        static Dictionary<GamePieceType, int> GamePieces(bool cak, bool sea)
        {
            var pieces = new Dictionary<GamePieceType, int>
            {
                { GamePieceType.Road, 15 }, { GamePieceType.Settlement, 5 }, { GamePieceType.City, 4 }
            };
            if (sea)
            {
                pieces[GamePieceType.Ship] = 15;
            }
            if (cak)
            {
                pieces[GamePieceType.Wall] = 3;
                pieces[GamePieceType.Knight_Weak] = 2;
                pieces[GamePieceType.Knight_Strong] = 2;
                pieces[GamePieceType.Knight_Mighty] = 2;
            }
            return pieces;
        }

        static DevelopmentCardDefinition DevelopmentCards()
        {
            var stack = DevelopmentCardDefinition.CreateEmpty();
            stack.AddAmount(DevelopmentCardType.Knight, 14);
            stack.AddAmount(DevelopmentCardType.Victory, 5);
            stack.AddAmount(DevelopmentCardType.RoadBuilding, 2);
            stack.AddAmount(DevelopmentCardType.YearOfPlenty, 2);
            stack.AddAmount(DevelopmentCardType.Monopoly, 2);
            // Ids are given after all cards are added, numbered from 1 in the order of Cards: 14 +
            // 5 + 2 + 2 + 2 = 25 cards get ids 1 to 25.
            for (int i = 0; i < stack.Cards.Count; i++)
            {
                stack.Cards[i].Id = i + 1;
            }
            return stack;
        }

        static ProgressCardStacks ProgressCards()
        {
            var stacks = ProgressCardStacks.CreateBasic();
            // Each category gets 18 cards: science 2+2+2+1+2+2+2+1+2+2, politics
            // 2+1+2+2+2+2+3+2+2, and trade 2+2+6+2+4+2, 54 in all.
            void Add(CityImprovementType category, ProgressCardType type, int amount) => stacks.AddAmount(category, type, amount);
            Add(CityImprovementType.Science, ProgressCardType.Alchemist, 2);
            Add(CityImprovementType.Science, ProgressCardType.Inventor, 2);
            Add(CityImprovementType.Science, ProgressCardType.Crane, 2);
            Add(CityImprovementType.Science, ProgressCardType.Engineer, 1);
            Add(CityImprovementType.Science, ProgressCardType.Irrigation, 2);
            Add(CityImprovementType.Science, ProgressCardType.Medicine, 2);
            Add(CityImprovementType.Science, ProgressCardType.Mining, 2);
            Add(CityImprovementType.Science, ProgressCardType.Printer, 1);
            Add(CityImprovementType.Science, ProgressCardType.RoadBuilding, 2);
            Add(CityImprovementType.Science, ProgressCardType.Smith, 2);
            Add(CityImprovementType.Politics, ProgressCardType.Bishop, 2);
            Add(CityImprovementType.Politics, ProgressCardType.Constitution, 1);
            Add(CityImprovementType.Politics, ProgressCardType.Deserter, 2);
            Add(CityImprovementType.Politics, ProgressCardType.Diplomat, 2);
            Add(CityImprovementType.Politics, ProgressCardType.Intrigue, 2);
            Add(CityImprovementType.Politics, ProgressCardType.Saboteur, 2);
            Add(CityImprovementType.Politics, ProgressCardType.Spy, 3);
            Add(CityImprovementType.Politics, ProgressCardType.Warlord, 2);
            Add(CityImprovementType.Politics, ProgressCardType.Wedding, 2);
            Add(CityImprovementType.Trade, ProgressCardType.CommercialHarbor, 2);
            Add(CityImprovementType.Trade, ProgressCardType.MasterMerchant, 2);
            Add(CityImprovementType.Trade, ProgressCardType.Merchant, 6);
            Add(CityImprovementType.Trade, ProgressCardType.MerchantFleet, 2);
            Add(CityImprovementType.Trade, ProgressCardType.ResourceMonopoly, 4);
            Add(CityImprovementType.Trade, ProgressCardType.TradeMonopoly, 2);
            return stacks;
        }

        // Actions standing in the same context come in variants; each mode swaps in its own.
        static IEnumerable<CyrevioGameActionId> EnabledActions(CyrevioGameRuleId ruleId, bool cak, bool sea)
        {
            var all = Enum.GetValues(typeof(CyrevioGameActionId)).Cast<CyrevioGameActionId>().ToList();
            // The start is every Base_ and Trade_ id; Cak_, Seafarer_ and CakSf_ ids enter only
            // through the mode steps below.
            var set = new HashSet<CyrevioGameActionId>(all.Where(id => id.ToString().StartsWith("Base_") || id.ToString().StartsWith("Trade_")));
            // Removed for every mode; no step below adds it back.
            set.Remove(CyrevioGameActionId.Base_StartPhase_BuildFreeRoad);
            // Base_CheckHarborMaster stays only in BaseHarborMaster; the mode steps never add it.
            if (ruleId != CyrevioGameRuleId.BaseHarborMaster)
            {
                set.Remove(CyrevioGameActionId.Base_CheckHarborMaster);
            }
            // Swap removes from and adds to even when from is already gone, so the order of the
            // steps matters: a later Swap can name an id that an earlier one put in.
            void Swap(CyrevioGameActionId from, params CyrevioGameActionId[] to)
            {
                set.Remove(from);
                set.UnionWith(to);
            }
            if (cak)
            {
                // Cak modes drop the development cards: every Base_DevCard_ action, buying,
                // playing and the largest army check.
                set.ExceptWith(all.Where(id => id.ToString().StartsWith("Base_DevCard_")));
                set.ExceptWith(new[] { CyrevioGameActionId.Base_BuyDevelopmentCard, CyrevioGameActionId.Base_PlayDevelopmentCard, CyrevioGameActionId.Base_CheckLargestArmy });
                // StartsWith is case-sensitive, so CaK_RollDice is not among these and enters
                // through the first Swap below. Cak_Trade_Bank and Cak_Trade_Init are already in,
                // so their Swaps only remove the Trade_ ids.
                set.UnionWith(all.Where(id => id.ToString().StartsWith("Cak_")));
                Swap(CyrevioGameActionId.Base_RollDice, CyrevioGameActionId.CaK_RollDice);
                Swap(CyrevioGameActionId.Base_BuildCity, CyrevioGameActionId.Cak_BuildCity);
                Swap(CyrevioGameActionId.Base_DistributeResources, CyrevioGameActionId.Cak_DistributeResources);
                Swap(CyrevioGameActionId.Base_Robber_HandOverResourcesToRobber, CyrevioGameActionId.Cak_Robber_HandOverResourcesToRobber);
                Swap(CyrevioGameActionId.Base_SetupPlayerInventory, CyrevioGameActionId.Cak_SetupPlayerInventory);
                Swap(CyrevioGameActionId.Base_ShuffleDevCardStack, CyrevioGameActionId.Cak_ShuffleProgressCardStacks);
                Swap(CyrevioGameActionId.Base_StartGame, CyrevioGameActionId.Cak_SetupGame);
                Swap(CyrevioGameActionId.Base_StartPhase_BuildSettlement, CyrevioGameActionId.Cak_StartPhase_BuildSettlement, CyrevioGameActionId.Cak_StartPhase_BuildCity);
                Swap(CyrevioGameActionId.Base_StartPhase_BuildRoad, CyrevioGameActionId.Cak_StartPhase_BuildRoad);
                Swap(CyrevioGameActionId.Trade_Bank, CyrevioGameActionId.Cak_Trade_Bank);
                Swap(CyrevioGameActionId.Trade_Init, CyrevioGameActionId.Cak_Trade_Init);
            }
            if (sea)
            {
                set.UnionWith(all.Where(id => id.ToString().StartsWith("Seafarer_")));
                bool fogIsland = ruleId == CyrevioGameRuleId.SeafarerFogIsland || ruleId == CyrevioGameRuleId.CakSfFogIsland;
                // Exactly one of the two fog field checks stays: the FogIsland modes keep
                // Seafarer_Check_FogField_FogIsland, the others keep Seafarer_Check_FogField.
                set.Remove(fogIsland ? CyrevioGameActionId.Seafarer_Check_FogField : CyrevioGameActionId.Seafarer_Check_FogField_FogIsland);
                Swap(CyrevioGameActionId.Base_BuildSettlement, CyrevioGameActionId.Seafarer_BuildSettlement);
                Swap(CyrevioGameActionId.Base_BuildFreeRoad, CyrevioGameActionId.Seafarer_BuildFreeRoad);
                Swap(CyrevioGameActionId.Base_Robber_Move, CyrevioGameActionId.Seafarer_RobberPirat_Move);
                Swap(CyrevioGameActionId.Base_SelectPlayerToRob, CyrevioGameActionId.Seafarer_RobberPirat_SelectPlayer);
                // In a cak mode Base_StartPhase_BuildSettlement and Base_StartPhase_BuildRoad are
                // already gone, so these two Swaps only add the Seafarer ids.
                Swap(CyrevioGameActionId.Base_StartPhase_BuildSettlement, CyrevioGameActionId.Seafarer_StartPhase_BuildSettlement);
                Swap(CyrevioGameActionId.Base_StartPhase_BuildRoad, CyrevioGameActionId.Seafarer_StartPhase_BuildRoadShip);
            }
            if (cak && sea)
            {
                // Clean-up of those additions in a mode that is both:
                // Seafarer_StartPhase_BuildSettlement, put in by the sea step, is removed here,
                // and Cak_StartPhase_BuildRoad gives way to the Seafarer_StartPhase_BuildRoadShip
                // already added. The treasure actions are replaced by their CakSf ones below.
                set.ExceptWith(new[] { CyrevioGameActionId.Seafarer_StartPhase_BuildSettlement, CyrevioGameActionId.Seafarer_StartPhase_Treasure_GetACard, CyrevioGameActionId.Seafarer_Treasure_GetACard });
                Swap(CyrevioGameActionId.Cak_StartPhase_BuildSettlement, CyrevioGameActionId.CakSf_StartPhase_BuildSettlement);
                Swap(CyrevioGameActionId.Cak_StartPhase_BuildCity, CyrevioGameActionId.CakSf_StartPhase_BuildCity);
                Swap(CyrevioGameActionId.Cak_StartPhase_BuildRoad, CyrevioGameActionId.Seafarer_StartPhase_BuildRoadShip);
                Swap(CyrevioGameActionId.Cak_PlayProgressCard_Diplomat, CyrevioGameActionId.CakSf_PlayProgressCard_Diplomat);
                Swap(CyrevioGameActionId.Cak_PlayProgressCard_Diplomat_PlaceRoad, CyrevioGameActionId.CakSf_PlayProgressCard_Diplomat_PlaceRoad);
                Swap(CyrevioGameActionId.Cak_RemoveRobber, CyrevioGameActionId.CakSf_RemoveRobber);
                set.UnionWith(new[] { CyrevioGameActionId.CakSf_StartPhase_Treasure_GetACard, CyrevioGameActionId.CakSf_Treasure_GetACard });
            }
            // Sorted by the ids' numeric values, so they are added to GameRules in a fixed order,
            // whatever order the HashSet enumerates in.
            return set.OrderBy(id => id);
        }

        public static string RepositoryRoot()
        {
            // Walks up from the test's output directory to the first directory holding
            // src/Program.csproj; if none does, dir ends null and reading FullName throws a
            // NullReferenceException.
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "src/Program.csproj")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }
    }
}

// The set-up of each mode and the rules the Cyrevio jobs rest on, through the game's own set-up path
// (scenario file, CyrevioGameLogicSetup, the game's server with CyrevioGameLogicExtension, LocalPlayerConnectionTransport).
namespace Program.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common.GameLogic;
    using Common.GameLogic.Actions;
    using Common.GameLogic.Communication;
    using Common.GameLogic.Controllers;
    using Common.GameLogic.Model;
    using Cyrevio.GameLogic.Game;
    using Cyrevio.GameLogic.Model;
    using Cyrevio.GameLogic.Operations;
    using Cyrevio.GameLogic.Queries;
    using Cyrevio.GameLogic.Rules;
    using Cyrevio.GameLogic.Rules.Trade;
    using Cyrevio.GameLogic.Utilities;
    using Xunit;

    /// <summary>
    /// In the StandIn collection with CyrevioAiTests, so xUnit runs none of these tests in parallel
    /// with each other; both classes start games through the static CyrevioGameComponent.Instance.
    /// </summary>
    [Collection("StandIn")]
    public class CyrevioGameTests
    {
        // src/Assets/Resources/scenarios/cyrevio/*.bytes are made from Cyrevio.GameLogic.Game.CyrevioScenarioBoards (tests/Program.Tests/CyrevioScenarioBoards.cs):
        //   CYREVIO_WRITE_DATA=1 dotnet test tests/Program.Tests --filter CyrevioScenarioFiles
        [Fact]
        public void CyrevioScenarioFilesAreMadeFromTheirSource()
        {
            Thrift.Utilities.Serializer.CurrentFormat = Thrift.Utilities.Serializer.Format.binary;
            // Each scenario is checked in turn; without CYREVIO_WRITE_DATA the first file that
            // differs fails the test and the later ones are not compared.
            foreach (string name in CyrevioScenarioBoards.ScenarioNames)
            {
                string path = System.IO.Path.Combine(CyrevioRulesData.RepositoryRoot(), "src/Assets/Resources/scenarios/cyrevio", name + ".bytes");
                byte[] made = Thrift.Utilities.Serializer.Save(CyrevioScenarioBoards.Build(name));
                if (Environment.GetEnvironmentVariable("CYREVIO_WRITE_DATA") == "1")
                {
                    System.IO.File.WriteAllBytes(path, made);
                }
                Assert.Equal(made, System.IO.File.ReadAllBytes(path));
            }
        }

        /// <summary>
        /// Top corner of face (1,0). The dice test below shows a building there receiving lumber
        /// for the dice 1 and 2, and nothing with the robber on that face.
        /// </summary>
        static readonly HexGridPosition ForestCorner = HexGridUtil.GetCornerFromFace(new FacePosition(1, 0), HexGridCornerDirections.Top);

        [Fact]
        public void SettlementsKeepTheirDistanceAndCostWhatTheRulesSay()
        {
            var game = CyrevioGame.Start("firstisland", 3);
            var state = game.State;
            var neighbour = HexGridUtil.GetCornerFromFace(new FacePosition(1, 0), HexGridCornerDirections.RightTop);
            // Before any building, the corner beside ForestCorner is a valid start location for
            // player 1.
            Assert.Contains(neighbour, BuildSettlementStartPhaseRule.GetValidLocations(1, state));

            // One settlement of player 0 makes its own corner and the adjacent neighbour invalid
            // for player 1: the distance rule holds across players.
            CommonOperations.PlaceOnBoardFromInventory(GamePieceType.Settlement, ForestCorner, 0, state);

            var valid = BuildSettlementStartPhaseRule.GetValidLocations(1, state);
            Assert.DoesNotContain(ForestCorner, valid);
            Assert.DoesNotContain(neighbour, valid);
            var cost = state.StaticState.BuildCosts.Costs[CyrevioBuildCostType.Base_Settlement];
            // Starting resources are empty for every mode, so player 1 cannot pay; adding exactly
            // the cost makes the check pass.
            Assert.False(InventoryOperations.HasResources(cost, 1, state));
            state.Player[1].Inventory.Resources.Add(cost);
            Assert.True(InventoryOperations.HasResources(cost, 1, state));
        }

        [Fact]
        public void DiceGiveTheTilesResourcesToSettlementsAndTwiceToCitiesButNotUnderTheRobber()
        {
            var game = CyrevioGame.Start("firstisland", 3);
            var state = game.State;
            CommonOperations.PlaceOnBoardFromInventory(GamePieceType.Settlement, ForestCorner, 0, state);
            // Set directly rather than rolled: with 1 and 2 the settlement on ForestCorner gets
            // one lumber, and a city on it two.
            state.Match.DiceValues = new List<int> { 1, 2 };

            Assert.Equal(1, Lumber(BaseDistributeResourcesRule.GetTileResources(state), 0));
            CommonOperations.PlaceInInventoryFromBoard(GamePieceType.Settlement, ForestCorner, 0, state);
            CommonOperations.PlaceOnBoardFromInventory(GamePieceType.City, ForestCorner, 0, state);
            Assert.Equal(2, Lumber(BaseDistributeResourcesRule.GetTileResources(state), 0));
            // The robber on face (1,0), the face ForestCorner tops, stops that lumber even for the
            // city.
            state.Board.GamePiecesRobber.Position = new HexGridPosition(new FacePosition(1, 0));
            Assert.Equal(0, Lumber(BaseDistributeResourcesRule.GetTileResources(state), 0));
        }

        static int Lumber(Dictionary<HexGridPosition, Dictionary<int, CardBundleModel>> resources, int playerId)
        {
            // Adds playerId's lumber over every tile position that gives the player anything;
            // positions without an entry for the player are skipped, and the result is 0 when none
            // has one.
            return resources.Values.Where(p => p.ContainsKey(playerId)).Sum(p => p[playerId].GetAmount(BaseResourceType.Lumber));
        }

        [Fact]
        public void TheRobberTakesHalfOfMoreThanSevenCards()
        {
            var game = CyrevioGame.Start("firstisland", 3);
            var resources = game.State.Player[0].Inventory.Resources;
            resources.AddAmount(BaseResourceType.Ore, 7);
            // Seven cards are not more than seven, so nothing is handed over; nine are, and half
            // of nine rounded down is 4.
            Assert.Equal(0, BaseRobberRule.GetAmountOfHandOverResources(game.State, 0));
            resources.AddAmount(BaseResourceType.Wool, 2);
            Assert.Equal(4, BaseRobberRule.GetAmountOfHandOverResources(game.State, 0));
        }

        [Fact]
        public void TheBankTradesFourToOneAndHarboursBetter()
        {
            var game = CyrevioGame.Start("firstisland", 3);
            var state = game.State;
            // No harbour yet: 4 wool for one card.
            Assert.Equal(4, TradeInitRule.GenerateTradeRatio(0, state).GetAmount(BaseResourceType.Wool));

            var woolHarbor = HexGridUtil.GetEdgeFromFace(new FacePosition(2, -3), HexGridEdgeDirections.LeftBottom).AsEdgePos;
            var genericHarbor = HexGridUtil.GetEdgeFromFace(new FacePosition(0, -3), HexGridEdgeDirections.RightBottom).AsEdgePos;
            // A settlement on the first corner of each harbour edge: player 0 at the wool harbour
            // trades wool 2:1 and ore still 4:1, and player 1 at the other harbour trades ore 3:1.
            CommonOperations.PlaceOnBoardFromInventory(GamePieceType.Settlement, new HexGridPosition(HexGridUtil.GetCornersForEdge(woolHarbor)[0]), 0, state);
            CommonOperations.PlaceOnBoardFromInventory(GamePieceType.Settlement, new HexGridPosition(HexGridUtil.GetCornersForEdge(genericHarbor)[0]), 1, state);

            var ratio = TradeInitRule.GenerateTradeRatio(0, state);
            Assert.Equal(2, ratio.GetAmount(BaseResourceType.Wool));
            Assert.Equal(4, ratio.GetAmount(BaseResourceType.Ore));
            Assert.Equal(3, TradeInitRule.GenerateTradeRatio(1, state).GetAmount(BaseResourceType.Ore));
        }

        [Theory]
        [InlineData("firstisland", CyrevioGameActionId.Trade_Bank)]
        [InlineData("cakfirstisland", CyrevioGameActionId.Cak_Trade_Bank)]
        public void TheBankPaysOnlyWhatTheRatioOfCardsHeldPaysFor(string scenario, CyrevioGameActionId id)
        {
            var game = CyrevioGame.Start(scenario, 3);
            int active = game.State.Match.GetActivePlayerId(game.State);
            // Looked up through the same mapping the game uses, so the Trade_Bank and
            // Cak_Trade_Bank cases each reach their own class; actions[0] is the first action
            // GenerateAll adds.
            var bank = GameActionMapping.Mappings[CommonActionId.AsCyrevioId(id)];
            var actions = new List<CommonGameActionState>();
            bank.GenerateAll(game.Common, active, ref actions);
            var offer = actions[0].CyrevioGameActionState.AsTradeFinish.Offer;
            // Four wool is all the player holds, as starting resources are empty.
            game.State.Player[active].Inventory.Resources.AddAmount(BaseResourceType.Wool, 4);

            // four wool held pay for one ore at 4:1, not for two; eight are not held
            offer.Give.AddAmount(BaseResourceType.Wool, 4);
            offer.Want.AddAmount(BaseResourceType.Ore, 1);
            Assert.True(bank.IsValid(game.Common, actions[0], true));
            offer.Want.AddAmount(BaseResourceType.Ore, 1);
            Assert.False(bank.IsValid(game.Common, actions[0], true));
            offer.Give.AddAmount(BaseResourceType.Wool, 4);
            Assert.False(bank.IsValid(game.Common, actions[0], true));
        }

        [Fact]
        public void ATradeIsClosedOnlyWithAPlayerWhoAcceptedIt()
        {
            var game = CyrevioGame.Start("firstisland", 3);
            int active = game.State.Match.GetActivePlayerId(game.State);
            int accepting = (active + 1) % 3, denying = (active + 2) % 3;
            // A trade started by the active player, accepted by the next player and denied by the
            // one after.
            game.State.IntermediateState.Trade = TradeState.CreateEmpty();
            game.State.IntermediateState.Trade.InitByPlayerId = active;
            game.State.IntermediateState.Trade.Accepted.Add(accepting, TradeOffer.CreateEmpty());
            game.State.IntermediateState.Trade.Denied.Add(denying, TradeOffer.CreateEmpty());

            var finish = Trade_Finish_GameActionState.CreateEmpty();
            finish.AcceptedPlayerId = accepting;
            // Passes each check of TradeFinishRule.IsValid: the active player finishes the trade,
            // is its initiator and is not the partner, and the partner is not -1 and is in
            // Accepted.
            Assert.True(TradeFinishRule.IsValid(active, finish, game.State, true));
            finish.AcceptedPlayerId = denying;
            // The denying player fails only at the Accepted lookup; being listed in Denied plays
            // no part in the check.
            Assert.False(TradeFinishRule.IsValid(active, finish, game.State, true));
        }

        [Fact]
        public void FiveConnectedRoadsMakeTheLongestRoadAndThreeKnightsTheLargestArmy()
        {
            var game = CyrevioGame.Start("firstisland", 3);
            var state = game.State;
            // BaseCheckLongestRoadRule measures through each player's controller cache, on the controller's game state
            var roads = game.Seats[2].DataCache;
            // Roads are placed on the seat's own game state, not on game.State, since that is the
            // state its cache reads.
            var seatState = game.Seats[2].GameState.CyrevioGameState;
            // Directions 0 to 3 are four edges around face (-1,1), a chain of 4; the road at face
            // (1,-1) does not join it, so the length stays 4.
            for (int d = 0; d < 4; d++)
            {
                CommonOperations.PlaceOnBoardFromInventory(GamePieceType.Road, HexGridUtil.GetEdgeFromFace(new FacePosition(-1, 1), (HexGridEdgeDirections)d), 2, seatState);
            }
            CommonOperations.PlaceOnBoardFromInventory(GamePieceType.Road, HexGridUtil.GetEdgeFromFace(new FacePosition(1, -1), HexGridEdgeDirections.Left), 2, seatState);
            // Called after each change of roads and before each measurement.
            roads.SetDirtyRoads();
            Assert.Equal(4, roads.LongestRoadLength(2));
            // The LeftBottom edge of the same face joins the chain, making 5.
            CommonOperations.PlaceOnBoardFromInventory(GamePieceType.Road, HexGridUtil.GetEdgeFromFace(new FacePosition(-1, 1), HexGridEdgeDirections.LeftBottom), 2, seatState);
            roads.SetDirtyRoads();
            Assert.Equal(5, roads.LongestRoadLength(2));

            for (int k = 0; k < 3; k++)
            {
                // Checked with 0, 1 and 2 played knights: no one holds the largest army yet.
                Assert.Equal(-1, BaseCheckLargestArmyRule.CreateActionState(game.Common).CurrentLargestArmyPlayerId);
                var knight = GameCard.CreateEmpty();
                knight.Type = GameCardType.DevelopmentCard;
                knight.AsDevelopmentCard = new Cyrevio.GameLogic.Model.DevelopmentCard();
                knight.AsDevelopmentCard.CardType = DevelopmentCardType.Knight;
                state.Player[1].Inventory.PlayedCards.Add(knight);
            }
            // Three played knight cards of player 1 are enough.
            Assert.Equal(1, BaseCheckLargestArmyRule.CreateActionState(game.Common).CurrentLargestArmyPlayerId);
        }

        [Fact]
        public void ActiveKnightsAsStrongAsTheCitiesDefeatTheBarbarians()
        {
            var game = CyrevioGame.Start("cakfirstisland", 3);
            var state = game.State;
            CommonOperations.PlaceOnBoardFromInventory(GamePieceType.City, ForestCorner, 0, state);
            // Two cities on the board, one for each of players 0 and 1, against one strong knight
            // of player 0.
            CommonOperations.PlaceOnBoardFromInventory(GamePieceType.City, HexGridUtil.GetCornerFromFace(new FacePosition(-1, 1), HexGridCornerDirections.Bottom), 1, state);
            var knight = HexGridUtil.GetCornerFromFace(new FacePosition(1, 0), HexGridCornerDirections.Bottom);
            CommonOperations.PlaceOnBoardFromInventory(GamePieceType.Knight_Strong, knight, 0, state);

            // The knight as placed does not count; once activated, the one strong knight is enough
            // against the two cities.
            Assert.False(CakBarbarianRule.GetBarbariansAreDefeated(state));
            BoardOperations.SetActivaStateOfUnitAtPosition(state, knight, true);
            Assert.True(CakBarbarianRule.GetBarbariansAreDefeated(state));
        }

        [Fact]
        public void APlayerWinsWithTheScenariosVictoryPoints()
        {
            // the scenario's victory points (the base game's 10): four cities and a settlement are not enough, a second one is
            var game = CyrevioGame.Start("firstisland", 3);
            Assert.Equal(10, game.State.StaticState.VictoryPoints);
            // IsWon is checked before each of the six placements on the top corners of faces
            // (-2,0) to (3,0), the last time with four cities and one settlement, 4 × 2 + 1 = 9
            // points, and after the loop with a second settlement, 10.
            for (int q = 0; q < 6; q++)
            {
                Assert.False(WinRule.IsWon(game.Common));
                CommonOperations.PlaceOnBoardFromInventory(q < 4 ? GamePieceType.City : GamePieceType.Settlement, HexGridUtil.GetCornerFromFace(new FacePosition(q - 2, 0), HexGridCornerDirections.Top), 0, game.State);
            }
            Assert.True(WinRule.IsWon(game.Common));
            Assert.Equal(new List<int> { 0 }, WinRule.GetWinners(game.Common));
        }

        // the map shuffle swaps an island's value chips only where no 6 or 8 comes beside another; on three faces that touch
        // each other, two 6 and an 8 can nowhere be kept apart: the chips stay where they lie and the shuffle ends
        [Fact]
        public void AChipShuffleEndsWhereNoSwapKeepsTheSixesAndEightsApart()
        {
            var state = CyrevioScenarioBoards.Build("firstisland").CyrevioGameState;
            var chips = new List<PositionedGamePiece>();
            foreach (var face in new[] { new FacePosition(1, 0), new FacePosition(2, 0), new FacePosition(2, -1) })
            {
                var chip = BoardQuery.GetValueChipAt(state, face);
                // The second face, (2,0), gets an 8 and the other two a 6, so each 6 touches the
                // 8.
                chip.Piece.AsValueChip.Value = chips.Count == 1 ? ValueChipTypes.N8 : ValueChipTypes.N6;
                chips.Add(chip);
            }
            // Run on a task with a ten-second wait, so a shuffle that never ends fails the test
            // instead of hanging it; FastRandom(1) fixes the swaps tried.
            var shuffle = System.Threading.Tasks.Task.Run(() => BaseShuffleMapRule.ShuffleChip(chips, new FastRandom(1), state));
            Assert.True(shuffle.Wait(10000));
            // The 8 is still on (2,0): no swap was made.
            Assert.Equal(ValueChipTypes.N8, BoardQuery.GetValueChipTypeAt(state, new FacePosition(2, 0)));
        }

        [Fact]
        public void ACityTheBarbariansDestroyedCanBeRebuilt()
        {
            // a player whose only city the barbarians destroyed, no settlement left on the board, rebuilds it there
            var game = CyrevioGame.Start("cakfirstisland", 3);
            var state = game.State;
            CommonOperations.PlaceOnBoardFromInventory(GamePieceType.City, ForestCorner, 0, state);
            // The city goes back to the inventory and a DestroyedCity takes its corner, placed
            // with PlaceOnBoard rather than from the inventory.
            CommonOperations.PlaceInInventoryFromBoard(GamePieceType.City, ForestCorner, 0, state);
            CommonOperations.PlaceOnBoard(GamePieceType.DestroyedCity, ForestCorner, 0, state);
            // The city cost is added to the empty starting resources, so only the location can
            // fail the check.
            state.Player[0].Inventory.Resources.Add(state.StaticState.BuildCosts.Costs[CyrevioBuildCostType.Base_City]);

            Assert.True(CakBuildCityRule.IsValid(0, state));
            Assert.Equal(new List<HexGridPosition> { ForestCorner }, CakBuildCityRule.GetValidLocations(0, state));
        }

        [Fact]
        public void TheMasterMerchantOffersThePlayerOfThatIdWhereSeatsDiffer()
        {
            // players 1 and 2 sit in each other's slot; player 1, ahead by a settlement, holds two ore
            var game = CyrevioGame.Start("cakfirstisland", 3);
            // Slot indices are swapped for players 1 and 2 while their player ids stay.
            game.Common.CommonPlayerStates[1].SlotIdx = 2;
            game.Common.CommonPlayerStates[2].SlotIdx = 1;
            CommonOperations.PlaceOnBoardFromInventory(GamePieceType.Settlement, ForestCorner, 1, game.State);
            game.State.Player[1].Inventory.Resources.AddAmount(BaseResourceType.Ore, 2);

            var merchant = CakProgressCardMasterMerchantRule.CreateActionState(game.Common, 0);
            // Player 1, the one ahead, is listed by player id, and its ore is keyed by that id
            // too, not by its slot 2.
            Assert.Equal(new List<int> { 1 }, merchant.PlayersList);
            Assert.Equal(2, merchant.PlayersResources[1].GetAmount(BaseResourceType.Ore));

            // the Monopoly's takings from the same players
            game.State.IntermediateState.ProgressCardState = IntermediateProgressState.CreateEmpty();
            game.State.IntermediateState.ProgressCardState.ChosenResourceType = BaseResourceType.Ore;
            var monopoly = CakProgressCardMonopolyRule.CreateResourcesFromPlayersState(game.Common, 0);
            // The Monopoly's takings are keyed by player id as well.
            Assert.Equal(2, monopoly.Resources[1].GetAmount(BaseResourceType.Ore));
        }
    }

    /// <summary>A Cyrevio game set up as CyrevioGameComponent sets it up, each player's seat a controller that plays nothing (the rules' tests read the state and each seat's cache).</summary>
    public class CyrevioGame
    {
        /// <summary>
        /// Every callback is empty, so a seat never plays an action.
        /// </summary>
        public class Seat : PlayerController
        {
            public override void OnReceiveStart(CommonGameState gameState, int playerId) { }
            public override void OnReceiveGameFinished() { }
            public override void OnReceiveSystemActionsPlayed(List<CommonGameActionState> actions) { }
            public override void OnReceiveAutomaticPlayerActionsPlayed(List<CommonGameActionState> actions) { }
            public override void OnReceivePlayerActionPlayed(CommonGameActionState action) { }
            public override void OnReceiveNewAvailableActions(List<CommonGameActionState> actions) { }
            public override void OnReceiveClearAvailableActions() { }
            public override void OnReceiveActionContextSwitched(CommonContextId newContextId, CommonContextId previousContextId) { }
        }

        public GameLogic Logic;
        public List<Seat> Seats = new List<Seat>();
        /// <summary>
        /// Both read through Logic at each call, so they always show the server's current game
        /// state.
        /// </summary>
        public CommonGameState Common { get { return Logic.GameState; } }
        public CyrevioGameState State { get { return Logic.GameState.CyrevioGameState; } }

        public static CyrevioGame Start(string scenario, int players)
        {
            // the start's ingame scene, its game's players disconnected
            SingleplayerGame.Create(global::Common.Net.ExpansionsEnum.CyrevioBaseGame, "firstisland", AIDifficulty.Normal).StartIngame();
            // The server belongs to the component of the game just started; its running logic is
            // destroyed before a new one is made on the loaded scenario.
            var server = Cyrevio.Unity.Components.CyrevioGameComponent.Instance.CyrevioServer;
            server.DestroyGameLogic();
            CommonGameState loaded = null;
            // loaded is read right after, so this relies on the callback having run before
            // LoadScenario returns; otherwise loaded is still null here.
            CommonGameStateSerializer.LoadScenario(GameType.Cyrevio, scenario, s => loaded = s);
            // A fixed seed, so shuffles and dice repeat from run to run; the player count given
            // overrides the scenario's.
            loaded.RandomNumberState = new FastRandom(42).AsState();
            loaded.CyrevioGameState.StaticState.PlayerCount = players;
            loaded.GameStateInfo = GameStateInfo.CreateEmpty();
            // the game's server, advanced by each played action rather than by its Update
            var game = new CyrevioGame { Logic = server.CreateNewServer(loaded, false) };
            game.Logic.AdvanceLogicExternal = false;
            // The board cache is set up on the new state before any player is created.
            CyrevioBoardCache.Init(game.State);
            for (int i = 0; i < players; i++)
            {
                // Each player is created as Human at slot i under the name player0, player1 and so
                // on, and its Seat is attached under the same name through a local transport.
                game.Logic.CreateNewPlayer("player" + i, i, PlayerType.Human, AIDifficulty.Normal);
                var seat = new Seat();
                game.Seats.Add(seat);
                PlayerConnection.CreateAndAttach("player" + i, new LocalPlayerConnectionTransport(), seat, game.Logic);
            }
            // Started only after all players and their seats are attached.
            game.Logic.Start();
            return game;
        }
    }
}
