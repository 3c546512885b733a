using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common.IngameMenu;
using Common.IngameMenu.Screens;
using Common.IngameMenu.ViewControllers;
using Common.Net;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Shop;
using Common.Tutorials;
using Common.Unity;
using Common.Unity.UI;
using Common.Unity.UI.ToolTips;
using Common.Unity.Utilities;
using GameHub;
using GameHub.Screens;
using GameHub.States;
using Player;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using Xunit;

namespace Program.Tests
{
    /// <summary>The in-game menus, the tutorials, the meta tutorial and the shop (part common-client, common-screens half).</summary>
    public class CommonScreensTests
    {
        /// <summary>
        /// The localized text of the key in the current language. The headers are compared with it
        /// rather than with fixed text.
        /// </summary>
        static string Loca(string key)
        {
            return new LString(key).ToString();
        }

        // Job 7: the menu's triggered tutorials (the start's, scenes/GameRoot/TriggeredTutorials.json) on the tutorial
        // screen: the mode select, opened with the main menu's base game button, shows its tutorial, its pages with next
        // and previous, and OK on the last page hides the screen, keeping "never show again"; the scenario select, opened
        // with single player, shows its own; their back buttons return to the mode select, then the main menu. After a
        // restart the mode select shows none and the scenario select its own again.
        [Fact]
        public void TheMenusTriggeredTutorialsShowOnTheTutorialScreenUntilNeverShownAgain()
        {
            // Menu.Exceptions outlives a test, so it is cleared first.
            Menu.Exceptions.Clear();
            var root = GameHubTests.SignedIn();
            var screen = ScreenManager.Instance.GetScreen<TutorialScreen>("Tutorial");
            TutorialReferences refs = null;
            // Sets the flags before each visit so the account owns the base game, then opens the
            // mode select and returns its references.
            System.Func<CommonModeSelectReferences> modeSelect = () =>
            {
                CommonNetworking.Instance.LocalPlayer.Details.ExpansionsFlags = (long)ExpansionsEnum.CyrevioBaseGame;
                Menu.Click(ScreenManager.Instance.GetScreen<GameStartPanel>("GameStartPanel").screenInstance.GetComponentInChildren<GameStartReferences>().gameButtons[0].GetComponent<Button>());
                Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "CyrevioModeSelect", 300));
                return ScreenManager.Instance.GetScreen<CommonModeSelectScreen>("CommonModeSelect").screenInstance.GetComponentInChildren<CommonModeSelectReferences>();
            };
            // The scenario select's tutorial is closed with "never show again" off, so it shows
            // again after the restart.
            System.Action<CommonModeSelectReferences> scenarioSelect = mode =>
            {
                Menu.Click(mode.singleplayerButton.button);
                Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "CyrevioScenarioSelect" && screen.IsVisible, 300));
                refs = screen.screenInstance.GetComponentInChildren<TutorialReferences>(true);
                Assert.Equal(Loca("tutorial_scenarioselection_header"), refs.header.text);
                refs.neverShowAgainToggle.isOn = false;
                Menu.Click(refs.okButton);
                Assert.True(StandIn.RunUntil(() => !screen.IsVisible, 60));
            };

            var modes = modeSelect();
            // The tutorial screen can come a few frames after the mode select.
            Assert.True(StandIn.RunUntil(() => screen.IsVisible, 60));
            refs = screen.screenInstance.GetComponentInChildren<TutorialReferences>(true);
            Assert.Equal(Loca("tutorial_multiplayer_header"), refs.header.text);
            // On the first page of two there is no previous button and no OK; OK shows only on the
            // last page.
            Assert.False(refs.previousButton.gameObject.activeSelf);
            Assert.False(refs.okButton.gameObject.activeSelf);
            Menu.Click(refs.nextButton);
            Assert.Equal(Loca("tutorial_multiplayer_modes_header"), refs.header.text);
            Assert.True(refs.okButton.gameObject.activeSelf);
            Menu.Click(refs.previousButton);
            Assert.Equal(Loca("tutorial_multiplayer_header"), refs.header.text);
            Menu.Click(refs.nextButton);
            // "Never show again" on: after the restart the mode select shows no tutorial.
            refs.neverShowAgainToggle.isOn = true;
            Menu.Click(refs.okButton);
            Assert.True(StandIn.RunUntil(() => !screen.IsVisible, 60));
            scenarioSelect(modes);
            // the scenario select's back button: the mode select, whose back button: the main menu
            GameHubTests.Back<CommonScenarioSelectScreen>(root, "CommonScenarioSelect", "CyrevioModeSelect");
            GameHubTests.Back<CommonModeSelectScreen>(root, "CommonModeSelect", "Main");

            // The reset and a new first scene act as a restart; only what the tutorial kept
            // outlives it.
            StandIn.Reset();
            root = FirstScene.Build();
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Login", 600));
            Menu.Click(ScreenManager.Instance.GetScreen<LoginScreen>("Login").screenInstance.GetComponentInChildren<LoginReferences>().deviceLoginButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Main" && !UnityGameBase.Game.Instance.sceneTransition.IsLoading, 600));
            screen = ScreenManager.Instance.GetScreen<TutorialScreen>("Tutorial");
            modes = modeSelect();
            // 30 frames are run whatever happens, long enough for the mode select's tutorial to
            // appear if it still would.
            StandIn.RunUntil(() => false, 30);
            Assert.False(screen.IsVisible);
            scenarioSelect(modes);
            Assert.Empty(Menu.Exceptions);
            StandIn.Reset();
        }

        // Job 12: a new user signed in with the device opens the shop with the main menu's shop button: its categories
        // and the coins come from the service (a product's tooltip, see below; its back button closes it over the main menu); a product chosen shows its info, and buying it asks him to log in
        // (WannaLogin). Signed in with his account, coins bought come back unpaid from the billing stand-in, and a
        // booster bought with coins is refused by the service (he has none): nothing is bought; the mode select's buy-expansion
        // overlay opens the shop on the base game's product. No exception logged.
        [Fact]
        public void TheShopOfTheMainMenuShowsItsProductsAndSellsNothingUnpaid()
        {
            TestRun.FreshInstall();
            StandIn.Reset();
            var exceptions = new List<string>();
            // (and a product's picture the shop failed to load)
            Application.LogCallback log = (message, stack, type) => { if (type == LogType.Exception || message.StartsWith("Failed loading")) exceptions.Add(message + stack); };
            Application.logMessageReceived += log;
            var root = FirstScene.Build();
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Login", 600));
            var login = ScreenManager.Instance.GetScreen<LoginScreen>("Login").screenInstance.GetComponentInChildren<LoginReferences>();
            login.deviceLoginButton.onClick.Invoke();
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Main" && !UnityGameBase.Game.Instance.sceneTransition.IsLoading, 600));
            var shop = ScreenManager.Instance.GetScreen<ShopScreen>("ShopScreen");
            var refs = shop.gameObject.GetComponentInChildren<ShopReferences>(true);
            System.Func<ProductUIEntry[]> products = () => refs.productsPanel.GetComponentsInChildren<ProductUIEntry>();
            // Sets the private toggle. Product and category entries both have a "toggle" field, so
            // it serves both.
            System.Action<Component> choose = entry => ((Toggle)entry.GetType().GetField("toggle", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(entry)).isOn = true;
            System.Action open = () =>
            {
                ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu").screenInstance.GetComponentInChildren<MainMenuReferences>().shopButton.onClick.Invoke();
                StandIn.Frame(); // the shop comes in over the frame (its products of a former visit go)
                Assert.True(StandIn.RunUntil(() => shop.IsVisible && products().Length > 0, 120));
            };

            open();
            // The categories in the shop's order. The first, coins, is the one shown on opening.
            Assert.Equal(new[] { ProductCategoryEnum.Coins, ProductCategoryEnum.Booster, ProductCategoryEnum.Bundle, ProductCategoryEnum.Expansion },
                System.Array.ConvertAll(refs.categoriesPanel.GetComponentsInChildren<ProductCategoryUIEntry>(), c => c.Category));
            Assert.Equal(new[] { "500 Coins", "1200 Coins" }, System.Array.ConvertAll(products(), e => e.Product.Name));
            // job 13, the tooltip option: with tooltips on, a product's tooltip shows its description while the pointer is on
            // it (on a phone at once); with them off, none shows
            var tooltip = ScreenManager.Instance.GetScreen<ToolTipScreen>("ToolTipWithHeadlineAndArrow");
            // The product's tooltip component is read from a private field of the entry.
            var hover = (ToolTipComponentUI)typeof(ProductUIEntry).GetField("tooltip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(products()[0]);
            var pointer = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            hover.OnPointerEnter(pointer);
            Assert.True(StandIn.RunUntil(() => tooltip.IsVisible, 10));
            Assert.Equal("500 coins to spend in the shop.", tooltip.gameObject.GetComponentInChildren<ToolTipReferences>(true).text.text);
            hover.OnPointerExit(pointer);
            // Leaving the pointer hides the tooltip at once, without a frame.
            Assert.False(tooltip.IsVisible);
            // (switched off with the options' tooltip toggle: the shop left with its back button, the player menu's options
            // button, the options' close button)
            refs.backButtons.Single().onClick.Invoke();
            Assert.True(StandIn.RunUntil(() => !shop.IsVisible, 60));
            Assert.Equal("Main", root.GetActiveMenuState());
            GameHubTests.PlayerMenu(root);
            ScreenManager.Instance.GetScreen<PlayerMainScreen>("PlayerMainScreen").screenInstance.GetComponentInChildren<PlayerMainReferences>().optionsButton.onClick.Invoke();
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Option", 60));
            var options = ScreenManager.Instance.GetScreen<OptionScreen>("Option").screenInstance.GetComponentInChildren<OptionReferences>();
            options.tooltips.isOn = false;
            options.closeButton.onClick.Invoke();
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "PlayerMain", 60));
            open();
            // Read again because the products are built anew each time the shop opens.
            hover = (ToolTipComponentUI)typeof(ProductUIEntry).GetField("tooltip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(products()[0]);
            hover.OnPointerEnter(pointer);
            // Two frames give the tooltip time to show; with tooltips off it must not.
            StandIn.Frame();
            StandIn.Frame();
            Assert.False(tooltip.IsVisible);
            hover.OnPointerExit(pointer);

            choose(products()[0]);
            Assert.Equal("500 Coins", refs.shopInfobox.headlineText.text);
            Assert.Equal("500 coins to spend in the shop.", refs.shopInfobox.contentText.text);
            refs.buyProductButton.onClick.Invoke();
            // A device user has no account to pay with, so buying asks him to log in.
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "WannaLogin", 60));

            System.Func<BaseOverlayReferences> overlay = () => System.Array.Find(Object.FindObjectsOfType<CommonConfirmOverlayScreen>(), o => o.IsVisible)?.screenInstance.GetComponentInChildren<BaseOverlayReferences>(true);
            Assert.True(StandIn.RunUntil(() => overlay() != null, 60));
            overlay().confirmButton.onClick.Invoke();
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Login", 60));
            login.emailInput.text = "ann@example.org";
            login.passwordInput.text = "secret1";
            login.loginButton.onClick.Invoke();
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Main", 300));
            open();
            choose(products()[0]);
            refs.buyProductButton.onClick.Invoke();
            var purchase = ScreenManager.Instance.GetScreen<ShopPurchaseOverlayScreen>("ShopPurchaseOverlayScreen").screenInstance.GetComponentInChildren<ShopPurchaseOverlayReferences>();
            purchase.acceptToggle.isOn = true;
            purchase.acceptButton.onClick.Invoke();
            // 30 frames run whatever happens; no ticker means no purchase was announced.
            StandIn.RunUntil(() => false, 30);
            Assert.False(MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.IsShowingTicker);

            int refused = 0;
            // Counts the errors the service sends back.
            CommonNetworking.Instance.GameSparksSender.ErrorEvent += error => refused++;
            choose(System.Array.Find(refs.categoriesPanel.GetComponentsInChildren<ProductCategoryUIEntry>(), c => c.Category == ProductCategoryEnum.Booster));
            Assert.True(StandIn.RunUntil(() => products().Length > 0 && products()[0].Product.Category == ProductCategoryEnum.Booster, 60));
            choose(products()[0]);
            refs.buyProductButton.onClick.Invoke();
            Assert.True(StandIn.RunUntil(() => overlay() != null, 60));
            overlay().confirmButton.onClick.Invoke();
            // Exactly one refusal, for the booster bought with coins he does not have.
            Assert.True(StandIn.RunUntil(() => refused == 1, 60));
            StandIn.RunUntil(() => false, 30);
            Assert.False(MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.IsShowingTicker);
            // He still has no coins, and no product is marked bought.
            Assert.Equal(0, CommonNetworking.Instance.LocalPlayer.Details.GoldAmount);
            Assert.All(products(), e => Assert.False(e.Product.AlreadyBought));

            // the base game for a player without it: single player tapped in the mode select (the avatar button leaves the
            // shop, the main menu's base game button), the buy-expansion overlay's confirm opens the shop on its product
            GameHubTests.PlayerMenu(root);
            Menu.Click(ScreenManager.Instance.GetScreen<GameStartPanel>("GameStartPanel").screenInstance.GetComponentInChildren<GameStartReferences>().gameButtons[0].GetComponent<Button>());
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "CyrevioModeSelect", 300));
            Menu.Click(ScreenManager.Instance.GetScreen<CommonModeSelectScreen>("CommonModeSelect").screenInstance.GetComponentInChildren<CommonModeSelectReferences>().singleplayerButton.button);
            Assert.True(StandIn.RunUntil(() => overlay() != null, 60));
            overlay().confirmButton.onClick.Invoke();
            // The shop opens on the base game's product, in the expansion category.
            Assert.True(StandIn.RunUntil(() => shop.IsVisible && refs.shopInfobox.headlineText.text == "Cyrevio", 120));
            Assert.Equal(ProductCategoryEnum.Expansion, products()[0].Product.Category);
            Assert.Equal(4, products().Length); // (the mobile panel has no pages: it shows each of the category's products)
            // Unhooked before the check so that later logging does not land in this list.
            Application.logMessageReceived -= log;
            Assert.Empty(exceptions);
            StandIn.Reset();
        }

        // Job 7: naming the player through the meta tutorial: a new user signed in with the Login screen's device button
        // reaches the meta tutorial's name screen with the main menu's name button (a device player has no name); it takes the name
        // he types (a name too short gives no OK but the code's error), sends it to the online service, it comes back
        // with the account, and the main menu shows; logged out and signed in with the device again, another account
        // signed in in between, he keeps it.
        [Fact]
        public void TheMetaTutorialNamesThePlayerThroughTheOnlineService()
        {
            Menu.Exceptions.Clear();
            var root = GameHubTests.SignedIn();
            Menu.Click(ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu").screenInstance.GetComponentInChildren<MainMenuReferences>().playernameButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "MetaTutorialNamePlayerState", 600));
            var refs = ScreenManager.Instance.GetScreen<MetaTutorialNamePlayerScreen>("MetaTutorialNamePlayer").screenInstance.GetComponentInChildren<MetaTutorialNamePlayerReferences>(true);

            // One character is too short: no OK, and the error shows.
            refs.nameInput.text = "A";
            Assert.False(refs.button.interactable);
            Assert.True(refs.errorHighlight.activeSelf);
            refs.nameInput.text = "Hildegard";
            Assert.True(refs.button.interactable);
            Menu.Click(refs.button);

            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Main", 600));
            Assert.Equal("Hildegard", CommonNetworking.Instance.LocalPlayer.Details.Name);

            // logged out with the player menu's log-in/out button and signed in with the device again, he keeps his name
            GameHubTests.PlayerMenu(root);
            Menu.Click(ScreenManager.Instance.GetScreen<PlayerMainScreen>("PlayerMainScreen").screenInstance.GetComponentInChildren<PlayerMainReferences>().loginButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Login", 600));
            // (another account, never registered here, signed in with its e-mail in between: its name the e-mail)
            Assert.Equal("bob@example.org", GameHubTests.EmailSignIn(root, "bob@example.org"));
            GameHubTests.LogOut(root);
            Menu.Click(ScreenManager.Instance.GetScreen<LoginScreen>("Login").screenInstance.GetComponentInChildren<LoginReferences>().deviceLoginButton);
            // Waits for the account to be online as well, so that the name read is the one from
            // the service.
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Main" && CommonNetworking.Instance.Authentication.IsOnline, 600));
            // The device account keeps the name given through the meta tutorial.
            Assert.Equal("Hildegard", CommonNetworking.Instance.LocalPlayer.Details.Name);
            Assert.Empty(Menu.Exceptions);
            StandIn.Reset();
        }

        // a slider pressed, dragged to the value and let go, as the event system passes it on
        internal static void Drag(UnityEngine.UI.Slider slider, float value)
        {
            var pointer = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            slider.OnPointerDown(pointer);
            slider.value = value;
            slider.OnPointerUp(pointer);
            // One frame so that the slider's listeners run.
            StandIn.Frame();
        }

        // The in-game menu: a single player Cyrevio game chosen with the menu's buttons registers the in-game menu states as
        // GameRoot's AddCyrevioStates sets them (the buy-card button and its overlay: the job tests). Job 13: the in-game options' button, then their expand
        // button shows the tabs (options, almanac, quit), whose toggles open their panels (the options', the almanac's, the
        // options' again), where the sound slider sets the sound volume; the almanac's tab again: a category of its contents shows its
        // entries' text. Job 10: in their chat, a whisper to an opponent ("/w" and his name) and a message send the message to him. No
        // exception is logged.
        [Fact]
        public void TheIngameOptionsAndChatOpenWithTheGamesButtons()
        {
            var root = Menu.SignedIn(ExpansionsEnum.CyrevioBaseGame);
            Menu.StartSingleplayer(root, "Cyrevio");
            // Every name of CyrevioMenuStates must have a registered state.
            Assert.All(System.Enum.GetNames(typeof(CyrevioMenuStates)), state => Assert.NotNull(root.ScreenStateMachine.GetState(state)));

            System.Func<object, string, object> get = (target, field) => target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
            Menu.Click((Button)get(Object.FindObjectOfType<Common.IngameMenu.IngameOptions.IngameOptionsButton>(), "button"));
            var options = ScreenManager.Instance.GetScreen<Common.IngameMenu.IngameOptions.IngameOptionsScreen>("IngameOptions");
            var refs = options.screenInstance.GetComponentInChildren<Common.IngameMenu.IngameOptions.IngameOptionsReferences>();
            // The tabs are hidden until the expand button is clicked.
            Assert.False(refs.optionsPanel.Toggle.gameObject.activeInHierarchy);
            Menu.Click(refs.mobileExpandOptions.ExpandButton);
            Assert.All(new Common.IngameMenu.IngameOptions.BaseIngameOptionsPanel[] { refs.optionsPanel, refs.almanacPanel, refs.quitGamePanel }, tab => Assert.True(tab.Toggle.gameObject.activeInHierarchy));
            // The options' tab twice, to check that switching back to a panel works.
            foreach (var tab in new Common.IngameMenu.IngameOptions.BaseIngameOptionsPanel[] { refs.optionsPanel, refs.almanacPanel, refs.optionsPanel })
            {
                tab.Toggle.isOn = true;
                Assert.Equal(tab.ScreenState, options.CurrentState);
            }
            Drag((UnityEngine.UI.Slider)get(refs.optionsPanel, "soundSlider"), 0.3f);
            // The slider's value is taken over as the volume unchanged: 0.3 gives 0.3.
            Assert.Equal(0.3f, ((CyrevioUniverseGameOptions)UnityGameBase.Game.Instance.gameOptions).CurrentSoundVolume);
            // the almanac's tab: a category of its contents toggled shows its entries' text
            refs.almanacPanel.Toggle.isOn = true;
            var category = refs.almanacPanel.GetComponentsInChildren<AlmanacTableOfContentsEntry>().First();
            // One frame after the almanac opens, before the category is toggled.
            StandIn.Frame();
            ((Toggle)get(category, "toggle")).isOn = true;
            var almanac = Assert.Single(refs.almanacPanel.GetComponentsInChildren<AlmanacTextPanel>());
            Assert.True(StandIn.RunUntil(() => almanac.IsShowing && category.Category.Entries.All(e => almanac.GetComponentsInChildren<AlmanacTextEntry>().Any(t => t.Entry == e)), 300));

            var sent = new List<string>();
            // Keeps the networking's outgoing request lines, which carry the chat's request data.
            Application.LogCallback log = (text, trace, type) => { if (text.StartsWith("GS: SEND")) sent.Add(text); };
            Application.logMessageReceived += log;
            // "/w" and the opponent's name set the whisper target; the next message goes to him.
            foreach (string message in new[] { "/w " + PlayerCollection.Instance.GetOpponentPlayerDetails()[0].Name, "good game!" })
            {
                ((InputField)get(refs.chatPanel, "input")).text = message;
                Menu.Click((Button)get(refs.chatPanel, "sendButton"));
                StandIn.Frame();
            }
            Application.logMessageReceived -= log;
            // One sent request must carry the send-to-player key, the opponent's id and the text.
            Assert.Contains(sent, r => r.Contains("CHAT_SEND_TO_PLAYER_ID") && r.Contains(PlayerCollection.Instance.GetOpponentPlayerDetails()[0].Id) && r.Contains("good game!"));
            Assert.Empty(Menu.Exceptions);
            StandIn.Reset();
        }
    }
}
