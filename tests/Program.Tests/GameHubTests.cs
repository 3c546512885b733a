using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common.GameLogic.Model;
using Common.Net;
using Common.Unity;
using GameSparks.Core;
using GameHub.Screens;
using UnityEngine;
using UnityGameBase.Core.XUI;
using Xunit;

namespace Program.Tests
{
    /// <summary>The menu hub and GameRoot (part gamehub).</summary>
    public class GameHubTests
    {
        // Job 2: a player signed in with the device opens the player menu with the avatar button and taps Mail: WannaLogin
        // asks, and its Yes opens the Login state, which stays; an e-mail without its password is refused with the code's
        // own error; it takes the e-mail and password typed on its screen, signs in through the online layer and the service stand-in, and goes on to the main menu;
        // at the next start he is signed in again and goes on to the main menu without typing.
        [Fact]
        public void TheLoginStateSignsInAndGoesOnToTheMainMenu()
        {
            GameRoot root = SignedIn();
            PlayerMenu(root);
            Click(Refs<GameHub.PlayerMainScreen, GameHub.PlayerMainReferences>("PlayerMainScreen").mailButton);
            Assert.True(StandIn.RunUntil(() => Overlay() != null, 60));
            Click(Overlay().confirmButton);
            StandIn.RunUntil(() => false, 30);
            Assert.Equal("Login", root.GetActiveMenuState());

            var refs = Refs<LoginScreen, LoginReferences>("Login");
            refs.emailInput.text = "ann@example.org";
            // without the password the service refuses: the screen shows the code's own error and the state stays
            refs.passwordInput.text = "";
            refs.loginButton.onClick.Invoke();
            Assert.True(StandIn.RunUntil(() => refs.hintText.text.Length > 0, 60));
            Assert.Equal(new Error(ErrorCode.AccountDoesntExistOrWrongPassword).Description, refs.hintText.text);
            Assert.True(refs.hintPasswordHighlight.activeSelf);
            Assert.Equal("Login", root.GetActiveMenuState());
            refs.passwordInput.text = "secret1";
            refs.loginButton.onClick.Invoke();

            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Main", 300));
            Assert.Equal(AuthenticationType.Credentials, CommonNetworking.Instance.Authentication.AuthType);
            Assert.Equal("ann@example.org", GameHub.States.LoginState.LastLoginEmail);

            // at the next start on this install (the avatar items' catalogue kept) he is signed in again without typing
            Assert.True(StandIn.RunUntil(() => CommonNetworking.Instance.LocalPlayer.AvatarContent.AreItemsLoaded, 300));
            StandIn.Reset();
            root = Player.FirstScene.Build();
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Main" && CommonNetworking.Instance.Authentication.IsOnline, 600));
            Assert.Equal("ann@example.org", CommonNetworking.Instance.LocalPlayer.Details.Id);
            Assert.Empty(exceptions);
            StandIn.Reset();
        }

