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
        // what the program logged as an exception or error
        static readonly List<string> Faults = new List<string>();
        /// <summary>
        /// Warnings and plain logs are ignored; exceptions and errors are kept with their stack
        /// traces.
        /// </summary>
        static void OnLog(string message, string trace, LogType type)
        {
            if (type == LogType.Exception || type == LogType.Error) Faults.Add(type + ": " + message + "\n" + trace);
        }

        // the program started on a fresh install (GameRoot's first scene, its scenario catalog), signed in with the Login screen's device button, an
        // account that owns the Rivals base game, in the main menu
        static GameRoot SignedIn()
        {
            TestRun.FreshInstall();
            StandIn.Reset();
            var root = Player.FirstScene.Build();
            // The state machine is checked first, so the active state is read only once the
            // machine is there.
            Assert.True(StandIn.RunUntil(() => root.ScreenStateMachine != null && root.GetActiveMenuState() == "Login", 600));
            return SignIn(root);
        }

        // the Login screen's device button (the main menu shows the Login screen again when a game is left)
        static GameRoot SignIn(GameRoot root)
        {
            Menu.Click(UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<GameHub.Screens.LoginScreen>("Login").screenInstance
                .GetComponentInChildren<GameHub.Screens.LoginReferences>().deviceLoginButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Main" && !UnityGameBase.Game.Instance.sceneTransition.IsLoading, 600));
            // Set on this client after each sign-in, so the main menu's Rivals button opens a game
            // the account owns (the base game's bit alone doesn't open Rivals). The flags must be
            // set again after every sign-in, as leaving a game shows the Login screen.
            CommonNetworking.Instance.LocalPlayer.Details.ExpansionsFlags = (long)ExpansionsEnum.RivalsBaseGame;
            return root;
        }

        // signed in, the main menu's Rivals button, the Rivals mode select's single player button, then the scenario select's entry of the game (0 the
        // introductory game, 1 to 3 the theme sets Progress, Gold, Turmoil, 4 the duel): the menu's own states seat the local
        // player against a computer player and load the Rivals ingame scene as player/Player.cs builds it, where GameRoot hands
        // on to RivalsGameComponent.StartLogic. What the program logs from the scene on is kept (Faults)
        static RivalsGameComponent FromTheMenu(GameRoot root, int entry)
        {
            Faults.Clear();
            // Removed before it is added, so a second call doesn't subscribe OnLog twice; removing
            // a handler that isn't subscribed does nothing.
            Application.logMessageReceived -= OnLog;
            Application.logMessageReceived += OnLog;

            // the main menu's Rivals button
            UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<GameHub.Screens.GameStartPanel>("GameStartPanel").screenInstance
                .GetComponentInChildren<GameHub.Screens.GameStartReferences>().gameButtons[3].GetComponent<UnityGameBase.Core.XUI.Button>().onClick.Invoke();
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "RivalsModeSelect", 300));
            UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<GameHub.Screens.CommonModeSelectScreen>("CommonModeSelect").screenInstance
                .GetComponentInChildren<GameHub.Screens.CommonModeSelectReferences>().singleplayerButton.button.onClick.Invoke();
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "RivalsScenarioSelect", 300));
            var select = UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<GameHub.Screens.CommonScenarioSelectScreen>("CommonScenarioSelect");
            RivalsGameComponent rivals = null;
            // The scene loader is wrapped for one load only. The next load runs the loader it
            // replaced, then puts that loader back. Faults is cleared again so nothing the menu
            // logged counts, and the RivalsGameComponent is found and Watch subscribes as soon as
            // the scene is in.
            System.Action<string> load = StandIn.SceneLoader;
            StandIn.SceneLoader = name =>
            {
                Faults.Clear();
                load(name);
                StandIn.SceneLoader = load;
                rivals = Object.FindObjectOfType<RivalsGameComponent>();
                Watch();
            };
            // Turning the entry's toggle on starts the game. The entries stand in the scenario
            // select's order, 0 to 4.
            select.GetAllEntries()[entry].gameObject.GetComponentInChildren<UnityGameBase.Core.XUI.Toggle>().isOn = true;
            // Waits for the game logic as well, which RivalsServer holds once StartLogic has set
            // the game up.
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "RivalsIngame" && rivals.RivalsServer.gameLogic != null, 600));
            return rivals;
        }

        // job 6 to its end, from the start's own Rivals scene against the computer player: each action the game offers the local
        // player reaches the in-game scene's UI handlers through the Unity player controller (the test hears of it after every
        // handler has), and the human plays as the UI lets it: what a handler set on the action button (confirm the regions, roll
        // the dice, end the turn, skip the swap) by clicking it; a card drawn by dragging it off a draw stack into the hand; a
        // build menu, open build stack or hand card dragged onto a candidate the candidate controller shows (the pointer over it),
        // through the handlers' own drag code; a build's costs paid and the Gift for the Prince's gold gained by tapping the regions
        // on the table (the engine's ray and tap: a choice passed on would leave its handler listening to the taps), as are the draw
        // stack for the start cards and the regions a resource is chosen on; a card discarded or swapped by dragging it out of the
        // card fan onto a draw stack; the cards of a stack search clicked in the stack search shown, then its confirm button; the
        // Feud's buildings tapped and confirmed, and the one picked dragged off the table onto its stack; the Riots' gold tapped
        // or a unit dragged off the table onto its stack; the Fraternal Feuds' cards and stacks clicked in the enemy hand card
        // selection shown; the Traitor, his last hand card, dragged out of the card fan and the card it steals clicked in the
        // stack search shown; the other action cards dragged out of the card fan and their choices made on the table or in the
        // screens shown, an active skill by its card and button, the computer's Arsonist and Archer answered by dragging the card
        // off the table; in one of two ways of playing (see BuildByDragging). The computer plays and
        // builds in its own turns, the table showing each card it builds; signed in once, each game started from the menu the
        // last was left for (the introductory game, the theme set games Era of Progress and Era of Gold, the Duel of the Princes
        // with all three theme sets) ends with a winner who has the victory points the game requires, and nothing on the way logs
        // an exception or loses a card to the computer's memory
        [Fact]
        public void AGameAgainstTheComputerIsPlayedThroughTheHumanSeatsUiHandlersToItsEnd()
        {
            // byHand is static and collects over all four games of this test, so it is cleared
            // first.
            byHand.Clear();
            // Each entry is the player's index and the action's id.
            // Played.Where(opening.Contains).Take(n) must equal opening: the first played entries
            // that appear in the list come in the list's order. For example, a played sequence of
            // "0 FC_DrawStartCard", "1 FC_DrawStartCard", "0 Base_RollDice", … matches.
            var opening = new[] { "0 FC_DrawStartCard", "1 FC_DrawStartCard", "0 Base_RollDice", "0 Base_TurnFinished", "0 Base_SkipSwapACard", "1 Base_RollDice" };
            var root = SignedIn();
            // The introductory game (entry 0), played the first way, within 10000 frames.
            var played = PlayToTheEnd(root, 0, 0, 10000);
            Assert.Contains(played, p => p.StartsWith("0 Base_Build"));
            Assert.Contains(played, p => p.StartsWith("1 Base_Build"));
            // the computer plays action cards of its own (the basic set's, as its brain chooses them)
            Assert.Contains(played, p => p.StartsWith("1 Base_ActionCard") && !p.EndsWith("Skip"));
            Assert.Equal(opening, played.Where(opening.Contains).Take(opening.Length));

            // the theme set games: Era of Progress played the first way (the Feud takes back a card the human built off an open
            // build stack; the human holds the strength advantage when a Feud and the Fraternal Feuds come), Era of Gold the
            // second (hand cards first: the Gold Cache's gold distributed)
            var progress = PlayToTheEnd(root, 1, 0, 20000);
            Assert.Contains("0 Theme_BuildOpenBuildStackCard", progress);
            Assert.Contains("0 Base_EventCardFeudSelectPossibleBuildings", progress);
            Assert.Contains("0 Base_EventCardFraternalFeudsSelectCards", progress);
            // Era of Gold (entry 2), played the second way, also builds off an open build stack.
            Assert.Contains("0 Theme_BuildOpenBuildStackCard", PlayToTheEnd(root, 2, 1, 20000));
            // a card drawn by dragging it off a draw stack
            Assert.Contains("0 Base_DrawACard", progress);

            // the duel played the second way
            opening = new[] { "0 Theme_DrawStartCard", "0 Theme_DrawStartCardStackSearch", "1 Theme_DrawStartCardStackSearch", "0 Theme_RearrangeRegions", "0 Base_RollDice", "0 Base_TurnFinished", "1 Base_RollDice" };
            played = PlayToTheEnd(root, 4, 1, 20000);
            Assert.Equal(opening, played.Where(opening.Contains).Take(opening.Length));
            // the action cards, one of them from inside the hand, the Traveling Merchant bought from with gold and a trade
            Assert.Subset(byHand, new HashSet<string> { "Base_ActionCardGoldsmith", "Base_ActionCardMerchantCaravan", "Base_ActionCardBrigitta", "EOT_ActionCardArsonistSelectSettlementBuilding",
                "from inside the hand", "Base_EventCardTravelingMerchant", "Base_TradeResource" });
            // the theme sets' action cards (a stack search, regions tapped, a card swapped by dragging) and an active skill
            Assert.Subset(byHand, new HashSet<string> { "EOP_ActionCardGuido", "EOG_ActionCardMerchantDefineResources", "Base_ActionCardRelocation", "EOG_ActiveSkillMintTradeGold" });
            StandIn.Reset();
        }

        // job 6, the Riots (an event card of Era of Turmoil): in a Duel played the second way the human meets them and answers
        // on the table (the gold it asks for tapped, or a unit dragged off the table onto its stack; see RiotsOnTheTable), with
        // nothing logged as an exception or error; left once answered
        [Fact]
        public void TheRiotsAreAnsweredOnTheTable()
        {
            // Play is called directly here, so the way of playing and the once-a-game flags are
            // set as PlayToTheEnd would set them.
            way = 1;
            traded = skilled = false;
            // Play stops as soon as the Riots have been played, not at the game's end.
            Assert.Contains("0 EOT_EventCardRiots", Play(FromTheMenu(SignedIn(), 4), 20000, "0 EOT_EventCardRiots"));
            Assert.Empty(Faults);
            // The game is unfinished here, so Leave exits it with IngameUtils.ExitGame.
            Leave();
            StandIn.Reset();
        }

        // job 6, one game after another: signed in once, each game the menu offers started from the menu the last was left for
        // (the Login screen it shows signed in again) begins: the loading screen lets the game's start go and the human is
        // offered his first choice; left unfinished with IngameUtils.ExitGame (the job test leaves its games at their end).
        // RivalsGameComponent.StartLogic sets each up from the scenario select state's choices: the build stacks of
        // the basic build set; the draw stacks of the basic set and of each chosen theme set; a theme set game's open cards as
        // open build stacks only (a duel has none); the event cards of every set in play. When the game starts, the draw stack menu
        // and the build menu put a stack on the table for each stack of the game, showing its number of cards
        [Fact]
        public void GamesStartedOneAfterAnotherFromTheMenuEachBegin()
        {
            var root = SignedIn();
            for (int entry = 0; entry < 5; entry++)
            {
                // Leaving a game shows the Login screen again, so the human signs in again before
                // the next game.
                var logic = FromTheMenu(root.GetActiveMenuState() == "Login" ? SignIn(root) : root, entry).RivalsServer.gameLogic;
                SetUp(entry, logic.GameState.RivalsGameState);
                // A game has begun once loading is over and the human has been offered an action.
                Assert.True(StandIn.RunUntil(() => !UnityGameBase.Game.Instance.sceneTransition.IsLoading && offered != null, 900), "game " + entry + " did not begin");
                Assert.Empty(Faults);
                Leave();
            }
            StandIn.Reset();
        }

        // the set-up of the introductory game (0), Era of Gold (2) and the duel (4), as StartLogic made it and the table shows it
        static void SetUp(int entry, RivalsGameState state)
        {
            if (entry == 0)
            {
                // The build stacks' keys are compared in this order: road, settlement, region,
                // city.
                Assert.Equal(new[] { StackType.RoadStack, StackType.SettlementStack, StackType.RegionStack, StackType.CityStack }, state.BuildStacks.Keys);
                // Every card lies on the build stack its definition targets.
                Assert.All(state.BuildStacks, s => Assert.All(s.Value.Cards, c => Assert.Equal(s.Key, c.CardData.ThemeCardDefinition.TargetStack)));
                Assert.NotEmpty(state.DrawStacks);
                Assert.All(state.DrawStacks, s => Assert.Equal(RivalsThemeSetTypes.BasicSet, s.ThemeSet));
                // Both null and empty count as no open build stacks.
                Assert.True(state.OpenBuildStacks == null || state.OpenBuildStacks.Count == 0);
                Assert.NotEmpty(state.ScenarioEventCards.Cards);
                Assert.All(state.ScenarioEventCards.Cards, c => Assert.Equal(RivalsThemeSetTypes.BasicSet, c.CardData.ThemeCardDefinition.ThemeSet));
                // Waits until the table shows the last draw stack, then compares every stack's
                // number of cards with the game's.
                Assert.True(StandIn.RunUntil(() => RivalsDrawStackMenuComponent.Instance.GetDrawStackByIndex(state.DrawStacks.Count - 1) != null, 100));
                for (int i = 0; i < state.DrawStacks.Count; i++)
                {
                    Assert.Equal(state.DrawStacks[i].Cards.Count, RivalsDrawStackMenuComponent.Instance.GetDrawStackByIndex(i).GetCardsCount());
                }
                Assert.Equal(state.BuildStacks[StackType.RegionStack].Cards.Count, RivalsBuildMenu.Instance.GetRegionStack().GetCardsCount());
            }
            else if (entry == 2)
            {
                Assert.Equal(new[] { RivalsThemeSetTypes.EraOfGold }, state.MatchState.ThemeSetList);
                Assert.Contains(state.DrawStacks, s => s.ThemeSet == RivalsThemeSetTypes.EraOfGold);
                Assert.NotEmpty(state.OpenBuildStacks);
                Assert.All(state.OpenBuildStacks.Values, s => Assert.All(s.Cards, c => Assert.Equal(StackType.OpenBuildStack, c.CardData.ThemeCardDefinition.TargetStack)));
                // the open cards lie only on the open build stacks (a duel deals them into its draw stacks)
                Assert.DoesNotContain(state.DrawStacks.SelectMany(s => s.Cards), c => state.OpenBuildStacks.ContainsKey(c.CardData.GetCardDefinition().Id));
                Assert.Contains(state.ScenarioEventCards.Cards, c => c.CardData.ThemeCardDefinition.ThemeSet == RivalsThemeSetTypes.EraOfGold);
                // The build menu shows the first open build stack.
                Assert.True(StandIn.RunUntil(() => RivalsBuildMenu.Instance.GetBuildStackForCardID(state.OpenBuildStacks.Keys.First()) != null, 100));
            }
            else if (entry == 4)
            {
                var themes = new[] { RivalsThemeSetTypes.EraOfProgress, RivalsThemeSetTypes.EraOfGold, RivalsThemeSetTypes.EraOfTurmoil };
                Assert.Equal(themes, state.MatchState.ThemeSetList);
                Assert.All(themes, t => Assert.Contains(state.DrawStacks, s => s.ThemeSet == t));
                Assert.True(state.OpenBuildStacks == null || state.OpenBuildStacks.Count == 0);
            }
        }

        // the game of the scenario select's entry, started from the menu root shows (signed in again where it shows the Login
        // screen), played to its end; what was played
        static List<string> PlayToTheEnd(GameRoot root, int entry, int wayOfPlaying, int frames)
        {
            // The way of playing and the once-a-game flags are reset for each game.
            way = wayOfPlaying;
            traded = skilled = false;
            var logic = FromTheMenu(root.GetActiveMenuState() == "Login" ? SignIn(root) : root, entry).RivalsServer.gameLogic;
            var played = Play(RivalsGameComponent.Instance, frames);
            Assert.True(logic.GameFinished);
            var state = logic.GameState.RivalsGameState;
            // Nullable.Value throws an InvalidOperationException if no winner is set.
            var winner = state.IntermediateState.VictoriousPlayer.Value;
            // The winner's principality holds at least the victory points the match requires.
            Assert.True(RivalsPrincipalityManager.regions.GetAttributeAmount(state.GetPrincipalityStateForPlayer(winner), RivalsCardAttribute.VictoryPoint) >= state.MatchState.RequiredVictoryPoints);
            // no exception or error logged: the computer player's memory kept track of every card that was moved (it logs a card
            // it lost as an error, "Could not find built card in AI cards")
            Assert.Empty(Faults);
            Leave();
            return played;
        }

        // the game left for the main menu as the game leaves it, its scene unloaded in its order (StandIn.Reset alone destroys the
        // newest objects first, the principalities before the table's stacks that unsubscribe from them as they go): at its end
        // with the end dialogue's confirm button, before it with IngameUtils.ExitGame, which that button and the game's other exits call
        static void Leave()
        {
            var game = RivalsGameComponent.Instance.RivalsServer.gameLogic;
            System.Func<GameHub.Screens.BaseOverlayReferences> end = () => System.Array.Find(Object.FindObjectsOfType<GameHub.Screens.CommonConfirmOverlayScreen>(), o => o.IsVisible)?.screenInstance.GetComponentInChildren<GameHub.Screens.BaseOverlayReferences>(true);
            // Waits until loading is over and, for a finished game, until the end dialogue is
            // shown.
            Assert.True(StandIn.RunUntil(() => !UnityGameBase.Game.Instance.sceneTransition.IsLoading && (!game.GameFinished || end() != null), 600));
            if (game.GameFinished) Menu.Click(end().confirmButton); else Common.IngameMenu.IngameUtils.ExitGame();
            // Left once the main menu's scene is active and done loading.
            Assert.True(StandIn.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == GameRoot.GetMainMenuScene() && !UnityGameBase.Game.Instance.sceneTransition.IsLoading, 600));
        }

        // the way the human plays (see BuildByDragging, PayByTapping and RiotsOnTheTable): 0 or 1
        static int way;
        // what the human played by hand of the action cards, the trades and the Traveling Merchant, in the games played
        static readonly HashSet<string> byHand = new HashSet<string>();
        static List<string> played;
        static List<CommonGameActionState> offered;

        // what the game offers the local player and what is played, as the in-game scene's UI handlers hear of it (the test
        // hears after every handler has)
        static void Watch()
        {
            // A new list for each game, and no offer carried over from the last.
            played = new List<string>();
            offered = null;
            // A fresh object as the subscriber for each game's scene.
            var test = new object();
            // Only the latest offer is kept; Play takes it and clears it.
            UnityPlayerController.Instance.WhenAnyActionAvailable(test, (actions, ev) => offered = actions);
            UnityPlayerController.Instance.WhenAnyActionPlayed(test, (action, ev) => played.Add(action.PlayerId + " " + action.CommonActionId.RivalsActionId));
        }

        // runs the frames, with the human's seat played as the UI lets it, until the game ends (or until what is played holds
        // what is looked for); what was played
        static List<string> Play(RivalsGameComponent rivals, int frames, string until = null)
        {
            var logic = rivals.RivalsServer.gameLogic;
            // Stops at the frame limit, at the game's end, or once until has been played. With
            // until null, played.Contains(null) never holds, since every entry is a string.
            for (int frame = 0; frame < frames && !logic.GameFinished && !played.Contains(until); frame++)
            {
                StandIn.Frame();
                // the card drawn is dropped into the hand once the table has taken the draw in
                if (dragged != null && played.Count > drawnAt)
                {
                    dragged.OnEndDrag(new UnityEngine.EventSystems.PointerEventData(null));
                    dragged = null;
                }
                if (offered != null)
                {
                    // Cleared before acting, so an offer made while the human acts is the next one
                    // handled.
                    var actions = offered;
                    offered = null;
                    PlayAsTheHuman(actions, logic.GameState);
                }
            }
            return played;
        }

        static Rivals.DragInput.DragAndDropHandler dragged;
        static int drawnAt;

        // what the human plays when actions are offered: his choices on the table and in the screens shown; a card drawn by
        // dragging it off the first draw stack with cards, when the hand is refilled; else the action button, if a handler set it
        static void PlayAsTheHuman(List<CommonGameActionState> offered, CommonGameState game)
        {
            var state = game.RivalsGameState;
            // The first handler that plays something ends this offer. Each handler returns false
            // at once when its action isn't offered, so this order decides which of several
            // offered actions is played. TradeByTapping and ActiveSkillByTapping come after
            // BuildByDragging, so they run only when no build was played.
            if (TraitorFromTheFan(offered, game) || ActionCardByDragging(offered, game) || SpecialTradeByTapping(offered, game) || DiceByClicking(offered, game) || ArsonistOnTheTable(offered, game)
                || BuildByDragging(offered, game) || TradeByTapping(offered, game) || PayByTapping(offered, game) || GainGoldByTapping(offered, game) || ChooseByTapping(offered, game) || HighlightedByTapping(offered, game) || DropByDragging(offered, game) || PickByClicking(offered, game)
                || FeudOnTheTable(offered, game) || RelocationByDragging(offered, game) || DropTheChosenCard(offered, game) || ActiveSkillByTapping(offered, game) || RiotsOnTheTable(offered, game) || FraternalFeudsByClicking(offered, game)) return;
            var button = RivalsActionButton.Instance.GetComponentInChildren<UnityGameBase.Core.XUI.Button>();
            if (offered.Any(a => a.CommonActionId.RivalsActionId == RivalsGameActionId.Base_DrawACard || a.CommonActionId.RivalsActionId == RivalsGameActionId.Base_SwapHandCardDrawFromStack))
            {
                // a card swapped at the turn's end is drawn from the last stack with cards (a theme set's in a theme set game)
                var swap = offered.Any(a => a.CommonActionId.RivalsActionId == RivalsGameActionId.Base_SwapHandCardDrawFromStack);
                // The second way of playing also draws from the last stack with cards.
                dragged = RivalsDrawStackMenuComponent.Instance.GetDrawStackByIndex(swap || way == 1 ? state.DrawStacks.FindLastIndex(s => s.Cards.Count > 0) : state.DrawStacks.FindIndex(s => s.Cards.Count > 0)).GetCardDragAndDropHandler();
                // The played count at the drag's start; Play lets the card go only after something
                // new is played.
                drawnAt = played.Count;
                dragged.OnBeginDrag(new UnityEngine.EventSystems.PointerEventData(null));
            }
            else if (button.interactable)
            {
                button.onClick.Invoke();
            }
        }

        // the human builds when he can, by dragging a card onto a candidate, as he would: the build menu's handlers and the hand
        // card handler show the candidates, find the one under the pointer with the engine's ray and play the build. The first
        // way of playing builds settlements and roads first, then cities, open build stack cards and hand cards; the second hand
        // cards, open build stack cards and cities first
        static bool BuildByDragging(List<CommonGameActionState> actions, CommonGameState game)
        {
            var state = game.RivalsGameState;
            // The kinds tried in turn; the first kind with a candidate is built.
            var order = way == 0 ? new[] { RivalsGameActionId.Base_BuildSettlement, RivalsGameActionId.Base_BuildRoad, RivalsGameActionId.Base_BuildCity, RivalsGameActionId.Theme_BuildOpenBuildStackCard, RivalsGameActionId.Base_BuildHandCard }
                : new[] { RivalsGameActionId.Base_BuildHandCard, RivalsGameActionId.Theme_BuildOpenBuildStackCard, RivalsGameActionId.Base_BuildCity, RivalsGameActionId.Base_BuildSettlement, RivalsGameActionId.Base_BuildRoad };
            foreach (var build in order)
            {
                var action = actions.Find(a => a.CommonActionId.RivalsActionId == build);
                var candidates = action?.RivalsGameActionState.AsBuildCandidates;
                // No candidates for this kind: the next kind is tried.
                if (candidates == null) continue;
                // a road, settlement or city dragged from the build menu onto the first of the candidates the candidate controller shows
                var shared = build == RivalsGameActionId.Base_BuildSettlement ? candidates.SettlementCandidates : build == RivalsGameActionId.Base_BuildCity ? candidates.CityCandidates
                    : build == RivalsGameActionId.Base_BuildRoad ? candidates.RoadCandidates : null;
                if (shared != null && shared.Count > 0)
                {
                    var id = build == RivalsGameActionId.Base_BuildSettlement ? RivalsCardIds.Settlement : build == RivalsGameActionId.Base_BuildCity ? RivalsCardIds.City : RivalsCardIds.Road;
                    // Build menu stacks lie on the table, so the drag doesn't start from the card
                    // fan.
                    return Drag(RivalsBuildMenu.Instance.GetBuildStackForCardID(id).GetCardDragAndDropHandler(), shared[0], false);
                }
                // the top card of an open build stack dragged off the build menu onto the first of its candidates
                if (build == RivalsGameActionId.Theme_BuildOpenBuildStackCard && candidates.OpenBuildStackCandidatesMap?.Count > 0)
                {
                    var open = candidates.OpenBuildStackCandidatesMap.First();
                    return Drag(RivalsBuildMenu.Instance.GetBuildStackForCardID(open.Key.Id).GetCardDragAndDropHandler(), open.Value[0], false);
                }
                // a building from the hand dragged out of the card fan onto the first of its candidates: the first hand card the
                // card fan lets be played that is no action card
                var playable = build == RivalsGameActionId.Base_BuildHandCard ? Rivals.GameLogic.Rules.BaseBuildHandCardRule.GetPlayableHandCardsIndices(game, action.PlayerId.Value) : new List<int>();
                // The loop returns at its first card, so this builds the first playable hand card
                // that is not an action card. A hand card's index is also its index in the card
                // fan.
                foreach (var index in playable.Where(i => !state.PlayerState[action.PlayerId.Value].HandCards[i].CardData.GetCardDefinition().IsActionCard()))
                {
                    var card = state.PlayerState[action.PlayerId.Value].HandCards[index].CardData;
                    var fan = RivalsCardFanComponent.Instance.displayAndZoom.GetCardViewOjectAtIndex(index);
                    // The candidates are keyed by the card's data; the first one is taken.
                    return Drag(fan.GetComponent<Rivals.DragInput.DragAndDropHandler>(), candidates.CardCandidatesMap[card][0], true);
                }
            }
            return false;
        }

        // the action cards the human plays as soon as the game lets him, each dragged out of the card fan (from where it lies
        // in the hand) and let go over the table
        static readonly Dictionary<RivalsGameActionId, RivalsCardIds> ActionCards = new Dictionary<RivalsGameActionId, RivalsCardIds>
        {
            [RivalsGameActionId.Base_ActionCardGoldsmithEnter] = RivalsCardIds.Goldsmith, [RivalsGameActionId.Base_ActionCardMerchantCaravanEnter] = RivalsCardIds.MerchantCaravan,
            [RivalsGameActionId.Base_ActionCardBrigittaEnter] = RivalsCardIds.BrigittaTheWiseWoman, [RivalsGameActionId.EOT_ActionCardArsonistEnter] = RivalsCardIds.EOT_Arsonist,
            [RivalsGameActionId.Base_ActionCardRelocationEnter] = RivalsCardIds.Relocation, [RivalsGameActionId.Base_ActionCardScoutEnter] = RivalsCardIds.Scout,
            [RivalsGameActionId.EOG_ActionCardGudrunEnter] = RivalsCardIds.EOG_Gudrun, [RivalsGameActionId.EOG_ActionCardMerchantEnter] = RivalsCardIds.EOG_Merchant,
            [RivalsGameActionId.EOG_ActionCardReiner] = RivalsCardIds.EOG_Reiner, [RivalsGameActionId.EOG_ActionCardTradeMasterEnter] = RivalsCardIds.EOG_TradeMaster,
            [RivalsGameActionId.EOP_ActionCardBenjamin] = RivalsCardIds.EOP_Benjamin, [RivalsGameActionId.EOP_ActionCardDoctorEnter] = RivalsCardIds.EOP_Doctor,
            [RivalsGameActionId.EOP_ActionCardGuidoEnter] = RivalsCardIds.EOP_Guido, [RivalsGameActionId.EOP_ActionCardGustavEnter] = RivalsCardIds.EOP_Gustav,
            [RivalsGameActionId.EOP_ActionCardMineralMiningEnter] = RivalsCardIds.EOP_MineralMining, [RivalsGameActionId.EOP_ActionCardThreeFieldSystemEnter] = RivalsCardIds.EOP_ThreeFieldSystem,
            [RivalsGameActionId.EOT_ActionCardArcherEnter] = RivalsCardIds.EOT_Archer, [RivalsGameActionId.EOT_ActionCardSebastian] = RivalsCardIds.EOT_Sebastian,
            [RivalsGameActionId.EOT_ActionCardVoyageOfPlunderEnter] = RivalsCardIds.EOT_VoyageOfPlunder, [RivalsGameActionId.Theme_ActionCardBrigandsEnter] = RivalsCardIds.EOG_Brigands,
        };

        static bool ActionCardByDragging(List<CommonGameActionState> actions, CommonGameState game)
        {
            // (an action card the card fan shows as playable)
            foreach (var action in actions.Where(a => ActionCards.ContainsKey(a.CommonActionId.RivalsActionId.Value)))
            {
                var hand = game.RivalsGameState.PlayerState[action.PlayerId.Value].HandCards;
                var card = ActionCards[action.CommonActionId.RivalsActionId.Value];
                var index = hand.FindIndex(c => c.CardData.ThemeCardDefinition.Id == card);
                // Played only when the card is in the hand and the rule lists its index as
                // playable.
                if (index < 0 || !Rivals.GameLogic.Rules.BaseBuildHandCardRule.GetPlayableHandCardsIndices(game, action.PlayerId.Value).Contains(index)) continue;
                // Any index but the last counts as inside the hand.
                if (index < hand.Count - 1) byHand.Add("from inside the hand");
                var count = played.Count;
                // Let go over the principalities.
                Drag(RivalsCardFanComponent.Instance.displayAndZoom.GetCardViewOjectAtIndex(index).GetComponent<Rivals.DragInput.DragAndDropHandler>(), () => RivalsPrincipalitysComponent.Instance.transform, true);
                Assert.True(StandIn.RunUntil(() => played.Count > count, 30), "the action card " + card + " was not played");
                return true;
            }
            return false;
        }

        // the Goldsmith's, the Merchant Caravan's and the Traveling Merchant's trade: the resources it asks for paid by tapping
        // the regions it offers, one a tap, then the resources it gives gained by tapping regions with room (the first way of
        // playing from the first region on, the second from the last); the handler plays it once they are gained. The Traveling
        // Merchant without gold is skipped with the action button
        static bool SpecialTradeByTapping(List<CommonGameActionState> actions, CommonGameState game)
        {
            var action = actions.Find(a => a.CommonActionId.RivalsActionId == RivalsGameActionId.Base_ActionCardGoldsmith || a.CommonActionId.RivalsActionId == RivalsGameActionId.Base_ActionCardMerchantCaravan
                || a.CommonActionId.RivalsActionId == RivalsGameActionId.Base_EventCardTravelingMerchant);
            var trade = action?.RivalsGameActionState.SpecialTradeState;
            // With no region to pay from, this handler is not used.
            if (trade == null || trade.PossibleFieldsForPay.Count == 0) return false;
            var state = game.RivalsGameState;
            var principality = state.GetPrincipalityStateForPlayer(action.PlayerId.Value);
            var view = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(state, action.PlayerId.Value);
            var regions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality).Select(r => view.GetCardComponentAtPosition(r.GridPosition)).ToList();
            // The second way of playing starts from the last region.
            if (way == 1) regions.Reverse();
            // Waits until every region shows what the game holds, so each tap finds the amount it
            // expects.
            StandIn.RunUntil(() => regions.All(c => c.currentState.GetTotalAttributeAmountFromRotation() == RivalsPrincipalityManager.cards.GetCardAtPosition(principality, c.currentState.CardData.GridPosition).GetTotalAttributeAmountFromRotation()), 300);
            var count = played.Count;
            // (the Traveling Merchant takes what gold there is, up to what it asks for)
            var toPay = action.CommonActionId.RivalsActionId != RivalsGameActionId.Base_EventCardTravelingMerchant ? trade.RequiredAmount
                : System.Math.Min(trade.RequiredAmount, RivalsPrincipalityManager.regions.GetAttributeAmount(principality, RivalsCardAttribute.Gold));
            while (trade.SelectedFieldsPay.Values.Sum() < toPay)
            {
                var paid = trade.SelectedFieldsPay.Values.Sum();
                // A region of a resource the trade accepts, still holding some; each tap pays one.
                Tap(regions.First(c => trade.PossibleResourcesForPay.Contains(c.currentState.CardData.GetResourceType()) && c.currentState.GetTotalAttributeAmountFromRotation() > 0), () => trade.SelectedFieldsPay.Values.Sum() > paid);
            }
            // Gains no more than was paid, nor more than the trade gives: paying 1 of 2 gains 1.
            while (trade.SelectedFieldsGain.Values.Sum() < System.Math.Min(toPay, trade.GainedAmount))
            {
                var gained = trade.SelectedFieldsGain.Values.Sum();
                // A region holding less than 3 is taken to have room.
                var region = regions.First(c => trade.PossibleResourcesForGain.Contains(c.currentState.CardData.GetResourceType()) && c.currentState.GetTotalAttributeAmountFromRotation() < 3);
                Tap(region, () => trade.SelectedFieldsGain.Values.Sum() > gained);
                // Waits for the trade to be played, or for the region to show its amount plus what
                // was gained on it, before the next tap.
                StandIn.RunUntil(() => played.Count > count || region.currentState.GetTotalAttributeAmountFromRotation() == RivalsPrincipalityManager.cards.GetCardAtPosition(principality, region.currentState.CardData.GridPosition).GetTotalAttributeAmountFromRotation() + trade.SelectedFieldsGain[region.currentState.CardData.GridPosition], 120);
            }
            Assert.True(StandIn.RunUntil(() => played.Count > count, 120), action.CommonActionId.RivalsActionId + " was not played");
            byHand.Add(action.CommonActionId.RivalsActionId.ToString());
            return true;
        }

        // Brigitta's dice: the value clicked in the dice selection shown (the first way of playing 3, the second 5), then its confirm button
        static bool DiceByClicking(List<CommonGameActionState> actions, CommonGameState game)
        {
            if (!actions.Any(a => a.CommonActionId.RivalsActionId == RivalsGameActionId.Base_ActionCardBrigitta)) return false;
            var ui = Object.FindObjectOfType<DiceSelectionUI>();
            var count = played.Count;
            // The value clicked is 3 the first way of playing, 5 the second.
            Menu.Click(ui.GetComponentsInChildren<DiceSelectionButton>().Single(b => b.buttonValue == (way == 0 ? 3 : 5)).GetComponent<UnityGameBase.Core.XUI.Button>());
            // The confirm button is a private field, read by reflection.
            Menu.Click((UnityGameBase.Core.XUI.Button)typeof(DiceSelectionUI).GetField("confirmButton", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ui));
            Assert.True(StandIn.RunUntil(() => played.Count > count, 30), "Brigitta's dice were not confirmed");
            byHand.Add("Base_ActionCardBrigitta");
            return true;
        }

        // the Arsonist's building: one of the opponent's buildings it offers tapped (the first way of playing the first, the
        // second the last), then the action button its handler sets to confirm it
        static bool ArsonistOnTheTable(List<CommonGameActionState> actions, CommonGameState game)
        {
            var action = actions.Find(a => a.CommonActionId.RivalsActionId == RivalsGameActionId.EOT_ActionCardArsonistSelectSettlementBuilding);
            if (action == null) return false;
            var buildings = action.RivalsGameActionState.EotArsonistDestroyBuilding.PossibleBuildings;
            var building = way == 0 ? buildings.First() : buildings.Last();
            // The handler's private list of chosen buildings. The building is tapped only if it
            // isn't in the list yet.
            var selection = (List<RivalsCardData>)typeof(RivalsHandleActionSelectFromListBase).GetField("selection", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(Object.FindObjectOfType<RivalsHandleActionCardArsonistSelectSettlementBuilding>());
            var count = played.Count;
            if (!selection.Contains(building))
                Tap(RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(game.RivalsGameState, building.OwnerPlayerID.Value).GetCardComponentAtPosition(building.GridPosition), () => selection.Contains(building));
            Menu.Click(RivalsActionButton.Instance.GetComponentInChildren<UnityGameBase.Core.XUI.Button>());
            Assert.True(StandIn.RunUntil(() => played.Count > count, 30), "the Arsonist's building was not confirmed");
            byHand.Add("EOT_ActionCardArsonistSelectSettlementBuilding");
            return true;
        }

        // a trade, once a game when the human can build nothing: the trade button clicked, then the resources it asks for paid
        // by tapping regions of one kind (the first way of playing from the first region on, the second from the last), a
        // region of another kind tapped for the resource gained, and the trade confirmed in the dialogue shown
        static bool traded;
        /// <summary>
        /// The first call only starts the trade and sets the flag, so a game trades once; the next
        /// offer pays and gains.
        /// </summary>
        static bool TradeByTapping(List<CommonGameActionState> actions, CommonGameState game)
        {
            var count = played.Count;
            if (!traded && actions.Any(a => a.CommonActionId.RivalsActionId == RivalsGameActionId.Base_StartTradeResource))
            {
                traded = true;
                Menu.Click(Object.FindObjectOfType<RivalsTradeStartButton>().GetComponent<UnityGameBase.Core.XUI.Button>());
                Assert.True(StandIn.RunUntil(() => played.Count > count, 30), "the trade was not started");
                return true;
            }
            var action = actions.Find(a => a.CommonActionId.RivalsActionId == RivalsGameActionId.Base_TradeResource);
            if (action == null) return false;
            var trade = action.RivalsGameActionState.Trade;
            var state = game.RivalsGameState;
            var principality = state.GetPrincipalityStateForPlayer(action.PlayerId.Value);
            var view = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(state, action.PlayerId.Value);
            var pay = trade.PossibleFieldsForPay.Select(p => view.GetCardComponentAtPosition(p)).ToList();
            if (way == 1) pay.Reverse();
            // Every payment comes from regions of the first region's kind.
            var kind = pay[0].currentState.CardData.GetResourceType();
            // Taps until the rule finds enough paid.
            while (!Rivals.GameLogic.Rules.BaseTradeResourceRule.TradeEnoughResourcesPayed(principality, trade))
            {
                var paid = trade.SelectedFieldsPay.Values.Sum();
                Tap(pay.First(c => c.currentState.CardData.GetResourceType() == kind && c.currentState.GetTotalAttributeAmountFromRotation() > 0), () => trade.SelectedFieldsPay.Values.Sum() > paid);
            }
            // The resource gained comes from a region of another kind.
            var gain = trade.PossibleFieldsForGain.Select(p => view.GetCardComponentAtPosition(p)).First(c => c.currentState.CardData.GetResourceType() != kind);
            System.Func<GameHub.Screens.BaseOverlayReferences> confirm = () => System.Array.Find(Object.FindObjectsOfType<GameHub.Screens.CommonConfirmOverlayScreen>(), o => o.IsVisible)?.screenInstance.GetComponentInChildren<GameHub.Screens.BaseOverlayReferences>(true);
            // The gain's tap opens the confirm dialogue.
            Tap(gain, () => confirm() != null);
            Menu.Click(confirm().confirmButton);
            Assert.True(StandIn.RunUntil(() => played.Count > count, 30), "the trade was not confirmed");
            byHand.Add("Base_TradeResource");
            return true;
        }

        // a build's costs paid by tapping, one at a time, the regions that hold a resource the build still needs (the first
        // way of playing from the first region on, the second from the last), where the table shows them: the payment handler
        // finds the card under the pointer with the engine's ray, turns it down and plays the build once it is paid
        static bool PayByTapping(List<CommonGameActionState> actions, CommonGameState game)
        {
            var action = actions.Find(a => a.CommonActionId.RivalsActionId == RivalsGameActionId.Base_SelectResourcesForBuild);
            // A cancelled build is left to the other handlers.
            if (action == null || action.RivalsGameActionState.BuildCost.ActionCancelled == true) return false;
            var state = game.RivalsGameState;
            var principality = state.GetPrincipalityStateForPlayer(action.PlayerId.Value);
            var view = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(state, action.PlayerId.Value);
            var regions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality).Select(r => view.GetCardComponentAtPosition(r.GridPosition)).ToList();
            if (way == 1) regions.Reverse();
            // the costs are paid once the handler finds them paid (less what the principality takes off this card's costs)
            var reduction = RivalsPrincipalityManager.regions.GetCostsReductionForCardDefinition(principality,
                CardDefinitionsResourceComponent.Instance.GetCardDefinitionById(state.IntermediateState.BuildCardDefinition.Id));
            var selected = action.RivalsGameActionState.BuildCost.SelectedFields;
            // the table shows each region as the game holds it, less what was tapped (the animations of the resources gained or
            // paid before are done)
            StandIn.RunUntil(() => regions.All(c => c.currentState.GetTotalAttributeAmountFromRotation() == RivalsPrincipalityManager.cards.GetCardAtPosition(principality, c.currentState.CardData.GridPosition)
                .GetTotalAttributeAmountFromRotation() - (selected.ContainsKey(c.currentState.CardData.GridPosition) ? selected[c.currentState.CardData.GridPosition] : 0)), 300);
            // Needed is asked again after every tap and stops when the build is paid.
            for (var region = Needed(); region != null; region = Needed())
            {
                var paid = selected.Values.Sum();
                Tap(region, () => selected.Values.Sum() > paid);
            }
            // True even when no tap was needed, which ends this offer.
            return true;

            RivalsGameCardComponent Needed() => Rivals.GameLogic.Rules.BaseBuildRule.HasSpendEnoughResourcesForBuild(action.RivalsGameActionState, reduction) ? null : regions.FirstOrDefault(c => Rivals.GameLogic.Rules.BaseBuildRule.NeedResourceTypeForBuild(action.RivalsGameActionState, c.currentState) && c.currentState.GetTotalAttributeAmountFromRotation() > 0);
        }

        // the gold of the Gift for the Prince gained by tapping the gold regions it offers, one gold a tap, as long as they take
        // more; the handler plays the event once the gold is gained
        static bool GainGoldByTapping(List<CommonGameActionState> actions, CommonGameState game)
        {
            var action = actions.Find(a => a.CommonActionId.RivalsActionId == RivalsGameActionId.EOG_EventCardGiftForThePrinceGain);
            if (action == null) return false;
            var gift = action.RivalsGameActionState.EogGiftForThePrinceGoldGainRegions;
            var principality = game.RivalsGameState.GetPrincipalityStateForPlayer(action.PlayerId.Value);
            var view = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(game.RivalsGameState, action.PlayerId.Value);
            // Each region is filled from its current gold up to 3, while gold is still owed. For
            // example, a region with 1 gold and 2 to gain takes two taps (1 to 2, 2 to 3).
            foreach (var region in gift.PossibleGoldRegions.ToList())
                for (int gold = region.GetCardState(principality).GetTotalAttributeAmountFromRotation(); gold < 3 && gift.ChosenGoldRegions.Count < gift.GainAmount; gold++)
                {
                    var gained = gift.ChosenGoldRegions.Count;
                    Tap(view.GetCardComponentAtPosition(region.GridPosition), () => gift.ChosenGoldRegions.Count > gained);
                }
            return true;
        }

        // a hand over its limit, or one of action cards only swapped at the turn's end: its last card dragged out of the card fan
        // onto a draw stack of its set, where RivalsHandleDrawDropSwapCards finds it with the engine's ray
        static bool DropByDragging(List<CommonGameActionState> actions, CommonGameState game)
        {
            var state = game.RivalsGameState;
            foreach (var action in actions)
            {
                var id = action.CommonActionId.RivalsActionId;
                var hand = state.PlayerState[action.PlayerId.Value].HandCards;
                // A discard, or a swap whose hand holds only action cards.
                if (id == RivalsGameActionId.Base_DiscardACard || (id == RivalsGameActionId.Base_SwapHandCardDropToStack && hand.All(c => c.CardData.GetCardDefinition().IsActionCard())))
                {
                    // The last card of the hand and of the card fan.
                    var index = hand.Count - 1;
                    // The first draw stack of the card's theme set.
                    var stack = state.DrawStacks.FindIndex(s => s.ThemeSet == hand[index].CardData.ThemeCardDefinition.ThemeSet);
                    var count = played.Count;
                    Drag(RivalsCardFanComponent.Instance.displayAndZoom.GetCardViewOjectAtIndex(index).GetComponent<Rivals.DragInput.DragAndDropHandler>(),
                        () => RivalsDrawStackMenuComponent.Instance.GetDrawStackByIndex(stack).transform, true);
                    Assert.True(StandIn.RunUntil(() => played.Count > count, 30), "the hand card dropped on draw stack " + stack + " was not taken");
                    return true;
                }
            }
            return false;
        }

        // the cards of a stack search (or the opponent's hand card the Traitor steals) clicked in the stack search the handler
        // shows (the first way of playing the first cards, the second the last), then its confirm button
        static bool PickByClicking(List<CommonGameActionState> actions, CommonGameState game)
        {
            var action = actions.Find(a => a.CommonActionId.RivalsActionId == RivalsGameActionId.Theme_DrawStartCardStackSearch || a.CommonActionId.RivalsActionId == RivalsGameActionId.Base_ActionCardScout
                || a.CommonActionId.RivalsActionId == RivalsGameActionId.EOP_ActionCardGuido || a.CommonActionId.RivalsActionId == RivalsGameActionId.EOP_ActionCardGustav
                || a.CommonActionId.RivalsActionId == RivalsGameActionId.EOT_ActionCardTraitorStealCard);
            if (action == null) return false;
            var search = action.RivalsGameActionState.DrawSelectedCards;
            var steal = action.RivalsGameActionState.EotTraitorStealCard;
            // The stack search's UI is a private field of the manager, read by reflection.
            var ui = (RivalsStackSearchMobileUIBase)typeof(RivalsStackSearchManager).GetField("stackSearchUI", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(RivalsStackSearchManager.Instance);
            var elements = ui.GetComponentsInChildren<RivalsStackSearchBaseElement>().ToList();
            // The stack search shows each card it offers: all the opponent's hand cards for the
            // Traitor, the whole draw stack for the start cards.
            if (steal != null) Assert.Equal(steal.EnemyHandCards.Count, elements.Count);
            else if (action.CommonActionId.RivalsActionId == RivalsGameActionId.Theme_DrawStartCardStackSearch) Assert.Equal(game.RivalsGameState.DrawStacks[search.DrawStackIndex].Cards.Count, elements.Count);
            else byHand.Add(action.CommonActionId.RivalsActionId.ToString());
            if (way == 1) elements.Reverse();
            // As many as asked for: the Traitor's amount, else the stack search's, else that of
            // the draw from the discard stack.
            foreach (var element in elements.Take(steal != null ? steal.TargetAmount : search?.TargetAmount ?? action.RivalsGameActionState.ThemeDrawCardsFromDiscardStack.TargetAmount))
                ((UnityEngine.EventSystems.IPointerClickHandler)element.gameObject.GetComponent(typeof(RivalsStackSearchBaseElement).Assembly.GetType("Rivals.Unity.RivalsStackSearchSelectableElement"))).OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
            var count = played.Count;
            // The confirm button is a private field, read by reflection.
            Menu.Click(((RivalsStackSearchButton)typeof(RivalsStackSearchMobileUIBase).GetField("confirmButton", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ui)).GetComponent<UnityGameBase.Core.XUI.Button>());
            Assert.True(StandIn.RunUntil(() => played.Count > count, 30), "the stack search was not confirmed");
            return true;
        }

        // the Traitor, the last card of the human's card fan, dragged out of it onto his principality when the fan shows it
        // playable (the card it steals then picked in the stack search shown, see PickByClicking)
        static bool TraitorFromTheFan(List<CommonGameActionState> actions, CommonGameState game)
        {
            var action = actions.Find(a => a.CommonActionId.RivalsActionId == RivalsGameActionId.EOT_ActionCardTraitorEnter);
            var hand = action == null ? null : game.RivalsGameState.PlayerState[action.PlayerId.Value].HandCards;
            // The card fan's last card. The ?. leaves fan null when there is no view at that
            // index.
            var fan = action == null ? null : RivalsCardFanComponent.Instance.displayAndZoom.GetCardViewOjectAtIndex(hand.Count - 1)?.GetComponent<RivalsGameCardComponent>();
            // Played only when the last card is the Traitor and the fan shows it playable.
            if (fan == null || fan.currentState.CardData.GetCardDefinition().Id != RivalsCardIds.EOT_Traitor || !fan.isCardPlayable) return false;
            var count = played.Count;
            Drag(fan.GetComponent<Rivals.DragInput.DragAndDropHandler>(), () => RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(game.RivalsGameState, action.PlayerId.Value).transform, true);
            Assert.True(StandIn.RunUntil(() => played.Count > count, 30), "the Traitor was not played");
            return true;
        }

        // the Feud's choices on the table: the opponent's buildings it offers tapped (the first three), then the action button its
        // handler sets to confirm them; the first building the opponent picked dragged off the table onto the stack it goes back to
        // (its open build stack, else a draw stack of its set)
        static bool FeudOnTheTable(List<CommonGameActionState> actions, CommonGameState game)
        {
            var state = game.RivalsGameState;
            var count = played.Count;
            var action = actions.Find(a => a.CommonActionId.RivalsActionId == RivalsGameActionId.Base_EventCardFeudSelectPossibleBuildings);
            if (action != null)
            {
                var selection = (List<RivalsCardData>)typeof(Rivals.GameLogic.Model.RivalsHandleActionSelectFromListBase).GetField("selection", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .GetValue(Object.FindObjectOfType<Rivals.GameLogic.Model.RivalsHandleEventCardFeud>());
                // The first three candidates. ToList copies them first.
                foreach (var candidate in action.RivalsGameActionState.AsFeud.Candidates.Take(3).ToList())
                {
                    var selected = selection.Count;
                    // Already chosen candidates are not tapped again.
                    if (!selection.Contains(candidate))
                        Tap(RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(state, candidate.OwnerPlayerID.Value).GetCardComponentAtPosition(candidate.GridPosition), () => selection.Count > selected);
                }
                Menu.Click(RivalsActionButton.Instance.GetComponentInChildren<UnityGameBase.Core.XUI.Button>());
                Assert.True(StandIn.RunUntil(() => played.Count > count, 30), "the Feud's buildings were not confirmed");
                return true;
            }
            action = actions.Find(a => a.CommonActionId.RivalsActionId == RivalsGameActionId.Base_EventCardFeudSelectBuilding);
            if (action == null) return false;
            // The building the opponent picked is the first of the selected cards.
            var card = state.IntermediateState.SelectedCardsData[0];
            var view = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(state, card.OwnerPlayerID.Value).GetCardComponentAtPosition(card.GridPosition);
            Drag(view.GetComponent<Rivals.DragInput.DragAndDropHandler>(), () => StackFor(state, card), false);
            Assert.True(StandIn.RunUntil(() => played.Count > count, 120), "the Feud's building dropped on its stack was not taken");
            return true;
        }

        // the Relocation: the first card it offers dragged onto the first card its handler then highlights, which it swaps with
        static bool RelocationByDragging(List<CommonGameActionState> actions, CommonGameState game)
        {
            var action = actions.Find(a => a.CommonActionId.RivalsActionId == RivalsGameActionId.Base_ActionCardRelocation);
            if (action == null) return false;
            var state = game.RivalsGameState;
            var view = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(state, action.PlayerId.Value);
            var exchange = action.RivalsGameActionState.CardExchange;
            // The first way of playing starts with a card that is no region, the second with a
            // region.
            var first = (way == 0 ? exchange.CandidatesNonRegions.Concat(exchange.CandidatesRegions) : exchange.CandidatesRegions.Concat(exchange.CandidatesNonRegions)).First();
            var card = view.GetCardComponentAtPosition(first).GetComponent<Rivals.DragInput.DragAndDropHandler>();
            var count = played.Count;
            var camera = Common.Unity.CameraController.Instance.controllerCamera;
            // The drag begins at the card's own place on the screen. A frame passes so the handler
            // can highlight the cards it can swap with.
            card.OnBeginDrag(new UnityEngine.EventSystems.PointerEventData(null) { position = camera.WorldToScreenPoint(card.transform.position) });
            StandIn.Frame();
            var onto = RivalsPrincipalityManager.cards.GetAllCards(state.GetPrincipalityStateForPlayer(action.PlayerId.Value)).Select(c => view.GetCardComponentAtPosition(c.GridPosition))
                .First(c => c != null && c.gameObject != card.gameObject && c.IsHighlightActive());
            Vector2 at = camera.WorldToScreenPoint(onto.transform.position);
            card.OnDrag(new UnityEngine.EventSystems.PointerEventData(null) { position = at });
            StandIn.Point(at);
            card.OnEndDrag(new UnityEngine.EventSystems.PointerEventData(null) { position = at });
            Assert.True(StandIn.RunUntil(() => played.Count > count, 120), "the Relocation was not played");
            byHand.Add("Base_ActionCardRelocation");
            return true;
        }

        // the computer's Arsonist or Archer against the human: the building it burns, or the first unit it lets the human lose,
        // dragged off the table onto the stack it goes back to
        static bool DropTheChosenCard(List<CommonGameActionState> actions, CommonGameState game)
        {
            var action = actions.Find(a => a.CommonActionId.RivalsActionId == RivalsGameActionId.EOT_ActionCardArsonistDiscardBuilding || a.CommonActionId.RivalsActionId == RivalsGameActionId.EOT_ActionCardArcherDiscardUnit);
            if (action == null) return false;
            var state = game.RivalsGameState;
            // The Archer's first unit it offers, or the building the Arsonist chose.
            var card = action.CommonActionId.RivalsActionId == RivalsGameActionId.EOT_ActionCardArcherDiscardUnit ? action.RivalsGameActionState.EotArcherDestroyUnit.PossibleUnits[0]
                : action.RivalsGameActionState.EotArsonistDestroyBuilding.ChosenBuilding;
            var count = played.Count;
            Drag(RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(state, card.OwnerPlayerID.Value).GetCardComponentAtPosition(card.GridPosition).GetComponent<Rivals.DragInput.DragAndDropHandler>(), () => StackFor(state, card), false);
            Assert.True(StandIn.RunUntil(() => played.Count > count, 120), action.CommonActionId.RivalsActionId + ": the card dropped on its stack was not taken");
            byHand.Add(action.CommonActionId.RivalsActionId.ToString());
            return true;
        }

        // an active skill, once a game when the human can build nothing: the card that has it (the Large Trade Ship, the Mint)
        // tapped on the table and the active skill button shown clicked; then the region it asks for tapped, a region of another
        // kind for the resource gained, and the trade confirmed in the dialogue shown
        static bool skilled;
        static bool ActiveSkillByTapping(List<CommonGameActionState> actions, CommonGameState game)
        {
            var state = game.RivalsGameState;
            var count = played.Count;
            var action = actions.Find(a => a.CommonActionId.RivalsActionId == RivalsGameActionId.Base_ActiveSkillLargeTradeShipEnter || a.CommonActionId.RivalsActionId == RivalsGameActionId.EOG_ActiveSkillMintTradeGoldEnter);
            if (!skilled && action != null)
            {
                skilled = true;
                var id = action.CommonActionId.RivalsActionId == RivalsGameActionId.Base_ActiveSkillLargeTradeShipEnter ? RivalsCardIds.LargeTradeShip : RivalsCardIds.EOG_Mint;
                var principality = state.GetPrincipalityStateForPlayer(action.PlayerId.Value);
                var card = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(state, action.PlayerId.Value).GetCardComponentAtPosition(RivalsPrincipalityManager.cards.GetCardsOfType(principality, id)[0].GridPosition);
                var camera = Common.Unity.CameraController.Instance.controllerCamera;
                // Up to ten tries, each a tap on the card, then a click on the active skill button
                // once it shows, then up to ten frames for the skill to be played.
                for (int tries = 0; tries < 10 && played.Count == count; tries++)
                {
                    StandIn.Tap(camera.WorldToScreenPoint(card.transform.position));
                    StandIn.RunUntil(() => RivalsActiveSkillButton.Instance.gameObject.activeSelf, 10);
                    Menu.Click(RivalsActiveSkillButton.Instance.GetComponent<UnityGameBase.Core.XUI.Button>());
                    StandIn.RunUntil(() => played.Count > count, 10);
                }
                Assert.True(played.Count > count, "the active skill was not entered");
                return true;
            }
            action = actions.Find(a => a.CommonActionId.RivalsActionId == RivalsGameActionId.Base_ActiveSkillLargeTradeShip || a.CommonActionId.RivalsActionId == RivalsGameActionId.EOG_ActiveSkillMintTradeGold);
            if (action == null) return false;
            var view = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(state, action.PlayerId.Value);
            var regions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(state.GetPrincipalityStateForPlayer(action.PlayerId.Value)).Select(r => view.GetCardComponentAtPosition(r.GridPosition)).ToList();
            // The first highlighted region pays.
            var pay = regions.First(c => c.IsHighlightActive());
            var before = pay.currentState.GetTotalAttributeAmountFromRotation();
            System.Func<GameHub.Screens.BaseOverlayReferences> confirm = () => System.Array.Find(Object.FindObjectsOfType<GameHub.Screens.CommonConfirmOverlayScreen>(), o => o.IsVisible)?.screenInstance.GetComponentInChildren<GameHub.Screens.BaseOverlayReferences>(true);
            // Taken once its amount changes or another region lights up for the gain.
            Tap(pay, () => pay.currentState.GetTotalAttributeAmountFromRotation() != before || regions.Any(c => c != pay && c.IsHighlightActive()));
            // The gain region is highlighted, of another kind than the one paid, and under 3.
            var gain = regions.First(c => c.IsHighlightActive() && c.currentState.CardData.GetResourceType() != pay.currentState.CardData.GetResourceType() && c.currentState.GetTotalAttributeAmountFromRotation() < 3);
            Tap(gain, () => confirm() != null);
            Menu.Click(confirm().confirmButton);
            Assert.True(StandIn.RunUntil(() => played.Count > count, 30), "the active skill's trade was not confirmed");
            byHand.Add(action.CommonActionId.RivalsActionId.ToString());
            return true;
        }

        // the stack a card taken off the table goes back to: its open build stack, else a draw stack of its set
        static Transform StackFor(RivalsGameState state, RivalsCardData card) => (RivalsBuildMenu.Instance.GetBuildStackForCardID(card.ThemeCardDefinition.Id)
            ?? RivalsDrawStackMenuComponent.Instance.GetDrawStackByIndex(state.GetPossibleDrawStackIndexForCard(card))).transform;

        // the Riots: the gold it asks for paid by tapping the gold regions it offers, one gold a tap, where the principality holds
        // it (the second way of playing); else the first unit it offers dragged off the table onto the stack it goes back to
        static bool RiotsOnTheTable(List<CommonGameActionState> actions, CommonGameState game)
        {
            var action = actions.Find(a => a.CommonActionId.RivalsActionId == RivalsGameActionId.EOT_EventCardRiots);
            if (action == null) return false;
            var state = game.RivalsGameState;
            var riots = action.RivalsGameActionState.EotRiotsPayRegions;
            var principality = state.GetPrincipalityStateForPlayer(action.PlayerId.Value);
            var view = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(state, action.PlayerId.Value);
            var count = played.Count;
            // The second way of playing pays gold when there is a region to pay from; otherwise a
            // unit is given up.
            if (way == 1 && riots.PossibleGoldPayRegions.Count > 0)
            {
                var regions = riots.PossibleGoldPayRegions.Select(r => view.GetCardComponentAtPosition(r.GridPosition)).ToList();
                StandIn.RunUntil(() => regions.All(c => c.currentState.GetTotalAttributeAmountFromRotation() == RivalsPrincipalityManager.cards.GetCardAtPosition(principality, c.currentState.CardData.GridPosition).GetTotalAttributeAmountFromRotation()), 300);
                // One gold a tap until the gold owed is chosen.
                while (riots.ChosenGoldPayRegions.Count < riots.GoldToPay)
                {
                    var paid = riots.ChosenGoldPayRegions.Count;
                    Tap(regions.First(c => c.currentState.GetTotalAttributeAmountFromRotation() > 0), () => riots.ChosenGoldPayRegions.Count > paid);
                }
            }
            else
            {
                var unit = riots.DiscardableUnits[0];
                Drag(view.GetCardComponentAtPosition(unit.GridPosition).GetComponent<Rivals.DragInput.DragAndDropHandler>(), () => StackFor(state, unit), false);
            }
            Assert.True(StandIn.RunUntil(() => played.Count > count, 120), "the Riots were not paid");
            return true;
        }

        // the Fraternal Feuds: the opponent's hand cards it asks for clicked in the enemy hand card selection shown (the first way
        // of playing the first cards, the second the last), each then put back with a click on a draw stack of its set there
        static bool FraternalFeudsByClicking(List<CommonGameActionState> actions, CommonGameState game)
        {
            var action = actions.Find(a => a.CommonActionId.RivalsActionId == RivalsGameActionId.Base_EventCardFraternalFeudsSelectCards);
            if (action == null) return false;
            var ui = RivalsStackSearchManager.Instance.enemyHandCardSelection;
            var elements = ui.GetComponentsInChildren<RivalsStackSearchBaseElement>().ToList();
            var stacks = ui.GetComponentsInChildren<RivalsStackSearchStackElement>().ToList();
            // The opponent is the other of the two seats: 0 for 1, 1 for 0.
            Assert.Equal(game.RivalsGameState.PlayerState[action.PlayerId.Value == 0 ? 1 : 0].HandCards.Count, elements.Count);
            if (way == 1) elements.Reverse();
            var count = played.Count;
            // As many cards as the rule says must be put back.
            foreach (var element in elements.Take(Rivals.GameLogic.Rules.BaseEventcardFraternalFeudsRule.GetTargetDiscardCardsAmount(game.RivalsGameState, action)))
            {
                ((UnityEngine.EventSystems.IPointerClickHandler)element.gameObject.GetComponent(typeof(RivalsStackSearchBaseElement).Assembly.GetType("Rivals.Unity.RivalsStackSearchSelectableElement"))).OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
                // Put back on the selection's stack of the card's theme set.
                stacks.First(s => s.GetThemeSet() == element.GetCardState().CardData.ThemeCardDefinition.ThemeSet).OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
            }
            Assert.True(StandIn.RunUntil(() => played.Count > count, 30), "the Fraternal Feuds' cards were not put back");
            return true;
        }

        // the choices the human makes on the table by tapping, through the handlers' own touch code: a draw stack with cards
        // for the start cards (the first way of playing the first, the second the last, not the one tapped before); a resource
        // chosen on the regions the handler highlights, one a tap (the first way from the first region on, the second from the
        // last), until it has as many as it asks for
        static bool ChooseByTapping(List<CommonGameActionState> actions, CommonGameState game)
        {
            var state = game.RivalsGameState;
            foreach (var action in actions)
            {
                var id = action.CommonActionId.RivalsActionId;
                if (id == RivalsGameActionId.FC_DrawStartCard || id == RivalsGameActionId.Theme_DrawStartCard)
                {
                    // Only basic-set draw stacks with cards, and never the one tapped last.
                    var last = state.IntermediateState.StartDrawCardsLastSelectedStack;
                    var stacks = Enumerable.Range(0, state.DrawStacks.Count).Where(i => state.DrawStacks[i].ThemeSet == RivalsThemeSetTypes.BasicSet && state.DrawStacks[i].Cards.Count > 0 && i != last);
                    var index = way == 0 ? stacks.First() : stacks.Last();
                    var count = played.Count;
                    Tap(RivalsDrawStackMenuComponent.Instance.GetDrawStackByIndex(index).transform, "draw stack " + index, () => played.Count > count);
                    return true;
                }
                var choice = action.RivalsGameActionState;
                // How many resources to choose: one for a resource choice or the marketplace
                // bonus, else the amount the choice holds. Zero means the action is none of these,
                // and the next action is tried.
                var amount = id == RivalsGameActionId.Base_ChooseAResource || id == RivalsGameActionId.Base_MarketplaceBonusResource ? 1
                    : id == RivalsGameActionId.Base_CelebrationResourceChoice ? choice.CelebrationResourceChoice.TargetAmount
                    : id == RivalsGameActionId.EOG_GoldCacheDistributeGold ? choice.EogGoldCacheDistributeGold.TargetAmount
                    : id == RivalsGameActionId.Base_BonusResourcesAfterPlentifulHarvest ? choice.GoldOnPlentifulHarvest.TargetAmount
                    : id == RivalsGameActionId.Base_EventCardInventionGainResources ? choice.InventionCard.ResourcesToChoose.Value : 0;
                if (amount == 0) continue;
                var principality = state.GetPrincipalityStateForPlayer(action.PlayerId.Value);
                var view = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(state, action.PlayerId.Value);
                var regions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality).Select(r => view.GetCardComponentAtPosition(r.GridPosition)).ToList();
                if (way == 1) regions.Reverse();
                StandIn.RunUntil(() => regions.All(c => c.currentState.GetTotalAttributeAmountFromRotation() == RivalsPrincipalityManager.cards.GetCardAtPosition(principality, c.currentState.CardData.GridPosition).GetTotalAttributeAmountFromRotation()), 300);
                for (int chosen = 0; chosen < amount; chosen++)
                {
                    // The first highlighted region, looked up again for each tap as the highlights
                    // change.
                    var region = regions.FirstOrDefault(c => c.IsHighlightActive());
                    Assert.True(region != null, "no region highlighted for " + id);
                    var before = region.currentState.GetTotalAttributeAmountFromRotation();
                    Tap(region, () => region.currentState.GetTotalAttributeAmountFromRotation() > before);
                }
                return true;
            }
            return false;
        }

        // an action card's regions, paid or gained: the regions its handler highlights on the table tapped, one a tap (the first
        // way of playing from the first region on, the second from the last), until its handler plays it
        static readonly HashSet<RivalsGameActionId> Highlighted = new HashSet<RivalsGameActionId>
        {
            RivalsGameActionId.EOG_ActionCardTradeMasterGainResources, RivalsGameActionId.EOG_ActionCardTradeMasterPayResources, RivalsGameActionId.EOG_ActionCardGudrunGain,
            RivalsGameActionId.EOG_ActionCardGudrunPay, RivalsGameActionId.EOG_ActionCardMerchantDefineResources, RivalsGameActionId.EOG_ActionCardMerchantGainResources,
            RivalsGameActionId.EOG_ActionCardMerchantPayResources, RivalsGameActionId.EOG_ActionCardMerchantStoreResources, RivalsGameActionId.EOT_ActionCardVoyageOfPlunderGainResources,
            RivalsGameActionId.EOT_ActionCardVoyageOfPlunderPayResources, RivalsGameActionId.Theme_ActionCardBrigandsSelectResourceGain, RivalsGameActionId.Theme_ActionCardBrigandsSelectResourcePay,
            RivalsGameActionId.EOP_ActionCardMineralMining, RivalsGameActionId.EOP_ActionCardThreeFieldSystem, RivalsGameActionId.EOP_ActionCardDoctor,
        };

        static bool HighlightedByTapping(List<CommonGameActionState> actions, CommonGameState game)
        {
            var action = actions.Find(a => Highlighted.Contains(a.CommonActionId.RivalsActionId.Value));
            if (action == null) return false;
            var state = game.RivalsGameState;
            var principality = state.GetPrincipalityStateForPlayer(action.PlayerId.Value);
            var view = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(state, action.PlayerId.Value);
            // All the principality's cards, not only its regions; positions without a view are
            // dropped.
            var regions = RivalsPrincipalityManager.cards.GetAllCards(principality).Select(r => view.GetCardComponentAtPosition(r.GridPosition)).Where(c => c != null).ToList();
            if (way == 1) regions.Reverse();
            var count = played.Count;
            // Up to 20 taps. Before each, the table must show what the game holds.
            for (int tapped = 0; tapped < 20 && played.Count == count; tapped++)
            {
                StandIn.RunUntil(() => regions.All(c => c.currentState.GetTotalAttributeAmountFromRotation() == RivalsPrincipalityManager.cards.GetCardAtPosition(principality, c.currentState.CardData.GridPosition).GetTotalAttributeAmountFromRotation()), 300);
                var region = regions.FirstOrDefault(c => c.IsHighlightActive());
                // Once no region is highlighted, the taps stop and the test waits for the card to
                // be played.
                if (region == null) break;
                var before = region.currentState.GetTotalAttributeAmountFromRotation();
                Tap(region, () => played.Count > count || region.currentState.GetTotalAttributeAmountFromRotation() != before);
            }
            Assert.True(StandIn.RunUntil(() => played.Count > count, 120), action.CommonActionId.RivalsActionId + " was not played");
            byHand.Add(action.CommonActionId.RivalsActionId.ToString());
            return true;
        }

        // a card on the table tapped where the table shows it (again while its handler still animates the tap before), until
        // the handler has taken the tap
        static void Tap(RivalsGameCardComponent card, System.Func<bool> taken) => Tap(card.transform, card.currentState.CardData.GetCardDefinition().Id.ToString(), taken);

        static void Tap(Transform at, string what, System.Func<bool> taken)
        {
            var camera = Common.Unity.CameraController.Instance.controllerCamera;
            // Up to 30 taps, each followed by up to four frames for the handler to take it.
            for (int tries = 0; tries < 30 && !taken(); tries++)
            {
                StandIn.Tap(camera.WorldToScreenPoint(at.position));
                StandIn.RunUntil(taken, 4);
            }
            Assert.True(taken(), "the tap on " + what + " was not taken");
        }

        // a card picked up (from the card fan at the screen's bottom: lifted out of it), dragged over the candidate the candidate
        // controller shows at this position (or another object on the table, a draw stack) and let go there, the pointer over it
        static bool Drag(Rivals.DragInput.DragAndDropHandler card, CardGridPosition onto, bool fromFan) =>
            Drag(card, () => Object.FindObjectsOfType<Rivals.Unity.Components.RivalsCandidateComponent>().Single(c => c.gameObject.activeInHierarchy && c.PositionOnGrid.Equals(onto)).transform, fromFan);

        static bool Drag(Rivals.DragInput.DragAndDropHandler card, System.Func<Transform> onto, bool fromFan)
        {
            var camera = Common.Unity.CameraController.Instance.controllerCamera;
            // A drag from the card fan starts at the screen's bottom centre, one from the table at
            // its centre.
            card.OnBeginDrag(new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(Screen.width / 2f, fromFan ? 0 : Screen.height / 2f) });
            if (fromFan)
                foreach (var y in new[] { 0, Screen.height / 2f })
                    card.OnDrag(new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(Screen.width / 2f, y) });
            // The target is found only after the lift, so a candidate shown by then is there.
            Vector2 at = camera.WorldToScreenPoint(onto().position);
            card.OnDrag(new UnityEngine.EventSystems.PointerEventData(null) { position = at });
            // The pointer is put there before the drag ends, since the handlers find the target
            // under it with the engine's ray.
            StandIn.Point(at);
            card.OnEndDrag(new UnityEngine.EventSystems.PointerEventData(null) { position = at });
            return true;
        }
    }
}
