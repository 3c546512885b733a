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
        // StartLogic; the human seat rolls the dice and ends his turns with the HUD's turn button and plays by taps and buttons
        // what else its UI would, the options' turn timer (on at its shortest) what is left, the computer seats play theirs,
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
            var setup = Menu.StartSingleplayer(root, mode, () => Menu.TurnTimer(0));
            var seat = new HumanSeat(UnityPlayerController.Instance, root);
            var server = CyrevioGameComponent.Instance.CyrevioServer;
            // ClickTurnButton returns true on every path, so it runs once per frame to drive the
            // human seat and never short-circuits the check for the finished game.
            bool finished = StandIn.RunUntil(() => seat.ClickTurnButton() && server.gameLogic != null && server.gameLogic.GameFinished, 60000);
            // Unsubscribed once the game is over, so the seat no longer reacts to actions while
            // the result screens are checked.
            UnityPlayerController.Instance.RemoveSubscriptions(seat);

            Assert.True(finished);
            Assert.Equal(setup.DefaultVictoryPoints, server.gameLogic.GameState.CyrevioGameState.StaticState.VictoryPoints);
            // the active player has won (the game names as winners all who hold the victory points)
            Assert.True(WinRule.IsWon(server.gameLogic.GameState));
            // More than three of each: the seat built, rolled and ended turns on its own, not only
            // through the turn timer.
            Assert.True(seat.Built > 3 && seat.Rolled > 3 && seat.Ended > 3);
            // a settlement and a city tapped on the board where he could pay for one, in a base game in every game
            Assert.True((!seat.SettlementOffered || seat.Settlements > 0) && (!seat.CityOffered || seat.Cities > 0));
            // In the base game a settlement and a city are required in every game, whether or not
            // they were offered.
            Assert.True(mode != "Cyrevio" || seat.Settlements > 0 && seat.Cities > 0);
            Assert.True((!seat.BuyOffered || seat.Bought > 0) && (!seat.KnightOffered || seat.Knights > 0));
            // Cities & Knights: a city improvement bought from his build menu, a knight activated, a progress card played, the defender's progress card chosen
            Assert.True((!seat.ImproveOffered || seat.Improved > 0) && (!seat.ActivateOffered || seat.Activated > 0) && (!seat.ProgressOffered || seat.Progress > 0) && (!seat.ChooseOffered || seat.Chosen > 0));
            // the Spy's card taken with its button on the choose-card panel
            Assert.True(!seat.SpyOffered || seat.Spied > 0);
            // Seafarers: a ship moved, tapped on the board and its move candidate confirmed
            Assert.True(!seat.MoveOffered || seat.Moved > 0);
            // a harbour's trade made where he held its ratio (the dice decide)
            Assert.True(!seat.HarbourOffered || seat.Harbour > 0);

            // the result screen of the local player's victory or defeat, and its button opens the statistics of the game
            bool won = WinRule.GetWinners(server.gameLogic.GameState).Contains(0);
            var result = ScreenManager.Instance.GetScreen<Common.IngameMenu.Screens.ResultScreenBase>(won ? "WinGameVictory" : "WinGameDefeat");
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == result.name && result.IsVisible, 600), root.GetActiveMenuState());
            // Compares the pieces of the final board state with the scene's game pieces.
            HumanSeat.PiecesStandInGamePieceManager(server.gameLogic.GameState.CyrevioGameState.Board);
            Assert.Empty(Menu.Exceptions);
            Menu.Click(result.Refs.statisticButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "ResultStatistics", 600), root.GetActiveMenuState());
            var statistics = Common.Net.PlayerStatistics.PlayerStatistics.CurrentPlayerStatistics;
            Assert.Equal(server.gameLogic.GameState.CommonPlayerStates.Count, statistics.Count);
            Assert.Contains(statistics[0].index, WinRule.GetWinners(server.gameLogic.GameState));
            // statistics[0] is the first row; indexing [2] assumes at least three players.
            Assert.True(statistics[0].rank == 1 && statistics[0].victoryPoints >= setup.DefaultVictoryPoints && statistics[2].rank > 1);
            // the statistics screen shows the ranked players in its rows
            var statisticsScreen = ScreenManager.Instance.GetScreen<Common.IngameMenu.IngameOptions.ResultStatisticsScreen>("ResultStatistics");
            Assert.True(StandIn.RunUntil(() => statisticsScreen.IsVisible, 300));
            var ranks = statisticsScreen.refs.ranks;
            // Each row's name, rank and points are compared as text in the order the statistics
            // list them, so a change in row order also fails.
            Assert.Equal(statistics.Select(s => s.details.Name + " " + s.rank + " " + s.victoryPoints),
                ranks.Take(statistics.Count).Select(r => r.rankListPlayerName.text + " " + r.rankNumber.text + " " + r.victoryPoints.text));
            // Rows beyond the player count must be hidden.
            Assert.True(ranks.Take(statistics.Count).All(r => r.rankListPanel.activeSelf) && ranks.Skip(statistics.Count).All(r => !r.rankListPanel.activeSelf));
            // The condition never holds, so this just lets frames run to the limit before Reset;
            // anything logged in them is caught by the check below.
            StandIn.RunUntil(() => false, 60);
            StandIn.Reset();
            Assert.Empty(Menu.Exceptions);
        }

        // Jobs 3-5, trading with the bank: the board offers the player's own cards, moves them in steps of the
        // bank's ratio, lets him confirm only as many wanted cards as his selection pays for, and the game plays the
        // trade and the board closes; the game log: the trade is written to the scene's social log and shown in the in-game
        // options' game log panel.
        [Fact]
        public void TheBankTradeBoardConfirmsOnlyWhatTheRatioPaysForAndClosesWhenTheTradeIsPlayed()
        {
            // (his turn once he holds the bank's ratio of a resource)
            var game = TradeBoardGame.Until((actions, mine) => actions.Any(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Trade_Bank
                && TradeBoardGame.Types.Any(t => mine.GetAmount(t) >= a.CyrevioGameActionState.AsTradeInit.Ratio.GetAmount(t))));
            // The bank's ratio per resource, from the first bank trade offered.
            var ratios = game.Offered.First(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Trade_Bank).CyrevioGameActionState.AsTradeInit.Ratio;
            var before = Thrift.Utilities.Serializer.Clone(game.Game.Logic.GameState.CyrevioGameState.Player[0].Inventory.Resources);
            // Such a type exists, because Until waited for a turn where he held the ratio of one.
            var give = TradeBoardGame.Types.First(t => before.GetAmount(t) >= ratios.GetAmount(t));
            // The wanted resource must differ from the given one.
            var want = give == BaseResourceType.Ore ? BaseResourceType.Brick : BaseResourceType.Ore;
            int ratio = ratios.GetAmount(give), held = before.GetAmount(give);
            game.OpenWithTradeButton();
            game.Ui.BankToggle.OnPointerClick(TradeBoardGame.Tap);
            Assert.Equal(TradeboardStateEnum.BankTrade, game.Controller.CurrentState);
            Assert.Equal(held, game.Card("handcardSlots", (ResourceIndex)(int)give).GameCard.Amount);

            // A single click moves a whole ratio of cards: with a ratio of 4 and 6 held, 2 stay in
            // the hand and 4 move to the give line.
            game.Click("handcardSlots", (ResourceIndex)(int)give);
            Assert.Equal(held - ratio, game.Card("handcardSlots", (ResourceIndex)(int)give).GameCard.Amount);
            Assert.Equal(ratio, game.Card("handcardGiveSlots", (ResourceIndex)(int)give).GameCard.Amount);
            // Nothing wanted yet, so OK stays off.
            Assert.False(game.Ui.OkButton.interactable);
            // Two wanted cards against one ratio given is more than the selection pays for, so OK
            // must stay off.
            game.Click("opponentSlots", (ResourceIndex)(int)want, times: 2);
            Assert.False(game.Ui.OkButton.interactable);
            // A click on the wanted line takes one back, leaving the single card the ratio pays
            // for.
            game.Click("opponentGiveSlots", (ResourceIndex)(int)want);
            Assert.True(game.Ui.OkButton.interactable);

            var panel = ScreenManager.Instance.GetScreen<Common.IngameMenu.IngameOptions.IngameOptionsScreen>("IngameOptions").GameLogPanel;
            System.Func<int> shown = () => panel.GetComponentsInChildren<Common.Unity.UI.SocialLog.GameLogEntryDisplay>(true)
                .Count(e => HumanSeat.Get<UnityGameBase.Core.XUI.LocalizedTextComponent>(e, "titleText").text.StartsWith("cyrevio_gamelog_Trade_Bank"));
            System.Func<int> logged = () => Common.Unity.UI.SocialLog.SocialLog.Instance.GetGameLog().Split('\n').Count(l => l.StartsWith("cyrevio_gamelog_Trade_Bank"));
            // Counts taken before the trade, so the checks below expect exactly one new entry each
            // and do not depend on earlier log lines.
            int loggedBefore = logged(), shownBefore = shown();

            Menu.Click(game.Ui.OkButton);
            // Waits for both the played action and the log line; the panel count is compared only
            // afterwards.
            Assert.True(StandIn.RunUntil(() => game.Played.Any() && logged() > loggedBefore, 300));
            Assert.Equal(loggedBefore + 1, logged());
            Assert.Equal(shownBefore + 1, shown());
            var offer = game.Played.Single().CyrevioGameActionState.AsTradeFinish.Offer;
            Assert.Equal(CyrevioGameActionId.Trade_Bank, game.Played.Single().CommonActionId.CyrevioActionId);
            Assert.True(offer.Give.GetAmount(give) == ratio && offer.Want.GetAmount(want) == 1);
            var after = game.Game.Logic.GameState.CyrevioGameState.Player[0].Inventory.Resources;
            // Afterwards the wanted resource is up by one and the given one down by exactly one
            // ratio.
            Assert.True(after.GetAmount(want) == before.GetAmount(want) + 1 && after.GetAmount(give) == held - ratio);
            Assert.True(StandIn.RunUntil(() => game.Controller.CurrentState == TradeboardStateEnum.Closed, 300));
            Assert.Empty(Menu.Exceptions);
            StandIn.Reset();
        }


        // Jobs 3-5, trading with the other players: the offer made on the board is the rules' own trade offer; each
        // computer player's answer shows on his button, and the trade can only be closed with one who accepted; it is closed with one.
        [Fact]
        public void AnOfferGoesToTheOpponentsAndOnlyOneWhoAcceptedCanCloseTheTrade()
        {
            // (his turn once he holds a card): the cards of the resource he holds most of for a card of another the others hold most of
            var game = TradeBoardGame.Until((actions, mine) => actions.Any(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Trade_Init) && mine.GetTotalAmount() > 0);
            // (where nobody accepts, or only one who asks for more than he holds, the offer is taken back with the board's cancel button and made
            // again for the next resource the others hold most of; where none is taken, he ends his turn and offers again in his next)
            PlayerButton accepted = null;
            TradeOffer answer = null;
            bool offered = false;
            // Set again whenever the game offers a Trade_Init; cleared before a cancel so the wait
            // below sees a fresh offer.
            UnityPlayerController.Instance.WhenAnyActionAvailable(this, (actions, ev) => offered = actions.Any(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Trade_Init));
            var wanted = BaseResourceType.Brick;
            CardBundleModel mine = null;
            // At most five of his turns; if no trade is accepted by then, the assertion after the
            // loop fails.
            for (int turn = 0; accepted == null && turn < 5; turn++)
            {
                if (turn > 0)
                    game.NextTurn();
                // Cloned, so the amounts stay those from before this turn's trade; the final check
                // relies on this.
                mine = Thrift.Utilities.Serializer.Clone(game.Game.Logic.GameState.CyrevioGameState.Player[0].Inventory.Resources);
                // The resource he holds most of; OrderBy is stable, so a tie goes to the earlier
                // entry of Types.
                var given = TradeBoardGame.Types.OrderBy(t => -mine.GetAmount(t)).First();
                var others = game.Game.Logic.GameState.CyrevioGameState.Player.Skip(1).Select(p => p.Inventory.Resources).ToList();
                // Wanted resources are tried in order of the largest amount any single opponent
                // holds.
                foreach (var want in TradeBoardGame.Types.Where(t => t != given).OrderBy(t => -others.Max(r => r.GetAmount(t))))
                {
                    wanted = want;
                    // After a cancel the board is already in Initial, so the trade button is
                    // clicked only when it is not.
                    if (game.Controller.CurrentState != TradeboardStateEnum.Initial)
                        game.OpenWithTradeButton();
                    // He offers every card he holds of that resource.
                    game.Click("handcardSlots", (ResourceIndex)(int)given, times: mine.GetAmount(given));
                    game.Click("opponentSlots", (ResourceIndex)(int)wanted);
                    Menu.Click(game.Ui.OkButton);
                    Assert.True(StandIn.RunUntil(() => game.Controller.CurrentState == TradeboardStateEnum.ChoosePlayer, 300));
                    Assert.Equal(CyrevioGameActionId.Trade_Init, game.Played.Last().CommonActionId.CyrevioActionId);

                    // Only the buttons of seats that are shown; the board has three.
                    var buttons = Enumerable.Range(0, 3).Select(game.Ui.GetPlayerButton).Where(b => b.gameObject.activeSelf).ToList();
                    // Every shown seat must have answered within the limit.
                    Assert.True(StandIn.RunUntil(() => buttons.All(b => b.CurrentState == PlayerButtonState.ACCEPTED || b.CurrentState == PlayerButtonState.DENIED), 3000));
                    var denied = buttons.FirstOrDefault(b => b.CurrentState == PlayerButtonState.DENIED);
                    // No player chosen yet, so OK stays off.
                    Assert.False(game.Ui.OkButton.interactable);
                    if (denied != null)
                    {
                        // Choosing a seat that declined must not enable OK.
                        Menu.Click(HumanSeat.Get<Button>(denied, "button"));
                        Assert.False(game.Ui.OkButton.interactable);
                    }
                    // the board's OK enabled exactly where the accepting player's answer asks only for what he holds
                    foreach (var button in buttons.Where(b => b.CurrentState == PlayerButtonState.ACCEPTED))
                    {
                        var asked = game.Game.Logic.GameState.CyrevioGameState.IntermediateState.Trade.Accepted[button.PlayerIdx];
                        // An acceptance whose wanted cards exceed his snapshot must leave OK off,
                        // and one he can cover must enable it.
                        bool held = TradeBoardGame.Types.All(t => mine.GetAmount(t) >= asked.Want.GetAmount(t));
                        Menu.Click(HumanSeat.Get<Button>(button, "button"));
                        Assert.Equal(held, game.Ui.OkButton.interactable);
                        if (held)
                        {
                            accepted = button;
                            answer = asked;
                            break;
                        }
                    }
                    if (accepted != null)
                        break;
                    // Cleared before the cancel, so the wait below cannot pass on the earlier
                    // offer.
                    offered = false;
                    Menu.Click(game.Ui.CancelButton);
                    Assert.True(StandIn.RunUntil(() => game.Played.Last().CommonActionId.CyrevioActionId == CyrevioGameActionId.Trade_CancelTrade, 300));
                    Assert.Equal(TradeboardStateEnum.Initial, game.Controller.CurrentState);
                    // (the board takes his cards again once the game offers him a trade anew)
                    Assert.True(StandIn.RunUntil(() => offered, 300));
                }
            }
            Assert.NotNull(accepted);
            int before = mine.GetAmount(wanted);
            Menu.Click(game.Ui.OkButton);
            Assert.True(StandIn.RunUntil(() => game.Played.Last().CommonActionId.CyrevioActionId == CyrevioGameActionId.Trade_FinishTrade, 300));
            Assert.Equal(accepted.PlayerIdx, game.Played.Last().CyrevioGameActionState.AsTradeFinish.AcceptedPlayerId);
            // The wanted resource changes by what the answer gives minus what it asks: 1 held, the
            // answer gives 1 and asks 0, so 2 remain.
            Assert.Equal(before + answer.Give.GetAmount(wanted) - answer.Want.GetAmount(wanted), game.Game.Logic.GameState.CyrevioGameState.Player[0].Inventory.Resources.GetAmount(wanted));
            Assert.Empty(Menu.Exceptions);
            StandIn.Reset();
        }

        // Job 3, the robber: a player with more than seven cards when a seven is rolled hands over half of them on the
        // board; it waits as the pending trade until he opens it with the HUD's trade button, takes exactly that many of his
        // own cards, and the game plays the robber's action.
        [Fact]
        public void ThePlayerHandsOverHalfHisCardsToTheRobber()
        {
            // (his cards pile up until a seven is rolled while he holds more than seven)
            var game = TradeBoardGame.Until((actions, mine) => actions.Any(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_Robber_HandOverResourcesToRobber));
            int held = UnityPlayerController.Instance.PlayerController.GameState.CyrevioGameState.Player[0].Inventory.Resources.GetTotalAmount();
            // The hand-over waits as the board's pending state until the trade button opens it.
            Assert.True(StandIn.RunUntil(() => game.Controller.PendingTradeState == TradeboardStateEnum.ChooseRobbedResource, 300));

            game.OpenWithTradeButton(TradeboardStateEnum.ChooseRobbedResource);
            // Clicked on the give line before anything is chosen.
            game.Click("handcardGiveSlots", ResourceIndex.Brick);
            // one click a card he holds, as the board's hand line shows them; one more than half is not taken
            var cards = Enumerable.Range(0, 5).Select(i => (ResourceIndex)i).SelectMany(i => Enumerable.Repeat(i, game.Card("handcardSlots", i).GameCard.Amount)).ToList();
            Assert.Equal(held, cards.Count);
            // One click short of half: with 9 held, half is 4 (integer division), so 3 clicks and
            // OK must stay off.
            foreach (var card in cards.Take(held / 2 - 1))
                game.Click("handcardSlots", card);
            Assert.False(game.Ui.OkButton.interactable);
            // Two more clicks, one past half; the board must take only half, so OK becomes
            // interactive and the extra card stays in the hand.
            foreach (var card in cards.Skip(held / 2 - 1).Take(2))
                game.Click("handcardSlots", card);
            Assert.True(game.Ui.OkButton.interactable);
            // The cards the board is expected to have taken: the first half of the list, grouped
            // by resource.
            var given = cards.Take(held / 2).GroupBy(c => c).ToList();
            Assert.All(given, g => Assert.Equal(g.Count(), game.Card("handcardGiveSlots", g.Key).GameCard.Amount));

            Menu.Click(game.Ui.OkButton);
            Assert.True(StandIn.RunUntil(() => game.Played.Any(), 300));
            var chosen = game.Played[0].CyrevioGameActionState.AsRobbedResources.ChosenResources;
            // The action carries exactly half, rounded down.
            Assert.Equal(held / 2, chosen.GetTotalAmount());
            Assert.All(given, g => Assert.Equal(g.Count(), chosen.GetAmount((BaseResourceType)(int)g.Key)));
            Assert.True(StandIn.RunUntil(() => game.Controller.CurrentState == TradeboardStateEnum.Closed, 300));
            // Once the action has been played, nothing may be left pending on the board.
            Assert.Equal(TradeboardStateEnum.Undefined, game.Controller.PendingTradeState);
            Assert.Empty(Menu.Exceptions);
            StandIn.Reset();
        }

        // Job 3, the Year of Plenty: the human buys a development card with the HUD's buy-card button (and its overlay's confirm)
        // whenever he can, trading on the board with the bank for the wool, grain or ore it costs, and plays a Monopoly from his card
        // panel; once his Year of Plenty may be played, tapped twice in the card panel, the board opens itself on the upper line, takes
        // exactly the two resources the card gives (then locks the rest), and they arrive in his hand.
        // (The development cards are shuffled with a seed of the frame the game is loaded at, the same on every run of this path: the
        // Year of Plenty lies third. Against these three easy opponents, who seldom buy a card, with the friendly robber, the human draws it in
        // each start player's game, in turn 15 to 33, and plays it four turns later.)
        [Fact]
        public void AYearOfPlentyBoughtAndPlayedFromTheHudGivesTheTwoResourcesChosenOnTheBoard()
        {
            var game = new TradeBoardGame { Game = SingleplayerGame.Create(ExpansionsEnum.CyrevioBaseGame, "firstisland", AIDifficulty.Normal) };
            Menu.StartSingleplayer(game.Game.Root, "Cyrevio", () =>
            {
                Menu.TurnTimer(0);
                var options = ScreenManager.Instance.GetScreen<CommonSingleplayerOptionsScreen>("CommonSingleplayerOptions").screenInstance.GetComponentInChildren<CommonSingleplayerOptionsReferences>();
                // Friendly robber is switched on for this game.
                options.friendlyRobberToggle.isOn = true;
                // the computer seats removed with their buttons, the opponents added with the add button and their entries in the list
                MatchPlayerEntry seat;
                // Removes one computer seat per pass and runs a frame so the list updates, until
                // no computer entry is left.
                while ((seat = options.playersPanel.GetComponentsInChildren<MatchPlayerEntry>().FirstOrDefault(s => s.DataObject != null && s.DataObject.IsAiPlayer())) != null)
                {
                    HumanSeat.Get<UnityEngine.UI.Button>(seat, "removeButton").onClick.Invoke();
                    StandIn.Frame();
                }
                foreach (string opponent in new[] { "Lin_easy", "Jean_easy", "Vincent_easy" })
                {
                    // The one entry whose add button is shown is the free seat; Single fails if
                    // there are none or several.
                    HumanSeat.Get<UnityEngine.UI.Button>(options.playersPanel.GetComponentsInChildren<MatchPlayerEntry>().Single(s => HumanSeat.Get<UnityEngine.UI.Button>(s, "addButton").gameObject.activeSelf), "addButton").onClick.Invoke();
                    MatchSelectPlayerSlot entry = null;
                    Assert.True(StandIn.RunUntil(() => (entry = options.selectPlayersPanel.GetComponentsInChildren<MatchSelectPlayerSlot>().FirstOrDefault(e => e.DataObject != null && e.DataObject.Id == opponent)) != null, 300));
                    HumanSeat.Get<UnityEngine.UI.Button>(entry, "button").onClick.Invoke();
                    StandIn.Frame();
                }
            });
            // True for a played development card of the given type.
            System.Func<CommonGameActionState, DevelopmentCardType, bool> plays = (a, type) => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_PlayDevelopmentCard
                && a.CyrevioGameActionState.AsPlayCard.Card.AsDevelopmentCard.CardType == type;
            // The resources the development card costs, per this test's description.
            var cost = new[] { BaseResourceType.Wool, BaseResourceType.Grain, BaseResourceType.Ore };
            bool turnButton = false, answerOffer = false, buy = false;
            BaseResourceType[] trade = null;
            int tradeStep = 0;
            GameCard monopoly = null;
            var most = BaseResourceType.Ore;
            // Actions are recorded only once the game has stopped for the test, so Played then
            // holds just the card and its choice.
            UnityPlayerController.Instance.WhenAnyActionForLocalPlayerPlayed(game, (action, ev) => { if (game.Offered != null) game.Played.Add(action); });
            UnityPlayerController.Instance.WhenAnyActionAvailable(game, (actions, ev) =>
            {
                // Reset for every new set of actions, so a stale intention is never clicked.
                turnButton = answerOffer = buy = false;
                trade = null;
                // After the Year of Plenty is reached, or once the turn timer has run out, nothing
                // else is planned.
                if (game.Offered != null || TurnTimer.Instance.IsTimeUp)
                    return;
                var mine = ev.CyrevioGameState.Player[ev.PlayerId].Inventory.Resources;
                if (actions.Any(a => plays(a, DevelopmentCardType.YearOfPlenty)))
                {
                    game.Offered = actions;
                    return;
                }
                // a Monopoly on the resource the others hold most of
                var play = actions.FirstOrDefault(a => plays(a, DevelopmentCardType.Monopoly));
                if (play != null)
                {
                    var others = game.Game.Logic.GameState.CyrevioGameState.Player.Where((p, i) => i != ev.PlayerId).ToList();
                    most = TradeBoardGame.Types.OrderBy(t => -others.Sum(p => p.Inventory.Resources.GetAmount(t))).First();
                    monopoly = ev.CyrevioGameState.Player[ev.PlayerId].Inventory.Cards.First(c => c.Type == GameCardType.DevelopmentCard && c.AsDevelopmentCard.Id == play.CyrevioGameActionState.AsPlayCard.Card.Id);
                    return;
                }
                answerOffer = actions.Any(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Trade_HandleOffer);
                // Turn button (roll) has priority over buying a card, and answering an offer over
                // both.
                turnButton = !answerOffer && actions.Any(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_RollDice);
                buy = !answerOffer && !turnButton && actions.Any(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_BuyDevelopmentCard);
                if (answerOffer || turnButton || buy)
                    return;
                // a bank trade of a resource he holds the ratio of (beyond the card's) for one the card lacks
                var bank = actions.FirstOrDefault(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Trade_Bank);
                var lacking = cost.Where(t => mine.GetAmount(t) < 1).ToList();
                // A resource counts as spare only if a ratio is left after keeping one for the
                // card's cost: wool 5 with a ratio of 4 gives 5 - 1 = 4, which is spare.
                var spare = TradeBoardGame.Types.Where(t => bank != null && mine.GetAmount(t) - (cost.Contains(t) ? 1 : 0) >= bank.CyrevioGameActionState.AsTradeInit.Ratio.GetAmount(t)).ToList();
                if (spare.Count > 0 && lacking.Count > 0)
                {
                    // Gives the spare resource he holds most of, and wants the first lacking one.
                    trade = new[] { spare.OrderBy(t => -mine.GetAmount(t)).First(), lacking[0] };
                    tradeStep = 0;
                    return;
                }
                turnButton = actions.Any(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_EndTurn);
            });
            var board = game.Controller;
            Assert.True(StandIn.RunUntil(() =>
            {
                HumanSeat.ClickHud(ref turnButton, ref buy);
                // a computer player's offer declined on the board; the bank trade: the trade button, the bank toggle, his card, the bank's, OK
                if (!HumanSeat.DeclineOrOpenBankTrade(board, ref answerOffer, trade != null) && trade != null && board.CurrentState == TradeboardStateEnum.BankTrade)
                {
                    // Step 0 is his own card, step 1 the bank's; OK is pressed once it becomes
                    // interactive.
                    if (tradeStep < 2)
                        game.Click(tradeStep == 0 ? "handcardSlots" : "opponentSlots", (ResourceIndex)(int)trade[tradeStep++]);
                    else if (game.Ui.OkButton.interactable)
                    {
                        trade = null;
                        Menu.Click(game.Ui.OkButton);
                    }
                }
                // the Monopoly tapped twice in the card panel, its resource on the board, OK
                var slot = monopoly == null ? null : Cyrevio.Unity.UI.Cards.CardPanelController.Instance.GetComponentsInChildren<Cyrevio.Unity.UI.Cards.CardSlot>().FirstOrDefault(c => monopoly.Equals(c.Card.GameCard));
                if (slot != null)
                {
                    // Cleared first, so the card is tapped twice exactly once.
                    monopoly = null;
                    slot.Card.GetComponent<Cyrevio.Unity.UI.Cards.TapCard>().OnPointerClick(TradeBoardGame.Tap);
                    slot.Card.GetComponent<Cyrevio.Unity.UI.Cards.TapCard>().OnPointerClick(TradeBoardGame.Tap);
                }
                // Taps the resource that opponents hold most of until OK enables, then presses OK.
                if (board.CurrentState == TradeboardStateEnum.SelectResourceType && !game.Ui.OkButton.interactable)
                    game.Click("opponentSlots", (ResourceIndex)(int)most);
                else if (board.CurrentState == TradeboardStateEnum.SelectResourceType)
                    Menu.Click(game.Ui.OkButton);
                return game.Offered != null;
            }, 30000));

            var card = game.Offered.First(a => plays(a, DevelopmentCardType.YearOfPlenty)).CyrevioGameActionState.AsPlayCard.Card.Id;
            var tap = Cyrevio.Unity.UI.Cards.CardPanelController.Instance.GetComponentsInChildren<Cyrevio.Unity.UI.Cards.CardSlot>()
                .First(c => c.Card.GameCard != null && c.Card.GameCard.Type == GameCardType.DevelopmentCard && c.Card.GameCard.AsDevelopmentCard.Id == card).Card.GetComponent<Cyrevio.Unity.UI.Cards.TapCard>();
            tap.OnPointerClick(TradeBoardGame.Tap);
            tap.OnPointerClick(TradeBoardGame.Tap);
            Assert.True(StandIn.RunUntil(() => board.CurrentState == TradeboardStateEnum.ChooseResource, 300));
            // A single resource is not enough for the card, so OK stays off.
            game.Click("opponentSlots", ResourceIndex.Ore);
            Assert.False(game.Ui.OkButton.interactable);
            // The board locks after two, so the second grain tap adds nothing and one grain is
            // chosen.
            game.Click("opponentSlots", ResourceIndex.Grain, times: 2);
            Assert.Equal(1, game.Card("opponentGiveSlots", ResourceIndex.Grain).GameCard.Amount);
            Assert.True(game.Ui.OkButton.interactable);

            var before = Thrift.Utilities.Serializer.Clone(game.Game.Logic.GameState.CyrevioGameState.Player[0].Inventory.Resources);
            Menu.Click(game.Ui.OkButton);
            // Two actions of his are recorded since the game stopped.
            Assert.True(StandIn.RunUntil(() => game.Played.Count == 2, 300));
            var after = game.Game.Logic.GameState.CyrevioGameState.Player[0].Inventory.Resources;
            // Only ore and grain go up, each by one.
            Assert.All(TradeBoardGame.Types, t => Assert.Equal(before.GetAmount(t) + (t == BaseResourceType.Ore || t == BaseResourceType.Grain ? 1 : 0), after.GetAmount(t)));
            Assert.True(StandIn.RunUntil(() => board.CurrentState == TradeboardStateEnum.Closed, 300));
            Assert.Empty(Menu.Exceptions);
            StandIn.Reset();
        }
    }

    /// <summary>
    /// A base game chosen in the menu (SingleplayerGame: signed in with the login screen's buttons, the main menu's game
    /// button, the options, the start's ingame scene, which holds the trade board with its card slots) with the options' turn
    /// timer on, which plays the human's start pieces (and what else the game asks of him) when its time runs out (his first turn
    /// too, which follows his last start piece with no new time). In his turns he
    /// rolls the dice and ends them with the HUD's turn button, building nothing, so his cards pile up, and declines the computer
    /// players' offers on the board (opened with the trade button, its cancel button), until the game offers him what the test waits for. A card of the board is clicked
    /// with its slot's CardTouchHandler.
    /// </summary>
    class TradeBoardGame
    {
        /// <summary>
        /// Shared click event with no EventSystem and a single click.
        /// </summary>
        public static readonly UnityEngine.EventSystems.PointerEventData Tap = new UnityEngine.EventSystems.PointerEventData(null) { clickCount = 1 };
        /// <summary>
        /// The casts (ResourceIndex)(int) of these types elsewhere rely on BaseResourceType and
        /// ResourceIndex having the same numbers.
        /// </summary>
        public static readonly BaseResourceType[] Types = { BaseResourceType.Brick, BaseResourceType.Lumber, BaseResourceType.Wool, BaseResourceType.Grain, BaseResourceType.Ore };
        public SingleplayerGame Game;
        // the actions offered to the human when the game stopped for the test, and those he played since
        public List<CommonGameActionState> Offered;
        public readonly List<CommonGameActionState> Played = new List<CommonGameActionState>();
        // what the game last offered him while the test waits: his turn to end with the turn button, a computer player's offer to decline
        bool turnButton, answerOffer;
        /// <summary>
        /// Looked up through Instance on every access, so it follows the scene's current board.
        /// </summary>
        public TradeBoardController Controller { get { return TradeBoardController.Instance; } }
        public TradeBoardUiReferences Ui { get { return Controller.UiReferences; } }

        // wanted: the actions offered and the resources he holds
        public static TradeBoardGame Until(System.Func<List<CommonGameActionState>, CardBundleModel, bool> wanted)
        {
            var game = new TradeBoardGame { Game = SingleplayerGame.Create(ExpansionsEnum.CyrevioBaseGame, "firstisland", AIDifficulty.Normal) };
            Menu.StartSingleplayer(game.Game.Root, "Cyrevio", () => Menu.TurnTimer(1));
            UnityPlayerController.Instance.WhenAnyActionForLocalPlayerPlayed(game, (action, ev) => { if (game.Offered != null) game.Played.Add(action); });
            UnityPlayerController.Instance.WhenAnyActionAvailable(game, (actions, ev) =>
            {
                // Reset on each new set of actions; only the latest set is acted on.
                game.turnButton = game.answerOffer = false;
                // Once the test's actions are held, later ones no longer replace them.
                if (game.Offered != null)
                    return;
                // (not once the turn timer's time has run out: it plays the rest of the turn, as his first, which follows his last start piece
                // with no new time, and one where it moved the robber)
                if (!TurnTimer.Instance.IsTimeUp && wanted(actions, ev.CyrevioGameState.Player[ev.PlayerId].Inventory.Resources))
                    game.Offered = actions;
                else
                {
                    // The dice and the end of turn both go through the turn button.
                    game.turnButton = actions.Any(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_EndTurn || a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_RollDice);
                    game.answerOffer = actions.Any(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Trade_HandleOffer);
                }
            });
            game.Drive();
            return game;
        }

        /// <summary>His turn ended with the HUD's turn button, the game goes on until it offers him again what the test waits for.</summary>
        public void NextTurn()
        {
            Offered = null;
            turnButton = true;
            Drive();
        }

        void Drive()
        {
            Assert.True(StandIn.RunUntil(() =>
            {
                // Clicked only when enabled; the flag is cleared so one offer leads to one click.
                if (turnButton && PlayerTurnButton.Instance.IsButtonEnabled)
                {
                    turnButton = false;
                    Menu.Click(PlayerTurnButton.Instance.GetComponentInChildren<Button>());
                }
                // a computer player's offer: the trade button opens it on the board, its cancel button declines it
                if (answerOffer && Controller.CurrentState == TradeboardStateEnum.Offer)
                {
                    answerOffer = false;
                    Menu.Click(Ui.CancelButton);
                }
                else if (answerOffer && Controller.PendingTradeState == TradeboardStateEnum.Offer && CyrevioTradeButton.Instance.IsButtonEnabled)
                    Menu.Click(CyrevioTradeButton.Instance.GetComponentInChildren<Button>());
                // Fails after the limit if the wanted actions are never offered.
                return Offered != null;
            }, 90000));
        }

        /// <summary>The HUD's trade button clicked: the board opens in its initial state, or in the trade that waits on it (its mobile
        /// panel starts collapsed, and a click on the collapsed panel only expands it, so a board no offer has yet passed through
        /// takes a second click).</summary>
        public void OpenWithTradeButton(TradeboardStateEnum opens = TradeboardStateEnum.Initial)
        {
            var button = CyrevioTradeButton.Instance.GetComponentInChildren<Button>();
            // A collapsed mobile panel only expands on a click, so another click is needed to open
            // the board.
            if (!Ui.MobileExpandPanel.IsExpanded)
                Menu.Click(button);
            Menu.Click(button);
            Assert.Equal(opens, Controller.CurrentState);
        }

        public CyrevioGameCardComponent Card(string line, ResourceIndex index)
        {
            // Slot objects are named line plus index, such as "handcardSlots0"; an unknown name
            // makes Find return null and throw here.
            return Controller.transform.Find(line + (int)index).GetComponentInChildren<CyrevioGameCardComponent>();
        }

        public void Click(string line, ResourceIndex index, int times = 1)
        {
            for (int i = 0; i < times; i++)
                Controller.transform.Find(line + (int)index).GetComponent<CardTouchHandler>().OnPointerClick(Tap);
        }
    }
    /// <summary>The program from its start as a new user goes through its menu.</summary>
    static class Menu
    {
        // the exceptions logged since the program started (the frame loop and the EventSystem log what a script throws)
        public static readonly List<string> Exceptions = new List<string>();
        static Menu()
        {
            // Static constructor, so this subscribes once per process; SignedIn clears the list
            // for each game.
            Application.logMessageReceived += (text, trace, type) => { if (type == LogType.Exception) Exceptions.Add(text + " " + trace); };
        }

        // the program started on a fresh install, signed in on the login screen, in the main menu: an account that owns the expansion
        public static GameRoot SignedIn(ExpansionsEnum expansion)
        {
            // A fresh install and a reset frame loop before the first scene is built, so nothing
            // is carried over from an earlier game.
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
            // Set after sign-in, so the account owns the expansion whatever it had before.
            CommonNetworking.Instance.LocalPlayer.Details.ExpansionsFlags = (long)expansion;
            return root;
        }

        // a click as the EventSystem runs it: an exception in a listener is logged and the frame goes on
        public static void Click(Button button)
        {
            // Catches and logs like the EventSystem, so a listener's exception shows up in
            // Exceptions and does not end the test.
            try { button.onClick.Invoke(); }
            catch (System.Exception e) { Debug.LogException(e); }
        }

        // the game's button of the main menu (Cyrevio, Cak, Seafarer) and single player in its mode select: the scenario select
        public static CommonScenarioSelectScreen ScenarioSelect(GameRoot root, string mode)
        {
            var game = ScreenManager.Instance.GetScreen<GameStartPanel>("GameStartPanel").screenInstance.GetComponentInChildren<GameStartReferences>();
            // The mode picks the button by its position in this list; any other mode gives index
            // -1 and throws.
            Click(game.gameButtons[System.Array.IndexOf(new[] { "Cyrevio", "Cak", "Seafarer" }, mode)].GetComponent<Button>());
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == mode + "ModeSelect", 300));
            Click(ScreenManager.Instance.GetScreen<CommonModeSelectScreen>("CommonModeSelect").screenInstance.GetComponentInChildren<CommonModeSelectReferences>().singleplayerButton.button);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == mode + "ScenarioSelect", 300));
            var select = ScreenManager.Instance.GetScreen<CommonScenarioSelectScreen>("CommonScenarioSelect");
            // Always the first scenario entry.
            select.GetAllEntries()[0].gameObject.GetComponentInChildren<Toggle>().isOn = true;
            return select;
        }

        // the single-player options' turn timer switched on with its toggle, its slider at the step (0: 40 s, each step 30 s more)
        public static void TurnTimer(int step)
        {
            var options = ScreenManager.Instance.GetScreen<CommonSingleplayerOptionsScreen>("CommonSingleplayerOptions").screenInstance.GetComponentInChildren<CommonSingleplayerOptionsReferences>();
            options.turnTimerToggle.isOn = true;
            // The slider value is the step: 0 gives 40 s, 1 gives 70 s.
            options.turnTimerSlider.value = step;
        }

        // the catalog's first scenario of the game started in its scenario select with the options it offers (or as choose
        // sets them); the ingame scene's game has started
        public static ScenarioSetup StartSingleplayer(GameRoot root, string mode, System.Action choose = null)
        {
            var start = ScenarioSelect(root, mode).screenInstance.GetComponentInChildren<CommonScenarioSelectReferences>().scenarioRightPanel;
            // The start button is a private field read through reflection, so renaming it breaks
            // this line.
            Click((Button)start.GetType().GetField("startButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(start));
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == mode + "SingleplayerOptions", 300));
            // Runs while the options screen is open and before its start button is pressed.
            choose?.Invoke();
            Click(ScreenManager.Instance.GetScreen<CommonSingleplayerOptionsScreen>("CommonSingleplayerOptions").screenInstance.GetComponentInChildren<BaseMatchReferences>().startButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "CyrevioIngame" && CyrevioGameComponent.Instance != null, 2000), root.GetActiveMenuState());
            return ScenarioSetupComponent.Instance.Scenario;
        }
    }

    /// <summary>
    /// The human seat of a game from the menu, played as its UI plays it: his start pieces, free roads, the robber and the
    /// pirate (and the progress cards' places) by tapping a candidate the candidate controller shows on the board (through the engine's ray and the touch
    /// input) and clicking the confirm-build button; a piece he can pay for at the best place the build offers, or a knight to activate, with the
    /// quick build: the board tapped at its trigger and the button of the menu's entry (the trigger's menu needs the board's build
    /// menu; without it the entry's handler), the HUD's turn button clicked (roll the dice, end the turn), a bank trade on the
    /// trade board once a turn when he holds the ratio of a resource, a computer player's offer waiting on the board opened with the trade button and declined, a city improvement tapped in his build menu (the engine's ray) and
    /// confirmed on its overlay, the progress card type chosen on its screen, a player's button on the select-player screen, the
    /// Spy's card with its button on the choose-card panel. What
    /// else the game asks of him is left to the options' turn timer, which plays it when the time runs out.
    /// </summary>
    class HumanSeat
    {
        // an offer that waits on the board declined (the trade button opens it, its cancel button); for a bank trade the board
        // opened with the trade button and its bank toggle; false where none of these is due
        public static bool DeclineOrOpenBankTrade(TradeBoardController board, ref bool answerOffer, bool trading)
        {
            if (answerOffer && board.CurrentState == TradeboardStateEnum.Offer)
            {
                answerOffer = false;
                Menu.Click(board.UiReferences.CancelButton);
            }
            else if ((answerOffer && board.PendingTradeState == TradeboardStateEnum.Offer || trading && (board.CurrentState == TradeboardStateEnum.Closed || board.CurrentState == TradeboardStateEnum.Undefined))
                && CyrevioTradeButton.Instance.IsButtonEnabled)
                Menu.Click(CyrevioTradeButton.Instance.GetComponentInChildren<Button>());
            else if (trading && board.CurrentState == TradeboardStateEnum.Initial)
                board.UiReferences.BankToggle.OnPointerClick(TradeBoardGame.Tap);
            else
                return false;
            // True whenever something was clicked this frame.
            return true;
        }

        // the HUD's turn and buy-card buttons where wanted and enabled, the buy-card overlay confirmed
        public static void ClickHud(ref bool turnButton, ref bool buyCard)
        {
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
            // Any visible blocking overlay is confirmed, not only the one for buying a card.
            if (overlay != null && overlay.IsVisible)
                Menu.Click(overlay.screenInstance.GetComponentInChildren<BaseOverlayReferences>(true).confirmButton);
        }

        readonly UnityPlayerController ui;
        readonly GameRoot root;
        /// <summary>
        /// -1 so that turn 0 does not count as already used.
        /// </summary>
        int playedInTurn = -1, improvedInTurn = -1;
        // a city improvement to tap in his build menu, the progress card choice the select-progress-card screen asks for
        CityImprovementType? improve;
        CommonGameActionState choose;
        bool turnButton, buyCard, tapping, fleetChosen, answerOffer, selectPlayer, spy;
        GameCard playCard;
        CommonGameActionState quickBuild;
        // the ship to move, tapped where the camera shows it
        HexGridPosition ship;
        List<HexGridPosition> harbours = new List<HexGridPosition>(), free = new List<HexGridPosition>(), coast = new List<HexGridPosition>();
        HashSet<TileTypes> held = new HashSet<TileTypes>();
        CyrevioGameState board;
        int me;
        int tappedAt, quickTaps;
        BaseResourceType[] trade;
        int tradeStep;
        // the dice rolled and turns ended by the local player (with the turn button), the development cards bought (with
        // the buy-card button) and the knight and progress cards played (from the card panel)
        public int Built, Traded, Harbour, Rolled, Ended, Bought, Knights, Progress, Improved, Activated, Chosen, Settlements, Cities, Spied, Moved;
        // the buy-card button and a knight card were offered to him
        public bool BuyOffered, KnightOffered, HarbourOffered, ProgressOffered, ImproveOffered, ActivateOffered, ChooseOffered, SettlementOffered, CityOffered, SpyOffered, MoveOffered;

        public HumanSeat(UnityPlayerController ui, GameRoot root)
        {
            this.ui = ui;
            this.root = root;
            ui.WhenAnyActionAvailable(this, OnActions);
            ui.WhenAnyActionForLocalPlayerPlayed(this, (action, ev) =>
            {
                // EndsWith matches every rule set's roll action.
                Rolled += Id(action).EndsWith("RollDice") ? 1 : 0;
                Ended += action.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_EndTurn ? 1 : 0;
                Bought += action.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_BuyDevelopmentCard ? 1 : 0;
                Knights += action.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_PlayDevelopmentCard
                    && action.CyrevioGameActionState.AsPlayCard.Card.AsDevelopmentCard.CardType == DevelopmentCardType.Knight ? 1 : 0;
                Progress += action.CommonActionId.CyrevioActionId == CyrevioGameActionId.Cak_PlayProgressCard ? 1 : 0;
                Improved += action.CommonActionId.CyrevioActionId == CyrevioGameActionId.Cak_BuyCityImprovement ? 1 : 0;
                Activated += action.CommonActionId.CyrevioActionId == CyrevioGameActionId.Cak_ActivateKnight ? 1 : 0;
                Chosen += action.CommonActionId.CyrevioActionId == CyrevioGameActionId.Cak_BarbariansChooseProgressCard ? 1 : 0;
                Spied += action.CommonActionId.CyrevioActionId == CyrevioGameActionId.Cak_Spy_SelectCard ? 1 : 0;
                Moved += action.CommonActionId.CyrevioActionId == CyrevioGameActionId.Seafarer_MoveShip ? 1 : 0;
                Traded += Id(action).EndsWith("Trade_Bank") ? 1 : 0;
                Settlements += new[] { "Base_BuildSettlement", "Seafarer_BuildSettlement" }.Contains(Id(action)) ? 1 : 0;
                Cities += new[] { "Base_BuildCity", "Cak_BuildCity" }.Contains(Id(action)) ? 1 : 0;
                // A bank trade giving fewer than four cards used a harbour's ratio, such as 3 or
                // 2.
                Harbour += Id(action).EndsWith("Trade_Bank") && action.CyrevioGameActionState.AsTradeFinish.Offer.Give.GetTotalAmount() < 4 ? 1 : 0;
            });
        }

        static string Id(CommonGameActionState a) => a.CommonActionId.CyrevioActionId.ToString();
        // the places a build offers, or the knights an activation does
        static List<HexGridPosition> Places(CommonGameActionState a) => Id(a) == "Cak_ActivateKnight" ? a.CyrevioGameActionState.AsUsingKnight.PossibleKnights : a.CyrevioGameActionState.AsCandidates?.ValidPositions;
        // how often the numbers of a corner's tiles are rolled (in 36 rolls; twice a tile of a kind none of his buildings stands at); a tile, less his
        // buildings at its corners (the robber kept off his own);
        // an edge, the corner a settlement may stand at that it reaches (twice), or that its corner's next road would reach
        int Yield(HexGridPosition p) => p.PosType == HexGridPositionType.Face ? -HexGridUtil.GetCornersFromFace(p).Count(c => BoardQuery.GetBuildingAtPosition(board, c)?.Piece.OwnedByPlayer == me)
            : p.PosType == HexGridPositionType.Edge ? HexGridLinks.Instance.GetCornerNeighbors(p.AsEdgePos).Max(c => free.Contains(c) ? 2 * Yield(c)
                : HexGridLinks.Instance.GetCornerNeighbors(c.AsCornerPos).Where(free.Contains).Select(Yield).DefaultIfEmpty(0).Max())
            : p.PosType != HexGridPositionType.Corner ? 0 : new[] { p.AsCornerPos.FaceA, p.AsCornerPos.FaceB, p.AsCornerPos.FaceC }
            .Sum(f => BoardQuery.GetValueChipAt(board, f) is PositionedGamePiece chip && chip.Piece.AsValueChip.Value != ValueChipTypes.None
                ? (6 - System.Math.Abs(7 - (int)chip.Piece.AsValueChip.Value)) * (held.Contains(BoardQuery.GetTileAt(f, board).Piece.AsTile.Type) ? 1 : 2) : 0);
        /// <summary>
        /// Reads a private field by name; a missing name makes GetField return null, so this
        /// throws.
        /// </summary>
        public static T Get<T>(object target, string field) => (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);

        // each player's piece on the board stands in GamePieceManager where the game state has it, and no other
        public static void PiecesStandInGamePieceManager(BoardState board)
        {
            // Every piece of the state must have a scene object; the count below compares only
            // scene pieces on the hex grid, so pieces elsewhere are not counted.
            var pieces = new[] { board.GamePiecesBuildings, board.GamePiecesPath, board.GamePiecesUnits, board.GamePiecesWall }.SelectMany(d => d.Values).ToList();
            Assert.All(pieces, p => Assert.NotNull(GamePieceManager.Instance.GetGamePiece(p.Position, p.Piece.Type)));
            Assert.Equal(pieces.Count, GamePieceManager.Instance.GetGamePieces(GamePieceType.Settlement, GamePieceType.City, GamePieceType.Metropol, GamePieceType.Road, GamePieceType.Ship,
                GamePieceType.Wall, GamePieceType.Knight_Weak, GamePieceType.Knight_Strong, GamePieceType.Knight_Mighty).Count(g => g.BoardPosition.CurrentArea == BoardArea.HEX_GRID));
        }

        /// <summary>Each frame: a candidate the candidate controller shows tapped where the camera shows it and the confirm-build
        /// button clicked once the tap selected it; the turn button clicked once it offers what the player wants (the dice,
        /// the end of his turn), the buy-card button and its overlay's confirm button, a card of the card panel tapped twice.</summary>
        public bool ClickTurnButton()
        {
            // Only candidates with an enabled collider can take a tap.
            var shown = tapping ? CyrevioCandidateControllerComponent.Instance.GetCandidates().Where(c => c.GetComponent<BoxCollider>().enabled).ToList() : null;
            // The confirm button enables only after a tap selected a candidate; each confirm
            // counts as a build.
            if (tapping && CyrevioConfirmBuildButton.Instance.IsButtonEnabled)
            {
                tapping = false;
                Built++;
                Menu.Click(CyrevioConfirmBuildButton.Instance.GetComponentInChildren<Button>());
            }
            else if (tapping && shown.Count > 0 && Time.frameCount > tappedAt + 2)
            {
                tappedAt = Time.frameCount;
                // each at the place whose tiles' numbers are rolled most often, his last start settlement (in Cities & Knights his first: a city
                // follows) at a harbour where one is offered that yields nearly as much; in Seafarers at the coast and a ship, till he has moved one
                var target = shown.OrderByDescending(c => Yield(c.GetComponent<CyrevioCandidateComponent>().BoardPosition.HexPosition)
                    + (harbours.Any(h => h.Equals(c.GetComponent<CyrevioCandidateComponent>().BoardPosition.HexPosition)) ? 4 : 0)
                    + (coast.Any(h => h.Equals(c.GetComponent<CyrevioCandidateComponent>().BoardPosition.HexPosition)) || c.GetComponent<CyrevioCandidateComponent>().PieceType == GamePieceType.Ship && !MoveOffered ? 100 : 0)).First();
                StandIn.Tap(CameraController.Instance.controllerCamera.WorldToScreenPoint(target.transform.position));
            }
            if (ship != null && !tapping && Time.frameCount > tappedAt + 2)
            {
                // the ship tapped where the camera shows it: its move candidates then tapped and confirmed
                tappedAt = Time.frameCount;
                // Set so the ship's move candidates are tapped and confirmed on the next frames.
                tapping = true;
                StandIn.Tap(CameraController.Instance.controllerCamera.WorldToScreenPoint(GamePieceManager.Instance.GetGamePiece(ship, GamePieceType.Ship).transform.position));
                ship = null;
            }
            if (improve != null && !tapping && Time.frameCount > tappedAt + 2)
            {
                // the city improvement's category in his build menu tapped where the camera shows it
                var category = Cyrevio.Unity.UI.BuildMenuGenerator.Instance.GetLocalPlayerMenu().GetComponentInChildren<Cyrevio.Unity.UI.BuildCityImprovementComponent>().GetComponentForCategory(improve.Value);
                improve = null;
                tappedAt = Time.frameCount;
                StandIn.Tap(CameraController.Instance.controllerCamera.WorldToScreenPoint(category.transform.position));
            }
            // the progress card's type chosen with the select-progress-card screen's button; a Merchant Fleet's resource with its toggle and confirm
            var progress = ScreenManager.Instance.GetScreen<SelectProgressCardScreen>("SelectProgressCard");
            if (choose != null && progress.IsVisible)
            {
                var refs = progress.screenInstance.GetComponentInChildren<SelectProgressCardReferences>();
                var cards = choose.CyrevioGameActionState.AsChooseProgressCard.ProgressCards;
                choose = null;
                // Chooses Trade if it is offered, else Politics, else Science.
                Menu.Click(cards.TryGetValue(CityImprovementType.Trade, out var t) && t != null ? refs.tradeProgressButton
                    : cards.TryGetValue(CityImprovementType.Politics, out var p) && p != null ? refs.politicsProgressButton : refs.scienceProgressButton);
            }
            var fleet = ScreenManager.Instance.GetScreen<MerchantFleetOverlayScreen>("MerchantFleetOverlayScreen");
            if (fleet.IsVisible && !fleetChosen)
            {
                fleetChosen = true;
                var refs = fleet.screenInstance.GetComponentInChildren<MerchantFleetOverlayReferences>();
                refs.resourceButtons[0].isOn = true;
                Menu.Click(refs.confirmButton);
            }
            // Cleared once the overlay closes, so a later Merchant Fleet is answered again.
            fleetChosen &= fleet.IsVisible;
            // the Spy's card: the first card's button on the choose-card panel
            var spyPanel = Object.FindObjectOfType<Cyrevio.Unity.UI.Cards.ChooseCardPanelController>();
            if (spy && spyPanel.IsShowing)
            {
                spy = false;
                Menu.Click(Get<Button>(spyPanel.GetComponentsInChildren<Cyrevio.Unity.UI.Cards.ChooseCard>().First(), "button"));
            }
            var select = ScreenManager.Instance.GetScreen<SelectPlayerScreen>("SelectPlayer");
            if (selectPlayer && (root.GetActiveMenuState() == "SelectRobPlayer" || root.GetActiveMenuState() == "SelectPlayer") && select.IsVisible)
            {
                selectPlayer = false;
                select.screenInstance.GetComponentInChildren<SelectPlayerReferences>().playerButtons.First(b => b.gameObject.activeSelf && b.Button.interactable).Button.onClick.Invoke();
            }
            // a Master Merchant's player chosen on the select-player screen (his resources then on the trade board), a Commercial Harbor's exchange skipped with its cancel button
            if ((root.GetActiveMenuState() == "MasterMerchant" || root.GetActiveMenuState() == "CommercialHarbor") && select.IsVisible)
            {
                var refs = select.screenInstance.GetComponentInChildren<SelectPlayerReferences>();
                if (root.GetActiveMenuState() == "MasterMerchant")
                    refs.playerButtons.First(b => b.gameObject.activeSelf && b.Button.interactable).Button.onClick.Invoke();
                else
                    Menu.Click(refs.cancelButton);
            }
            if (quickBuild != null && Time.frameCount > tappedAt + 2)
            {
                // the board tapped at the best place the build offers (its quick build trigger; the next of the three best where no entry
                // opened), then the button of the quick build menu's entry for the build
                tappedAt = Time.frameCount;
                // Only an entry that can be built and belongs to the same action as the planned
                // build.
                var entry = !QuickBuildMenu.Instance.IsMenuActive ? null : QuickBuildContainer.Instance.GetComponentsInChildren<QuickBuildEntry>().FirstOrDefault(e =>
                    Get<Candidate>(e, "candidate") is Candidate c && c.canBuild && c.action.CommonActionId.Equals(quickBuild.CommonActionId));
                if (entry != null)
                {
                    quickBuild = null;
                    Built++;
                    Menu.Click(Get<Button>(entry, "entryButton"));
                }
                else if (quickTaps < 2 * System.Math.Min(3, Places(quickBuild).Count))
                    StandIn.Tap(CameraController.Instance.controllerCamera.WorldToScreenPoint(HexGridWorldSpace.GetWorldPosition(Places(quickBuild).OrderByDescending(Yield).ElementAt(quickTaps++ / 2))));
                else
                {
                    quickBuild = null;
                    turnButton = true;
                }
            }
            ClickHud(ref turnButton, ref buyCard);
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
            // an offer that waits on the board: the trade button opens it, its cancel button declines it
            if (DeclineOrOpenBankTrade(board, ref answerOffer, trade != null))
                return true;
            if (trade != null && board.CurrentState == TradeboardStateEnum.BankTrade && tradeStep < 2)
                board.transform.Find((tradeStep == 0 ? "handcardSlots" : "opponentSlots") + (int)trade[tradeStep++]).GetComponent<CardTouchHandler>().OnPointerClick(click);
            // a monopoly's resource type (and the resources a science bonus gives, a Master Merchant's of the player's he holds): the first card of the board's upper line it offers, then OK
            else if ((board.CurrentState == TradeboardStateEnum.SelectResourceType || board.CurrentState == TradeboardStateEnum.ChooseResource || board.CurrentState == TradeboardStateEnum.MasterMerchant) && !board.UiReferences.OkButton.interactable)
                Enumerable.Range(0, 8).Select(i => board.transform.Find("opponentSlots" + i)).First(slot => !slot.GetComponentInChildren<CyrevioGameCardComponent>().Greyedout
                    && (board.CurrentState != TradeboardStateEnum.MasterMerchant || slot.GetComponentInChildren<CyrevioGameCardComponent>().GameCard.Amount > 0)).GetComponent<CardTouchHandler>().OnPointerClick(click);
            else if (board.CurrentState == TradeboardStateEnum.SelectResourceType || board.CurrentState == TradeboardStateEnum.ChooseResource || board.CurrentState == TradeboardStateEnum.MasterMerchant)
                Menu.Click(board.UiReferences.OkButton);
            else if (trade != null && board.CurrentState == TradeboardStateEnum.BankTrade && board.UiReferences.OkButton.interactable)
            {
                trade = null;
                Menu.Click(board.UiReferences.OkButton);
            }
            // Always true, so the caller's loop keeps going on its other conditions.
            return true;
        }

        void OnActions(List<CommonGameActionState> actions, DelayedControllerEvent ev)
        {
            // Cleared on every new set, so an end of turn planned earlier is not clicked into a
            // new decision.
            turnButton = false;
            // his turn's time has run out (on a decision he leaves to the turn timer): the timer plays the rest of the turn
            if (TurnTimer.Instance.CurrentTime >= TurnTimer.Instance.RoundTimer)
                return;
            var mine = ev.CyrevioGameState.Player[ev.PlayerId].Inventory.Resources;
            board = ev.CyrevioGameState;
            me = ev.PlayerId;
            // Places a settlement could stand at in the start phase; edges score by these in
            // Yield.
            free = Cyrevio.GameLogic.Operations.BuildOperations.GetSettlementPositionsStartPhase(me, board);
            // Tile kinds at his buildings' corners; a face without a tile adds None.
            held = new HashSet<TileTypes>(BoardQuery.GetAllBuildingsByPlayer(board, me).SelectMany(b => new[] { b.Position.AsCornerPos.FaceA, b.Position.AsCornerPos.FaceB, b.Position.AsCornerPos.FaceC })
                .Select(f => BoardQuery.GetTileAt(f, board)?.Piece.AsTile.Type ?? TileTypes.None));
            // (a player's button pressed once the screen shows)
            selectPlayer = actions.Any(a => a.CyrevioGameActionState.AsSelectAblePlayers != null);
            if (selectPlayer)
                return;
            // (the Spy's card chosen on its panel)
            spy = actions.Any(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Cak_Spy_SelectCard);
            SpyOffered |= spy;
            if (spy)
                return;
            // a computer player's offer the board holds (one he can't accept is answered by the board itself)
            answerOffer = actions.Any(a => Id(a) == "Trade_HandleOffer") && TradeBoardController.Instance.PendingTradeState == TradeboardStateEnum.Offer;
            if (answerOffer)
                return;
            // the pieces the candidate controller shows candidates for: tapped on the board
            if (actions.Any(a => a.CyrevioGameActionState.AsCandidates != null && new[] { "StartPhase_Build", "BuildFreeRoad", "Robber_Move", "RobberPirat_Move", "BarbariansLoseCity", "Metropol", "ReplaceKnight", "Medicine_BuildCity", "Deserter_BuildKnight" }.Any(Id(a).Contains)
                || new[] { "Merchant", "Engineer", "Bishop", "Intrigue", "Diplomat", "Diplomat_PlaceRoad" }.Any(card => Id(a) == "Cak_PlayProgressCard_" + card) || Id(a) == "Cak_Deserter_SelectKnight"))
            {
                tapping = true;
                // Harbour corners favour only his second start settlement in the base game and
                // both in Cities & Knights.
                harbours = actions.Where(a => Id(a).Contains("StartPhase_BuildSettlement") && (Id(a).StartsWith("Cak") || BoardQuery.GetAllBuildingsByPlayer(ev.CyrevioGameState, ev.PlayerId).Count > 0)).SelectMany(a => a.CyrevioGameActionState.AsCandidates.ValidPositions)
                    .Where(p => BoardQuery.GetHarborAtPosition(ev.CyrevioGameState, p.AsCornerPos) != null).ToList();
                // (Seafarers: his last start settlement at the coast, a ship beside it, to move later)
                coast = actions.Where(a => Id(a) == "Seafarer_StartPhase_BuildSettlement" && BoardQuery.GetAllBuildingsByPlayer(ev.CyrevioGameState, ev.PlayerId).Count > 0).SelectMany(a => a.CyrevioGameActionState.AsCandidates.ValidPositions)
                    .Where(p => new[] { p.AsCornerPos.FaceA, p.AsCornerPos.FaceB, p.AsCornerPos.FaceC }.Any(f => BoardQuery.GetTileAt(f, ev.CyrevioGameState)?.Piece.AsTile.Type == TileTypes.Water)).ToList();
                return;
            }
            // (the progress card's type chosen on its screen, the Merchant Fleet's resource on its overlay, a monopoly's on the trade board, a Master Merchant's and Commercial Harbor's player on theirs)
            choose = actions.FirstOrDefault(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Cak_BarbariansChooseProgressCard) ?? choose;
            ChooseOffered |= choose != null;
            // These are answered in ClickTurnButton, through their screens or the trade board.
            if (choose != null || actions.Any(a => new[] { "Cak_PlayProgressCard_MerchantFleet", "Cak_PlayProgressCard_ResourceMonopoly", "Cak_PlayProgressCard_TradeMonopoly", "Cak_PlayProgressCard_MasterMerchant", "Cak_PlayProgressCard_CommercialHarbor" }.Contains(Id(a))))
                return;
            // (Seafarers) a ship moved once a game, one that can move to another place
            var move = actions.FirstOrDefault(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Seafarer_MoveShip);
            // MoveOffered is set once and never cleared, so a ship is moved at most once a game.
            if (move != null && !MoveOffered && move.CyrevioGameActionState.AsMoveShip.PossibleMovePositionsPerShip.Any(p => p.Value.Count > 0))
            {
                MoveOffered = true;
                ship = move.CyrevioGameActionState.AsMoveShip.PossibleMovePositionsPerShip.First(p => p.Value.Count > 0).Key;
                return;
            }
            // bank trades on the trade board before he builds, for what he lacks of what he saves for
            var bank = actions.FirstOrDefault(a => Id(a).EndsWith("Trade_Bank"));
            var types = new[] { BaseResourceType.Brick, BaseResourceType.Lumber, BaseResourceType.Wool, BaseResourceType.Grain, BaseResourceType.Ore };
            // (his first settlement where his roads or ships reach a place, his first city, a road toward a place; then a city where a settlement of
            // his stands, else a settlement, else a road), with a resource he holds the ratio of to spare
            bool place = Cyrevio.GameLogic.Operations.BuildOperations.GetSettlementPositions(me, board).Concat(Cyrevio.GameLogic.Operations.BuildOperations.GetSettlementPositionsFromShipRoads(me, board)).Any(),
                settled = BoardQuery.GetAllBuildingOfTypeAndPlayer(board, me, GamePieceType.Settlement).Count > 0;
            // The piece he saves for: the first settlement if there is a place, else the first
            // city if he has a settlement, else a road; then a city where he has a settlement,
            // else a settlement where there is a place, else a road.
            var cost = Cyrevio.GameLogic.Operations.InventoryOperations.GetBuildCostsForCostType(place && Settlements == 0 ? CyrevioBuildCostType.Base_Settlement
                : settled && Cities == 0 ? CyrevioBuildCostType.Base_City : !place && Settlements == 0 ? CyrevioBuildCostType.Base_Road
                : settled ? CyrevioBuildCostType.Base_City : place ? CyrevioBuildCostType.Base_Settlement : CyrevioBuildCostType.Base_Road, board);
            // (what he holds beyond it pays for another piece or a card)
            System.Func<CardBundleModel, bool> beyond = price => types.All(t => mine.GetAmount(t) - cost.GetAmount(t) >= price.GetAmount(t));
            var ratio = bank?.CyrevioGameActionState.AsTradeInit.Ratio;
            // A resource is spare only if the ratio is left after paying for the saved piece.
            var spare = types.Where(t => ratio != null && mine.GetAmount(t) - cost.GetAmount(t) >= ratio.GetAmount(t)).ToList();
            var lacking = types.Where(t => mine.GetAmount(t) < cost.GetAmount(t)).ToList();
            if (bank != null && spare.Count > 0 && lacking.Count > 0)
            {
                // the trade board's cards: a harbour's resource first, then the bank's four
                HarbourOffered |= spare.Any(t => ratio.GetAmount(t) < 4);
                // false sorts before true. Before any harbour trade (Harbour 0), a harbour
                // resource gives false and comes first; after one, it gives true and the bank's
                // four comes first.
                var give = spare.OrderBy(t => ratio.GetAmount(t) < 4 == Harbour > 0).First();
                // Wants the lacking resource he holds fewest of.
                trade = new[] { give, lacking.OrderBy(t => mine.GetAmount(t)).First() };
                tradeStep = 0;
                return;
            }
            // a piece built or a knight activated with the quick build menu, at its best place
            // (a city first, then a settlement; another piece only with what he holds beyond what he saves for; a ship to move while he has none)
            var build = actions.Where(a => (Id(a).Contains("Build") || Id(a) == "Cak_ActivateKnight") && Places(a)?.Count > 0
                && (Id(a).Contains("StartPhase") || a.CyrevioGameActionState.AsResourceCosts == null || mine.Contains(a.CyrevioGameActionState.AsResourceCosts)
                && (Id(a).EndsWith("_BuildCity") || Id(a).EndsWith("_BuildSettlement") || Id(a) == "Seafarer_BuildShip" && BoardQuery.GetAllShipsByPlayer(board, me).Count == 0 || types.All(t => a.CyrevioGameActionState.AsResourceCosts.GetAmount(t) == cost.GetAmount(t))
                || beyond(a.CyrevioGameActionState.AsResourceCosts))))
                .OrderBy(a => Id(a).EndsWith("_BuildCity") ? 0 : Id(a).EndsWith("_BuildSettlement") ? 1 : 2).FirstOrDefault();
            if (build != null)
            {
                ActivateOffered |= Id(build) == "Cak_ActivateKnight";
                CityOffered |= Id(build).EndsWith("_BuildCity");
                SettlementOffered |= Id(build).EndsWith("_BuildSettlement");
                quickBuild = build;
                quickTaps = 0;
                return;
            }
            if (actions.Any(a => Id(a).EndsWith("RollDice")))
            {
                turnButton = true;
                return;
            }
            // a development card bought with the buy-card button, up to five a game; a knight or progress card played once a turn
            if (actions.Any(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_BuyDevelopmentCard) && Bought < 5 && (Settlements > 0 && Cities > 0
                || beyond(Cyrevio.GameLogic.Operations.InventoryOperations.GetBuildCostsForCostType(CyrevioBuildCostType.Base_DevelopmentCard, board))))
            {
                BuyOffered = true;
                buyCard = true;
                return;
            }
            var play = actions.FirstOrDefault(a => (a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_PlayDevelopmentCard
                && a.CyrevioGameActionState.AsPlayCard.Card.AsDevelopmentCard.CardType == DevelopmentCardType.Knight) || a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Cak_PlayProgressCard);
            // At most one card played per turn, keyed by the turn number.
            if (play != null && playedInTurn != ev.CyrevioGameState.Match.TurnNumber)
            {
                KnightOffered |= play.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_PlayDevelopmentCard;
                ProgressOffered |= play.CommonActionId.CyrevioActionId == CyrevioGameActionId.Cak_PlayProgressCard;
                playedInTurn = ev.CyrevioGameState.Match.TurnNumber;
                // Looks the card up by id in his inventory; the id field depends on whether it is
                // a development card or a progress card.
                playCard = ev.CyrevioGameState.Player[ev.PlayerId].Inventory.Cards.First(c => play.CyrevioGameActionState.AsPlayCard.Card.Id == (c.Type == GameCardType.DevelopmentCard ? c.AsDevelopmentCard.Id : c.AsProgressCard.Id));
                return;
            }
            // a city improvement bought once a turn from his build menu
            var improvement = actions.FirstOrDefault(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Cak_BuyCityImprovement);
            // At most one city improvement per turn.
            if (improvement != null && improvedInTurn != ev.CyrevioGameState.Match.TurnNumber)
            {
                ImproveOffered = true;
                improvedInTurn = ev.CyrevioGameState.Match.TurnNumber;
                improve = improvement.CyrevioGameActionState.AsImprovementCost.Type;
                return;
            }
            if (actions.Any(a => a.CommonActionId.CyrevioActionId == CyrevioGameActionId.Base_EndTurn))
            {
                turnButton = true;
                return;
            }
        }
    }
}
