using System.Collections.Generic;
using System.Linq;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Rivals.GameLogic.Model;
using Rivals.Unity;
using Rivals.Unity.AI;
using Rivals.Unity.Components;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>Rivals' board, cards and HUD, and RivalsGameComponent (part rivals-client).</summary>
    [Collection("StandIn")]
    public class RivalsClientTests
    {
        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).SetValue(target, value);
        }

        // what RivalsScenarioSelectState leaves on start (the local player against one computer player, the game mode and
        // theme sets), then the Rivals in-game scene's game scripts and its table (no scene file is shipped: their serialized
        // fields are set as the scene sets them) and RivalsGameComponent.StartLogic, as GameRoot calls it when the scene is loaded
        static RivalsGameComponent StartRivals(string scenario, RivalsGameMode mode, params RivalsThemeSetTypes[] themeSets)
        {
            var game = SingleplayerGame.Create(ExpansionsEnum.RivalsBaseGame, scenario, AIDifficulty.Normal);
            var info = game.Scenario.GameInfo;
            info.SelectedGameMode = mode;
            info.SelectedThemeSet1 = themeSets.Length > 0 ? themeSets[0] : RivalsThemeSetTypes.None;
            info.SelectedThemeSet2 = themeSets.Length > 1 ? themeSets[1] : RivalsThemeSetTypes.None;
            info.SelectedThemeSet3 = themeSets.Length > 2 ? themeSets[2] : RivalsThemeSetTypes.None;
            game.Players.PlayersInCurrentGame.Clear();
            var me = CommonNetworking.Instance.LocalPlayer.Details;
            me.Index = 0;
            game.Players.AddPlayer(me);
            var ai = game.Players.AIplayerTemplates[0];
            ai.Index = 1;
            game.Players.AddPlayer(ai);
            info.SortedPlayerIds = new List<string> { me.Id };
            info.AddInvitedPlayer(ai);

            var ingame = new GameObject("RivalsIngame");
            var ui = ingame.AddComponent<UnityPlayerController>();
            ingame.AddComponent<Common.IngameMenu.ViewControllers.IngameTutorialController>();
            ingame.AddComponent<CardDefinitionsResourceComponent>();
            ingame.AddComponent<RivalsHandleActionManager>();
            var character = ScriptableObject.CreateInstance<Rivals.AI.RivalsAICharacter>();
            character.name = "Candamir";
            Set(ingame.AddComponent<RivalsAIManager>(), "characters", new List<Rivals.AI.RivalsAICharacter> { character });
            var rivals = ingame.AddComponent<RivalsGameComponent>();
            rivals.RivalsServer = ingame.AddComponent<RivalsServerComponent>();
            rivals.uiPlayerController = ui;

            // the stacks on the table: the draw stack menu and the build menu with the stack prefab they instantiate
            var stackPrefab = new GameObject("RivalsCardStack");
            stackPrefab.AddComponent<RivalsGameStackComponent>();
            stackPrefab.SetActive(false);
            var table = new GameObject("Table");
            table.AddComponent<Rivals.DragInput.RivalsDragInputManager>();
            Set(table.AddComponent<RivalsDrawStackMenuComponent>(), "stackPrefab", stackPrefab);
            Set(new GameObject("BuildMenu").AddComponent<RivalsBuildMenu>(), "stackPrefab", stackPrefab);
            table.AddComponent<RivalsProceduralCardStacks>();
            StandIn.Frame();
            rivals.StartLogic();
            return rivals;
        }

        // job 6: RivalsGameComponent.StartLogic sets the game up from the scenario select state's choices: the build stacks of
        // the basic build set; the draw stacks of the basic set and of each chosen theme set; a theme set game's open cards as
        // open build stacks (a duel has none); the event cards of every set in play. When the game starts, the draw stack menu
        // and the build menu put a stack on the table for each stack of the game, showing its number of cards
        [Fact]
        public void StartLogicSetsUpTheIntroductoryGameEachThemeSetGameAndADuelFromTheMenusChoices()
        {
            var intro = StartRivals("RivalsFirstCatanians", RivalsGameMode.FirstCataner);
            var state = intro.RivalsServer.gameLogic.GameState.RivalsGameState;
            Assert.Equal(new[] { StackType.RoadStack, StackType.SettlementStack, StackType.RegionStack, StackType.CityStack }, state.BuildStacks.Keys);
            Assert.All(state.BuildStacks, s => Assert.All(s.Value.Cards, c => Assert.Equal(s.Key, c.CardData.ThemeCardDefinition.TargetStack)));
            Assert.NotEmpty(state.DrawStacks);
            Assert.All(state.DrawStacks, s => Assert.Equal(RivalsThemeSetTypes.BasicSet, s.ThemeSet));
            Assert.True(state.OpenBuildStacks == null || state.OpenBuildStacks.Count == 0);
            Assert.NotEmpty(state.ScenarioEventCards.Cards);
            Assert.All(state.ScenarioEventCards.Cards, c => Assert.Equal(RivalsThemeSetTypes.BasicSet, c.CardData.ThemeCardDefinition.ThemeSet));
            Assert.True(StandIn.RunUntil(() => RivalsDrawStackMenuComponent.Instance.GetDrawStackByIndex(state.DrawStacks.Count - 1) != null, 100));
            for (int i = 0; i < state.DrawStacks.Count; i++)
            {
                Assert.Equal(state.DrawStacks[i].Cards.Count, RivalsDrawStackMenuComponent.Instance.GetDrawStackByIndex(i).GetCardsCount());
            }
            Assert.Equal(state.BuildStacks[StackType.RegionStack].Cards.Count, RivalsBuildMenu.Instance.GetRegionStack().GetCardsCount());
            // the set-up state copies whole, as the game's rules and AI copy it
            Assert.Equal(Thrift.Utilities.Serializer.SaveAsText(state), Thrift.Utilities.Serializer.SaveAsText(Thrift.Utilities.Serializer.Clone(state)));

            var gold = StartRivals("RivalsEraOfGold", RivalsGameMode.ThemeSets, RivalsThemeSetTypes.EraOfGold);
            state = gold.RivalsServer.gameLogic.GameState.RivalsGameState;
            Assert.Equal(new[] { RivalsThemeSetTypes.EraOfGold }, state.MatchState.ThemeSetList);
            Assert.Contains(state.DrawStacks, s => s.ThemeSet == RivalsThemeSetTypes.EraOfGold);
            Assert.NotEmpty(state.OpenBuildStacks);
            Assert.All(state.OpenBuildStacks.Values, s => Assert.All(s.Cards, c => Assert.Equal(StackType.OpenBuildStack, c.CardData.ThemeCardDefinition.TargetStack)));
            Assert.Contains(state.ScenarioEventCards.Cards, c => c.CardData.ThemeCardDefinition.ThemeSet == RivalsThemeSetTypes.EraOfGold);
            Assert.True(StandIn.RunUntil(() => RivalsBuildMenu.Instance.GetBuildStackForCardID(state.OpenBuildStacks.Keys.First()) != null, 100));

            var duel = StartRivals("RivalsDuelOfThePrinces", RivalsGameMode.Duel, RivalsThemeSetTypes.EraOfProgress, RivalsThemeSetTypes.EraOfGold, RivalsThemeSetTypes.EraOfTurmoil);
            state = duel.RivalsServer.gameLogic.GameState.RivalsGameState;
            var themes = new[] { RivalsThemeSetTypes.EraOfProgress, RivalsThemeSetTypes.EraOfGold, RivalsThemeSetTypes.EraOfTurmoil };
            Assert.Equal(themes, state.MatchState.ThemeSetList);
            Assert.All(themes, t => Assert.Contains(state.DrawStacks, s => s.ThemeSet == t));
            Assert.True(state.OpenBuildStacks == null || state.OpenBuildStacks.Count == 0);
        }

    }
}
