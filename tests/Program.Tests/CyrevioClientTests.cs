using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common.GameLogic.Controllers;
using Common.GameLogic;
using Common.GameLogic.Communication;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.ViewControllers;
using Common.Net;
using Common.Unity;
using Cyrevio.GameLogic.Actions;
using Cyrevio.GameLogic.Controllers;
using Cyrevio.GameLogic.Game;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Rules;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.GamePieceManagement;
using Cyrevio.IngameMenu.Screens;
using Cyrevio.Unity.Components;
using Cyrevio.Unity.UI.Buttons;
using Cyrevio.Unity.UI.Hud;
using Cyrevio.Unity.UI.Trade;
using GameHub.Screens;
using GameHub.States;
using UnityEngine;
using UnityGameBase.Core.XUI;
using Xunit;

namespace Program.Tests
{
    /// <summary>Cyrevio's client (part cyrevio-client): a game from the menu through CyrevioGameComponent, the game log, the trade
    /// board on top of a game's state and actions, the turn button.</summary>
    public class CyrevioClientTests
    {
        // Jobs 3, 4 and 5: a game against the computer chosen in the menu. The player signs in (an account that owns the
        // expansion), picks the game with the main menu's button, single player in the mode select, the scenario in the
        // scenario select and starts it from the options; GameRoot loads the ingame scene and calls CyrevioGameComponent.
        // StartLogic; the human seat rolls the dice and ends his turns with the HUD's turn button and plays through the
        // player controller what else its UI would, the computer seats play theirs,
        // and the game reaches its winner and the result screen with no exception logged, and the result screen's button
        // the statistics state and screen with the statistics of the game, its players ranked in its rows; nothing logs an
        // exception up to the restart either.
        [Theory]
        [InlineData(ExpansionsEnum.CyrevioBaseGame, "Cyrevio")]
        [InlineData(ExpansionsEnum.CyrevioCitiesAndKnights, "Cak")]
        [InlineData(ExpansionsEnum.CyrevioSeafarer, "Seafarer")]
        public void AGameAgainstTheComputerStartedFromTheMenuRunsToItsResult(ExpansionsEnum expansion, string mode)
        {
            GameRoot root = Menu.SignedIn(expansion);
            var setup = Menu.StartSingleplayer(root, mode);
            var seat = new HumanSeat(UnityPlayerController.Instance, root);
            var server = CyrevioGameComponent.Instance.CyrevioServer;
            bool finished = StandIn.RunUntil(() => seat.ClickTurnButton() && server.gameLogic != null && server.gameLogic.GameFinished, 60000);
            UnityPlayerController.Instance.RemoveSubscriptions(seat);

            Assert.True(finished);
            Assert.Equal(setup.DefaultVictoryPoints, server.gameLogic.GameState.CyrevioGameState.StaticState.VictoryPoints);
            Assert.Single(WinRule.GetWinners(server.gameLogic.GameState));
            Assert.True(seat.Built > 3 && seat.Rolled > 3 && seat.Ended > 3);
            Assert.True((!seat.BuyOffered || seat.Bought > 0) && (!seat.KnightOffered || seat.Knights > 0));
            Assert.True(Common.Unity.Utilities.GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance == null || seat.Harbour > 0);

            // the result screen of the local player's victory or defeat, and its button opens the statistics of the game
            bool won = WinRule.GetWinners(server.gameLogic.GameState).Contains(0);
            var result = ScreenManager.Instance.GetScreen<Common.IngameMenu.Screens.ResultScreenBase>(won ? "WinGameVictory" : "WinGameDefeat");
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == result.name && result.IsVisible, 600), root.GetActiveMenuState());
            Assert.Empty(Menu.Exceptions);
            Menu.Click(result.Refs.statisticButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "ResultStatistics", 600), root.GetActiveMenuState());
            var statistics = Common.Net.PlayerStatistics.PlayerStatistics.CurrentPlayerStatistics;
            Assert.Equal(server.gameLogic.GameState.CommonPlayerStates.Count, statistics.Count);
            Assert.Equal(WinRule.GetWinners(server.gameLogic.GameState).Single(), statistics[0].index);
            Assert.True(statistics[0].rank == 1 && statistics[0].victoryPoints >= setup.DefaultVictoryPoints && statistics[2].rank > 1);
            // the statistics screen shows the ranked players in its rows
            var statisticsScreen = ScreenManager.Instance.GetScreen<Common.IngameMenu.IngameOptions.ResultStatisticsScreen>("ResultStatistics");
            Assert.True(StandIn.RunUntil(() => statisticsScreen.IsVisible, 300));
            var ranks = statisticsScreen.refs.ranks;
            Assert.Equal(statistics.Select(s => s.details.Name + " " + s.rank + " " + s.victoryPoints),
                ranks.Take(statistics.Count).Select(r => r.rankListPlayerName.text + " " + r.rankNumber.text + " " + r.victoryPoints.text));
            Assert.True(ranks.Take(statistics.Count).All(r => r.rankListPanel.activeSelf) && ranks.Skip(statistics.Count).All(r => !r.rankListPanel.activeSelf));
            StandIn.RunUntil(() => false, 60);
            StandIn.Reset();
            Assert.Empty(Menu.Exceptions);
        }

        // Jobs 3-5, the game log: the factory reads the shipped data file of the actions the log leaves out and writes an
        // entry for each action that is played; a longest road check writes one only when the longest road changed hands,
        // with its almanac link.
        [Fact]
        public void TheGameLogReadsItsDataFileAndWritesAnEntryForAPlayedAction()
        {
            var board = TradeBoardFixture.Create(lumber: 4);
            var factory = new CyrevioGameLogEntryFactory();
            factory.Initalize();
            var entries = factory.CreateGameLogEntries(board.GameState, board.Generate(CyrevioGameActionId.Base_EndTurn, 0));
            Assert.Equal("cyrevio_gamelog_Base_EndTurn", Assert.Single(entries).text);

            var check = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Base_CheckLongestRoad);
            check.PlayerId = 0;
            check.CyrevioGameActionState.AsLongestRoad = new LongestRoad_GameActionState { PreviousLongestRoadPlayerId = -1, CurrentLongestRoadPlayerId = -1 };
            Assert.Empty(factory.CreateGameLogEntries(board.GameState, check));
            check.CyrevioGameActionState.AsLongestRoad.CurrentLongestRoadPlayerId = 1;
            Assert.Equal("almanac_37", Assert.Single(factory.CreateGameLogEntries(board.GameState, check)).almanacEntryId);
            StandIn.Reset();
        }

        // Jobs 3-5, trading with the bank: the board offers the player's own cards, moves them in steps of the
        // bank's ratio, lets him confirm only as many wanted cards as his selection pays for, plays the rules' own
        // bank trade with it, and closes once the game has played it.
        [Fact]
        public void TheBankTradeBoardConfirmsOnlyWhatTheRatioPaysForAndClosesWhenTheTradeIsPlayed()
        {
            var board = TradeBoardFixture.Create(lumber: 5);
            board.Available(CyrevioGameActionId.Trade_Bank);

            board.Controller.SetState(TradeboardStateEnum.BankTrade);
            Assert.Equal(TradeboardStateEnum.BankTrade, board.Controller.CurrentState);
            Assert.Equal(5, board.Card(board.PlayerSlots, ResourceIndex.Lumber).GameCard.Amount);

            board.Click(board.PlayerSlots, ResourceIndex.Lumber, SelectedCardType.PLAYER_INVENTORY, times: 1);
            Assert.Equal(1, board.Card(board.PlayerSlots, ResourceIndex.Lumber).GameCard.Amount);
            Assert.Equal(4, board.Card(board.PlayerGiveSlots, ResourceIndex.Lumber).GameCard.Amount);
            Assert.False(board.Ui.OkButton.interactable);

            board.Click(board.OpponentSlots, ResourceIndex.Ore, SelectedCardType.OPPONENT_INVENTORY, times: 2);
            Assert.False(board.Ui.OkButton.interactable);

            board.Click(board.OpponentGiveSlots, ResourceIndex.Ore, SelectedCardType.OPPONENT_WANT, times: 1);
            Assert.True(board.Ui.OkButton.interactable);

            board.Ui.OkButton.onClick.Invoke();
            var played = Assert.Single(board.Played);
            Assert.Equal(CyrevioGameActionId.Trade_Bank, played.CommonActionId.CyrevioActionId);
            Assert.Equal(4, played.CyrevioGameActionState.AsTradeFinish.Offer.Give.GetAmount(BaseResourceType.Lumber));
            Assert.Equal(1, played.CyrevioGameActionState.AsTradeFinish.Offer.Want.GetAmount(BaseResourceType.Ore));
            Assert.True(CyrevioTrade_Bank_GameAction.IsValid(board.GameState, played, true));

            board.PlayInGame(played);
            Assert.Equal(TradeboardStateEnum.Closed, board.Controller.CurrentState);
            StandIn.Reset();
        }

        // Jobs 3-5, trading with the other players: the offer made on the board is the rules' own trade offer; each
        // opponent's answer shows on his button, and the trade can only be closed with one who accepted.
        [Fact]
        public void AnOfferGoesToTheOpponentsAndOnlyOneWhoAcceptedCanCloseTheTrade()
        {
            var board = TradeBoardFixture.Create(lumber: 2);
            board.Available(CyrevioGameActionId.Trade_Init);
            board.Controller.SetState(TradeboardStateEnum.Initial);
            board.Click(board.PlayerSlots, ResourceIndex.Lumber, SelectedCardType.PLAYER_INVENTORY, times: 1);
            board.Click(board.OpponentSlots, ResourceIndex.Ore, SelectedCardType.OPPONENT_INVENTORY, times: 1);
            Assert.True(board.Ui.OkButton.interactable);

            board.Ui.OkButton.onClick.Invoke();
            var offer = Assert.Single(board.Played);
            Assert.Equal(CyrevioGameActionId.Trade_Init, offer.CommonActionId.CyrevioActionId);
            Assert.True(CyrevioTrade_Init_GameAction.IsValid(board.GameState, offer, true));
            board.PlayInGame(offer);

            board.Available(CyrevioGameActionId.Trade_FinishTrade, CyrevioGameActionId.Trade_CancelTrade);
            Assert.Equal(TradeboardStateEnum.ChoosePlayer, board.Controller.CurrentState);
            Assert.Equal(PlayerButtonState.WAITING, board.Ui.GetPlayerButton(0).CurrentState);
            Assert.Equal(PlayerButtonState.WAITING, board.Ui.GetPlayerButton(1).CurrentState);

            board.Answer(playerId: 1, accepted: false);
            board.Answer(playerId: 2, accepted: true);
            Assert.Equal(PlayerButtonState.DENIED, board.Ui.GetPlayerButton(0).CurrentState);
            Assert.Equal(PlayerButtonState.ACCEPTED, board.Ui.GetPlayerButton(1).CurrentState);
            Assert.False(board.Ui.OkButton.interactable);

            board.Ui.GetPlayerButton(0).GetComponent<Button>().onClick.Invoke();
            Assert.False(board.Ui.OkButton.interactable);

            board.Ui.GetPlayerButton(1).GetComponent<Button>().onClick.Invoke();
            Assert.True(board.Ui.OkButton.interactable);

            board.Ui.OkButton.onClick.Invoke();
            var closing = board.Played[1];
            Assert.Equal(CyrevioGameActionId.Trade_FinishTrade, closing.CommonActionId.CyrevioActionId);
            Assert.Equal(2, closing.CyrevioGameActionState.AsTradeFinish.AcceptedPlayerId);
            Assert.True(CyrevioTrade_FinishTrade_GameAction.IsValid(board.GameState, closing, true));
            Assert.Equal(TradeboardStateEnum.Closed, board.Controller.CurrentState);
            StandIn.Reset();
        }
        // Job 3, the robber: a player with more than seven cards hands over half of them on the board; it waits as the
        // pending trade until he opens it, takes exactly that many of his own cards, and plays the robber's action.
        [Fact]
        public void ThePlayerHandsOverHalfHisCardsToTheRobber()
        {
            var board = TradeBoardFixture.Create(lumber: 9);
            board.Available(CyrevioGameActionId.Base_Robber_HandOverResourcesToRobber);
            Assert.Equal(TradeboardStateEnum.ChooseRobbedResource, board.Controller.PendingTradeState);

            board.Controller.SetState(board.Controller.PendingTradeState);
            board.Click(board.PlayerSlots, ResourceIndex.Lumber, SelectedCardType.PLAYER_INVENTORY, times: 3);
            Assert.False(board.Ui.OkButton.interactable);
            board.Click(board.PlayerSlots, ResourceIndex.Lumber, SelectedCardType.PLAYER_INVENTORY, times: 2);
            Assert.True(board.Ui.OkButton.interactable);
            Assert.Equal(4, board.Card(board.PlayerGiveSlots, ResourceIndex.Lumber).GameCard.Amount);
            Assert.Equal(5, board.Card(board.PlayerSlots, ResourceIndex.Lumber).GameCard.Amount);

            board.Ui.OkButton.onClick.Invoke();
            var played = Assert.Single(board.Played);
            Assert.Equal(4, played.CyrevioGameActionState.AsRobbedResources.ChosenResources.GetAmount(BaseResourceType.Lumber));
            Assert.Equal(TradeboardStateEnum.Closed, board.Controller.CurrentState);
            Assert.Equal(TradeboardStateEnum.Undefined, board.Controller.PendingTradeState);
            StandIn.Reset();
        }

        // Job 3, the inventor card: the board opens itself on the upper line, takes exactly the two resources the card
        // gives (then locks the rest), and plays the card's action with them.
        [Fact]
        public void TheInventorTakesExactlyTheResourcesTheCardGives()
        {
            var board = TradeBoardFixture.Create(lumber: 0);
            board.Available(CyrevioGameActionId.Base_DevCard_Inventor_SelectResources);
            Assert.Equal(TradeboardStateEnum.ChooseResource, board.Controller.CurrentState);

            board.Click(board.OpponentSlots, ResourceIndex.Ore, SelectedCardType.OPPONENT_INVENTORY, times: 1);
            Assert.False(board.Ui.OkButton.interactable);
            board.Click(board.OpponentSlots, ResourceIndex.Grain, SelectedCardType.OPPONENT_INVENTORY, times: 2);
            Assert.True(board.Ui.OkButton.interactable);
            Assert.Equal(1, board.Card(board.OpponentGiveSlots, ResourceIndex.Grain).GameCard.Amount);

            board.Click(board.OpponentGiveSlots, ResourceIndex.Grain, SelectedCardType.OPPONENT_WANT, times: 1);
            Assert.False(board.Ui.OkButton.interactable);
            board.Click(board.OpponentSlots, ResourceIndex.Lumber, SelectedCardType.OPPONENT_INVENTORY, times: 1);
            Assert.True(board.Ui.OkButton.interactable);

            board.Ui.OkButton.onClick.Invoke();
            var played = Assert.Single(board.Played);
            var chosen = played.CyrevioGameActionState.AsResourcesToChoose.ChosenResources;
            Assert.Equal(1, chosen.GetAmount(BaseResourceType.Ore));
            Assert.Equal(1, chosen.GetAmount(BaseResourceType.Lumber));
            Assert.Equal(0, chosen.GetAmount(BaseResourceType.Grain));
            Assert.Equal(TradeboardStateEnum.Closed, board.Controller.CurrentState);
            StandIn.Reset();
        }

        // Jobs 3-5, the HUD's turn button: it offers rolling the dice, then ending the turn, when the game offers them to
        // the player, shows nothing while another build button is up, plays the offered action, and shows the other
        // players' turns as theirs.
        [Fact]
        public void TheTurnButtonOffersWhatThePlayerCanDoNowAndPlaysIt()
        {
            var board = TradeBoardFixture.Create(lumber: 0, withTurnButton: true);
            var hud = board.TurnButtonUi;
            Assert.True(board.TurnButton.gameObject.activeSelf);

            board.Available(CyrevioGameActionId.Base_RollDice);
            Assert.True(hud.RollDice.activeSelf);
            Assert.False(hud.EndTurn.activeSelf);

            board.ConfirmBuild.ShowButton();
            Assert.False(hud.RollDice.activeSelf);
            board.ConfirmBuild.HideButton();
            Assert.True(hud.RollDice.activeSelf);

            board.TurnButton.InvokeButtonAction();
            Assert.Equal(CyrevioGameActionId.Base_RollDice, Assert.Single(board.Played).CommonActionId.CyrevioActionId);

            board.Available(CyrevioGameActionId.Base_EndTurn);
            Assert.False(hud.RollDice.activeSelf);
            Assert.True(hud.EndTurn.activeSelf);
            Assert.True(hud.Button.interactable);

            board.PlayInGame(board.Generate(CyrevioGameActionId.Base_NextPlayer, 0));
            Assert.False(hud.EndTurn.activeSelf);
            Assert.True(hud.OpponentsTurn.activeSelf);
            Assert.False(hud.Button.interactable);
            StandIn.Reset();
        }
    }

    /// <summary>
    /// The trade board as the ingame scene holds it, for the local player of a three player game: its states
    /// registered by TradeBoardController.Setup, and the player's controller fed by a transport that stands where
    /// the game logic would (it starts the game, offers actions and tells what was played).
    /// </summary>
    class TradeBoardFixture
    {
        public TradeBoardController Controller;
        public TradeBoardUiReferences Ui;
        public UnityPlayerController Player;
        public LocalPlayerConnectionTransport Transport;
        public CommonGameState GameState;
        public List<GameObject> PlayerSlots, PlayerGiveSlots, OpponentSlots, OpponentGiveSlots;
        public List<CommonGameActionState> Played = new List<CommonGameActionState>();

        public PlayerTurnButton TurnButton;
        public TurnButtonParts TurnButtonUi;
        public CyrevioConfirmBuildButton ConfirmBuild;

        public static TradeBoardFixture Create(int lumber, bool withTurnButton = false)
        {
            StandIn.Reset();
            var f = new TradeBoardFixture();

            new GameObject("CommandLineController").AddComponent<Common.Unity.Utilities.CommandLineController>();
            var net = new GameObject("CommonNetworking");
            var auth = net.AddComponent<Authentication>();
            var local = net.AddComponent<LocalPlayer>();
            Set(local, "<Details>k__BackingField", new PlayerDetails { Id = "player0", Name = "player0", Index = 0, IsAi = false });
            Set(auth, "localPlayer", local);
            net.SetActive(false);
            Set(net.AddComponent<CommonNetworking>(), "authentication", auth);
            net.SetActive(true);

            var scenario = new GameObject("Scenario").AddComponent<ScenarioSetupComponent>();
            scenario.Scenario = new ScenarioSetup();
            scenario.Start();
            new GameObject("IngameTutorialController").AddComponent<IngameTutorialController>();
            new GameObject("CameraController").AddComponent<CameraController>();
            var trade = new GameObject("TradeButton");
            trade.AddComponent<Button>();
            trade.AddComponent<CyrevioTradeButton>();
            var block = new GameObject("BlockTradeButton");
            block.SetActive(false);
            block.AddComponent<Button>();
            Set(block.AddComponent<CyrevioBlockTradeButton>(), "indicator", new GameObject("indicator"));
            block.SetActive(true);
            var players = new GameObject("PlayerCollection").AddComponent<PlayerCollection>();
            players.Start();
            players.AddPlayer(local.Details);
            players.AddPlayer(new PlayerDetails { Id = "player1", Name = "player1", Index = 1, IsAi = true });
            players.AddPlayer(new PlayerDetails { Id = "player2", Name = "player2", Index = 2, IsAi = true });
            f.Player = new GameObject("UnityPlayerController").AddComponent<UnityPlayerController>();

            CommonGameState loaded = CyrevioScenarioBoards.Build("firstisland");
            loaded.RandomNumberState = new FastRandom(42).AsState();
            loaded.GameStateInfo = GameStateInfo.CreateEmpty();
            loaded.CyrevioGameState.StaticState.PlayerCount = 3;
            var logic = new GameLogic(CyrevioGameLogicSetup.SetupNewGame(loaded), new CyrevioGameLogicExtension());
            for (int i = 0; i < 3; i++)
            {
                logic.CreateNewPlayer("player" + i, i, PlayerType.Human, AIDifficulty.Normal);
            }
            f.GameState = logic.GameState;
            f.Player.AvailableGameActionsIds = logic.EnabledGameActions;
            f.GameState.CyrevioGameState.Match.StartPlayerId = 0;
            f.GameState.CyrevioGameState.Match.TurnNumber = 0;
            BaseStartPhaseRule.SkipStartPhase(f.GameState.CyrevioGameState);
            var resources = CardBundleModel.CreateEmpty();
            resources.AddAmount(BaseResourceType.Lumber, lumber);
            f.GameState.CyrevioGameState.Player[0].Inventory.Resources = resources;
            CyrevioBoardCache.Init(f.GameState.CyrevioGameState);

            f.BuildBoard();

            f.Transport = new LocalPlayerConnectionTransport();
            new PlayerConnection("player0", f.Transport, f.Player.CreateAndSetDelayedPlayerController());
            f.Transport.OnReceivePlayAction += action => f.Played.Add(action);
            f.Controller.Setup();
            if (withTurnButton)
            {
                f.BuildTurnButton();
            }
            f.Transport.SendStart(f.GameState, 0);
            f.Dispatch();
            return f;
        }

        void BuildBoard()
        {
            var root = new GameObject("TradeBoard");
            root.SetActive(false);
            var callback = root.AddComponent<AnimationShowCallback>();
            var animator = root.AddComponent<Animator>();
            Ui = root.AddComponent<TradeBoardUiReferences>();
            var board = root.AddComponent<TradeBoard>();
            root.AddComponent<TradeBoardTouchHandler>();
            Controller = root.AddComponent<TradeBoardController>();

            PlayerSlots = Slots(root, false);
            PlayerGiveSlots = Slots(root, false);
            OpponentSlots = Slots(root, false);
            OpponentGiveSlots = Slots(root, false);
            var ratios = new List<LocalizedTextComponent>();
            for (int i = 0; i < 8; i++)
            {
                var slot = new GameObject("ratio" + i);
                slot.transform.SetParent(root.transform);
                var text = new GameObject("text").AddComponent<LocalizedTextComponent>();
                text.transform.SetParent(slot.transform);
                ratios.Add(text);
            }
            Set(board, "boardAnimator", animator);
            Set(board, "animationShowCallback", callback);
            Set(board, "handcardSlots", PlayerSlots);
            Set(board, "handcardGiveSlots", PlayerGiveSlots);
            Set(board, "opponentSlots", OpponentSlots);
            Set(board, "opponentGiveSlots", OpponentGiveSlots);
            Set(board, "ratioSlots", ratios);
            Set(board, "uiReferences", Ui);

            Set(Ui, "okButton", Widget<Button>(root, "ok"));
            Set(Ui, "cancelButton", Widget<Button>(root, "cancel"));
            Set(Ui, "bankToggle", Widget<Toggle>(root, "bank"));
            Set(Ui, "playerToggle", Widget<Toggle>(root, "player"));
            Set(Ui, "preferencesToggle", Widget<Toggle>(root, "preferences"));
            Set(Ui, "title", Widget<LocalizedTextComponent>(root, "title"));
            Set(Ui, "descriptionText", Widget<LocalizedTextComponent>(root, "description"));
            Set(Ui, "titleContainer", Widget<Transform>(root, "titleContainer").gameObject);
            Set(Ui, "tradeTypePanel", Widget<Transform>(root, "tradeTypePanel").gameObject);
            var buttons = new List<PlayerButton>();
            for (int i = 0; i < 3; i++)
            {
                var go = new GameObject("playerButton" + i);
                go.transform.SetParent(root.transform);
                go.SetActive(false);
                var button = go.AddComponent<PlayerButton>();
                Set(button, "button", go.AddComponent<Button>());
                go.SetActive(true);
                buttons.Add(button);
            }
            Set(Ui, "playerButtons", buttons);
            root.SetActive(true);
        }

        /// <summary>The HUD's turn button with the build buttons and the overlays it watches, set up as IngameUiStarter does.</summary>
        void BuildTurnButton()
        {
            BuildButton<CyrevioCancelBuildButton>("CancelBuild").HideButton();
            ConfirmBuild = BuildButton<CyrevioConfirmBuildButton>("ConfirmBuild");
            ConfirmBuild.HideButton();
            var overlays = new GameObject("OverlayGenerator").AddComponent<Common.Screens.OverlayGenerator>();
            typeof(Common.Screens.OverlayGenerator).GetProperty("Instance").GetSetMethod(true).Invoke(null, new object[] { overlays });

            var root = new GameObject("PlayerTurnButton");
            root.SetActive(false);
            var ui = root.AddComponent<PlayerTurnButtonUiController>();
            TurnButtonUi = new TurnButtonParts
            {
                Button = Widget<Button>(root, "button"),
                RollDice = Widget<Transform>(root, "rollDice").gameObject,
                EndTurn = Widget<Transform>(root, "endTurn").gameObject,
                OpponentsTurn = Widget<Transform>(root, "opponentsTurn").gameObject,
            };
            Set(ui, "turnButton", TurnButtonUi.Button);
            Set(ui, "buttonImage", Widget<Image>(root, "image"));
            Set(ui, "rollDiceImage", TurnButtonUi.RollDice);
            Set(ui, "nextTurnImage", TurnButtonUi.EndTurn);
            Set(ui, "tradeboardImage", Widget<Transform>(root, "tradeboard").gameObject);
            Set(ui, "buttonCanvasGroup", Widget<CanvasGroup>(root, "canvas"));
            Set(ui, "opponentsTurnAnimator", Widget<Animator>(root, "opponentsAnimator"));
            Set(ui, "opponentsTurnGO", TurnButtonUi.OpponentsTurn);
            Set(ui, "playerColorImages", new[] { Widget<UnityEngine.UI.Image>(root, "color") });
            Set(ui, "onlyOpponentColorImages", new[] { Widget<UnityEngine.UI.Image>(root, "opponentColor") });
            TurnButton = root.AddComponent<PlayerTurnButton>();
            Set(TurnButton, "uiController", ui);
            root.SetActive(true);
            TurnButton.Setup();
        }

        static T BuildButton<T>(string name) where T : Component
        {
            var go = new GameObject(name);
            Widget<Button>(go, "button");
            return go.AddComponent<T>();
        }

        public class TurnButtonParts
        {
            public Button Button;
            public GameObject RollDice, EndTurn, OpponentsTurn;
        }

        static List<GameObject> Slots(GameObject root, bool unused)
        {
            var slots = new List<GameObject>();
            foreach (ResourceIndex index in System.Enum.GetValues(typeof(ResourceIndex)))
            {
                if (index == ResourceIndex.Gold)
                {
                    continue;
                }
                var slot = new GameObject("slot" + index);
                slot.transform.SetParent(root.transform);
                var card = new GameObject("card").AddComponent<CyrevioGameCardComponent>();
                card.transform.SetParent(slot.transform);
                card.amountCondition = int.MaxValue;
                card.GameCard = (int)index < 5 ? GameCard.Create((BaseResourceType)(int)index, 0) : GameCard.Create((CakResourceType)((int)index - 5), 0);
                slots.Add(slot);
            }
            return slots;
        }

        static T Widget<T>(GameObject root, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(root.transform);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        static void Set(object target, string field, object value)
        {
            FieldInfo info = null;
            for (var type = target.GetType(); info == null && type != null; type = type.BaseType)
            {
                info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            }
            info.SetValue(target, value);
        }

        public CyrevioGameCardComponent Card(List<GameObject> slots, ResourceIndex index)
        {
            return slots[(int)index].GetComponentInChildren<CyrevioGameCardComponent>();
        }

        /// <summary>Clicks a card of the board as its touch handler reports it.</summary>
        public void Click(List<GameObject> slots, ResourceIndex index, SelectedCardType line, int times)
        {
            var touch = Controller.Tradeboard.GetComponent<TradeBoardTouchHandler>();
            var selected = typeof(TradeBoardTouchHandler).GetField("CardSelected", BindingFlags.Instance | BindingFlags.NonPublic);
            for (int i = 0; i < times; i++)
            {
                var handler = (System.Action<CyrevioGameCardComponent, SelectedCardType>)selected.GetValue(touch);
                handler(Card(slots, index), line);
            }
        }

        /// <summary>Offers the player the actions of these ids as the rules make them for him; returns the first.</summary>
        public CommonGameActionState Available(params CyrevioGameActionId[] ids)
        {
            var actions = new List<CommonGameActionState>();
            foreach (var id in ids)
            {
                actions.Add(Generate(id, 0));
            }
            Transport.SendNewAvailableActions(actions);
            Dispatch();
            return actions[0];
        }

        public CommonGameActionState Generate(CyrevioGameActionId id, int playerId)
        {
            var made = new List<CommonGameActionState>();
            var args = new object[] { GameState, playerId, made };
            typeof(CyrevioTrade_Bank_GameAction).Assembly.GetType("Cyrevio.GameLogic.Actions.Cyrevio" + id + "_GameAction")
                .GetMethod("GenerateAll").Invoke(null, args);
            return ((List<CommonGameActionState>)args[2])[0];
        }

        /// <summary>Another player's answer to the local player's offer, played in the game and told to him.</summary>
        public void Answer(int playerId, bool accepted)
        {
            var answer = Generate(CyrevioGameActionId.Trade_HandleOffer, playerId);
            answer.CyrevioGameActionState.AsTradeOffer.AcceptedOffer = accepted;
            PlayInGame(answer);
        }

        /// <summary>The game plays the action on its state and tells the player that it was played.</summary>
        public void PlayInGame(CommonGameActionState action)
        {
            GameState.Apply(action);
            Transport.SendPlayerActionPlayed(GameState, action);
            Dispatch();
        }

        /// <summary>Hands the player controller's waiting events to the UI, as its Update does each frame.</summary>
        public void Dispatch()
        {
            for (int i = 0; i < 20; i++)
            {
                Player.Update();
            }
        }
    }
    /// <summary>The program from its start as a new user goes through its menu.</summary>
    static class Menu
    {
        // the exceptions logged since the program started (the frame loop and the EventSystem log what a script throws)
        public static readonly List<string> Exceptions = new List<string>();
        static Menu()
        {
            Application.logMessageReceived += (text, trace, type) => { if (type == LogType.Exception) Exceptions.Add(text + " " + trace); };
        }

        // the program started on a fresh install, signed in on the login screen, in the main menu: an account that owns the expansion
        public static GameRoot SignedIn(ExpansionsEnum expansion)
        {
            TestRun.FreshInstall();
            StandIn.Reset();
            Exceptions.Clear();
            GameRoot root = Player.FirstScene.Build();
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Login", 600));
            var login = ScreenManager.Instance.GetScreen<LoginScreen>("Login").screenInstance.GetComponentInChildren<LoginReferences>();
            login.emailInput.text = "ann@example.org";
            login.passwordInput.text = "secret1";
            Click(login.loginButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Main" && !UnityGameBase.Game.Instance.sceneTransition.IsLoading, 600));
            CommonNetworking.Instance.LocalPlayer.Details.ExpansionsFlags = (long)expansion;
            return root;
        }

        // a click as the EventSystem runs it: an exception in a listener is logged and the frame goes on
        public static void Click(Button button)
        {
            try { button.onClick.Invoke(); }
            catch (System.Exception e) { Debug.LogException(e); }
        }

        // the game's button of the main menu (Cyrevio, Cak, Seafarer) and single player in its mode select: the scenario select
        public static CommonScenarioSelectScreen ScenarioSelect(GameRoot root, string mode)
        {
            var game = ScreenManager.Instance.GetScreen<GameStartPanel>("GameStartPanel").screenInstance.GetComponentInChildren<GameStartReferences>();
            Click(game.gameButtons[System.Array.IndexOf(new[] { "Cyrevio", "Cak", "Seafarer" }, mode)].GetComponent<Button>());
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == mode + "ModeSelect", 300));
            Click(ScreenManager.Instance.GetScreen<CommonModeSelectScreen>("CommonModeSelect").screenInstance.GetComponentInChildren<CommonModeSelectReferences>().singleplayerButton.button);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == mode + "ScenarioSelect", 300));
            var select = ScreenManager.Instance.GetScreen<CommonScenarioSelectScreen>("CommonScenarioSelect");
            select.GetAllEntries()[0].gameObject.GetComponentInChildren<Toggle>().isOn = true;
            return select;
        }

        // the catalog's first scenario of the game started in its scenario select with the options it offers (or as choose
        // sets them); the ingame scene's game has started
        public static ScenarioSetup StartSingleplayer(GameRoot root, string mode, System.Action choose = null)
        {
            var start = ScenarioSelect(root, mode).screenInstance.GetComponentInChildren<CommonScenarioSelectReferences>().scenarioRightPanel;
            Click((Button)start.GetType().GetField("startButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(start));
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == mode + "SingleplayerOptions", 300));
            choose?.Invoke();
            Click(ScreenManager.Instance.GetScreen<CommonSingleplayerOptionsScreen>("CommonSingleplayerOptions").screenInstance.GetComponentInChildren<BaseMatchReferences>().startButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "CyrevioIngame" && CyrevioGameComponent.Instance != null, 2000), root.GetActiveMenuState());
            return ScenarioSetupComponent.Instance.Scenario;
        }
    }

    /// <summary>
    /// The human seat of a game from the menu, played as its UI plays it: his start pieces, free roads, the robber and the
    /// pirate by tapping a candidate the candidate controller shows on the board (through the engine's ray and the touch
    /// input) and clicking the confirm-build button; a piece he can pay for at the first place the build offers, with the
    /// quick build menu's entry for it (the menu opens on a tap on the board once the build menu is in the scene), the HUD's turn button clicked (roll the dice, end the turn), a bank trade as the trade board plays it
    /// once a turn when he holds more of a resource than the ratio, a player's button on the select-player screen. What
    /// else the game asks of him is played as TurnTimer plays it when the time runs out (without offers of his own).
    /// </summary>
    class HumanSeat
    {
        readonly UnityPlayerController ui;
        readonly GameRoot root;
        CyrevioAIPlayerController turnTimer;
        int tradedInTurn = -1, playedInTurn = -1;
        bool turnButton, buyCard, tapping;
        GameCard playCard;
        CommonGameActionState quickBuild;
        List<HexGridPosition> harbours = new List<HexGridPosition>();
        int tappedAt;
        BaseResourceType[] trade;
        int tradeStep;
        // the dice rolled and turns ended by the local player (with the turn button), the development cards bought (with
        // the buy-card button) and the knight and progress cards played (from the card panel)
        public int Built, Traded, Harbour, Rolled, Ended, Bought, Knights, Progress;
        // the buy-card button and a knight card were offered to him
        public bool BuyOffered, KnightOffered;

        public HumanSeat(UnityPlayerController ui, GameRoot root)
        {
            this.ui = ui;
            this.root = root;
            ui.WhenAnyActionAvailable(this, OnActions);
            ui.WhenAnyActionForLocalPlayerPlayed(this, (action, ev) =>
            {
                Rolled += Id(action).EndsWith("RollDice") ? 1 : 0;
                Ended += action.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_EndTurn ? 1 : 0;
                Bought += action.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_BuyDevelopmentCard ? 1 : 0;
                Knights += action.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_PlayDevelopmentCard
                    && action.CyrevioGameActionState.AsPlayCard.Card.AsDevelopmentCard.CardType == DevelopmentCardType.Knight ? 1 : 0;
                Progress += action.CommonActionId.CyrevioActionId == CyrevioGameActionId.Cak_PlayProgressCard ? 1 : 0;
                Traded += Id(action).EndsWith("Trade_Bank") ? 1 : 0;
                Harbour += Id(action).EndsWith("Trade_Bank") && action.CyrevioGameActionState.AsTradeFinish.Offer.Give.GetTotalAmount() < 4 ? 1 : 0;
            });
        }

        static string Id(CommonGameActionState a) => a.CommonActionId.CyrevioActionId.ToString();

        /// <summary>Each frame: a candidate the candidate controller shows tapped where the camera shows it and the confirm-build
        /// button clicked once the tap selected it; the turn button clicked once it offers what the player wants (the dice,
        /// the end of his turn), the buy-card button and its overlay's confirm button, a card of the card panel tapped twice.</summary>
        public bool ClickTurnButton()
        {
            var shown = tapping ? CyrevioCandidateControllerComponent.Instance.GetCandidates().Where(c => c.GetComponent<BoxCollider>().enabled).ToList() : null;
            if (tapping && CyrevioConfirmBuildButton.Instance.IsButtonEnabled)
            {
                tapping = false;
                Built++;
                Menu.Click(CyrevioConfirmBuildButton.Instance.GetComponentInChildren<Button>());
            }
            else if (tapping && shown.Count > 0 && Time.frameCount > tappedAt + 2)
            {
                tappedAt = Time.frameCount;
                // a start settlement at a harbour where one is offered
                var target = shown.FirstOrDefault(c => harbours.Any(h => h.Equals(c.GetComponent<CyrevioCandidateComponent>().BoardPosition.HexPosition))) ?? shown[0];
                StandIn.Tap(CameraController.Instance.controllerCamera.WorldToScreenPoint(target.transform.position));
            }
            if (quickBuild != null)
            {
                // the quick build menu's entry for the first place the build offers, clicked
                var entry = CandidateFactory.Instance.GetCandidatesForPosition(quickBuild.CyrevioGameActionState.AsCandidates.ValidPositions[0])
                    .FirstOrDefault(c => c.canBuild && c.action.CommonActionId.Equals(quickBuild.CommonActionId));
                quickBuild = null;
                turnButton = entry == null;
                if (entry != null)
                {
                    Built++;
                    QuickBuildMenu.Instance.OnClickOnCandidate(entry);
                }
            }
            if (turnButton && PlayerTurnButton.Instance.IsButtonEnabled)
            {
                turnButton = false;
                Menu.Click(PlayerTurnButton.Instance.GetComponentInChildren<Button>());
            }
            if (buyCard && CyrevioBuyCardButton.Instance.IsButtonEnabled)
            {
                buyCard = false;
                Menu.Click(CyrevioBuyCardButton.Instance.GetComponentInChildren<Button>());
            }
            var overlay = ScreenManager.Instance.GetScreen<BlockingVerticalOverlayScreen>("BlockingVerticalOverlayScreen");
            if (overlay != null && overlay.IsVisible)
            {
                Menu.Click(overlay.screenInstance.GetComponentInChildren<BaseOverlayReferences>(true).confirmButton);
            }
            var card = playCard == null ? null : Cyrevio.Unity.UI.Cards.CardPanelController.Instance.GetComponentsInChildren<Cyrevio.Unity.UI.Cards.CardSlot>()
                .FirstOrDefault(c => c.Card.GameCard != null && c.Card.GameCard.Equals(playCard));
            if (card != null)
            {
                playCard = null;
                var tap = card.Card.GetComponent<Cyrevio.Unity.UI.Cards.TapCard>();
                var pointer = new UnityEngine.EventSystems.PointerEventData(null) { clickCount = 1 };
                tap.OnPointerClick(pointer);
                tap.OnPointerClick(pointer);
            }
            // a bank trade: the trade button opens the board, its bank toggle, a card of the player's line, one of the bank's, OK
            var board = TradeBoardController.Instance;
            var click = new UnityEngine.EventSystems.PointerEventData(null) { clickCount = 1 };
            if (trade != null && (board.CurrentState == TradeboardStateEnum.Closed || board.CurrentState == TradeboardStateEnum.Undefined) && CyrevioTradeButton.Instance.IsButtonEnabled)
                Menu.Click(CyrevioTradeButton.Instance.GetComponentInChildren<Button>());
            else if (trade != null && board.CurrentState == TradeboardStateEnum.Initial)
                board.UiReferences.BankToggle.OnPointerClick(click);
            else if (trade != null && board.CurrentState == TradeboardStateEnum.BankTrade && tradeStep < 2)
                board.transform.Find((tradeStep == 0 ? "handcardSlots" : "opponentSlots") + (int)trade[tradeStep++]).GetComponent<CardTouchHandler>().OnPointerClick(click);
            else if (trade != null && board.CurrentState == TradeboardStateEnum.BankTrade && board.UiReferences.OkButton.interactable)
            {
                trade = null;
                Menu.Click(board.UiReferences.OkButton);
            }
            return true;
        }

        void OnActions(List<CommonGameActionState> actions, DelayedControllerEvent ev)
        {
            turnButton = false;
            var mine = ev.CyrevioGameState.Player[ev.PlayerId].Inventory.Resources;
            if ((root.GetActiveMenuState() == "SelectRobPlayer" || root.GetActiveMenuState() == "SelectPlayer") 
                && ScreenManager.Instance.GetScreen<SelectPlayerScreen>("SelectPlayer").IsVisible && actions.Any(a => a.CyrevioGameActionState.AsSelectAblePlayers != null))
            {
                var select = ScreenManager.Instance.GetScreen<SelectPlayerScreen>("SelectPlayer").screenInstance.GetComponentInChildren<SelectPlayerReferences>();
                select.playerButtons.First(b => b.gameObject.activeSelf && b.Button.interactable).Button.onClick.Invoke();
                return;
            }
            // the pieces the candidate controller shows candidates for: tapped on the board
            if (actions.Any(a => a.CyrevioGameActionState.AsCandidates != null && new[] { "StartPhase_Build", "BuildFreeRoad", "Robber_Move", "RobberPirat_Move", "BarbariansLoseCity", "Metropol", "ReplaceKnight", "Medicine_BuildCity", "Deserter_BuildKnight" }.Any(Id(a).Contains)))
            {
                tapping = true;
                harbours = actions.Where(a => Id(a).Contains("StartPhase_BuildSettlement")).SelectMany(a => a.CyrevioGameActionState.AsCandidates.ValidPositions)
                    .Where(p => BoardQuery.GetHarborAtPosition(ev.CyrevioGameState, p.AsCornerPos) != null).ToList();
                return;
            }
            var build = actions.FirstOrDefault(a => Id(a).Contains("Build") && a.CyrevioGameActionState.AsCandidates != null && a.CyrevioGameActionState.AsCandidates.ValidPositions.Count > 0
                && (Id(a).Contains("StartPhase") || a.CyrevioGameActionState.AsResourceCosts == null || mine.Contains(a.CyrevioGameActionState.AsResourceCosts)));
            if (build != null)
            {
                quickBuild = build;
                return;
            }
            if (actions.Any(a => Id(a).EndsWith("RollDice")))
            {
                turnButton = true;
                return;
            }
            // a development card bought with the buy-card button, up to five a game; a knight or progress card played once a turn
            if (actions.Any(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_BuyDevelopmentCard) && Bought < 5)
            {
                BuyOffered = true;
                buyCard = true;
                return;
            }
            var play = actions.FirstOrDefault(a => (a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_PlayDevelopmentCard
                && a.CyrevioGameActionState.AsPlayCard.Card.AsDevelopmentCard.CardType == DevelopmentCardType.Knight) || a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Cak_PlayProgressCard);
            if (play != null && playedInTurn != ev.CyrevioGameState.Match.TurnNumber)
            {
                KnightOffered |= play.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_PlayDevelopmentCard;
                playedInTurn = ev.CyrevioGameState.Match.TurnNumber;
                playCard = ev.CyrevioGameState.Player[ev.PlayerId].Inventory.Cards.First(c => play.CyrevioGameActionState.AsPlayCard.Card.Id == (c.Type == GameCardType.DevelopmentCard ? c.AsDevelopmentCard.Id : c.AsProgressCard.Id));
                return;
            }
            var bank = actions.FirstOrDefault(a => Id(a).EndsWith("Trade_Bank"));
            var types = new[] { BaseResourceType.Brick, BaseResourceType.Lumber, BaseResourceType.Wool, BaseResourceType.Grain, BaseResourceType.Ore };
            // (the trade button needs the board's candidate controller, which the start's scene does not hold yet: without it the
            // trade is played as the board plays it)
            if (bank != null && Common.Unity.Utilities.GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance == null && tradedInTurn != ev.CyrevioGameState.Match.TurnNumber
                && types.Any(t => mine.GetAmount(t) > bank.CyrevioGameActionState.AsTradeInit.Ratio.GetAmount(t)))
            {
                var ratio = bank.CyrevioGameActionState.AsTradeInit.Ratio;
                var give = types.First(t => mine.GetAmount(t) > ratio.GetAmount(t));
                bank.CyrevioGameActionState.AsTradeFinish.Offer.Give.AddAmount(give, ratio.GetAmount(give));
                bank.CyrevioGameActionState.AsTradeFinish.Offer.Want.AddAmount(types.OrderBy(t => mine.GetAmount(t)).First(), 1);
                tradedInTurn = ev.CyrevioGameState.Match.TurnNumber;
                ui.PlayAction(bank);
                return;
            }
            if (bank != null && tradedInTurn != ev.CyrevioGameState.Match.TurnNumber && types.Any(t => mine.GetAmount(t) > bank.CyrevioGameActionState.AsTradeInit.Ratio.GetAmount(t)))
            {
                // the trade board's cards: a harbour's resource first, then the bank's four
                var ratio = bank.CyrevioGameActionState.AsTradeInit.Ratio;
                var give = types.Where(t => mine.GetAmount(t) > ratio.GetAmount(t)).OrderBy(t => ratio.GetAmount(t) < 4 == Harbour > 0).First();
                trade = new[] { give, types.OrderBy(t => mine.GetAmount(t)).First() };
                tradeStep = 0;
                tradedInTurn = ev.CyrevioGameState.Match.TurnNumber;
                return;
            }
            if (actions.Any(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_EndTurn))
            {
                turnButton = true;
                return;
            }
            if (turnTimer == null)
            {
                turnTimer = new CyrevioAIPlayerController();
                turnTimer.InitForHandleTurn(ev.GameState, ev.PlayerId);
                turnTimer.IsHumanOrTurnTimer = true;
            }
            turnTimer.HandleActions(actions.Where(a => a.CommonActionId.CyrevioActionId != CyrevioGameActionId.Trade_Init
                && a.CommonActionId.CyrevioActionId != CyrevioGameActionId.Cak_Trade_Init).ToList(), ev.GameState, ev.PlayerId);
        }
    }
}
