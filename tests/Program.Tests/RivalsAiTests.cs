using System;
using System.Collections.Generic;
using System.Linq;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Rivals.AI;
using Rivals.GameLogic.Model;
using Rivals.Unity;
using Rivals.Unity.AI;
using Rivals.Unity.Components;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>The Rivals computer player (part rivals-ai).</summary>
    [Collection("StandIn")]
    public class RivalsAiTests
    {
        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).SetValue(target, value);
        }

        // a ScriptableObject asset of the scene, from its fields as Unity's JsonUtility writes them (src/Assets/Resources/ai/rivals)
        static T Asset<T>(string name) where T : ScriptableObject
        {
            return Player.FirstScene.Asset<T>("ai/rivals/" + name);
        }

        // the scene's RivalsAIManager holds the character "Candamir" (the id RivalsGameComponent gives the computer player:
        // every card in strategy class 2, the expansive strategy first) and the strategy table (a card type's value by
        // strategy class: 100, 80, 60, 40; the brain builds above 50)
        static RivalsAIManager AiManager(GameObject scene)
        {
            var manager = scene.AddComponent<RivalsAIManager>();
            Set(manager, "characters", new List<RivalsAICharacter> { Asset<RivalsAICharacter>("Candamir") });
            Set(manager, "strategyValueTable", Asset<StrategyClassCardTypeTable>("StrategyClassCardTypeTable"));
            return manager;
        }

        static readonly string[] Optional = { "Build", "Trade", "Swap", "PlayActionCard", "Enter", "Cheat_" };

        // the human seat played plainly: it does what the turn asks for and builds nothing
        static CommonGameActionState PlainChoice(List<CommonGameActionState> actions, RivalsGameState state)
        {
            var action = actions.FirstOrDefault(a => !Optional.Any(o => a.CommonActionId.RivalsActionId.ToString().Contains(o))) ?? actions.FirstOrDefault();
            var rga = action?.RivalsGameActionState;
            switch (action?.CommonActionId.RivalsActionId)
            {
                case RivalsGameActionId.FC_DrawStartCard:
                case RivalsGameActionId.Theme_DrawStartCard:
                    rga.DrawStackInteraction.StackIndex = state.IntermediateState.StartDrawCardsLastSelectedStack == 0 ? 1 : 0;
                    break;
                case RivalsGameActionId.Theme_DrawStartCardStackSearch:
                    rga.DrawSelectedCards.SelectedCardIndices = Enumerable.Range(0, rga.DrawSelectedCards.TargetAmount).ToList();
                    break;
                case RivalsGameActionId.Theme_RearrangeRegions:
                    var principality = state.GetPrincipalityStateForPlayer(action.PlayerId.Value);
                    rga.ThemeRearrangeRegions.Regions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality).Select(r => r.GetCardState(principality)).ToList();
                    break;
                case RivalsGameActionId.Base_CelebrationResourceChoice:
                    rga.CelebrationResourceChoice.ChosenRegions.AddRange(rga.CelebrationResourceChoice.PossibleRegions.Take(rga.CelebrationResourceChoice.TargetAmount));
                    break;
                case RivalsGameActionId.Base_ChooseAResource:
                    rga.ChosenBoardCard = rga.TargetFields.SelectedFields.FirstOrDefault();
                    break;
            }
            return action;
        }

        // job 6: a game against the computer player, set up from the scenario select state's choices through
        // RivalsGameComponent.StartLogic (which connects the computer player), runs through GameLogic until one player has
        // the victory points the game requires: 7 in the introductory game, the theme set's 12 in a theme set game.
        // Era of Gold and Era of Turmoil each bring their own action and event cards into the game
        [Theory]
        [InlineData("RivalsFirstCatanians", RivalsGameMode.FirstCataner, 7, RivalsThemeSetTypes.None)]
        [InlineData("RivalsEraOfGold", RivalsGameMode.ThemeSets, 12, RivalsThemeSetTypes.EraOfGold)]
        [InlineData("RivalsEraOfTurmoil", RivalsGameMode.ThemeSets, 12, RivalsThemeSetTypes.EraOfTurmoil)]
        public void TheComputerPlayerPlaysAGameToAWinner(string scenario, RivalsGameMode mode, int victoryPoints, RivalsThemeSetTypes themeSet)
        {
            var game = SingleplayerGame.Create(ExpansionsEnum.RivalsBaseGame, scenario, AIDifficulty.Normal);
            var info = game.Scenario.GameInfo;
            info.SelectedGameMode = mode;
            info.SelectedThemeSet1 = themeSet;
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
            AiManager(ingame);
            var rivals = ingame.AddComponent<RivalsGameComponent>();
            rivals.RivalsServer = ingame.AddComponent<RivalsServerComponent>();
            rivals.uiPlayerController = ui;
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
            var logic = rivals.RivalsServer.gameLogic;
            ui.LocalTransport.OnReceiveNewAvailableActions += actions => ui.PlayAction(PlainChoice(actions, logic.GameState.RivalsGameState));

            Assert.True(StandIn.RunUntil(() => logic.GameFinished, 3000));
            var state = logic.GameState.RivalsGameState;
            Assert.Equal(victoryPoints, state.MatchState.RequiredVictoryPoints);
            var winner = state.IntermediateState.VictoriousPlayer.Value;
            Assert.True(RivalsPrincipalityManager.regions.GetAttributeAmount(state.GetPrincipalityStateForPlayer(winner), RivalsCardAttribute.VictoryPoint) >= victoryPoints);
            Assert.True(RivalsPrincipalityManager.regions.GetAttributeAmount(state.GetPrincipalityStateForPlayer(1 - winner), RivalsCardAttribute.VictoryPoint) < victoryPoints);
        }
    }
}