        // Job 10, a new account: registered from the Login screen (Register, whose back button shows the Login again, then the code on RegisterStep2), the menu's
        // chat sends a whisper's request for the player named; the player menu's Friends opens the friends, whose add-friend search asks the online layer for the name typed, and its
        // Guilds opens the guilds, which ask for the guild list (by member count, and by Elo with its Elo toggle); the service stand-in holds no such script, so each
        // answer is the code's own error. Each screen's back button returns to the player menu.
        [Fact]
        public void FriendsAndGuildsOfANewAccountAskTheOnlineLayer()
        {
            GameRoot root = Started();
            Click(Refs<LoginScreen, LoginReferences>("Login").registerButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Register", 60));
            Back<RegisterScreen>(root, "Register", "Login");
            Click(Refs<LoginScreen, LoginReferences>("Login").registerButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Register", 60));
            var register = Refs<RegisterScreen, RegisterReferences>("Register");
            register.inputEmail.text = "ann@example.org";
            register.inputPassword.text = register.inputPasswordRepeat.text = "secret12";
            register.inputUsername.text = "Ann";
            Click(register.registerButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "RegisterStep2", 60));
            var activate = Refs<RegisterStep2Screen, RegisterStep2References>("RegisterStep2");
            activate.inputCode.text = "1234";
            Click(activate.activateButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Main", 60));
            Assert.Equal(AuthenticationType.Credentials, CommonNetworking.Instance.Authentication.AuthType);
            // logged out and signed in with his e-mail, the menu shows the name he registered with
            LogOut(root);
            Assert.Equal("Ann", EmailSignIn(root, "ann@example.org"));
            int answered = 0;
            CommonNetworking.Instance.GameSparksSender.ErrorEvent += e => answered++;

            // the menu's chat: the whisper command typed and sent with its send button asks for the player of that name
            var sent = new List<string>();
            Application.LogCallback log = (text, trace, type) => { if (text.StartsWith("GS: SEND")) sent.Add(text); };
            Application.logMessageReceived += log;
            Assert.True(StandIn.RunUntil(() => !UnityGameBase.Game.Instance.sceneTransition.IsLoading, 600));
            var chat = Refs<Common.Screens.Chat.MainMenuChatScreenMobile, Common.Screens.Chat.ChatReferences>("ChatScreen").chatPanel;
            Get<InputField>(chat, "input").text = "/w Kato";
            Click(Get<Button>(chat, "sendButton"));
            Assert.True(StandIn.RunUntil(() => sent.Any(r => r.Contains("CHAT_GET_PLAYER_ID") && r.Contains("\"Kato\"")), 30));

            PlayerMenu(root);
            Click(Refs<GameHub.PlayerMainScreen, GameHub.PlayerMainReferences>("PlayerMainScreen").friendsButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Friends", 60));
            var friends = Refs<FriendsScreen, FriendsReferences>("Friends");
            Click(friends.addFriendsButton);
            StandIn.RunUntil(() => false, 10);
            int before = answered;
            Ui(() => Get<InputField>(friends.addFriendsPanel, "searchInputField").text = "Bob");
            Assert.True(StandIn.RunUntil(() => answered == before + 1, 60));
            Assert.Empty(exceptions);

            Back<FriendsScreen>(root, "Friends", "PlayerMain");
            before = answered;
            Click(Refs<GameHub.PlayerMainScreen, GameHub.PlayerMainReferences>("PlayerMainScreen").guildButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Guilds" && answered > before, 60));
            // the list asks for the guilds by member count, as its toggle stands; its Elo toggle asks for the Elo ranking
            Assert.Contains(sent, r => r.Contains("GUILD_GET_MEMBER_SORTED_LIST"));
            Ui(() => Get<Toggle>(ScreenManager.Instance.GetScreen<GuildScreen>("GuildScreen").GuildListPanel, "eloToggle").isOn = true);
            Assert.True(StandIn.RunUntil(() => sent.Any(r => r.Contains("GUILD_GET_ELO_SORTED_LIST")), 60));
            Application.logMessageReceived -= log;
            Back<GuildScreen>(root, "GuildScreen", "PlayerMain");
            Assert.Empty(exceptions);
            StandIn.Reset();
        }

        // Job 13: the options (the Login screen's device button, the main menu's avatar button, the player menu's options button):
        // their sound and music sliders, dragged and let go, set the volumes; simple graphics switched: the option is set and the
        // graphics set up again from GameRoot's option set; the anti-aliasing panel's own toggle sets 4x; the credits button shows
        // the credits. The volumes are kept and come back when the program starts again; no exception is logged, the restart included.
        [Fact]
        public void TheOptionsFromThePlayerMenuSetTheVolumesAndGraphicsAndShowTheCredits()
        {
            GameRoot root = SignedIn();
            PlayerMenu(root);
            Click(Refs<GameHub.PlayerMainScreen, GameHub.PlayerMainReferences>("PlayerMainScreen").optionsButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Option", 60));
            CommonScreensTests.Drag(Refs<OptionScreen, OptionReferences>("Option").soundSlider, 0.3f);
            CommonScreensTests.Drag(Refs<OptionScreen, OptionReferences>("Option").musicSlider, 0.6f);
            var options = (CyrevioUniverseGameOptions)UnityGameBase.Game.Instance.gameOptions;
            bool simple = options.ActiveVFXOption;
            int updated = 0;
            System.Action count = () => updated++;
            VFXOptionManager.OnUpdateVFX += count;

            Ui(() => Refs<OptionScreen, OptionReferences>("Option").simpleGraphics.isOn = !simple);
            VFXOptionManager.OnUpdateVFX -= count;
            Assert.Equal(!simple, options.ActiveVFXOption);
            Assert.Equal(1, updated);
            StandIn.Frame();
            Ui(() => Get<List<Toggle>>(Refs<OptionScreen, OptionReferences>("Option").antiAliasingPanel, "antiAliasingEntries")[2].isOn = true);
            Assert.Equal(4, QualitySettings.antiAliasing);

            // the credits button lays out common/credits line by line: headlines (*1, *2), spaces (--), names
            Click(Refs<OptionScreen, OptionReferences>("Option").creditsButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Credits", 60));
            var lines = Refs<CreditsScreen, CreditsScreenReferences>("CreditsScreen").contentRoot.transform.Cast<Transform>().ToList();
            Assert.Equal(9, lines.Count);
            Assert.Equal("Cyrevio Universe", lines[0].GetComponent<LocalizedTextComponent>().text);
            Assert.Equal("Cyrevio", lines[2].GetComponent<LocalizedTextComponent>().text);
            Assert.Equal("Thank you for playing", lines[8].GetComponent<LocalizedTextComponent>().text);

            StandIn.Reset();
            root = Player.FirstScene.Build();
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Login", 600));
            options = (CyrevioUniverseGameOptions)UnityGameBase.Game.Instance.gameOptions;
            Assert.Equal(0.3f, options.CurrentSoundVolume);
            Assert.Equal(0.6f, options.CurrentMusicVolume);
            Assert.Empty(exceptions);
            StandIn.Reset();
        }

        // Job 2, lost password: the Login screen's lost-password button opens it; an empty e-mail gets the code's own hint
        // and the state stays; a valid one sends the reset code through the online layer and goes on to CreateNewPassword,
        // whose back button returns to the lost password, and its back button to the Login.
        [Fact]
        public void LostPasswordChecksTheEmailThenSendsTheResetCode()
        {
            GameRoot root = Started();
            Click(Refs<LoginScreen, LoginReferences>("Login").lostPasswordButton);
            Assert.True(StandIn.RunUntil(() => Shown(root, "LostPassword"), 300));

            var refs = ScreenManager.Instance.GetScreen<LostPasswordScreen>("LostPassword").screenInstance.GetComponentInChildren<LostPasswordReferences>();
            refs.inputEmail.text = "";
            refs.sendButton.onClick.Invoke();
            StandIn.RunUntil(() => false, 30);
            Assert.Equal("LostPassword", root.GetActiveMenuState());
            Assert.True(refs.hintAlert.activeSelf);
            Assert.Equal(new Error(ErrorCode.AccountNameIsNotAnEmail).Description, refs.hintText.text);

            refs.inputEmail.text = "ann@example.org";
            refs.sendButton.onClick.Invoke();
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "CreateNewPassword", 300));
            Assert.Equal("ann@example.org", GameHub.States.CreateNewPasswordState.Email);
            Back<CreateNewPasswordScreen>(root, "CreateNewPassword", "LostPassword");
            Back<LostPasswordScreen>(root, "LostPassword", "Login");
            Assert.Empty(exceptions);
            StandIn.Reset();
        }

        static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        // a click or drag as the EventSystem runs it: an exception in a listener is logged and the frame goes on
        static void Ui(System.Action input)
        {
            try { input(); }
            catch (System.Exception e) { Debug.LogException(e); }
        }

        static void Click(UnityEngine.UI.Button button)
        {
            Ui(button.onClick.Invoke);
        }

        // the exceptions logged (the frame loop and the EventSystem log what a script throws)
        static readonly List<string> exceptions = new List<string>();
        static GameHubTests()
        {
            Application.logMessageReceived += (text, trace, type) => { if (type == LogType.Exception) exceptions.Add(text); };
        }

        static R Refs<S, R>(string screen) where S : BaseScreen where R : Component
        {
            return ScreenManager.Instance.GetScreen<S>(screen).screenInstance.GetComponentInChildren<R>();
        }

        // the screen's back button pressed once it shows: the state it was opened from is active again
        internal static void Back<S>(GameRoot root, string screen, string state) where S : BaseMainMenuScreen
        {
            S back = ScreenManager.Instance.GetScreen<S>(screen);
            Assert.True(StandIn.RunUntil(() => back.IsVisible, 60));
            Click(back.screenInstance.GetComponentInChildren<BaseMainMenuReferences>().backButtons.Single());
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == state, 60));
        }

        // the buttons of the menu's overlay on show
        static BaseOverlayReferences Overlay()
        {
            return Object.FindObjectsOfType<CommonConfirmOverlayScreen>().Where(s => s.IsVisible).Select(s => s.screenInstance.GetComponentInChildren<BaseOverlayReferences>(true)).FirstOrDefault();
        }

        // a game button of the main menu: 0 the base game, 1 Cities & Knights, 2 Seafarers, 3 Rivals
        static void GameButton(int game)
        {
            Click(Refs<GameStartPanel, GameStartReferences>("GameStartPanel").gameButtons[game].GetComponent<Button>());
        }

        // the player menu, opened with the avatar button the main menu shows
        internal static void PlayerMenu(GameRoot root)
        {
            Button avatar = Refs<GameHub.MainMenuScreen, GameHub.MainMenuReferences>("MainMenu").avatarButton;
            Assert.True(avatar.gameObject.activeInHierarchy);
            Click(avatar);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "PlayerMain", 60));
        }

