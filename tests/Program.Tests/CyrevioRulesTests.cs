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
            Serializer.CurrentFormat = Serializer.Format.binary;
            byte[] made = Serializer.Save(CyrevioRulesData.Build());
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
        public static CyrevioGameRules Build()
        {
            var rules = CyrevioGameRules.CreateEmpty();
            rules.InitialCityImprovements = new Dictionary<CyrevioGameRuleId, Dictionary<CityImprovementType, int>>();
            rules.ProgressCardStacks = new Dictionary<CyrevioGameRuleId, ProgressCardStacks>();
            foreach (CyrevioGameRuleId ruleId in Enum.GetValues(typeof(CyrevioGameRuleId)))
            {
                string name = ruleId.ToString();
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
            for (int i = 0; i < stack.Cards.Count; i++)
            {
                stack.Cards[i].Id = i + 1;
            }
            return stack;
        }

        static ProgressCardStacks ProgressCards()
        {
            var stacks = ProgressCardStacks.CreateBasic();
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
            var set = new HashSet<CyrevioGameActionId>(all.Where(id => id.ToString().StartsWith("Base_") || id.ToString().StartsWith("Trade_")));
            set.Remove(CyrevioGameActionId.Base_StartPhase_BuildFreeRoad);
            if (ruleId != CyrevioGameRuleId.BaseHarborMaster)
            {
                set.Remove(CyrevioGameActionId.Base_CheckHarborMaster);
            }
            void Swap(CyrevioGameActionId from, params CyrevioGameActionId[] to)
            {
                set.Remove(from);
                set.UnionWith(to);
            }
            if (cak)
            {
                set.ExceptWith(all.Where(id => id.ToString().StartsWith("Base_DevCard_")));
                set.ExceptWith(new[] { CyrevioGameActionId.Base_BuyDevelopmentCard, CyrevioGameActionId.Base_PlayDevelopmentCard, CyrevioGameActionId.Base_CheckLargestArmy });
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
                set.Remove(fogIsland ? CyrevioGameActionId.Seafarer_Check_FogField : CyrevioGameActionId.Seafarer_Check_FogField_FogIsland);
                Swap(CyrevioGameActionId.Base_BuildSettlement, CyrevioGameActionId.Seafarer_BuildSettlement);
                Swap(CyrevioGameActionId.Base_BuildFreeRoad, CyrevioGameActionId.Seafarer_BuildFreeRoad);
                Swap(CyrevioGameActionId.Base_Robber_Move, CyrevioGameActionId.Seafarer_RobberPirat_Move);
                Swap(CyrevioGameActionId.Base_SelectPlayerToRob, CyrevioGameActionId.Seafarer_RobberPirat_SelectPlayer);
                Swap(CyrevioGameActionId.Base_StartPhase_BuildSettlement, CyrevioGameActionId.Seafarer_StartPhase_BuildSettlement);
                Swap(CyrevioGameActionId.Base_StartPhase_BuildRoad, CyrevioGameActionId.Seafarer_StartPhase_BuildRoadShip);
            }
            if (cak && sea)
            {
                set.ExceptWith(new[] { CyrevioGameActionId.Seafarer_StartPhase_BuildSettlement, CyrevioGameActionId.Seafarer_StartPhase_Treasure_GetACard, CyrevioGameActionId.Seafarer_Treasure_GetACard });
                Swap(CyrevioGameActionId.Cak_StartPhase_BuildSettlement, CyrevioGameActionId.CakSf_StartPhase_BuildSettlement);
                Swap(CyrevioGameActionId.Cak_StartPhase_BuildCity, CyrevioGameActionId.CakSf_StartPhase_BuildCity);
                Swap(CyrevioGameActionId.Cak_StartPhase_BuildRoad, CyrevioGameActionId.Seafarer_StartPhase_BuildRoadShip);
                Swap(CyrevioGameActionId.Cak_PlayProgressCard_Diplomat, CyrevioGameActionId.CakSf_PlayProgressCard_Diplomat);
                Swap(CyrevioGameActionId.Cak_PlayProgressCard_Diplomat_PlaceRoad, CyrevioGameActionId.CakSf_PlayProgressCard_Diplomat_PlaceRoad);
                Swap(CyrevioGameActionId.Cak_RemoveRobber, CyrevioGameActionId.CakSf_RemoveRobber);
                set.UnionWith(new[] { CyrevioGameActionId.CakSf_StartPhase_Treasure_GetACard, CyrevioGameActionId.CakSf_Treasure_GetACard });
            }
            return set.OrderBy(id => id);
        }

        public static string RepositoryRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "src/Program.csproj")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }
    }
}
