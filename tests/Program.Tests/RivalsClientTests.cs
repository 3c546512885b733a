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
            var asset = Resources.Load<GameObject>("sceneData/rivals/" + name);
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
        // theme sets), then the Rivals in-game scene as player/Player.cs holds it (no scene file is shipped: each part a blank
        // placeholder, with the data the scene gives it) and RivalsGameComponent.StartLogic, as GameRoot calls it when the scene
        // is loaded
        static RivalsGameComponent StartRivals(string scenario, RivalsGameMode mode, params RivalsThemeSetTypes[] themeSets)
        {
            TestRun.FreshInstall();
            StandIn.Reset();
            UnityEngine.Random.InitState(1);
            var root = Player.FirstScene.Build();
            // a computer player as the service sends them (PlayerCollection asks on signing in), played by the scene's character Candamir
            Assert.True(StandIn.RunUntil(() => GameSparks.Core.GS.Available && PlayerCollection.Instance != null, 600));
            CommonNetworking.Instance.GameSparksSender.SendGetPlayerDetailsForAI(PlayerCollection.Instance.OnAiPlayerDetailsDownloaded);
            Assert.True(StandIn.RunUntil(() => root.ScreenStateMachine != null && root.GetActiveMenuState() == "Login", 600));
            var setup = new ScenarioSetup { ScenarioName = scenario };
            Set(root.GetComponent<ScenarioSetupCollection>(), "rivalsScenarios", new[] { setup });
            var candamir = PlayerCollection.Instance.AIplayerTemplates[0];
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

            // the scene's data: its sceneData, each a blank placeholder holding its scripts (a card on the table, in the hand fan and
            // in a stack, its canvas with the images of its four edges, a card stack, the highlight of the visual effects' set),
            // then the parts of the table and the HUD and the scene's root with the game's scripts, each a blank placeholder holding
            // its scripts with the data the scene gives them, loaded as player/Player.cs loads the scene (its AI manager given the
            // computer player's character and strategy table)
            var card = Prefab("RivalsCard", typeof(QuadGridAlignedGameComponent), typeof(RivalsGameCardComponent), typeof(Rivals.DragInput.DragAndDropHandler), typeof(RivalsCardAnimator));
            var highlight = Prefab("Highlight", typeof(Common.Unity.UI.HighlightColorHelper));
            var vfx = ScriptableObject.CreateInstance<VFXOptionSet>();
            Set(vfx, "rivalsCardHighlight", highlight);
            Set(vfx, "rivalsStackHighlight", highlight);
            var sceneData = new Dictionary<string, object>
            {
                ["cardPrefab"] = card, ["rivalsCardPrefab"] = card, ["cardUIPrefab"] = Prefab("RivalsCardUI", typeof(RivalsCardUI)),
                ["edgeImages"] = Enumerable.Range(0, 4).Select(i => new Common.Unity.UI.ListOfImage()).ToList(), ["options"] = new List<VFXOptionSet> { vfx },
            };
            var stackPrefab = Prefab("RivalsCardStack", typeof(RivalsGameStackComponent));
            sceneData["stackPrefab"] = stackPrefab;
            SetSceneData(card, sceneData);
            SetSceneData((GameObject)sceneData["cardUIPrefab"], sceneData);
            SetSceneData(stackPrefab, sceneData);
            var scene = GameRoot.UniverseGameState.RivalsIngame + GameRoot.GetSceneSuffix();
            foreach (var part in Player.FirstScene.RivalsIngameParts)
            {
                var asset = Resources.Load<GameObject>("scenes/" + scene + "/" + part.Name);
                if (asset.GetComponent(part) == null) asset.AddComponent(part);
                SetSceneData(asset, sceneData);
            }
            var ingame = Resources.Load<GameObject>("scenes/" + scene);
            foreach (var script in Player.FirstScene.RivalsIngameScripts) if (ingame.GetComponent(script) == null) ingame.AddComponent(script);
            SetSceneData(ingame, sceneData);
            Player.FirstScene.LoadScene(scene);
            var rivals = Object.FindObjectOfType<RivalsGameComponent>();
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

        // job 6 to its end, against the computer player the start gives the scene: each action the game offers the local player
        // reaches the in-game scene's UI handlers through the Unity player controller (the test hears of it after every handler
        // has), and the human plays as the UI lets it: what a handler set on the action button (confirm the regions, roll the dice,
        // end the turn, skip the swap) by clicking it; the draw stack tapped for the start cards, the cards picked from a stack
        // search, the resources chosen, a build menu card dropped on a candidate and its costs paid from the regions tapped, as
        // the handlers pass them on. The computer plays and builds in its own turns, the table showing each card it builds, and
        // the introductory game ends with a winner; a theme set game opens with its start cards and regions rearranged
        [Fact]
        public void AGameAgainstTheComputerIsPlayedThroughTheHumanSeatsUiHandlersToItsEnd()
        {
            var opening = new[] { "0 FC_DrawStartCard", "1 FC_DrawStartCard", "0 Base_RollDice", "0 Base_TurnFinished", "0 Base_SkipSwapACard", "1 Base_RollDice" };
            var rivals = StartRivals("RivalsFirstCatanians", RivalsGameMode.FirstCataner);
            var logic = rivals.RivalsServer.gameLogic;
            var played = Play(rivals, 10000);
            Assert.True(logic.GameFinished);
            Assert.NotNull(logic.GameState.RivalsGameState.IntermediateState.VictoriousPlayer);
            Assert.Contains(played, p => p.StartsWith("0 Base_Build"));
            Assert.Contains(played, p => p.StartsWith("1 Base_Build"));
            Assert.Equal(opening, played.Where(opening.Contains).Take(opening.Length));

            opening = new[] { "0 Theme_DrawStartCard", "0 Theme_DrawStartCardStackSearch", "1 Theme_DrawStartCardStackSearch", "0 Theme_RearrangeRegions", "0 Base_RollDice", "0 Base_TurnFinished", "1 Base_RollDice" };
            rivals = StartRivals("RivalsEraOfTurmoil", RivalsGameMode.ThemeSets, RivalsThemeSetTypes.EraOfTurmoil);
            played = Play(rivals, 1000);
            Assert.Equal(opening, played.Where(opening.Contains).Take(opening.Length));
            StandIn.Reset();
        }

        // runs the frames, with the human's seat played as the UI lets it, until the game ends; what was played
        static List<string> Play(RivalsGameComponent rivals, int frames)
        {
            var logic = rivals.RivalsServer.gameLogic;
            var played = new List<string>();
            List<CommonGameActionState> offered = null;
            UnityPlayerController.Instance.WhenAnyActionAvailable(rivals, (actions, ev) => offered = actions);
            UnityPlayerController.Instance.WhenAnyActionPlayed(rivals, (action, ev) => played.Add(action.PlayerId + " " + action.CommonActionId.RivalsActionId));
            for (int frame = 0; frame < frames && !logic.GameFinished; frame++)
            {
                StandIn.Frame();
                if (offered != null)
                {
                    var actions = offered;
                    offered = null;
                    PlayAsTheHuman(actions, logic.GameState.RivalsGameState);
                }
            }
            return played;
        }

        // what the human plays when actions are offered: the choice a handler passes on once the player has tapped and
        // picked, else the action button, if a handler set it
        static void PlayAsTheHuman(List<CommonGameActionState> offered, RivalsGameState state)
        {
            var choice = HumanChoice(offered, state);
            var button = RivalsActionButton.Instance.GetComponentInChildren<UnityGameBase.Core.XUI.Button>();
            if (choice != null)
            {
                UnityPlayerController.Instance.PlayAction(choice);
            }
            else if (button.interactable)
            {
                button.onClick.Invoke();
            }
        }

        // what a handler plays with the player's choice: a build menu card dropped on its first candidate, the settlement
        // first, and its costs paid from the regions tapped; the draw stack tapped for the start cards, the first cards of a
        // stack search, the first regions offered for a resource
        static CommonGameActionState HumanChoice(List<CommonGameActionState> actions, RivalsGameState state)
        {
            // a card dragged from the build menu onto the first of its candidates, the settlement first
            foreach (var build in new[] { RivalsGameActionId.Base_BuildSettlement, RivalsGameActionId.Base_BuildCity, RivalsGameActionId.Base_BuildRoad })
            {
                var action = actions.Find(a => a.CommonActionId.RivalsActionId == build);
                var candidates = action == null ? null : build == RivalsGameActionId.Base_BuildSettlement ? action.RivalsGameActionState.AsBuildCandidates.SettlementCandidates
                    : build == RivalsGameActionId.Base_BuildCity ? action.RivalsGameActionState.AsBuildCandidates.CityCandidates : action.RivalsGameActionState.AsBuildCandidates.RoadCandidates;
                if (candidates != null && candidates.Count > 0)
                {
                    action.RivalsGameActionState.BuildCard.PlayCard = true;
                    Rivals.GameLogic.Rules.BaseBuildRule.SetSelectedCandidatePosition(candidates[0], action);
                    return action;
                }
            }
            foreach (var action in actions)
            {
                var id = action.CommonActionId.RivalsActionId;
                if (id == RivalsGameActionId.Base_SelectResourcesForBuild && action.RivalsGameActionState.BuildCost.ActionCancelled != true)
                {
                    // the regions tapped to pay, as RivalsHandleResourcePayment takes them, until the costs are paid
                    var principality = state.GetPrincipalityStateForPlayer(action.PlayerId.Value);
                    var cost = action.RivalsGameActionState.BuildCost;
                    foreach (var region in RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality))
                    {
                        var card = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, region.GridPosition);
                        while (Rivals.GameLogic.Rules.BaseBuildRule.NeedResourceTypeForBuild(action.RivalsGameActionState, card)
                            && card.GetTotalAttributeAmountFromRotation() > (cost.SelectedFields.ContainsKey(region.GridPosition) ? cost.SelectedFields[region.GridPosition] : 0))
                        {
                            Rivals.GameLogic.Rules.BaseBuildRule.AddToSpendResources(action.RivalsGameActionState, card.CardData);
                        }
                    }
                    return action;
                }
                if (id == RivalsGameActionId.FC_DrawStartCard || id == RivalsGameActionId.Theme_DrawStartCard)
                {
                    var last = state.IntermediateState.StartDrawCardsLastSelectedStack;
                    action.RivalsGameActionState.DrawStackInteraction.StackIndex = state.DrawStacks.FindIndex(s => s.ThemeSet == RivalsThemeSetTypes.BasicSet && s.Cards.Count > 0 && state.DrawStacks.IndexOf(s) != last);
                    return action;
                }
                if (id == RivalsGameActionId.Theme_DrawStartCardStackSearch)
                {
                    var search = action.RivalsGameActionState.DrawSelectedCards;
                    search.SelectedCardIndices = Enumerable.Range(0, search.TargetAmount).ToList();
                    return action;
                }
                if (id == RivalsGameActionId.Base_CelebrationResourceChoice)
                {
                    var choice = action.RivalsGameActionState.CelebrationResourceChoice;
                    choice.ChosenRegions = choice.PossibleRegions.Take(choice.TargetAmount).ToList();
                    return action;
                }
                if (id == RivalsGameActionId.Base_ChooseAResource)
                {
                    // the first of the player's regions that can take one more resource, as RivalsHandleResourceChoice highlights them
                    var principality = state.GetPrincipalityStateForPlayer(action.PlayerId.Value);
                    action.RivalsGameActionState.ChosenBoardCard = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality)
                        .Select(r => RivalsPrincipalityManager.cards.GetCardAtPosition(principality, r.GridPosition)).First(c => c.GetTotalAttributeAmountFromRotation() < 3);
                    return action;
                }
            }
            return null;
        }
    }
}
