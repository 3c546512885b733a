/*
 * Tests the Rivals rules and holds, in code, the Rivals data the game loads from its resources:
 * the card definitions, the theme sets and the scenario game states. The data test builds every
 * data file from RivalsRulesData and compares it byte for byte with the file under
 * src/Assets/Resources, writing the files first when RIVALS_WRITE_DATA is 1. Each rule test starts
 * from FirstCatanians, which builds the introductory scenario, places or changes cards, then calls
 * one rule's setup, validity or apply method and checks the principalities. After changing a
 * principality, the tests call RivalsPrincipalityManager.UpdatePrincipality before reading its
 * regions or attribute amounts again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Common.GameLogic.Model;
using Rivals.GameLogic.Actions;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Thrift.Utilities;
using UnityEngine;
using Xunit;
using A = Rivals.GameLogic.Model.RivalsCardAttribute;

namespace Program.Tests
{
    /// <summary>
    /// The tests reset StandIn, add a component to a new GameObject and set
    /// Serializer.CurrentFormat, all shared state. xUnit runs the tests of one collection one after
    /// another, so none of these tests runs alongside another test of the StandIn collection.
    /// </summary>
    [Collection("StandIn")]
    public class RivalsRulesTests
    {
        // src/Assets/Resources/rules/rivals/* and scenarios/rivals/* are made from RivalsRulesData below:
        //   RIVALS_WRITE_DATA=1 dotnet test tests/Program.Tests --filter RivalsDataFiles
        [Fact]
        public void RivalsDataFilesAreMadeFromTheirSource()
        {
            // Every key in files is a path relative to src/Assets/Resources under the directory
            // CyrevioRulesData.RepositoryRoot returns.
            string root = Path.Combine(CyrevioRulesData.RepositoryRoot(), "src/Assets/Resources");
            // Set before any Save call, so each .bytes file is produced in the binary format. The
            // card definitions are written with SaveAsText instead.
            Serializer.CurrentFormat = Serializer.Format.binary;
            // Maps each relative path to the exact bytes that file must hold.
            var files = new Dictionary<string, byte[]>();
            // Built once and passed to every scenario, so the scenarios take their cards' target
            // stacks from the same definitions that are written out.
            var definitions = RivalsRulesData.CardDefinitions();
            // The text form of the definitions is stored as its UTF-8 bytes, so it is compared
            // exactly like the binary files.
            files["rules/rivals/RivalsCardDefinitions.txt"] = System.Text.Encoding.UTF8.GetBytes(Serializer.SaveAsText(definitions));
            files["rules/rivals/RivalsThemeSetDefinitions.bytes"] = Serializer.Save(RivalsRulesData.ThemeSets());
            // One file per entry of RivalsRulesData.Scenarios, named after the scenario; Scenario
            // looks the entry up again by that name.
            foreach (var scenario in RivalsRulesData.Scenarios)
            {
                files["scenarios/rivals/" + scenario.Name + ".bytes"] = Serializer.Save(RivalsRulesData.Scenario(scenario.Name, definitions));
            }
            foreach (var file in files)
            {
                string path = Path.Combine(root, file.Key);
                // Only the exact value "1" writes. The files are then written before the
                // comparison below, so that run only confirms the write. Otherwise each file must
                // already exist (File.ReadAllBytes throws if it doesn't) and match.
                if (Environment.GetEnvironmentVariable("RIVALS_WRITE_DATA") == "1")
                {
                    // Creates the rules/rivals or scenarios/rivals folder when it is missing; an
                    // existing folder is left as it is.
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllBytes(path, file.Value);
                }
                // xUnit compares the two byte arrays element by element, so one changed value or
                // serializer detail fails the test for that file.
                Assert.Equal(file.Value, File.ReadAllBytes(path));
            }
        }
        // the introductory game's state before the start, with the card definitions the rules look its cards up in
        static CommonGameState FirstCatanians()
        {
            StandIn.Reset();
            new GameObject("Rules").AddComponent<CardDefinitionsResourceComponent>();
            StandIn.Frame();
            return RivalsRulesData.Scenario("RivalsFirstCatanians", RivalsRulesData.CardDefinitions());
        }

        // the Traveling Merchant event: up to 2 gold, each for one other resource (the computer player pays only what its
        // building project lacks); gaining more than is paid, or paying more gold than the player has, is refused
        [Fact]
        public void TheTravelingMerchantTradesUpToTwoGoldEachForOneResource()
        {
            // In this scenario each region starts with one resource and the gold field with none,
            // as the production test's first assertion shows.
            var game = FirstCatanians();
            var principality = game.RivalsGameState.BoardState.Principalities[0];
            // Updated before the regions are read, so GetRegionCardsIncludingSpecial sees the
            // placed start regions.
            RivalsPrincipalityManager.UpdatePrincipality(principality);
            var regions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
            // Finds the principality's first region of the given resource and returns its card
            // state. Each start principality has one region per resource, so the match is unique.
            // Each call looks it up again, so amounts read after a trade reflect the new rotation.
            RivalsGameCardState Region(A type) => regions.First(r => r.GetResourceType() == type).GetCardState(principality);
            // Rotating the gold field by 2 gives player 0 two gold, the most the event lets him
            // trade.
            Region(A.Gold).IncreaseRotation(2, principality);

            // Builds a new Traveling Merchant action for player 0 on each call. The setup runs
            // first, then the gold amount to pay and the lumber amount to gain are written, keyed
            // by the two regions' grid positions.
            CommonGameActionState Trade(int pay, int gain)
            {
                var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_EventCardTravelingMerchant);
                action.PlayerId = 0;
                BaseEventCardTravelingMerchantRule.SetupTravelingMerchantAction(game.RivalsGameState, action.RivalsGameActionState, 0);
                action.RivalsGameActionState.SpecialTradeState.SelectedFieldsPay[Region(A.Gold).CardData.GridPosition] = pay;
                action.RivalsGameActionState.SpecialTradeState.SelectedFieldsGain[Region(A.Lumber).CardData.GridPosition] = gain;
                return action;
            }
            // Pays 1 gold for 2 lumber: the gain exceeds what is paid, so the play is refused.
            Assert.False(BaseEventCardTravelingMerchantRule.IsValidTravelingMerchantPlay(Trade(1, 2), game, true));
            // Pays 3 gold while the gold field holds 2 (and 2 is also the event's limit), so the
            // play is refused.
            Assert.False(BaseEventCardTravelingMerchantRule.IsValidTravelingMerchantPlay(Trade(3, 2), game, true));
            var trade = Trade(1, 1);
            Assert.True(BaseEventCardTravelingMerchantRule.IsValidTravelingMerchantPlay(trade, game, true));
            // Applies the 1-for-1 trade to the regions: gold goes from 2 to 1 and lumber from 1 to
            // 2.
            BaseEventCardTravelingMerchantRule.ApplyTravelingMerchantPlay(game, trade.RivalsGameActionState, 0);
            Assert.Equal(1, Region(A.Gold).GetTotalAttributeAmountFromRotation());
            Assert.Equal(2, Region(A.Lumber).GetTotalAttributeAmountFromRotation());
            // With 1 gold left, paying 1 for 1 is still within what the player holds, so the same
            // trade is valid again.
            Assert.True(BaseEventCardTravelingMerchantRule.IsValidTravelingMerchantPlay(Trade(1, 1), game, true));
        }

        // the strength advantage goes to the player with more strength points, at least 3 (Harald's 2 are not enough), passes
        // to the other player when he has more, and is lost by both on a tie; it is worth a victory point; a player with the required victory points wins
        [Fact]
        public void TheStrengthAdvantageAndTheVictoryFollowThePrincipalities()
        {
            var game = FirstCatanians();
            var rivals = game.RivalsGameState;
            // Puts a basic-set card straight onto the grid for the player and updates only that
            // principality. It skips the candidate and cost checks, so positions such as (3,0)
            // need no road and no resources are spent.
            void Place(int player, RivalsCardIds id, int x, int y)
            {
                var principality = rivals.BoardState.Principalities[player];
                var card = RivalsGameCardState.CreateEmpty();
                card.CardData.ThemeCardDefinition = new ThemeCardDefinition { ThemeSet = RivalsThemeSetTypes.BasicSet, Id = id };
                // The target stack is read from the card's own definition, as Scenario does for
                // the start cards.
                card.CardData.ThemeCardDefinition.TargetStack = card.CardData.GetCardDefinition().GetStackType();
                card.CardData.OwnerPlayerID = player;
                card.CardData.GridPosition = new CardGridPosition(x, y);
                RivalsPrincipalityManager.cards.AddCardToPosition(principality, card.CardData.GridPosition, card, false);
                RivalsPrincipalityManager.UpdatePrincipality(principality);
            }
            var p0 = rivals.BoardState.Principalities[0];
            var p1 = rivals.BoardState.Principalities[1];
            // Asks the strength advantage action whether it is valid and applies it only then. The
            // result tells whether the advantage changed hands, so an unchanged situation returns
            // false.
            bool Advantage()
            {
                var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_ProvideStrengthAdvantage);
                if (!RivalsBase_ProvideStrengthAdvantage_GameAction.IsValid(game, action, true))
                {
                    return false;
                }
                RivalsBase_ProvideStrengthAdvantage_GameAction.Apply(game, action);
                return true;
            }
            // Both principalities are updated once here, because Place updates only the one it
            // changes and the rule compares both.
            foreach (var p in rivals.BoardState.Principalities)
            {
                RivalsPrincipalityManager.UpdatePrincipality(p);
            }
            // Harald gives player 0 two strength against player 1's none; two is below the minimum
            // of 3, so no advantage is granted.
            Place(0, RivalsCardIds.Harald, -1, 1);
            Assert.False(Advantage());
            // Austin adds 1 strength, giving 3 against 0, so player 0 takes the advantage.
            Place(0, RivalsCardIds.Austin, 1, 1);
            Assert.True(Advantage());
            Assert.True(p0.HasStrengthAdvantage);
            Assert.False(p1.HasStrengthAdvantage);
            // Two settlements at 1 victory point each plus 1 for the advantage give 3.
            Assert.Equal(3, RivalsPrincipalityManager.regions.GetAttributeAmount(p0, A.VictoryPoint));
            // Nothing changed since the last call, so the action is not valid again.
            Assert.False(Advantage());
            // Candamir's 4 strength beats player 0's 3, so the advantage passes to player 1 and
            // player 0 is recorded as the one who lost it.
            Place(1, RivalsCardIds.Candamir, -1, 1);
            Assert.True(Advantage());
            Assert.False(p0.HasStrengthAdvantage);
            Assert.True(p1.HasStrengthAdvantage);
            Assert.Equal(0, rivals.IntermediateState.LostStrengthAdvantagePlayer);
            // Osmund raises player 0 to 3 + 2 = 5 and Austin raises player 1 to 4 + 1 = 5. On the
            // tie both lose the advantage, and the action still counts as a change.
            Place(0, RivalsCardIds.Osmund, -1, -1);
            Place(1, RivalsCardIds.Austin, 1, 1);
            Assert.True(Advantage());
            Assert.False(p0.HasStrengthAdvantage || p1.HasStrengthAdvantage);

            // With the scenario's 7 required points, no player has enough yet, so no victor is
            // set.
            BaseVictoryRule.ApplyCheckVictoryConditions(rivals, null);
            Assert.Null(rivals.IntermediateState.VictoriousPlayer);
            // Lowering the requirement to 3 and giving player 1 a third settlement (2 + 1 = 3
            // points, no advantage) makes player 1 the victor.
            rivals.MatchState.RequiredVictoryPoints = 3;
            Place(1, RivalsCardIds.Settlement, 3, 0);
            BaseVictoryRule.ApplyCheckVictoryConditions(rivals, null);
            Assert.Equal(1, rivals.IntermediateState.VictoriousPlayer);
        }

        // where a card may be built: a road beside a settlement or city, a settlement at the open end of a road, a city on a
        // settlement without one, an expansion above or below a settlement; and whether the regions hold its cost (the
        // missing resources may be made up by the cost reduction only)
        [Fact]
        public void BuildingNeedsAFreePlaceOfItsKindAndTheCostInTheRegions()
        {
            var game = FirstCatanians();
            var rivals = game.RivalsGameState;
            var principality = rivals.BoardState.Principalities[0];
            RivalsPrincipalityManager.UpdatePrincipality(principality);
            // Reads definitions from the component's instance, not from RivalsRulesData, so it
            // sees what the rules themselves look up.
            RivalsGameCardDefinition Definition(RivalsCardIds id) => CardDefinitionsResourceComponent.Instance.GetCardDefinitionById(id);
            // Lists the candidate positions for player 0 as "x,y" strings, sorted so the
            // comparison does not depend on the order the rule returns them in.
            string Candidates(RivalsCardIds id) => string.Join(" ", RivalsCandidateRule.GetCandidates(Definition(id), rivals, 0)
                .Select(c => c.PositionX + "," + c.PositionY).OrderBy(c => c));
            // The start row is settlement (-1,0), road (0,0), settlement (1,0). A road fits only
            // beside a settlement's outer side, and the road in the middle has no open end, so no
            // settlement fits.
            Assert.Equal("-2,0 2,0", Candidates(RivalsCardIds.Road));
            Assert.Equal("", Candidates(RivalsCardIds.Settlement));
            // A city goes on one of the two settlements. The abbey, an expansion, fits above and
            // below each settlement at x = ±1, where no region lies.
            Assert.Equal("-1,0 1,0", Candidates(RivalsCardIds.City));
            Assert.Equal("-1,-1 -1,1 1,-1 1,1", Candidates(RivalsCardIds.Abbey));

            var road = RivalsGameCardState.CreateEmpty();
            // Placing a road at (2,0) by hand, with no cost paid, gives the row an open end at
            // (3,0) for a settlement and uses up the right road place.
            road.CardData.ThemeCardDefinition = new ThemeCardDefinition { ThemeSet = RivalsThemeSetTypes.BasicBuildSet, Id = RivalsCardIds.Road, TargetStack = Definition(RivalsCardIds.Road).GetStackType() };
            road.CardData.OwnerPlayerID = 0;
            road.CardData.GridPosition = new CardGridPosition(2, 0);
            RivalsPrincipalityManager.cards.AddCardToPosition(principality, road.CardData.GridPosition, road, false);
            RivalsPrincipalityManager.UpdatePrincipality(principality);
            Assert.Equal("3,0", Candidates(RivalsCardIds.Settlement));
            Assert.Equal("-2,0", Candidates(RivalsCardIds.Road));

            // one of each resource but gold: a settlement is paid, a road lacks a brick, a city two ore and a grain
            Assert.True(BaseBuildRule.HasEnoughResources(rivals, 0, Definition(RivalsCardIds.Settlement).Costs, 0));
            // The road costs 2 brick and 1 lumber. With 1 brick it lacks one resource, so the
            // check fails with no reduction and passes with a reduction of 1.
            Assert.False(BaseBuildRule.HasEnoughResources(rivals, 0, Definition(RivalsCardIds.Road).Costs, 0));
            Assert.True(BaseBuildRule.HasEnoughResources(rivals, 0, Definition(RivalsCardIds.Road).Costs, 1));
            // The city costs 3 ore and 2 grain. Holding 1 of each, it lacks 2 + 1 = 3 resources,
            // more than a reduction of 2 makes up.
            Assert.False(BaseBuildRule.HasEnoughResources(rivals, 0, Definition(RivalsCardIds.City).Costs, 2));
            var regions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
            // Rotating ore by 2 (1 to 3) and grain by 1 (1 to 2) covers the city's whole cost with
            // no reduction.
            regions.First(r => r.GetResourceType() == A.Ore).GetCardState(principality).IncreaseRotation(2, principality);
            regions.First(r => r.GetResourceType() == A.Grain).GetCardState(principality).IncreaseRotation(1, principality);
            RivalsPrincipalityManager.UpdatePrincipality(principality);
            Assert.True(BaseBuildRule.HasEnoughResources(rivals, 0, Definition(RivalsCardIds.City).Costs, 0));
        }

        // a production roll gives each region of both players with that number one resource (two beside the Grain Mill),
        // the other regions nothing, and a region never more than 3
        [Fact]
        public void AProductionRollFillsTheRegionsWithItsNumberUpToThree()
        {
            var game = FirstCatanians();
            var rivals = game.RivalsGameState;
            var p0 = rivals.BoardState.Principalities[0];
            var p1 = rivals.BoardState.Principalities[1];
            var mill = RivalsGameCardState.CreateEmpty();
            // The Grain Mill at (1,1) lies beside player 0's Fields3 at (2,1) and adds 1 to that
            // region's grain production.
            mill.CardData.ThemeCardDefinition = new ThemeCardDefinition { ThemeSet = RivalsThemeSetTypes.BasicSet, Id = RivalsCardIds.GrainMill };
            mill.CardData.ThemeCardDefinition.TargetStack = mill.CardData.GetCardDefinition().GetStackType();
            mill.CardData.OwnerPlayerID = 0;
            mill.CardData.GridPosition = new CardGridPosition(1, 1);
            RivalsPrincipalityManager.cards.AddCardToPosition(p0, mill.CardData.GridPosition, mill, false);
            // Both principalities are updated so the mill's bonus and the start amounts are
            // counted before the first roll.
            foreach (var p in rivals.BoardState.Principalities)
            {
                RivalsPrincipalityManager.UpdatePrincipality(p);
            }
            // Joins the principality's amounts in the fixed order lumber, brick, wool, grain, ore,
            // gold, so each assertion reads as one row of six numbers.
            string Resources(RivalsPrincipalityState p) => string.Join(" ", new[] { A.Lumber, A.Brick, A.Wool, A.Grain, A.Ore, A.Gold }
                .Select(r => RivalsPrincipalityManager.regions.GetAttributeAmount(p, r)));
            // Sets the production die, generates the resource distribution for player 0, applies
            // the first generated action, and updates both principalities so the next reading sees
            // the new amounts.
            void Roll(int dice)
            {
                rivals.MatchState.DieProduction = dice;
                var actions = new List<CommonGameActionState>();
                RivalsBase_ResourceDistribution_GameAction.GenerateAll(game, 0, ref actions);
                RivalsBase_ResourceDistribution_GameAction.Apply(game, actions[0]);
                foreach (var p in rivals.BoardState.Principalities)
                {
                    RivalsPrincipalityManager.UpdatePrincipality(p);
                }
            }
            Assert.Equal("1 1 1 1 1 0", Resources(p0));
            Assert.Equal("1 1 1 1 1 0", Resources(p1));
            // A 1 fills player 0's Forest1 (lumber 1 to 2) and player 1's Mountains1 (ore 1 to 2);
            // all other regions keep their amount.
            Roll(1);
            Assert.Equal("2 1 1 1 1 0", Resources(p0));
            Assert.Equal("1 1 1 1 2 0", Resources(p1));
            // A 3 gives player 0's Fields3, beside the mill, two grain (1 to 3), and player 1's
            // Hills3 one brick (1 to 2).
            Roll(3);
            Assert.Equal("2 1 1 3 1 0", Resources(p0));
            Assert.Equal("1 2 1 1 2 0", Resources(p1));
            // Two more 1s and a 3 would give more, but the regions stop at 3: lumber 2→3→3, ore
            // 2→3→3, grain stays 3, and only brick rises from 2 to 3.
            Roll(1);
            Roll(1);
            Roll(3);
            Assert.Equal("3 1 1 3 1 0", Resources(p0));
            Assert.Equal("1 3 1 1 3 0", Resources(p1));
        }

        // a built card's stack search takes the cards chosen in a draw stack, given in the stack's order, into the hand and
        // out of the stack; the others stay in it
        [Fact]
        public void AStackSearchTakesTheChosenCardsOutOfTheDrawStack()
        {
            var game = FirstCatanians();
            var rivals = game.RivalsGameState;
            // The scenario has no player states, so one is added to receive player 0's hand cards.
            rivals.PlayerState.Add(RivalsPlayerState.CreateEmpty());
            var stack = RivalsCardStack.CreateEmpty();
            // The stack holds Harald, Austin and Candamir in that order, so indices 0 and 1 name
            // Harald and Austin.
            foreach (var id in new[] { RivalsCardIds.Harald, RivalsCardIds.Austin, RivalsCardIds.Candamir })
            {
                var card = RivalsGameCardState.CreateEmpty();
                card.CardData.ThemeCardDefinition = new ThemeCardDefinition { ThemeSet = RivalsThemeSetTypes.BasicSet, Id = id };
                stack.Cards.Add(card);
            }
            rivals.DrawStacks.Add(stack);
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_SwapHandCardStackSearch);
            action.RivalsGameActionState.DrawSelectedCards = new BaseDrawSelectedCardsGameActionState(0, new List<int> { 0, 1 }, 2);
            // After the selection is applied, the hand holds the first two cards in stack order
            // and only Candamir stays in the stack.
            OnBuildDrawStackSearchRule.ApplySelectCard(rivals, action.RivalsGameActionState, 0);
            Assert.Equal(new[] { RivalsCardIds.Harald, RivalsCardIds.Austin }, rivals.PlayerState[0].HandCards.Select(c => c.CardData.ThemeCardDefinition.Id));
            Assert.Equal(new[] { RivalsCardIds.Candamir }, stack.Cards.Select(c => c.CardData.ThemeCardDefinition.Id));
        }

        // the trade advantage's dice event: the opponent pays the resources the player gained, each unit from a region of
        // his that holds it; two lumber gained from the player's two forests while the opponent holds one: he pays that
        // one, and the pay step can be finished
        [Fact]
        public void TheTradeAdvantagesPayStepAsksNoMoreThanTheRegionsHold()
        {
            var game = FirstCatanians();
            var rivals = game.RivalsGameState;
            foreach (var p in rivals.BoardState.Principalities)
            {
                RivalsPrincipalityManager.UpdatePrincipality(p);
            }
            // Player 1 is the one who pays. His only lumber region, Forest6, holds 1, which the
            // first assertion confirms.
            var payer = rivals.BoardState.Principalities[1];
            Assert.Equal(1, RivalsPrincipalityManager.regions.GetAttributeAmount(payer, A.Lumber));
            // Player 0 holds the trade advantage and has gained 2 lumber, so player 1 would owe 2
            // lumber while holding only 1.
            rivals.BoardState.Principalities[0].HasTradeAdvantage = true;
            rivals.IntermediateState.BaseDiceEventTradeAdvanceState = BaseDiceEventTradeAdvanceState.CreateEmpty();
            rivals.IntermediateState.BaseDiceEventTradeAdvanceState.ListGainResources = new Dictionary<A, int> { { A.Lumber, 2 } };

            var actions = new List<CommonGameActionState>();
            // Generates the pay action for player 1; the test takes the first generated action.
            RivalsBase_DiceEventTradeAdvancePayResources_GameAction.GenerateAll(game, 1, ref actions);
            var pay = actions[0];
            // Chooses every region the action offers, iterating over a copy of the list. With only
            // one lumber region, this pays the single unit he holds.
            foreach (var region in pay.RivalsGameActionState.TradeAdvanceData.PossibleRegions.ToList())
            {
                BaseDiceEventTradeAdvanceRule.AddChosenRegion(pay.RivalsGameActionState, region);
            }
            // The pay step is valid although fewer units are paid than were gained, since no more
            // lumber is left in his regions.
            Assert.True(RivalsBase_DiceEventTradeAdvancePayResources_GameAction.IsValid(game, pay, true));
            RivalsBase_DiceEventTradeAdvancePayResources_GameAction.Apply(game, pay);
            RivalsPrincipalityManager.UpdatePrincipality(payer);
            // The single lumber has been taken from player 1's region.
            Assert.Equal(0, RivalsPrincipalityManager.regions.GetAttributeAmount(payer, A.Lumber));
        }

        // the Celebration event: the player with the most skill points alone gets its resource (its hint bubble is his), the other not
        [Fact]
        public void TheCelebrationIsForThePlayerWithTheMostSkillPoints()
        {
            var game = FirstCatanians();
            var rivals = game.RivalsGameState;
            // Austin gives player 0 two skill points while player 1 has none, so only player 0
            // qualifies for the Celebration.
            var austin = RivalsGameCardState.CreateEmpty();
            austin.CardData.ThemeCardDefinition = new ThemeCardDefinition { ThemeSet = RivalsThemeSetTypes.BasicSet, Id = RivalsCardIds.Austin };
            austin.CardData.ThemeCardDefinition.TargetStack = austin.CardData.GetCardDefinition().GetStackType();
            austin.CardData.OwnerPlayerID = 0;
            austin.CardData.GridPosition = new CardGridPosition(1, 1);
            RivalsPrincipalityManager.cards.AddCardToPosition(rivals.BoardState.Principalities[0], austin.CardData.GridPosition, austin, false);
            foreach (var p in rivals.BoardState.Principalities)
            {
                RivalsPrincipalityManager.UpdatePrincipality(p);
            }
            Assert.True(BaseCelebrationRule.IsValidForPlayer(game, 0));
            Assert.False(BaseCelebrationRule.IsValidForPlayer(game, 1));
        }

        // the Building Crane takes its discount off a city expansion costing 4 resources or more
        [Fact]
        public void TheBuildingCraneReducesACityExpansionCostingFour()
        {
            var principality = FirstCatanians().RivalsGameState.BoardState.Principalities[0];
            // An effector of the kind the Building Crane grants is set directly on the
            // principality, with a value of 1.
            principality.EffectorsPrincipality[PrincipalityEffectorID.ReduceBuildCostsForExpansiveCityExpansions] = new RivalsEffectorPrincipality { AddValue = 1 };
            // A new definition not taken from the card definitions: a city expansion costing 2 ore
            // + 2 grain = 4 resources, which reaches the 4 the discount needs.
            var expansion = RivalsGameCardDefinition.CreateEmpty();
            expansion.PlacingType = RivalsCardLocations.ExpansionCity;
            expansion.Costs = new Dictionary<A, int> { { A.Ore, 2 }, { A.Grain, 2 } };
            Assert.Equal(1, RivalsPrincipalityManager.regions.GetCostsReductionForCardDefinition(principality, expansion));
        }

        // the computer player's resource sums: one brick does not pay two resources of any kind, a trade giving wool for a brick
        // is possible without wool, and the resource most held in both counts is the one paid with
        [Fact]
        public void TheComputersResourceSumsCountWhatIsOwedAndHeld()
        {
            // Owes 1 brick plus 2 resources of any kind; one brick cannot cover that, so the
            // balance is not positive.
            var owed = new Rivals.GameLogic.RivalsResourceModel();
            owed.Set(A.Brick, 1);
            owed.Add(A.GenericResource, -2);
            Assert.False(owed.HasPositiveBalance());
            // Holds 1 brick and 2 lumber. Giving up the brick for a wool is possible without
            // holding wool, and Brick is the resource most held when the other count holds 2
            // brick.
            var held = new Rivals.GameLogic.RivalsResourceModel(new Dictionary<A, int> { { A.Brick, 1 }, { A.Lumber, 2 } });
            Assert.True(held.AbleToTrade(new Rivals.GameLogic.RivalsResourceModel(new Dictionary<A, int> { { A.Brick, -1 }, { A.Wool, 1 } })));
            Assert.Equal(A.Brick, held.GetHighestResource(new Rivals.GameLogic.RivalsResourceModel(new Dictionary<A, int> { { A.Brick, 2 } })));
        }

        // the Era of Gold Merchant: the opponent gives up as many resources as the player gained, also when he holds the
        // resource on two regions
        [Fact]
        public void TheMerchantsOpponentGivesUpOneResourceForOneGained()
        {
            var game = FirstCatanians();
            var rivals = game.RivalsGameState;
            var p1 = rivals.BoardState.Principalities[1];
            RivalsPrincipalityManager.UpdatePrincipality(p1);
            // Player 1's Fields4 at (-2,-1) gets the id Pasture4 while keeping its rotation. With
            // Pasture2 at (0,1), he then holds wool on two regions, 1 each.
            var fields = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(p1).First(r => r.GetResourceType() == A.Grain);
            fields.ThemeCardDefinition.Id = RivalsRulesData.Region("Pasture", 4);
            RivalsPrincipalityManager.UpdatePrincipality(p1);
            // The merchant has gained 1 wool, so player 1 owes one.
            rivals.IntermediateState.ActionCardMerchantState = EOGActionCardMerchantState.CreateEmpty();
            rivals.IntermediateState.ActionCardMerchantState.ListGainResources = new Dictionary<A, int> { { A.Wool, 1 } };

            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOG_ActionCardMerchantGainResources);
            // Player 1's gain-regions setup offers his wool regions. Choosing the first one pays
            // the single unit owed, so the action is complete even with a second wool region left.
            EOGActionCardMerchantRuleGainResources.Setup(rivals, action.RivalsGameActionState, 1);
            EOGActionCardMerchantRuleGainResources.AddChosenRegion(action.RivalsGameActionState, action.RivalsGameActionState.EogMerchantGainRegions.PossibleRegions[0]);
            Assert.True(EOGActionCardMerchantRuleGainResources.IsActionCompleted(action.RivalsGameActionState));
        }

        // the Era of Gold Trade Master and the Era of Turmoil Voyage of Plunder: the opponent pays one resource for the one
        // gained, also when he holds it on two regions
        [Fact]
        public void TheTradeMastersAndVoyageOfPlundersOpponentPaysOneResourceForOneGained()
        {
            var game = FirstCatanians();
            var rivals = game.RivalsGameState;
            var p1 = rivals.BoardState.Principalities[1];
            RivalsPrincipalityManager.UpdatePrincipality(p1);
            // The same change as in the merchant test: player 1's Fields4 becomes Pasture4, so he
            // holds wool on two regions.
            RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(p1).First(r => r.GetResourceType() == A.Grain).ThemeCardDefinition.Id = RivalsRulesData.Region("Pasture", 4);
            RivalsPrincipalityManager.UpdatePrincipality(p1);
            // Both intermediate states record 1 gained wool, so each pay action owes a single
            // unit.
            rivals.IntermediateState.ActionCardTradeMasterState = EOGActionCardTradeMasterState.CreateEmpty();
            rivals.IntermediateState.ActionCardTradeMasterState.ListGainResources = new Dictionary<A, int> { { A.Wool, 1 } };
            rivals.IntermediateState.ActionCardVoyageOfPlunderState = EOTActionCardVoyageOfPlunderState.CreateEmpty();
            rivals.IntermediateState.ActionCardVoyageOfPlunderState.ListGainResources = new Dictionary<A, int> { { A.Wool, 1 } };

            var tradeMaster = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOG_ActionCardTradeMasterPayResources);
            // For both cards, one chosen region is enough to complete the pay step although a
            // second wool region remains.
            EOGActionCardTradeMasterRulePayResources.Setup(rivals, tradeMaster.RivalsGameActionState, 1);
            EOGActionCardTradeMasterRulePayResources.AddChosenRegion(tradeMaster.RivalsGameActionState, tradeMaster.RivalsGameActionState.EogTradeMasterGainRegions.PossibleRegions[0]);
            Assert.True(EOGActionCardTradeMasterRulePayResources.IsActionCompleted(tradeMaster.RivalsGameActionState));

            var voyage = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOT_ActionCardVoyageOfPlunderPayResources);
            EOTActionCardVoyageOfPlunderRulePayResources.Setup(rivals, voyage.RivalsGameActionState, 1);
            EOTActionCardVoyageOfPlunderRulePayResources.AddChosenRegion(voyage.RivalsGameActionState, voyage.RivalsGameActionState.EotVoyageOfPlunderGainRegions.PossibleRegions[0]);
            Assert.True(EOTActionCardVoyageOfPlunderRulePayResources.IsActionCompleted(voyage.RivalsGameActionState));
        }

        // the Era of Gold Merchant: the player may gain a resource on no more of his regions than the opponent holds of it
        [Fact]
        public void TheMerchantGainsNoMoreOfAResourceThanTheOpponentHolds()
        {
            var game = FirstCatanians();
            var rivals = game.RivalsGameState;
            var p0 = rivals.BoardState.Principalities[0];
            RivalsPrincipalityManager.UpdatePrincipality(p0);
            RivalsPrincipalityManager.UpdatePrincipality(rivals.BoardState.Principalities[1]);
            // Player 0's Fields3 at (2,1) becomes Pasture4, so he holds wool on two regions while
            // player 1 holds it only on Pasture2.
            var fields = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(p0).First(r => r.GetResourceType() == A.Grain);
            fields.ThemeCardDefinition.Id = RivalsRulesData.Region("Pasture", 4);
            RivalsPrincipalityManager.UpdatePrincipality(p0);

            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOG_ActionCardMerchantDefineResources);
            // The setup offers only as many wool regions for gaining as player 1 holds wool: 1,
            // not player 0's 2.
            EOGActionCardMerchantRuleDefineResources.Setup(rivals, action.RivalsGameActionState, 0);
            Assert.Equal(1, action.RivalsGameActionState.EogMerchantGainRegions.PossibleRegions.Count(r => r.GetResourceType() == A.Wool));
        }

        // the Relocation card swaps two of the player's regions or two of his expansions: his settlement is not taken
        [Fact]
        public void TheRelocationTakesNoSettlement()
        {
            var game = FirstCatanians();
            var rivals = game.RivalsGameState;
            var p0 = rivals.BoardState.Principalities[0];
            RivalsPrincipalityManager.UpdatePrincipality(p0);
            // Two empty player states are set, because the relocation setup runs for a player
            // whose state it reads.
            rivals.PlayerState = new List<RivalsPlayerState> { new RivalsPlayerState(), new RivalsPlayerState() };
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_ActionCardRelocation);
            action.PlayerId = 0;
            BaseActionCardRelocationRule.SetupRelocationAction(rivals, action.RivalsGameActionState, 0);
            // (1,0) is the right settlement of the start row; the next assertion confirms its
            // placing type.
            var settlement = RivalsPrincipalityManager.cards.GetCardAtPosition(p0, new CardGridPosition(1, 0));
            Assert.Equal(RivalsCardLocations.CenterSettlement, settlement.CardData.GetCardDefinition().PlacingType);
            // Selecting the settlement is refused and leaves no first selection, so the action
            // still waits for a region or an expansion.
            Assert.False(BaseActionCardRelocationRule.SelectCardForRelocation(game, action.RivalsGameActionState, settlement));
            Assert.Null(action.RivalsGameActionState.CardExchange.SelectedFirst);
        }

        // a theme set's cards dealt onto its stacks: where they do not divide evenly, the first stacks take one more; none is lost
        [Fact]
        public void DealingCardsOntoStacksLosesNone()
        {
            // Ten empty cards in one basic-set draw stack.
            var stack = new RivalsCardStack(StackType.DrawStack, new List<RivalsGameCardState>(), RivalsThemeSetTypes.BasicSet);
            for (int i = 0; i < 10; i++)
            {
                stack.Cards.Add(RivalsGameCardState.CreateEmpty());
            }
            // 10 cards on 3 stacks: 10 / 3 = 3 each with 1 left over, which goes to the first
            // stack, giving 4, 3, 3 and 10 cards in all.
            var stacks = BaseShuffleDeckRule.CreateNonShuffledStacks(3, stack);
            Assert.Equal(new[] { 4, 3, 3 }, stacks.Select(s => s.Cards.Count).ToArray());
        }

        // an expansion region goes on a free place above or below a region only, not onto a card that lies there
        [Fact]
        public void AnExpansionRegionGoesOnAFreePlaceOnly()
        {
            var game = FirstCatanians();
            var principality = game.RivalsGameState.BoardState.Principalities[0];
            var card = RivalsGameCardState.CreateEmpty();
            // A Forest2 region placed by hand at (0,2), above player 0's gold field at (0,1),
            // fills that place.
            card.CardData.ThemeCardDefinition = new ThemeCardDefinition { ThemeSet = RivalsThemeSetTypes.BasicBuildSet, Id = RivalsRulesData.Region("Forest", 2) };
            card.CardData.ThemeCardDefinition.TargetStack = card.CardData.GetCardDefinition().GetStackType();
            card.CardData.OwnerPlayerID = 0;
            card.CardData.GridPosition = new CardGridPosition(0, 2);
            RivalsPrincipalityManager.cards.AddCardToPosition(principality, card.CardData.GridPosition, card, false);
            RivalsPrincipalityManager.UpdatePrincipality(principality);
            // The expansion region candidates leave out the occupied (0,2) but offer (-2,2), the
            // free place above Forest1 at (-2,1).
            var candidates = RivalsCandidateRule.CreateExpansionRegionCandidates(game.RivalsGameState, 0);
            Assert.DoesNotContain(new CardGridPosition(0, 2), candidates);
            Assert.Contains(new CardGridPosition(-2, 2), candidates);
        }
    }

    /// <summary>
    /// The readable source of the Rivals data: the card definitions (rules/rivals/RivalsCardDefinitions), the base set and
    /// the theme sets (rules/rivals/RivalsThemeSetDefinitions), and the scenario game states RivalsScenarioSelectState offers
    /// (scenarios/rivals): two principalities of settlement - road - settlement with their six regions (the players' states are added by GameLogic.CreateNewPlayer).
    /// </summary>
    public static class RivalsRulesData
    {
        /// <summary>
        /// One scenario file: its name is also the file name and the key Scenario looks it up by,
        /// its mode sets the required victory points and the base stack count, and its theme sets'
        /// count sets the theme stacks.
        /// </summary>
        public class ScenarioInfo
        {
            public string Name;
            public RivalsGameMode Mode;
            public RivalsThemeSetTypes[] ThemeSets;
        }

        /// <summary>
        /// Scenario takes the first entry whose name matches, so names must differ. The
        /// introductory game uses no theme set; the duel uses all three.
        /// </summary>
        public static readonly ScenarioInfo[] Scenarios =
        {
            new ScenarioInfo { Name = "RivalsFirstCatanians", Mode = RivalsGameMode.FirstCataner, ThemeSets = new RivalsThemeSetTypes[0] },
            new ScenarioInfo { Name = "RivalsEraOfProgress", Mode = RivalsGameMode.ThemeSets, ThemeSets = new[] { RivalsThemeSetTypes.EraOfProgress } },
            new ScenarioInfo { Name = "RivalsEraOfGold", Mode = RivalsGameMode.ThemeSets, ThemeSets = new[] { RivalsThemeSetTypes.EraOfGold } },
            new ScenarioInfo { Name = "RivalsEraOfTurmoil", Mode = RivalsGameMode.ThemeSets, ThemeSets = new[] { RivalsThemeSetTypes.EraOfTurmoil } },
            new ScenarioInfo { Name = "RivalsDuelOfThePrinces", Mode = RivalsGameMode.Duel, ThemeSets = new[] { RivalsThemeSetTypes.EraOfProgress, RivalsThemeSetTypes.EraOfGold, RivalsThemeSetTypes.EraOfTurmoil } },
        };

        /// <summary>
        /// The six region kinds with the resource each produces. A name plus a die number names the
        /// region's id, as Region builds it.
        /// </summary>
        static readonly (string Name, A Resource)[] RegionTypes =
        {
            ("Forest", A.Lumber), ("Hills", A.Brick), ("Pasture", A.Wool), ("Fields", A.Grain), ("Mountains", A.Ore), ("GoldField", A.Gold)
        };

        /// <summary>
        /// Builds the id's member name from the kind and the number, e.g. ("Forest", 2) gives
        /// Forest2. Enum.Parse throws an ArgumentException when RivalsCardIds has no member of that
        /// name.
        /// </summary>
        public static RivalsCardIds Region(string type, int dice)
        {
            return (RivalsCardIds)Enum.Parse(typeof(RivalsCardIds), type + dice);
        }

        /// <summary>
        /// Turns resource/amount pairs into a dictionary. A resource given twice keeps its last
        /// amount, and no pairs give an empty dictionary.
        /// </summary>
        static Dictionary<A, int> Amounts(params (A, int)[] amounts)
        {
            var result = new Dictionary<A, int>();
            foreach (var a in amounts)
            {
                result[a.Item1] = a.Item2;
            }
            return result;
        }

        /// <summary>
        /// Builds one card definition from its id, category, placing type and cost. Points given as
        /// null become empty static attributes. A skill is added only when one is named. Rotation
        /// attributes start empty and are filled only for regions.
        /// </summary>
        static RivalsGameCardDefinition Card(RivalsCardIds id, RivalsCardCategory category, RivalsCardLocations place, (A, int)[] costs, (A, int)[] points = null,
            RivalsCardSkillID skill = RivalsCardSkillID.None, RivalsCardSkillTargetResource target = RivalsCardSkillTargetResource.Invalid, int skillValue = 0, bool unique = false)
        {
            var card = RivalsGameCardDefinition.CreateEmpty();
            card.Id = id;
            card.Category = category;
            card.PlacingType = place;
            card.Unique = unique;
            card.Costs = Amounts(costs);
            card.StaticAttributes = Amounts(points ?? new (A, int)[0]);
            card.RotationAttributes = new Dictionary<RotationStates, Dictionary<A, int>>();
            card.Skills = new List<RivalsCardSkillDefinition>();
            if (skill != RivalsCardSkillID.None)
            {
                card.Skills.Add(new RivalsCardSkillDefinition { SkillID = skill, SkillTargetResource = target, SkillAddValue = skillValue });
            }
            card.Requirements = RivalsCardRequirement.CreateEmpty();
            // The text keys are made from the id's name, e.g. Road gives rivals_card_Road_headline
            // and rivals_card_Road_text.
            card.DescriptionHeadlineLoca = "rivals_card_" + id + "_headline";
            card.DescriptionContentLoca = "rivals_card_" + id + "_text";
            return card;
        }

        /// <summary>
        /// Shorthand for one resource/amount pair in the tables below.
        /// </summary>
        static (A, int) C(A a, int n) { return (a, n); }

        /// <summary>
        /// Lists every card definition by hand, adds the 36 regions (six kinds, dice 1 to 6), and
        /// returns them keyed by id.
        /// </summary>
        public static RivalsCardDefinitions CardDefinitions()
        {
            // an action or event card is never placed: its placing type is the enum's default (Base_BuildHandCard still asks the candidates of each hand card)
            const RivalsCardLocations Exp = RivalsCardLocations.ExpansionSettlement, ExpCity = RivalsCardLocations.ExpansionCity, None = default(RivalsCardLocations);
            // The tests above depend on these values: settlements give 1 victory point and cities
            // 3; Harald has 2 strength, Austin 1 strength and 2 skill points, Osmund 2 strength,
            // Candamir 4 strength; the Grain Mill adds 1 grain; the road costs 2 brick and 1
            // lumber and the city 3 ore and 2 grain.
            var cards = new List<RivalsGameCardDefinition>
            {
                // the empty card (RivalsCardData.CreateEmpty), which the AI's generic trade is made of and an action's AI data names
                // when no action card was played: no action card (the category an empty definition has)
                Card(RivalsCardIds.None, default(RivalsCardCategory), None, new (A, int)[0]),
                Card(RivalsCardIds.Road, RivalsCardCategory.Road, RivalsCardLocations.CenterRoad, new[] { C(A.Brick, 2), C(A.Lumber, 1) }),
                Card(RivalsCardIds.Settlement, RivalsCardCategory.Settlement, RivalsCardLocations.CenterSettlement, new[] { C(A.Brick, 1), C(A.Grain, 1), C(A.Wool, 1), C(A.Lumber, 1) }, new[] { C(A.VictoryPoint, 1) }),
                Card(RivalsCardIds.City, RivalsCardCategory.City, RivalsCardLocations.CenterCity, new[] { C(A.Ore, 3), C(A.Grain, 2) }, new[] { C(A.VictoryPoint, 3) }),

                // the basic set: buildings, units, action cards
                Card(RivalsCardIds.BrickFactory, RivalsCardCategory.Building, Exp, new[] { C(A.Brick, 1), C(A.Ore, 1) }, null, RivalsCardSkillID.BonusDiceAmountForTargetResource, RivalsCardSkillTargetResource.Brick, 1, true),
                Card(RivalsCardIds.GrainMill, RivalsCardCategory.Building, Exp, new[] { C(A.Lumber, 1), C(A.Wool, 1) }, null, RivalsCardSkillID.BonusDiceAmountForTargetResource, RivalsCardSkillTargetResource.Grain, 1, true),
                Card(RivalsCardIds.IronFoundry, RivalsCardCategory.Building, Exp, new[] { C(A.Brick, 1), C(A.Ore, 1) }, null, RivalsCardSkillID.BonusDiceAmountForTargetResource, RivalsCardSkillTargetResource.Ore, 1, true),
                Card(RivalsCardIds.LumberCamp, RivalsCardCategory.Building, Exp, new[] { C(A.Lumber, 1), C(A.Brick, 1) }, null, RivalsCardSkillID.BonusDiceAmountForTargetResource, RivalsCardSkillTargetResource.Lumber, 1, true),
                Card(RivalsCardIds.WeaversShop, RivalsCardCategory.Building, Exp, new[] { C(A.Lumber, 1), C(A.Grain, 1) }, null, RivalsCardSkillID.BonusDiceAmountForTargetResource, RivalsCardSkillTargetResource.Wool, 1, true),
                Card(RivalsCardIds.Abbey, RivalsCardCategory.Building, Exp, new[] { C(A.Brick, 1), C(A.Lumber, 1), C(A.Ore, 1) }, new[] { C(A.ProgressPoint, 1) }),
                Card(RivalsCardIds.Marketplace, RivalsCardCategory.Building, Exp, new[] { C(A.Wool, 1), C(A.Grain, 1) }, null, RivalsCardSkillID.Marketplace, RivalsCardSkillTargetResource.Any, 1, true),
                Card(RivalsCardIds.ParishHall, RivalsCardCategory.Building, Exp, new[] { C(A.Brick, 2), C(A.Grain, 1) }, null, RivalsCardSkillID.ParishHall, RivalsCardSkillTargetResource.Invalid, 1, true),
                Card(RivalsCardIds.Storehouse, RivalsCardCategory.Building, Exp, new[] { C(A.Lumber, 1), C(A.Wool, 1) }, null, RivalsCardSkillID.Storehouse),
                Card(RivalsCardIds.TollBridge, RivalsCardCategory.Building, Exp, new[] { C(A.Brick, 1), C(A.Ore, 1) }, new[] { C(A.TradePoint, 1) }, RivalsCardSkillID.GoldOnPlentifulHarvest, RivalsCardSkillTargetResource.Gold, 2, true),
                Card(RivalsCardIds.BrickShip, RivalsCardCategory.UnitTradeShip, Exp, new[] { C(A.Lumber, 1), C(A.Wool, 1) }, null, RivalsCardSkillID.TradeShipForTargetResource, RivalsCardSkillTargetResource.Brick, 2),
                Card(RivalsCardIds.GrainShip, RivalsCardCategory.UnitTradeShip, Exp, new[] { C(A.Lumber, 1), C(A.Wool, 1) }, null, RivalsCardSkillID.TradeShipForTargetResource, RivalsCardSkillTargetResource.Grain, 2),
                Card(RivalsCardIds.OreShip, RivalsCardCategory.UnitTradeShip, Exp, new[] { C(A.Lumber, 1), C(A.Wool, 1) }, null, RivalsCardSkillID.TradeShipForTargetResource, RivalsCardSkillTargetResource.Ore, 2),
                Card(RivalsCardIds.LumberShip, RivalsCardCategory.UnitTradeShip, Exp, new[] { C(A.Lumber, 1), C(A.Wool, 1) }, null, RivalsCardSkillID.TradeShipForTargetResource, RivalsCardSkillTargetResource.Lumber, 2),
                Card(RivalsCardIds.WoolShip, RivalsCardCategory.UnitTradeShip, Exp, new[] { C(A.Lumber, 1), C(A.Wool, 1) }, null, RivalsCardSkillID.TradeShipForTargetResource, RivalsCardSkillTargetResource.Wool, 2),
                Card(RivalsCardIds.GoldShip, RivalsCardCategory.UnitTradeShip, Exp, new[] { C(A.Lumber, 1), C(A.Wool, 1) }, null, RivalsCardSkillID.TradeShipForTargetResource, RivalsCardSkillTargetResource.Gold, 2),
                Card(RivalsCardIds.LargeTradeShip, RivalsCardCategory.UnitTradeShip, Exp, new[] { C(A.Lumber, 1), C(A.Wool, 1) }, null, RivalsCardSkillID.LargeTradeShip),
                Card(RivalsCardIds.Austin, RivalsCardCategory.UnitHero, Exp, new[] { C(A.Grain, 1), C(A.Wool, 1), C(A.Ore, 1) }, new[] { C(A.StrengthPoint, 1), C(A.SkillPoint, 2) }),
                Card(RivalsCardIds.Harald, RivalsCardCategory.UnitHero, Exp, new[] { C(A.Grain, 1), C(A.Wool, 1), C(A.Ore, 1) }, new[] { C(A.StrengthPoint, 2), C(A.SkillPoint, 1) }),
                Card(RivalsCardIds.Inga, RivalsCardCategory.UnitHero, Exp, new[] { C(A.Grain, 1), C(A.Wool, 1), C(A.Ore, 1) }, new[] { C(A.StrengthPoint, 1), C(A.SkillPoint, 3) }),
                Card(RivalsCardIds.Osmund, RivalsCardCategory.UnitHero, Exp, new[] { C(A.Grain, 1), C(A.Wool, 1), C(A.Ore, 1) }, new[] { C(A.StrengthPoint, 2), C(A.SkillPoint, 2) }),
                Card(RivalsCardIds.Siglind, RivalsCardCategory.UnitHero, Exp, new[] { C(A.Grain, 1), C(A.Wool, 1), C(A.Ore, 2) }, new[] { C(A.StrengthPoint, 3), C(A.SkillPoint, 1) }),
                Card(RivalsCardIds.Candamir, RivalsCardCategory.UnitHero, Exp, new[] { C(A.Grain, 1), C(A.Wool, 2), C(A.Ore, 1) }, new[] { C(A.StrengthPoint, 4) }),
                Card(RivalsCardIds.BrigittaTheWiseWoman, RivalsCardCategory.ActionNeutral, None, new[] { C(A.Gold, 1) }),
                Card(RivalsCardIds.Goldsmith, RivalsCardCategory.ActionNeutral, None, new[] { C(A.Gold, 3) }),
                Card(RivalsCardIds.MerchantCaravan, RivalsCardCategory.ActionNeutral, None, new[] { C(A.Grain, 1), C(A.Wool, 1) }),
                Card(RivalsCardIds.Relocation, RivalsCardCategory.ActionNeutral, None, new[] { C(A.Gold, 1) }),
                Card(RivalsCardIds.Scout, RivalsCardCategory.ActionNeutral, None, new[] { C(A.Grain, 1) }),
                // the basic set's events
                Card(RivalsCardIds.Feud, RivalsCardCategory.Event, None, new (A, int)[0]),
                Card(RivalsCardIds.FraternalFeuds, RivalsCardCategory.Event, None, new (A, int)[0]),
                Card(RivalsCardIds.Invention, RivalsCardCategory.Event, None, new (A, int)[0]),
                Card(RivalsCardIds.TradeShipsRace, RivalsCardCategory.Event, None, new (A, int)[0]),
                Card(RivalsCardIds.TravelingMerchant, RivalsCardCategory.Event, None, new (A, int)[0]),
                Card(RivalsCardIds.YearOfPlenty, RivalsCardCategory.Event, None, new (A, int)[0]),
                Card(RivalsCardIds.Yule, RivalsCardCategory.Event, None, new (A, int)[0]),

                // Era of Gold
                Card(RivalsCardIds.EOG_Brigands, RivalsCardCategory.ActionOffense, None, new[] { C(A.Gold, 1) }),
                Card(RivalsCardIds.EOG_GiftForThePrince, RivalsCardCategory.Event, None, new (A, int)[0]),
                Card(RivalsCardIds.EOG_GoldCache, RivalsCardCategory.Building, Exp, new[] { C(A.Lumber, 1), C(A.Brick, 1) }, null, RivalsCardSkillID.GoldCache),
                Card(RivalsCardIds.EOG_Gudrun, RivalsCardCategory.ActionNeutral, None, new[] { C(A.Gold, 1) }),
                Card(RivalsCardIds.EOG_Harbor, RivalsCardCategory.Building, Exp, new[] { C(A.Lumber, 1), C(A.Gold, 2) }, new[] { C(A.VictoryPoint, 1) }, RivalsCardSkillID.Harbor, RivalsCardSkillTargetResource.Any, 1),
                Card(RivalsCardIds.EOG_Merchant, RivalsCardCategory.ActionNeutral, None, new[] { C(A.Grain, 1), C(A.Gold, 1) }),
                Card(RivalsCardIds.EOG_Mint, RivalsCardCategory.Building, Exp, new[] { C(A.Ore, 2), C(A.Brick, 1) }, null, RivalsCardSkillID.TradeGoldOncePerRound, skillValue: 1),
                Card(RivalsCardIds.EOG_PirateShip, RivalsCardCategory.UnitShip, Exp, new[] { C(A.Lumber, 1), C(A.Ore, 1) }, new[] { C(A.StrengthPoint, 1) }, RivalsCardSkillID.OnBuild_DestroyEnemyShip),
                Card(RivalsCardIds.EOG_Reiner, RivalsCardCategory.ActionNeutral, None, new[] { C(A.Grain, 1), C(A.Ore, 1) }),
                Card(RivalsCardIds.EOG_TradeMaster, RivalsCardCategory.ActionNeutral, None, new[] { C(A.Gold, 1) }),
                // Era of Progress
                Card(RivalsCardIds.EOP_BathHouse, RivalsCardCategory.Building, ExpCity, new[] { C(A.Brick, 1), C(A.Ore, 1) }, null, RivalsCardSkillID.BathHouse),
                Card(RivalsCardIds.EOP_Benjamin, RivalsCardCategory.ActionNeutral, None, new[] { C(A.Grain, 1), C(A.Wool, 1) }),
                Card(RivalsCardIds.EOP_Doctor, RivalsCardCategory.ActionNeutral, None, new[] { C(A.Grain, 1) }),
                Card(RivalsCardIds.EOP_Guido, RivalsCardCategory.ActionNeutral, None, new[] { C(A.Wool, 1) }),
                Card(RivalsCardIds.EOP_Gustav, RivalsCardCategory.ActionNeutral, None, new[] { C(A.Wool, 1) }),
                Card(RivalsCardIds.EOP_MineralMining, RivalsCardCategory.ActionNeutral, None, new[] { C(A.Lumber, 1) }),
                Card(RivalsCardIds.EOP_Plague, RivalsCardCategory.Event, None, new (A, int)[0]),
                Card(RivalsCardIds.EOP_ThreeFieldSystem, RivalsCardCategory.ActionNeutral, None, new[] { C(A.Lumber, 1) }),
                Card(RivalsCardIds.EOP_TownHall, RivalsCardCategory.Building, ExpCity, new[] { C(A.Brick, 1), C(A.Ore, 1), C(A.Lumber, 1) }, new[] { C(A.ProgressPoint, 1) }, RivalsCardSkillID.Pharmacy),
                // Era of Turmoil
                Card(RivalsCardIds.EOT_Archer, RivalsCardCategory.ActionOffense, None, new[] { C(A.Ore, 1) }),
                Card(RivalsCardIds.EOT_Arsonist, RivalsCardCategory.ActionOffense, None, new[] { C(A.Grain, 1) }),
                Card(RivalsCardIds.EOT_Riots, RivalsCardCategory.Event, None, new (A, int)[0]),
                Card(RivalsCardIds.EOT_Sebastian, RivalsCardCategory.ActionNeutral, None, new[] { C(A.Grain, 1), C(A.Ore, 1) }),
                Card(RivalsCardIds.EOT_Traitor, RivalsCardCategory.ActionOffense, None, new[] { C(A.Wool, 1) }),
                Card(RivalsCardIds.EOT_VoyageOfPlunder, RivalsCardCategory.ActionOffense, None, new[] { C(A.Lumber, 1) }),
            };
            // Each region's rotation state r, from 0 to 3, holds r of its resource, so a region
            // holds at most 3. For example, Fields3 in state 2 holds 2 grain.
            foreach (var type in RegionTypes)
            {
                for (int dice = 1; dice <= 6; dice++)
                {
                    // Regions cost nothing, and each is placed on a center region place.
                    var region = Card(Region(type.Name, dice), RivalsCardCategory.Region, RivalsCardLocations.CenterRegion, new (A, int)[0]);
                    region.DiceProductionValue = dice;
                    for (int r = 0; r < 4; r++)
                    {
                        region.RotationAttributes[(RotationStates)r] = Amounts(C(type.Resource, r));
                    }
                    cards.Add(region);
                }
            }
            // Keyed by id: a later card with the same id would replace an earlier one.
            var definitions = RivalsCardDefinitions.CreateEmpty();
            foreach (var card in cards)
            {
                definitions.Cards[card.Id] = card;
            }
            return definitions;
        }

        /// <summary>
        /// Makes one theme card per id given. A repeated id gives repeated entries, which is how a
        /// set holds two copies of a card.
        /// </summary>
        static List<ThemeCardDefinition> Themed(RivalsThemeSetTypes set, params RivalsCardIds[] ids)
        {
            return ids.Select(id => new ThemeCardDefinition { ThemeSet = set, Id = id }).ToList();
        }

        /// <summary>
        /// Builds one theme set. The lists of cards a duel leaves out are always empty, no open
        /// cards give an empty list, and a null victory point value leaves ThemeGameVictoryPoints
        /// null.
        /// </summary>
        static RivalsGameThemeSetDefinition Set(List<ThemeCardDefinition> cards, List<ThemeCardDefinition> events, List<ThemeCardDefinition> open = null, int? victoryPoints = null)
        {
            return new RivalsGameThemeSetDefinition
            {
                CardList = cards,
                CardExcludedDuelList = new List<ThemeCardDefinition>(),
                OpenCardList = open ?? new List<ThemeCardDefinition>(),
                OpenCardExcludedDuelList = new List<ThemeCardDefinition>(),
                CardEventList = events,
                CardEventExcludedDuelList = new List<ThemeCardDefinition>(),
                ThemeGameVictoryPoints = victoryPoints,
            };
        }

        // the regions of the region stack (the six starting regions of each principality are in the scenarios)
        static readonly (string, int)[] StackRegions =
        {
            ("Forest", 2), ("Forest", 5), ("Hills", 1), ("Hills", 6), ("Pasture", 3), ("Pasture", 4),
            ("Fields", 1), ("Fields", 6), ("Mountains", 2), ("Mountains", 5), ("GoldField", 3), ("GoldField", 4),
        };

        /// <summary>
        /// Builds the build set and the four card sets the scenarios draw from. Card counts follow
        /// from the lists, with an id listed twice counting twice.
        /// </summary>
        public static RivalsThemeSetDefinition ThemeSets()
        {
            const RivalsThemeSetTypes Build = RivalsThemeSetTypes.BasicBuildSet, Basic = RivalsThemeSetTypes.BasicSet;
            var buildSet = new List<ThemeCardDefinition>();
            // The build set holds 7 roads, 5 settlements, 7 cities and the 12 stack regions, 31
            // cards in all, and no events.
            for (int i = 0; i < 7; i++) buildSet.AddRange(Themed(Build, RivalsCardIds.Road));
            for (int i = 0; i < 5; i++) buildSet.AddRange(Themed(Build, RivalsCardIds.Settlement));
            for (int i = 0; i < 7; i++) buildSet.AddRange(Themed(Build, RivalsCardIds.City));
            buildSet.AddRange(Themed(Build, StackRegions.Select(r => Region(r.Item1, r.Item2)).ToArray()));

            var sets = RivalsThemeSetDefinition.CreateEmpty();
            sets.ThemeSets = new Dictionary<RivalsThemeSetTypes, RivalsGameThemeSetDefinition>();
            sets.ThemeSets[Build] = Set(buildSet, new List<ThemeCardDefinition>());
            // The basic set has 36 cards: Brigitta, Goldsmith, Merchant Caravan, Relocation,
            // Scout, Abbey, Storehouse and Marketplace appear twice. Its 9 events include Year of
            // Plenty and Invention twice. It sets no victory points of its own.
            sets.ThemeSets[Basic] = Set(Themed(Basic, RivalsCardIds.BrickFactory, RivalsCardIds.GrainMill, RivalsCardIds.IronFoundry, RivalsCardIds.LumberCamp,
                    RivalsCardIds.WeaversShop, RivalsCardIds.Abbey, RivalsCardIds.Marketplace, RivalsCardIds.ParishHall, RivalsCardIds.Storehouse, RivalsCardIds.TollBridge,
                    RivalsCardIds.BrickShip, RivalsCardIds.GrainShip, RivalsCardIds.OreShip, RivalsCardIds.LumberShip, RivalsCardIds.WoolShip, RivalsCardIds.GoldShip,
                    RivalsCardIds.LargeTradeShip, RivalsCardIds.Austin, RivalsCardIds.Harald, RivalsCardIds.Inga, RivalsCardIds.Osmund, RivalsCardIds.Siglind, RivalsCardIds.Candamir,
                    RivalsCardIds.BrigittaTheWiseWoman, RivalsCardIds.BrigittaTheWiseWoman, RivalsCardIds.Goldsmith, RivalsCardIds.Goldsmith, RivalsCardIds.MerchantCaravan,
                    RivalsCardIds.MerchantCaravan, RivalsCardIds.Relocation, RivalsCardIds.Relocation, RivalsCardIds.Scout, RivalsCardIds.Scout, RivalsCardIds.Abbey,
                    RivalsCardIds.Storehouse, RivalsCardIds.Marketplace),
                Themed(Basic, RivalsCardIds.Feud, RivalsCardIds.FraternalFeuds, RivalsCardIds.Invention, RivalsCardIds.TradeShipsRace,
                    RivalsCardIds.TravelingMerchant, RivalsCardIds.YearOfPlenty, RivalsCardIds.Yule, RivalsCardIds.YearOfPlenty, RivalsCardIds.Invention));
            // Era of Gold: 8 cards with Gold Cache twice, one event, Harbor and Mint as open
            // cards, and 12 victory points.
            sets.ThemeSets[RivalsThemeSetTypes.EraOfGold] = Set(Themed(RivalsThemeSetTypes.EraOfGold, RivalsCardIds.EOG_Brigands, RivalsCardIds.EOG_Gudrun,
                    RivalsCardIds.EOG_Merchant, RivalsCardIds.EOG_PirateShip, RivalsCardIds.EOG_Reiner, RivalsCardIds.EOG_GoldCache, RivalsCardIds.EOG_GoldCache, RivalsCardIds.EOG_TradeMaster),
                Themed(RivalsThemeSetTypes.EraOfGold, RivalsCardIds.EOG_GiftForThePrince),
                Themed(RivalsThemeSetTypes.EraOfGold, RivalsCardIds.EOG_Harbor, RivalsCardIds.EOG_Mint), 12);
            // Era of Progress: 6 cards, Plague as its event, Bath House and Town Hall as open
            // cards, and 12 victory points.
            sets.ThemeSets[RivalsThemeSetTypes.EraOfProgress] = Set(Themed(RivalsThemeSetTypes.EraOfProgress, RivalsCardIds.EOP_Benjamin, RivalsCardIds.EOP_Doctor,
                    RivalsCardIds.EOP_Guido, RivalsCardIds.EOP_Gustav, RivalsCardIds.EOP_MineralMining, RivalsCardIds.EOP_ThreeFieldSystem),
                Themed(RivalsThemeSetTypes.EraOfProgress, RivalsCardIds.EOP_Plague),
                Themed(RivalsThemeSetTypes.EraOfProgress, RivalsCardIds.EOP_BathHouse, RivalsCardIds.EOP_TownHall), 12);
            // Era of Turmoil: 6 cards with Traitor twice, Riots as its event, no open cards, and
            // 12 victory points.
            sets.ThemeSets[RivalsThemeSetTypes.EraOfTurmoil] = Set(Themed(RivalsThemeSetTypes.EraOfTurmoil, RivalsCardIds.EOT_Archer, RivalsCardIds.EOT_Arsonist,
                    RivalsCardIds.EOT_Sebastian, RivalsCardIds.EOT_Traitor, RivalsCardIds.EOT_VoyageOfPlunder, RivalsCardIds.EOT_Traitor),
                Themed(RivalsThemeSetTypes.EraOfTurmoil, RivalsCardIds.EOT_Riots),
                null, 12);
            return sets;
        }

        // each principality: settlement - road - settlement in the middle row, a region on each free corner of the settlements
        static readonly (int X, int Y, string Type, int Dice)[][] StartRegions =
        {
            new[] { (-2, 1, "Forest", 1), (0, 1, "GoldField", 2), (2, 1, "Fields", 3), (-2, -1, "Hills", 4), (0, -1, "Pasture", 5), (2, -1, "Mountains", 6) },
            new[] { (-2, 1, "Mountains", 1), (0, 1, "Pasture", 2), (2, 1, "Hills", 3), (-2, -1, "Fields", 4), (0, -1, "GoldField", 5), (2, -1, "Forest", 6) },
        };

        /// <summary>
        /// Makes a card state of the given set and id for the owner at (x, y), in the First
        /// rotation unless given. The target stack is left for Scenario to set from the
        /// definitions.
        /// </summary>
        static RivalsGameCardState Placed(RivalsThemeSetTypes set, RivalsCardIds id, int owner, int x, int y, RotationStates rotation = RotationStates.First)
        {
            var card = RivalsGameCardState.CreateEmpty();
            card.CardData.ThemeCardDefinition = new ThemeCardDefinition { ThemeSet = set, Id = id };
            card.CardData.OwnerPlayerID = owner;
            card.CardData.GridPosition = new CardGridPosition(x, y);
            card.RotationState = rotation;
            return card;
        }

        /// <summary>
        /// Builds the start state of one listed scenario; an unknown name makes First throw an
        /// InvalidOperationException. The introductory game needs 7 victory points and uses 4 base
        /// draw stacks, the other modes 12 and 3. Each theme set in use, up to three, gets one
        /// theme stack.
        /// </summary>
        public static CommonGameState Scenario(string name, RivalsCardDefinitions definitions)
        {
            var info = Scenarios.First(s => s.Name == name);
            var rivals = RivalsGameState.CreateEmpty();
            rivals.MatchState.RequiredVictoryPoints = info.Mode == RivalsGameMode.FirstCataner ? 7 : 12;
            rivals.MatchState.GameMode = info.Mode;
            rivals.MatchState.ThemeSetList = info.ThemeSets.ToList();
            rivals.DrawStacksAmountBase = info.Mode == RivalsGameMode.FirstCataner ? 4 : 3;
            rivals.DrawStacksAmountTheme1 = info.ThemeSets.Length > 0 ? 1 : 0;
            rivals.DrawStacksAmountTheme2 = info.ThemeSets.Length > 1 ? 1 : 0;
            rivals.DrawStacksAmountTheme3 = info.ThemeSets.Length > 2 ? 1 : 0;
            // Only the theme set and duel scenarios use the theme sets' victory point values.
            rivals.UseThemeGameVictoryPoints = info.Mode != RivalsGameMode.FirstCataner;
            // a theme set game's open cards lie only on its open build stacks (its draw stack takes the cards a duel leaves out); a duel's are drawn
            rivals.UseMoonCards = info.Mode == RivalsGameMode.ThemeSets;
            rivals.DiscardStack = RivalsCardStack.CreateEmpty();
            rivals.OpenBuildStacks = new Dictionary<RivalsCardIds, RivalsCardStack>();
            // Two principalities, players 0 and 1, each with the same settlement–road–settlement
            // row at x = -1, 0, 1 on y = 0.
            for (int player = 0; player < 2; player++)
            {
                var principality = RivalsPrincipalityState.CreateEmpty();
                principality.PlayerId = player;
                var cards = new List<RivalsGameCardState>
                {
                    Placed(RivalsThemeSetTypes.BasicBuildSet, RivalsCardIds.Settlement, player, -1, 0),
                    Placed(RivalsThemeSetTypes.BasicBuildSet, RivalsCardIds.Road, player, 0, 0),
                    Placed(RivalsThemeSetTypes.BasicBuildSet, RivalsCardIds.Settlement, player, 1, 0),
                };
                // The six start regions take x = -2, 0, 2 on y = ±1. The gold field starts in the
                // First rotation with no gold and every other region in the Second with one
                // resource, which the production test's "1 1 1 1 1 0" reads.
                foreach (var region in StartRegions[player])
                {
                    cards.Add(Placed(RivalsThemeSetTypes.BasicBuildSet, Region(region.Type, region.Dice), player, region.X, region.Y,
                        region.Type == "GoldField" ? RotationStates.First : RotationStates.Second));
                }
                foreach (var card in cards)
                {
                    // Each card's target stack comes from the definitions passed in, so the same
                    // definitions must hold every start card's id.
                    card.CardData.ThemeCardDefinition.TargetStack = definitions.Cards[card.CardData.ThemeCardDefinition.Id].GetStackType();
                    RivalsPrincipalityManager.cards.AddCardToPosition(principality, card.CardData.GridPosition, card, false);
                }
                rivals.BoardState.Principalities.Add(principality);
            }

            // Wraps the Rivals state in the common state, with the scenario name as Id. No player
            // states are added here.
            var gameState = CommonGameState.CreateEmpty();
            gameState.GameType = GameType.Rivals;
            gameState.Id = name;
            gameState.RivalsGameState = rivals;
            return gameState;
        }
    }
}