        // logged out with the player menu's log-in/out button (an e-mail player confirms it), in the Login state
        internal static void LogOut(GameRoot root)
        {
            PlayerMenu(root);
            bool confirm = CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Credentials;
            Click(Refs<GameHub.PlayerMainScreen, GameHub.PlayerMainReferences>("PlayerMainScreen").loginButton);
            if (confirm)
            {
                Assert.True(StandIn.RunUntil(() => Overlay() != null, 60));
                Click(Overlay().confirmButton);
            }
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Login", 600));
        }

        // signed in with the e-mail and password typed on the Login screen, in the main menu, which shows his name
        internal static string EmailSignIn(GameRoot root, string email)
        {
            var login = Refs<LoginScreen, LoginReferences>("Login");
            login.emailInput.text = email;
            login.passwordInput.text = "secret12";
            Click(login.loginButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Main" && CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Credentials, 600));
            StandIn.Frame();
            return Refs<GameHub.MainMenuScreen, GameHub.MainMenuReferences>("MainMenu").playerNameText.text;
        }

        // the program started on a fresh install, in the Login state
        static GameRoot Started()
        {
            TestRun.FreshInstall();
            StandIn.Reset();
            exceptions.Clear();
            shown = null;
            GameRoot root = Player.FirstScene.Build();
            root.ScreenStateMachineStateChangeFinishedEvent += state => shown = state.Name;
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Login", 600));
            return root;
        }

        // the state's screen shown: the change to the state finished (the screen's Show calls back once it is in), as the
        // game's own WannaLoginState waits for it; its handlers are set by then
        static string shown;
        static bool Shown(GameRoot root, string state)
        {
            return root.GetActiveMenuState() == state && shown == state;
        }

        // signed in with the Login screen's device button, in the main menu once its loading is done
        internal static GameRoot SignedIn()
        {
            GameRoot root = Started();
            Click(Refs<LoginScreen, LoginReferences>("Login").deviceLoginButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Main" && !UnityGameBase.Game.Instance.sceneTransition.IsLoading, 600));
            return root;
        }

        // Jobs 3 to 5, the set-up: the base game's button of the main menu, single player chosen in the mode select (an
        // account that owns the base game), a scenario started in the scenario select, the options' back button back to
        // it and the scenario started again, the seats filled with the computer players, each with its remove button,
        // one removed and added back from the list its empty seat's add button opens, the turn timer switched on and the
        // victory points raised in the options; their start loads the ingame scene behind the versus screen, where
        // GameRoot hands on to CyrevioGameComponent.StartLogic: the game runs on the chosen scenario with those seats, difficulties, turn
        // timer and victory points, each computer seat with the strategy its character stands for, and the loading is over.
        [Fact]
        public void TheSingleplayerGameChosenInTheMenuIsTheGameTheIngameSceneStarts()
        {
            GameRoot root = SignedIn();

            GameButton(0);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "CyrevioModeSelect", 300));
            var mode = Refs<CommonModeSelectScreen, CommonModeSelectReferences>("CommonModeSelect");
            // without the base game the purchase check stays in force: the state offers the shop and stays
            Click(mode.singleplayerButton.button);
            StandIn.Frame();
            Assert.Equal("CyrevioModeSelect", root.GetActiveMenuState());
            Assert.True(Common.Screens.OverlayGenerator.Instance.IsShowingOverlay(Common.Screens.Overlay.OverlayLayer.WINDOW));
            // the account owns the base game as the service reports it after a purchase
            CommonNetworking.Instance.LocalPlayer.Details.ExpansionsFlags = (long)ExpansionsEnum.CyrevioBaseGame;
            Click(mode.singleplayerButton.button);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "CyrevioScenarioSelect", 300));

