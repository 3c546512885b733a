using System.Collections.Generic;
using System.Linq;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Common.Unity;
using Rivals.GameLogic.Model;
using Rivals.Unity;
using Rivals.Unity.AI;
using Rivals.Unity.Components;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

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

        static GameObject Prefab(string name, params System.Type[] scripts)
        {
            var asset = Resources.Load<GameObject>("prefabs/rivals/" + name);
            foreach (var script in scripts)
            {
                if (asset.GetComponent(script) == null) asset.AddComponent(script);
            }
            return asset;
        }

        // sets each field named in data of each part the asset holds
        static void SetSceneData(GameObject asset, Dictionary<string, object> data)
        {
            foreach (var part in asset.GetComponentsInChildren<MonoBehaviour>(true))
            {
                for (var t = part.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly))
                    {
                        if (data.ContainsKey(f.Name) && f.FieldType.IsInstanceOfType(data[f.Name])) f.SetValue(part, data[f.Name]);
                    }
                }
            }
        }

        // the program started (GameRoot's first scene, with the Rivals scenario and the computer player the scenes hold), then
        // what RivalsScenarioSelectState leaves on start (the local player against one computer player, the game mode and
        // theme sets), then the Rivals in-game scene's game scripts and its table (no scene file is shipped: their serialized
        // fields are set as the scene sets them) and RivalsGameComponent.StartLogic, as GameRoot calls it when the scene is loaded
        static RivalsGameComponent StartRivals(string scenario, RivalsGameMode mode, params RivalsThemeSetTypes[] themeSets)
        {
            TestRun.FreshInstall();
            StandIn.Reset();
            UnityEngine.Random.InitState(1);
            var root = Player.FirstScene.Build();
            Assert.True(StandIn.RunUntil(() => root.ScreenStateMachine != null && root.GetActiveMenuState() == "Login", 600));
            var setup = new ScenarioSetup { ScenarioName = scenario };
            Set(root.GetComponent<ScenarioSetupCollection>(), "rivalsScenarios", new[] { setup });
            var candamir = PlayerDetails.CreateEmpty();
            candamir.Id = candamir.Name = "Candamir";
            candamir.IsAi = true;
            Set(PlayerCollection.Instance, "aiPlayerCollection", new AiPlayerCollection { AiPlayerTemplates = new List<PlayerDetails> { candamir } });
            var me = CommonNetworking.Instance.LocalPlayer.Details;
            me.Id = "me";
            me.Name = "tester";

            ScenarioSetupComponent.Instance.SetupSingleplayerGame(ExpansionsEnum.RivalsBaseGame, setup);
            var info = ScenarioSetupComponent.Instance.GameInfo;
            info.SelectedGameMode = mode;
            info.SelectedThemeSet1 = themeSets.Length > 0 ? themeSets[0] : RivalsThemeSetTypes.None;
            info.SelectedThemeSet2 = themeSets.Length > 1 ? themeSets[1] : RivalsThemeSetTypes.None;
            info.SelectedThemeSet3 = themeSets.Length > 2 ? themeSets[2] : RivalsThemeSetTypes.None;
            PlayerCollection.Instance.PlayersInCurrentGame.Clear();
            me.Index = 0;
            PlayerCollection.Instance.AddPlayer(me);
            candamir.Index = 1;
            PlayerCollection.Instance.AddPlayer(candamir);
            info.SortedPlayerIds = new List<string> { me.Id };
            info.AddInvitedPlayer(candamir);
            info.VictoryPoints = ScenarioSetupComponent.Instance.Scenario.DefaultVictoryPoints;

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

            // the scene's data: its prefabs, each a blank placeholder holding its scripts (a card on the table, in the hand fan and
            // in a stack, its canvas with the images of its four edges, a card stack, the highlight of the visual effects' set),
            // then the parts of the table and the HUD, each a blank placeholder holding its script with the data the scene gives it
            var card = Prefab("RivalsCard", typeof(QuadGridAlignedGameComponent), typeof(RivalsGameCardComponent), typeof(Rivals.DragInput.DragAndDropHandler), typeof(RivalsCardAnimator));
            var highlight = Prefab("Highlight", typeof(Common.Unity.UI.HighlightColorHelper));
            var vfx = ScriptableObject.CreateInstance<VFXOptionSet>();
            Set(vfx, "rivalsCardHighlight", highlight);
            Set(vfx, "rivalsStackHighlight", highlight);
            var prefabs = new Dictionary<string, object>
            {
                ["cardPrefab"] = card, ["rivalsCardPrefab"] = card, ["cardUIPrefab"] = Prefab("RivalsCardUI", typeof(RivalsCardUI)),
                ["edgeImages"] = Enumerable.Range(0, 4).Select(i => new Common.Unity.UI.ListOfImage()).ToList(), ["options"] = new List<VFXOptionSet> { vfx },
            };
            var stackPrefab = Prefab("RivalsCardStack", typeof(RivalsGameStackComponent));
            prefabs["stackPrefab"] = stackPrefab;
            SetSceneData(card, prefabs);
            SetSceneData((GameObject)prefabs["cardUIPrefab"], prefabs);
            SetSceneData(stackPrefab, prefabs);
            foreach (var part in Player.FirstScene.RivalsIngameParts)
            {
                var asset = Prefab("RivalsIngame" + part.Name, part);
                SetSceneData(asset, prefabs);
                Object.Instantiate(asset);
            }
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
            StandIn.Reset();
        }

        // job 6, the human's seat: the actions the game offers the local player reach the in-game scene's UI handlers through
        // the Unity player controller (the test hears of them after every handler has), and what a handler plays with the
        // player's choice goes through to the game: the draw stack tapped for the start cards gives the player's hand
        [Fact]
        public void TheHumanSeatsActionsReachItsUiHandlersAndWhatTheyPlayGoesThrough()
        {
            var rivals = StartRivals("RivalsFirstCatanians", RivalsGameMode.FirstCataner);
            var state = rivals.RivalsServer.gameLogic.GameState.RivalsGameState;
            List<CommonGameActionState> offered = null;
            UnityPlayerController.Instance.WhenAnyActionAvailable(this, (actions, ev) => offered = actions);

            Assert.True(StandIn.RunUntil(() => offered != null, 100));
            var drawStartCards = HumanChoice(offered, state);
            Assert.Equal(RivalsGameActionId.FC_DrawStartCard, drawStartCards.CommonActionId.RivalsActionId);
            int stack = drawStartCards.RivalsGameActionState.DrawStackInteraction.StackIndex;
            int cards = state.DrawStacks[stack].Cards.Count;
            UnityPlayerController.Instance.PlayAction(drawStartCards);
            Assert.True(StandIn.RunUntil(() => state.PlayerState[0].HandCards.Count > 0, 10));
            Assert.Equal(cards - state.PlayerState[0].HandCards.Count, state.DrawStacks[stack].Cards.Count);
            Assert.Equal(stack, state.IntermediateState.StartDrawCardsLastSelectedStack);
            StandIn.Reset();
        }

        // what the human's UI handlers play for an available action: the draw stack tapped for the start cards, the dice, the
        // action button that skips or ends a phase
        static CommonGameActionState HumanChoice(List<CommonGameActionState> actions, RivalsGameState state)
        {
            foreach (var action in actions)
            {
                var id = action.CommonActionId.RivalsActionId;
                if (id == RivalsGameActionId.FC_DrawStartCard || id == RivalsGameActionId.Theme_DrawStartCard)
                {
                    var last = state.IntermediateState.StartDrawCardsLastSelectedStack;
                    action.RivalsGameActionState.DrawStackInteraction.StackIndex = state.DrawStacks.FindIndex(s => s.ThemeSet == RivalsThemeSetTypes.BasicSet && s.Cards.Count > 0 && state.DrawStacks.IndexOf(s) != last);
                    return action;
                }
                if (id == RivalsGameActionId.Base_CelebrationResourceChoice)
                {
                    var choice = action.RivalsGameActionState.CelebrationResourceChoice;
                    choice.ChosenRegions = choice.PossibleRegions.Take(choice.TargetAmount).ToList();
                    return action;
                }
                if (id == RivalsGameActionId.Base_RollDice || id == RivalsGameActionId.Base_SkipSwapACard || id == RivalsGameActionId.Base_TurnFinished)
                {
                    return action;
                }
            }
            return null;
        }
    }
}
