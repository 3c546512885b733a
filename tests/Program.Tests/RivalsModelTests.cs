using System.Collections.Generic;
using Rivals.GameLogic.Model;
using Thrift.Utilities;
using Xunit;

namespace Program.Tests
{
    public class RivalsModelTests
    {
        // The card definitions reach the game as RivalsCardDefinitionsSerializer.LoadFromGame reads them:
        // binary format, as text. A region's rotations, a building's costs, skills and requirements must come back whole.
        [Fact]
        public void CardDefinitionsComeBackThroughTheLoadersFormat()
        {
            var region = RivalsGameCardDefinition.CreateEmpty();
            region.Id = RivalsCardIds.None;
            region.Category = RivalsCardCategory.Region;
            region.PlacingType = RivalsCardLocations.CenterRegion;
            region.DiceProductionValue = 4;
            region.RotationAttributes = new Dictionary<RotationStates, Dictionary<RivalsCardAttribute, int>>();
            region.RotationAttributes[RotationStates.First] = new Dictionary<RivalsCardAttribute, int> { { RivalsCardAttribute.Ore, 0 } };
            region.RotationAttributes[RotationStates.Fourth] = new Dictionary<RivalsCardAttribute, int> { { RivalsCardAttribute.Ore, 3 } };

            var harbor = RivalsGameCardDefinition.CreateEmpty();
            harbor.Id = RivalsCardIds.EOG_Harbor;
            harbor.Category = RivalsCardCategory.Building;
            harbor.PlacingType = RivalsCardLocations.ExpansionSettlement;
            harbor.Costs = new Dictionary<RivalsCardAttribute, int>();
            harbor.StaticAttributes = new Dictionary<RivalsCardAttribute, int>();
            harbor.Costs[RivalsCardAttribute.Lumber] = 1;
            harbor.Costs[RivalsCardAttribute.Gold] = 2;
            harbor.StaticAttributes[RivalsCardAttribute.VictoryPoint] = 1;
            harbor.Skills = new List<RivalsCardSkillDefinition> { new RivalsCardSkillDefinition { SkillID = RivalsCardSkillID.Harbor, SkillTargetResource = RivalsCardSkillTargetResource.Any, SkillAddValue = 1 } };
            harbor.Requirements = RivalsCardRequirement.CreateEmpty();
            harbor.Requirements.Conjuction = RivalsRequirementsConjuction.And;
            harbor.Requirements.RequiredCardsOfCategory[RivalsCardCategory.City] = 1;
            harbor.Requirements.RequiredAdvantageTokens.Add(RivalsAdvantageTokens.TradeAdvantage);

            var definitions = RivalsCardDefinitions.CreateEmpty();
            definitions.Cards[region.Id] = region;
            definitions.Cards[harbor.Id] = harbor;

            Serializer.CurrentFormat = Serializer.Format.binary;
            var loaded = Serializer.LoadAsText<RivalsCardDefinitions>(Serializer.SaveAsText(definitions));

            Assert.Equal(definitions, loaded);
            Assert.Equal(3, loaded.Cards[RivalsCardIds.None].RotationAttributes[RotationStates.Fourth][RivalsCardAttribute.Ore]);
            Assert.Equal(RivalsCardSkillID.Harbor, loaded.Cards[RivalsCardIds.EOG_Harbor].Skills[0].SkillID);
            Assert.Equal(1, loaded.Cards[RivalsCardIds.EOG_Harbor].Requirements.RequiredCardsOfCategory[RivalsCardCategory.City]);
            Assert.Equal(StackType.RegionStack, RivalsGameCardDefinition.CardCategoryToStackType(loaded.Cards[RivalsCardIds.None].Category));
            Assert.Equal(StackType.DrawStack, RivalsGameCardDefinition.CardCategoryToStackType(loaded.Cards[RivalsCardIds.EOG_Harbor].Category));
        }
    }
}