            var select = ScreenManager.Instance.GetScreen<CommonScenarioSelectScreen>("CommonScenarioSelect");
            select.GetAllEntries().Single().gameObject.GetComponentInChildren<Toggle>().isOn = true;
            Click(Get<Button>(select.screenInstance.GetComponentInChildren<CommonScenarioSelectReferences>().scenarioRightPanel, "startButton"));
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "CyrevioSingleplayerOptions", 300));

            var options = Refs<CommonSingleplayerOptionsScreen, CommonSingleplayerOptionsReferences>("CommonSingleplayerOptions");
            Click(options.backButtons.Single());
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "CyrevioScenarioSelect" && select.IsVisible, 300));
            // the scenario shows as chosen: tapped off and on again
            var scenario = select.GetAllEntries().Single().gameObject.GetComponentInChildren<Toggle>();
            Assert.True(scenario.isOn);
            scenario.isOn = false;
            scenario.isOn = true;
            Click(Get<Button>(select.screenInstance.GetComponentInChildren<CommonScenarioSelectReferences>().scenarioRightPanel, "startButton"));
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "CyrevioSingleplayerOptions", 300));
            Assert.Equal(Common.Unity.Utilities.MonoBehaviourSingleton<Common.PlayerAccount.Almanac.AlmanacController>.Instance.GetEntryByID("almanac_firstisland").Text, options.specialRulesText.text);
            Assert.Equal(3, options.playersPanel.GetComponentsInChildren<MatchPlayerEntry>().Count(seat => Get<UnityEngine.UI.Button>(seat, "removeButton").gameObject.activeSelf));
            // a computer seat removed, and added back with the list's own entry
            Click(Get<UnityEngine.UI.Button>(options.playersPanel.GetComponentsInChildren<MatchPlayerEntry>().First(seat => Get<UnityEngine.UI.Button>(seat, "removeButton").gameObject.activeSelf), "removeButton"));
            Click(Get<UnityEngine.UI.Button>(options.playersPanel.GetComponentsInChildren<MatchPlayerEntry>().Single(seat => Get<UnityEngine.UI.Button>(seat, "addButton").gameObject.activeSelf), "addButton"));
            MatchSelectPlayerSlot entry = null;
            Assert.True(StandIn.RunUntil(() => (entry = options.selectPlayersPanel.GetComponentsInChildren<MatchSelectPlayerSlot>().FirstOrDefault(e => e.DataObject != null)) != null, 300));
            // the list's first entry takes the click, the first time the list opens: pressed only as a user can, when interactable
            Assert.True(Get<UnityEngine.UI.Button>(entry, "button").IsInteractable());
            Click(Get<UnityEngine.UI.Button>(entry, "button"));
            Assert.True(StandIn.RunUntil(() => options.playersPanel.GetComponentsInChildren<MatchPlayerEntry>().Count(seat => Get<UnityEngine.UI.Button>(seat, "removeButton").gameObject.activeSelf) == 3, 300));
            Ui(() => options.turnTimerToggle.isOn = true);
            Ui(() => options.victoryPointsSlider.value = 2);
            Click(options.startButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "CyrevioIngame" && !UnityGameBase.Game.Instance.sceneTransition.IsLoading, 600));

            var info = ScenarioSetupComponent.Instance.GameInfo;
            var seats = info.SortedPlayerIds;
            Assert.Equal(CommonNetworking.Instance.LocalPlayer.Details.Id, seats[0]);
            var ais = seats.Skip(1).Select(PlayerCollection.Instance.GetAiDetailsById).ToList();
            Assert.Equal(3, ais.Select(ai => ai.Name).Distinct().Count());
            Assert.Contains(entry.DataObject, ais);
            Assert.True(info.UseTurnTimer);
            CommonGameState game = Cyrevio.Unity.Components.CyrevioGameComponent.Instance.CyrevioServer.gameLogic.GameState;
            Assert.Equal("firstisland", game.Id);
            Assert.Equal(12, game.CyrevioGameState.StaticState.VictoryPoints);
            Assert.Equal(seats, game.CommonPlayerStates.OrderBy(p => p.SlotIdx).Select(p => p.CommunicationId));
            for (int seat = 1; seat < 4; seat++)
                Assert.Equal(ais[seat - 1].AiDifficulty, game.CyrevioGameState.Player[seat].AiDifficulty);
            // each computer seat plays the strategy its character stands for, the human seat none
            var strategies = new Dictionary<string, AIStrategy> { { "Siegfried", AIStrategy.KnightForce }, { "Hildegard", AIStrategy.KnightForce },
                { "Nassir", AIStrategy.KnightForce }, { "Vincent", AIStrategy.Revenue }, { "Marianne", AIStrategy.Revenue },
                { "Louis", AIStrategy.Revenue }, { "Lin", AIStrategy.LongestRoad }, { "Jean", AIStrategy.LongestRoad } };
            Assert.Equal(seats.Select(id => strategies.TryGetValue(id.Split('_')[0], out var strategy) ? strategy : (AIStrategy?)null), game.CyrevioGameState.Player.Select(p => p.AiStrategy));
            Assert.Empty(exceptions);
            StandIn.Reset();
        }

        // Job 7: each tutorial (free: no purchase check) chosen with its game's button of the main menu, in the mode
        // select and in the tutorial select (its back button: the mode select again) loads its game from scenarios/tutorials into the ingame scene, the local
        // player in the tutorial's seat 0, and plays the chapter that the scene's IngameTutorialController holds for it:
        // its first page with its hint, its next page, and the game going on as the pages ask (the player's first
        // settlement and road) to the quest that ends the chapter: the dice, which are the tutorial's, rolled with the
        // turn button (its panel and hint, the arrow at the button); the tutorial select then shows the chapter as done;
        // no exception on the way.
        [Theory]
        [InlineData(0, ExpansionsEnum.CyrevioBaseGame, Cyrevio.GameLogic.Model.CyrevioGameRuleId.TutorialBasis)]
        [InlineData(2, ExpansionsEnum.CyrevioSeafarer, Cyrevio.GameLogic.Model.CyrevioGameRuleId.TutorialSf)]
        [InlineData(1, ExpansionsEnum.CyrevioCitiesAndKnights, Cyrevio.GameLogic.Model.CyrevioGameRuleId.TutorialCak)]
        public void ATutorialChosenInTheMenuPlaysItsChapterFromItsFirstPageToItsEnd(int gameButton, ExpansionsEnum expansion, Cyrevio.GameLogic.Model.CyrevioGameRuleId rule)
        {
            GameRoot root = SignedIn();

            GameButton(gameButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState().EndsWith("ModeSelect"), 300));
            string modeSelect = root.GetActiveMenuState();
            System.Action tutorials = () =>
            {
                Click(Refs<CommonModeSelectScreen, CommonModeSelectReferences>("CommonModeSelect").tutorialButton.button);
                Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState().EndsWith("TutorialSelect"), 300));
            };
            // (the tutorial select's back button: the mode select again)
            tutorials();
            Back<CommonTutorialSelectScreen>(root, "CommonTutorialSelect", modeSelect);
            tutorials();
            var entry = ScreenManager.Instance.GetScreen<CommonTutorialSelectScreen>("CommonTutorialSelect").screenInstance.GetComponentInChildren<CommonTutorialSelectReferences>().tutorialPanel.GetComponentInChildren<TutorialEntry>();
            Ui(() => Get<Toggle>(entry, "toggle").isOn = true);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "CyrevioIngame", 600));

            CommonGameState game = Cyrevio.Unity.Components.CyrevioGameComponent.Instance.CyrevioServer.gameLogic.GameState;
            Assert.Equal(rule, game.CyrevioGameState.StaticState.RuleId);
            Assert.Equal(new[] { CommonNetworking.Instance.LocalPlayer.LoggedInUserId }.Concat(CyrevioTutorials.ComputerPlayers), game.CommonPlayerStates.Select(p => p.CommunicationId));
            // the player's moves with a tap on the board's candidates and the confirm-build button, and the turn button, once the tutorial's page is closed
            var ui = Common.GameLogic.Unity.UnityPlayerController.Instance;
            List<CommonGameActionState> offered = null;
            CommonGameActionState rolled = null;
            ui.WhenAnyActionAvailable(this, (actions, delayed) => offered = actions);
            ui.WhenAnyActionPlayed(this, (action, delayed) => rolled = action.CommonActionId.CyrevioActionId.ToString().EndsWith("RollDice") ? action : rolled);
            var screen = ScreenManager.Instance.GetScreen<Common.IngameMenu.Screens.IngameTutorialScreen>("IngameTutorialScreen");
            Assert.True(StandIn.RunUntil(() => screen.IsVisible, 600));
            var tutorial = Get<Common.Tutorials.IngameActionTutorials>(Common.IngameMenu.ViewControllers.IngameTutorialController.Instance, "ingameActionTutorials").UsedTutorial;
            var pages = tutorial.ChapterList.Single(c => c.savegame == rule.ToString()).Tutorials.SelectMany(step => step.pages).Where(page => !string.IsNullOrEmpty(page.headerLoca)).ToList();
            Assert.Equal(new UnityGameBase.Core.Globalization.LString(pages[0].headerLoca).ToString(), screen.IngameRefs.header.text);
            screen.IngameRefs.hintButton.onClick.Invoke();
            Assert.Equal(new UnityGameBase.Core.Globalization.LString(pages[0].tutorialHints.texts[0]).ToString(), screen.IngameRefs.text.text);

            // the quest that ends the chapter asks for the turn button, which the quest finds in the HUD's tutorial references
            var quest = tutorial.ChapterList.Single(c => c.savegame == rule.ToString()).Tutorials.Last().pages.Last();
            Assert.Equal(Common.Tutorials.TutorialAction.QUEST, quest.action);
            var turnButton = Get<Common.Unity.UI.TutorialUiReferences>(Common.Unity.UI.IngameHudController.Instance, "refs").GetUiElement(quest.uiElement).GetComponentInChildren<UnityEngine.UI.Button>();
            Assert.Same(Cyrevio.Unity.UI.Hud.PlayerTurnButton.Instance.GetComponentInChildren<UnityEngine.UI.Button>(), turnButton);
            var shown = new List<string>();
            var quests = new List<string>();
            bool done = StandIn.RunUntil(() =>
            {
                if (screen.IsVisible && screen.IngameRefs.okButton.interactable)
                {
                    if (shown.LastOrDefault() != screen.IngameRefs.header.text)
                        shown.Add(screen.IngameRefs.header.text);
                    screen.IngameRefs.okButton.onClick.Invoke();
                }
                else if (screen.IsVisible && Common.IngameMenu.ViewControllers.IngameTutorialController.Instance.IsQuestEnabled(Common.IngameMenu.ViewControllers.TutorialQuestType.Candidate))
                {
                    // the quest's candidate (the only one left to tap), tapped where the camera shows it, and the confirm-build button
                    var candidate = Cyrevio.Unity.Components.CyrevioCandidateControllerComponent.Instance.GetCandidates().FirstOrDefault(c => c.GetComponent<BoxCollider>().enabled);
                    if (Cyrevio.Unity.UI.Buttons.CyrevioConfirmBuildButton.Instance.IsButtonEnabled)
                        Click(Cyrevio.Unity.UI.Buttons.CyrevioConfirmBuildButton.Instance.GetComponentInChildren<UnityEngine.UI.Button>());
                    else if (candidate != null && Time.frameCount % 3 == 0)
                        StandIn.Tap(Common.Unity.CameraController.Instance.controllerCamera.WorldToScreenPoint(candidate.transform.position));
                    offered = null;
                }
                else if (screen.IsVisible && offered != null)
                {
                    // the quest's panel with its hint, the arrow at the turn button, and the turn button clicked: it rolls
                    // the dice, and the quest's listener ends the quest
                    Assert.True(screen.IngameRefs.questPanel.activeSelf && Common.IngameMenu.ViewControllers.TutorialArrow.Instance.IsEnabled);
                    quests.Add(screen.IngameRefs.questHeader.Key);
                    screen.IngameRefs.hintButton.onClick.Invoke();
                    quests.Add(screen.IngameRefs.text.text);
                    screen.IngameRefs.hintButton.onClick.Invoke();
                    offered = null;
                    Click(turnButton);
                }
                return rolled != null && !screen.IsVisible;
            }, 1200);
            Assert.True(done);
            Assert.Equal(pages.Select(page => new UnityGameBase.Core.Globalization.LString(page.headerLoca).ToString()), shown);
            Assert.Equal(new[] { quest.questHeader, new UnityGameBase.Core.Globalization.LString(quest.tutorialHints.texts[0]).ToString() }, quests);
            Assert.False(Common.IngameMenu.ViewControllers.TutorialArrow.Instance.IsEnabled);
            Assert.Equal(tutorial.GetDiceValues(0), rolled.CyrevioGameActionState.AsBaseRollDice.DiceValues);
            Assert.True(Common.Tutorials.TriggeredTutorials.Instance.GetFinishedTutorialList(expansion)[0]);
            Assert.Empty(exceptions);
            StandIn.Reset();
        }

        // Job 8: the custom match button of the mode select (a named, connected player who owns the base game) opens the
        // custom match, which asks the online layer for a lobby of its game, a custom match of the base game on its
        // scenario hosted by the local player; the service stand-in holds no lobby code, so the answer is the code's own
        // error, and the state leaves the lobby it never entered for the mode select. There the auto match button opens
        // the auto match (its back button: the mode select again), whose start, with four players chosen, sends the matchmaking request for that game. The Rivals
        // mode select's quick match button then sends the quick match's request for its game.
        [Fact]
        public void ACustomMatchAndAnAutoMatchAskTheOnlineLayerForTheirGame()
        {
            GameRoot root = SignedIn();
            CommonNetworking.Instance.LocalPlayer.Details.ExpansionsFlags = (long)ExpansionsEnum.CyrevioBaseGame;
            var errors = new List<ErrorCode>();
            CommonNetworking.Instance.GameSparksSender.ErrorEvent += e => errors.Add(e.Code);

            GameButton(0);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "CyrevioModeSelect", 300));
            var mode = Refs<CommonModeSelectScreen, CommonModeSelectReferences>("CommonModeSelect");
            Click(mode.custommatchButton.button);
            Assert.True(StandIn.RunUntil(() => Shown(root, "CyrevioCustomMatch"), 300));
            MultiplayerGameInformation match = CommonNetworking.Instance.MatchConnecting.GameInfo;
            Assert.Equal(MatchType.CUSTOM_MATCH, match.Match);
            Assert.Equal(new[] { ExpansionsEnum.CyrevioBaseGame }, match.SelectedExpansions);
            Assert.Equal(new[] { "firstisland" }, match.SelectedScenarios);
            Assert.Equal(new[] { CommonNetworking.Instance.LocalPlayer.Details.Id }, match.SortedPlayerIds);

            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "CyrevioModeSelect", 300));
            Assert.Equal(new[] { ErrorCode.Unknown }, errors);
            Assert.False(CommonNetworking.Instance.Lobby.IsInLobby);

            Click(mode.automatchButton.button);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "CyrevioAutoMatch", 300));
            Back<CommonAutoMatchScreen>(root, "CommonAutoMatch", "CyrevioModeSelect");
            Click(mode.automatchButton.button);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "CyrevioAutoMatch", 300));
            var auto = Refs<CommonAutoMatchScreen, CommonAutoMatchReferences>("CommonAutoMatch");
            Click(auto.playersCountButtons[2]);
            Click(auto.startButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Main", 300));
            match = CommonNetworking.Instance.MatchConnecting.GameInfo;
            Assert.Equal(MatchType.AUTO_MATCH, match.Match);
            Assert.Equal(MultiplayerGameInformation.PlayersCountEnum.match_4_players, match.PlayersCount);
            Assert.True(GameHub.Controllers.WaitForMultiplayerGameController.Instance.IsMakingMatch);

            // the Rivals mode select's quick match button sends the quick match's matchmaking request
            var sent = new List<string>();
            Application.LogCallback log = (text, trace, type) => { if (text.StartsWith("GS: SEND")) sent.Add(text); };
            Application.logMessageReceived += log;
            GameButton(3);
            Assert.True(StandIn.RunUntil(() => Shown(root, "RivalsModeSelect"), 300));
            Click(mode.freematchButton.button);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Main" && sent.Any(r => r.Contains("MATCH_REGISTER_FOR_QUICKMATCH")), 300));
            Application.logMessageReceived -= log;
            string quick = sent.Last(r => r.Contains("MATCH_REGISTER_FOR_QUICKMATCH"));
            Assert.Contains("\"matchType\":\"QUICK_MATCH\"", quick);
            Assert.Contains("\"scenarios\":[\"FirstCataner\"]", quick);
            Assert.Empty(exceptions);
            StandIn.Reset();
        }

        // src/Assets/Resources/scenarios/tutorials/<name>.txt, which CommonGameStateSerializer.LoadTutorial reads (the
        // text of the Thrift binary), are made from CyrevioTutorials below:
        //   CYREVIO_WRITE_DATA=1 dotnet test tests/Program.Tests --filter TutorialFiles
        [Fact]
        public void TheTutorialFilesAreMadeFromTheirSource()
        {
            // the program's parts that a game's set-up saves through
            SingleplayerGame.Create(ExpansionsEnum.CyrevioBaseGame, "firstisland", AIDifficulty.Easy);
            foreach (string name in CyrevioTutorials.Names)
            {
                string path = System.IO.Path.Combine(CyrevioRulesData.RepositoryRoot(), "src/Assets/Resources/scenarios/tutorials", name + ".txt");
                Thrift.Utilities.Serializer.CurrentFormat = Thrift.Utilities.Serializer.Format.binary;
                string made = Thrift.Utilities.Serializer.SaveAsText(CyrevioTutorials.Build(name));
                if (System.Environment.GetEnvironmentVariable("CYREVIO_WRITE_DATA") == "1")
                    System.IO.File.WriteAllText(path, made);
                Assert.Equal(made, System.IO.File.ReadAllText(path));
            }
            StandIn.Reset();
        }

        // the player menu's almanac: a category chosen in its contents shows that category's entries, and none of the others
        [Fact]
        public void TheAlmanacShowsTheEntriesOfTheChosenCategoryOnly()
        {
            GameRoot root = SignedIn();
            Assert.True(StandIn.RunUntil(() => Common.Unity.Utilities.MonoBehaviourSingleton<Common.PlayerAccount.Almanac.AlmanacController>.Instance.Almanac != null, 300));
            PlayerMenu(root);
            Click(Refs<GameHub.PlayerMainScreen, GameHub.PlayerMainReferences>("PlayerMainScreen").almanacButton);
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Almanac", 60));
            Ui(() => Refs<AlmanacScreen, AlmanacReferences>("AlmanacScreen").cyrevioToggle.isOn = true);
            var almanac = ScreenManager.Instance.GetScreen<AlmanacScreen>("AlmanacScreen").screenInstance;
            Assert.True(StandIn.RunUntil(() => almanac.GetComponentsInChildren<AlmanacTableOfContentsEntry>().Length > 1, 60));
            var chosen = almanac.GetComponentsInChildren<AlmanacTableOfContentsEntry>().Last();
            StandIn.Frame();
            Ui(() => ((Toggle)typeof(AlmanacTableOfContentsEntry).GetField("toggle", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(chosen)).isOn = true);
            var text = almanac.GetComponentInChildren<AlmanacTextPanel>(true);
            Assert.True(StandIn.RunUntil(() => text.IsShowing && chosen.Category.Entries.All(e => text.GetComponentsInChildren<AlmanacTextEntry>().Any(t => t.Entry == e)), 300));
            Assert.All(text.GetComponentsInChildren<AlmanacTextEntry>(), t => Assert.Same(chosen.Category, t.Category));
            Assert.Empty(exceptions);
            StandIn.Reset();
        }

        // the lost password's second step: at the start the player is signed in with his device, and the reset code with a
        // valid new password sent from CreateNewPassword still goes to the online layer; once the service takes it, the
        // player is signed out and back on the Login
        [Fact]
        public void ANewPasswordWithItsResetCodeIsSentWhileSignedInWithTheDevice()
        {
            GameRoot root = Started();
            Click(Refs<LoginScreen, LoginReferences>("Login").lostPasswordButton);
            Assert.True(StandIn.RunUntil(() => Shown(root, "LostPassword"), 300));
            var lost = ScreenManager.Instance.GetScreen<LostPasswordScreen>("LostPassword").screenInstance.GetComponentInChildren<LostPasswordReferences>();
            lost.inputEmail.text = "ann@example.org";
            lost.sendButton.onClick.Invoke();
            Assert.True(StandIn.RunUntil(() => Shown(root, "CreateNewPassword"), 300));
            Assert.True(StandIn.RunUntil(() => CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Device, 600));

            var refs = ScreenManager.Instance.GetScreen<CreateNewPasswordScreen>("CreateNewPassword").screenInstance.GetComponentInChildren<CreateNewPasswordReferences>();
            refs.inputCode.text = "123456";
            refs.inputPassword.text = "secret1";
            refs.inputPasswordRepeated.text = "secret1";
            refs.sendButton.onClick.Invoke();
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Login", 300));
            Assert.False(refs.hintCodeAlert.activeSelf);
            Assert.Empty(exceptions);
            StandIn.Reset();
        }
    }

    /// <summary>
    /// The readable source of the tutorial games under Resources/scenarios/tutorials, one for each tutorial rule set
    /// (base game, Seafarers, Cities &amp; Knights), named after it: a scenario board under the tutorial rules, set up as a
    /// single player game of three (the local player in seat 0, the computer players of the tutorial beside), before the start; CommonGameComponent resumes it with the local player's id in seat 0.
    /// </summary>
    public static class CyrevioTutorials
    {
        public static readonly string[] Names = { "TutorialBasis", "TutorialSf", "TutorialCak" };
        public static readonly string[] ComputerPlayers = { "Vincent_easy", "Jean_easy" };

        public static CommonGameState Build(string name)
        {
            var rule = (Cyrevio.GameLogic.Model.CyrevioGameRuleId)System.Enum.Parse(typeof(Cyrevio.GameLogic.Model.CyrevioGameRuleId), name);
            string scenario = name == "TutorialSf" ? "SfHeadingForNewShores3Players" : name == "TutorialCak" ? "cakfirstisland" : "firstisland";
            CommonGameState board = Cyrevio.GameLogic.Game.CyrevioScenarioBoards.Build(scenario);
            board.Id = name;
            var cyrevio = board.CyrevioGameState;
            cyrevio.StaticState.RuleId = rule;
            cyrevio.StaticState.PlayerCount = 3;
            cyrevio.StaticState.ScenarioTextKey = name;
            board.RandomNumberState = new Cyrevio.GameLogic.Utilities.FastRandom(1).AsState();
            board.GameStateInfo = GameStateInfo.CreateEmpty();
            var logic = new Common.GameLogic.GameLogic(Cyrevio.GameLogic.Game.CyrevioGameLogicSetup.SetupNewGame(board), new Cyrevio.GameLogic.Game.CyrevioGameLogicExtension());
            logic.CreateNewPlayer("tutorial", 0, PlayerType.Human, AIDifficulty.Easy);
            for (int i = 0; i < ComputerPlayers.Length; i++)
                logic.CreateNewPlayer(ComputerPlayers[i], i + 1, PlayerType.PermanentAI, AIDifficulty.Easy);
            // no play time yet (the set-up's save stamps it)
            logic.GameState.GameStateInfo = GameStateInfo.CreateEmpty();
            return logic.GameState;
        }
    }
}
