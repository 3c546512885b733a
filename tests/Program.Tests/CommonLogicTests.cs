using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common.Filesystem.Model;
using Common.GameLogic;
using Common.GameLogic.Actions;
using Common.GameLogic.Communication;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Common.Unity;
using Cyrevio.GameLogic.Controllers;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.Unity.Components;
using Thrift.Utilities;
using UnityEngine;
using UnityGameBase.Core.XUI;
using Xunit;

namespace Program.Tests
{
    // the stand-in engine (its frame loop, the singletons) is one per process: the tests that run games run one after another
    [Collection("StandIn")]
    public class CommonLogicTests
    {
        // job 9: a single player Seafarers game chosen in the menu is quit from the in-game options after a few turns: it is saved on this machine under its scenario's name and listed in the save
        // index, the program goes back to the menu, and the scenario select offers to continue it: its continue brings the game
        // back in the state it was saved in; it plays on to a winner and leaves the index empty
        [Fact]
        public void AGameQuitFromTheOptionsIsContinuedInTheMenuInItsSavedStateAndPlaysOn()
        {
            GameRoot root = Menu.SignedIn(ExpansionsEnum.CyrevioSeafarer);
            // the options' turn timer on, at its shortest (40 s): the human leaves his first turns to it, which plays them when it runs out
            string scenario = Menu.StartSingleplayer(root, "Seafarer", () => Menu.TurnTimer(0)).ScenarioName;
            // Waits up to 30000 frames for the turn timer to play the human's first turns.
            Assert.True(StandIn.RunUntil(() => CyrevioGameComponent.Instance.CyrevioServer.gameLogic.GameState.CyrevioGameState.Match.TurnNumber >= 3, 30000));
            Assert.Equal(40, CyrevioGameComponent.Instance.CyrevioServer.gameLogic.GameState.CyrevioGameState.StaticState.RoundTime);
            Assert.Equal(2, BoardQuery.GetAllBuildings(CyrevioGameComponent.Instance.CyrevioServer.gameLogic.GameState.CyrevioGameState).Count(b => b.Piece.OwnedByPlayer == 0));

            // the in-game options' button, their expand button (the tabs show only then), the quit tab's toggle and its quit button
            var button = UnityEngine.Object.FindObjectOfType<Common.IngameMenu.IngameOptions.IngameOptionsButton>();
            Menu.Click(Get<UnityGameBase.Core.XUI.Button>(button, "button"));
            var options = ScreenManager.Instance.GetScreen<Common.IngameMenu.IngameOptions.IngameOptionsScreen>("IngameOptions");
            var refs = options.screenInstance.GetComponentInChildren<Common.IngameMenu.IngameOptions.IngameOptionsReferences>();
            Menu.Click(refs.mobileExpandOptions.ExpandButton);
            var quit = refs.quitGamePanel;
            Assert.True(quit.Toggle.gameObject.activeInHierarchy);
            quit.Toggle.isOn = true;
            Assert.Equal(Common.IngameMenu.IngameOptions.OptionsState.QUITGAME, options.CurrentState);
            Menu.Click(Get<UnityGameBase.Core.XUI.Button>(quit, "quitButton"));
            var transition = UnityGameBase.Game.Instance.sceneTransition;
            // Waits for both the menu state and the end of the scene transition, because "Main"
            // can show while the scene still loads. The state is the failure message.
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Main" && !transition.IsLoading, 2000), root.GetActiveMenuState());

            CommonGameState saved = null;
            SaveGames index = null;
            // Both loads answer through callbacks; the frames run below give them up to 100
            // frames.
            CommonGameStateSerializer.LoadLocalGame(GameType.Cyrevio, scenario, s => saved = s);
            CommonGameStateSerializer.LoadSaveGameIndex(i => index = i);
            Assert.True(StandIn.RunUntil(() => saved != null && index != null, 100));
            // Exactly one entry in the index, and its id is the scenario's name.
            Assert.Equal(scenario, Assert.Single(index.SaveGameEntries).Id);
            Assert.True(saved.CyrevioGameState.Match.TurnNumber >= 3);

            // the scenario select's continue, offered (the menu has read the account's details again: the account owns Seafarers)
            CommonNetworking.Instance.LocalPlayer.Details.ExpansionsFlags = (long)ExpansionsEnum.CyrevioSeafarer;
            var select = Menu.ScenarioSelect(root, "Seafarer");
            var resume = Get<UnityGameBase.Core.XUI.Button>(select.screenInstance.GetComponentInChildren<GameHub.Screens.CommonScenarioSelectReferences>().scenarioRightPanel, "continueButton");
            Assert.True(resume.gameObject.activeSelf);
            Menu.Click(resume);
            Assert.True(StandIn.RunUntil(() => CyrevioGameComponent.Instance != null && CyrevioGameComponent.Instance.CyrevioServer.gameLogic != null, 2000), root.GetActiveMenuState());
            var resumed = CyrevioGameComponent.Instance.CyrevioServer.gameLogic;
            // the board, the players' hands and the turn as saved, in the same context (the game's own bookkeeping, the
            // available actions' ids and hints and the play time, goes on from there)
            Assert.Equal(Serializer.SaveAsText(saved.CyrevioGameState), Serializer.SaveAsText(resumed.GameState.CyrevioGameState));
            Assert.Equal(saved.ContextState.CurrentContextId, resumed.GameState.ContextState.CurrentContextId);
            // One frame for the resumed game's scene before its board goes to the piece manager.
            StandIn.Frame();
            HumanSeat.PiecesStandInGamePieceManager(resumed.GameState.CyrevioGameState.Board);

            // and plays on from there to a winner, the human tapping his pieces on the board and trading with the trade button; once
            // won, the game leaves the save index
            var seat = new HumanSeat(UnityPlayerController.Instance, root);
            // ClickTurnButton is called on every frame, and && reads GameFinished only once it
            // returns true. The game may take up to 60000 frames to reach a winner.
            Assert.True(StandIn.RunUntil(() => seat.ClickTurnButton() && resumed.GameFinished, 60000));
            // The seat gets no more controller events after the game.
            UnityPlayerController.Instance.RemoveSubscriptions(seat);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState().StartsWith("WinGame"), 600), root.GetActiveMenuState());
            HumanSeat.PiecesStandInGamePieceManager(resumed.GameState.CyrevioGameState.Board);
            Assert.True(seat.Built > 0);
            index = null;
            CommonGameStateSerializer.LoadSaveGameIndex(i => index = i);
            Assert.True(StandIn.RunUntil(() => index != null, 100));
            // A won game leaves the save index.
            Assert.Empty(index.SaveGameEntries);
            Assert.Empty(Menu.Exceptions);
            StandIn.Reset();
        }

        /// <summary>
        /// Reads a private instance field by name. A missing name makes GetValue throw
        /// NullReferenceException, and a field of another type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        [Fact]
        public void TheEngineStartsOnlyWhenEveryPlayerIsConnected()
        {
            // Brings up the game component whose server creates the logic below.
            SingleplayerGame.Create(ExpansionsEnum.CyrevioBaseGame, "firstisland", AIDifficulty.Normal).StartIngame();
            CommonGameState loaded = null;
            CommonGameStateSerializer.LoadScenario(GameType.Cyrevio, "firstisland", s => loaded = s);
            // loaded is used at once, so LoadScenario must call back before it returns.
            loaded.GameStateInfo = GameStateInfo.CreateEmpty();
            var logic = CyrevioGameComponent.Instance.CyrevioServer.CreateNewServer(loaded, false);
            logic.CreateNewPlayer("me", 0, PlayerType.Human, AIDifficulty.Normal);
            logic.CreateNewPlayer("Vincent", 1, PlayerType.PermanentAI, AIDifficulty.Normal);
            // Only the human's seat is attached; the second player has no connection, and that is
            // what Start refuses.
            PlayerConnection.CreateAndAttach("me", new LocalPlayerConnectionTransport(), UnityPlayerController.Instance.CreateAndSetDelayedPlayerController(), logic);

            // Assert.Throws matches only the exact type Exception, not a subclass.
            var e = Assert.Throws<Exception>(() => logic.Start());
            Assert.Contains("Not all players", e.Message);
        }

        [Fact]
        public void AnActionOutOfItsContextIsRefusedAndChangesNothing()
        {
            var game = SingleplayerGame.Create(ExpansionsEnum.CyrevioBaseGame, "firstisland", AIDifficulty.Normal);
            var settlements = new List<CommonGameActionState>();
            game.StartIngame();
            // Records every settlement action played in the start phase.
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartPhase_BuildSettlement), this, (a, ev) => settlements.Add(a));
            // In Base_InTurn the start phase is over, so its actions are out of their context.
            Assert.True(StandIn.RunUntil(() => game.Logic.GameState.ContextState.CurrentContextId.CyrevioContextId == CyrevioGameActionContextId.Base_InTurn, 20000));
            StandIn.Frame();
            var state = game.Logic.GameState;
            // A text snapshot, to show that the refused action changed nothing.
            string before = Serializer.SaveAsText(state);

            Assert.NotEmpty(settlements);
            // Replaying the first start-phase settlement in the in-turn context must be refused.
            Assert.Equal(ActionContext.ApplyActionResult.Failed, ActionContext.ApplyGameAction(settlements[0], state));
            Assert.Equal(before, Serializer.SaveAsText(state));
        }

        // seats apart from the players' ids (seat 0 of three left empty): each player's connection is sent all players'
        // available actions once, found by its player's id
        [Fact]
        public void EachPlayerGetsTheAvailableActionsWhateverItsSeat()
        {
            SingleplayerGame.Create(ExpansionsEnum.CyrevioBaseGame, "firstisland", AIDifficulty.Normal).StartIngame();
            CommonGameState loaded = null;
            CommonGameStateSerializer.LoadScenario(GameType.Cyrevio, "firstisland", s => loaded = s);
            loaded.GameStateInfo = GameStateInfo.CreateEmpty();
            var logic = CyrevioGameComponent.Instance.CyrevioServer.CreateNewServer(loaded, false);
            // Seats 1 and 2, so seat 0 of three is left empty and the seats differ from the
            // players' indexes.
            logic.CreateNewPlayer("me", 1, PlayerType.Human, AIDifficulty.Normal);
            logic.CreateNewPlayer("Vincent", 2, PlayerType.PermanentAI, AIDifficulty.Normal);
            var received = new List<string>();
            foreach (string id in new[] { "me", "Vincent" })
            {
                var transport = new LocalPlayerConnectionTransport();
                // Each transport records its own player's id when all players' actions reach it.
                transport.OnReceiveNewAvailableActionsForAllPlayers += actions => received.Add(id);
                var controller = id == "me" ? UnityPlayerController.Instance.CreateAndSetDelayedPlayerController() : new CyrevioAIPlayerController();
                PlayerConnection.CreateAndAttach(id, transport, controller, logic);
            }

            logic.Start();
            // Updates the logic at most 100 times, until the first delivery.
            for (int i = 0; i < 100 && received.Count == 0; i++)
                logic.TriggerExternalUpdate();
            // Take(2): the first two deliveries, in the order of attaching: the human, then the
            // computer.
            Assert.Equal(new[] { "me", "Vincent" }, received.Take(2));
            // The next test's server then starts without this logic.
            CyrevioGameComponent.Instance.CyrevioServer.DestroyGameLogic();
        }
    }

    /// <summary>
    /// A game against the computer joined as the program joins it: signed in with the login screen's buttons (Menu), then
    /// (StartIngame) the main menu's game button, single player, the scenario select's scenario with the catalog's victory
    /// points, each computer seat the options offer set to the difficulty (its remove button, the list's entry of its character
    /// at that difficulty), the options' turn timer on at its shortest and the options' start: the start's ingame scene and
    /// CyrevioGameComponent.StartLogic. The human's seat is left to the program's turn timer, which plays it when the time runs out.
    /// </summary>
    public class SingleplayerGame
    {
        public GameRoot Root;
        public ScenarioSetupComponent Scenario { get { return ScenarioSetupComponent.Instance; } }
        public PlayerCollection Players { get { return PlayerCollection.Instance; } }
        public Common.GameLogic.GameLogic Logic { get { return CyrevioGameComponent.Instance.CyrevioServer.gameLogic; } }
        string scenario;
        ExpansionsEnum expansion;
        AIDifficulty difficulty;

        public static SingleplayerGame Create(ExpansionsEnum expansion, string scenario, AIDifficulty difficulty)
        {
            // Waits up to 60 frames for the computer players' templates, which
            // SeatsOfTheDifficulty picks from.
            var game = new SingleplayerGame { Root = Menu.SignedIn(expansion), scenario = scenario, expansion = expansion, difficulty = difficulty };
            Assert.True(StandIn.RunUntil(() => game.Players.AIplayerTemplates.Count > 0, 60));
            return game;
        }

        public void StartIngame()
        {
            // Any expansion other than these two plays the base mode.
            string mode = expansion == ExpansionsEnum.CyrevioCitiesAndKnights ? "Cak" : expansion == ExpansionsEnum.CyrevioSeafarer ? "Seafarer" : "Cyrevio";
            // The scenario the menu starts must be the one asked for.
            Assert.Equal(scenario, Menu.StartSingleplayer(Root, mode, () => { SeatsOfTheDifficulty(); Menu.TurnTimer(0); }).ScenarioName);
        }

        void SeatsOfTheDifficulty()
        {
            var options = ScreenManager.Instance.GetScreen<GameHub.Screens.CommonSingleplayerOptionsScreen>("CommonSingleplayerOptions").screenInstance.GetComponentInChildren<GameHub.Screens.CommonSingleplayerOptionsReferences>();
            Func<string, GameHub.Screens.MatchPlayerEntry, UnityEngine.UI.Button> button = (name, seat) => (UnityEngine.UI.Button)seat.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(seat);
            GameHub.Screens.MatchPlayerEntry other;
            // The panel is queried again on every pass because each swap changes its entries. The
            // loop ends when no computer seat has another difficulty.
            while ((other = options.playersPanel.GetComponentsInChildren<GameHub.Screens.MatchPlayerEntry>().FirstOrDefault(s => s.DataObject != null && s.DataObject.IsAiPlayer() && s.DataObject.AiDifficulty != difficulty)) != null)
            {
                string name = other.DataObject.Name;
                button("removeButton", other).onClick.Invoke();
                // Exactly one entry shows its add button after the removal: the freed seat.
                button("addButton", options.playersPanel.GetComponentsInChildren<GameHub.Screens.MatchPlayerEntry>().Single(s => button("addButton", s).gameObject.activeSelf)).onClick.Invoke();
                GameHub.Screens.MatchSelectPlayerSlot entry = null;
                Assert.True(StandIn.RunUntil(() => (entry = options.selectPlayersPanel.GetComponentsInChildren<GameHub.Screens.MatchSelectPlayerSlot>()
                    .FirstOrDefault(e => e.DataObject != null && e.DataObject.Name == name && e.DataObject.AiDifficulty == difficulty)) != null, 300));
                ((UnityEngine.UI.Button)entry.GetType().GetField("button", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(entry)).onClick.Invoke();
                // One frame so the panel shows the swap before the next query.
                StandIn.Frame();
            }
        }
    }
}
