/*
 * Acts as the game's root object: it registers languages, game states and music, and owns the
 * screen state machine that drives menu and in-game screens. Initialize creates the state machine
 * and hooks its three change events, which are re-raised to subscribers with only the new state.
 * GameSetupReady then applies default options, wires the scene transition, starts loading the main
 * menu scene and runs HandleSceneHasChanged once for the scene already open. Every scene change
 * clears all known states, adds the set for whichever game component or main menu is present and
 * picks the first active state. MainMenuTargetState is a one-shot target for that choice, and
 * OnForceLogout can set it.
 */
using System;
using GameHub.Screens;
using Common.Net;
using UnityEngine;
using UnityGameBase;
using UnityGameBase.Core;
using UnityGameBase.Core.Localization;
using UnityGameBase.Core.Utils;
using UnityGameBase.Core.Audio;
using UnityGameBase.Core.Globalization;


public class GameRoot : UnityGameBase.Game
{
	/// <summary>
	/// Values double as SGameState ids, cast to ushort in Initialize. Their names serve as scene
	/// name prefixes, so MainMenu gives "MainMenu" in GetMainMenuScene.
	/// </summary>
	public enum UniverseGameState
	{
		MainMenu = 2,
		CyrevioIngame = 3,
		RivalsIngame = 4,
	}

	[SerializeField]
	private AudioSetup audioSetup;

	[SerializeField]
	private Mappings mappingsPrefab;

	/// <summary>
	/// Instance created from mappingsPrefab in Initialize and parented to this object; null before
	/// then.
	/// </summary>
	public Mappings Mappings { get; private set; }

	/// <summary>
	/// Created in Initialize; every menu method here dereferences it, so none of them may run
	/// before Initialize.
	/// </summary>
	public BaseStateMachine ScreenStateMachine { get; private set; }
	/// <summary>
	/// Static, so it reads the same from anywhere, but only SetCurrentScreen on an instance changes
	/// it.
	/// </summary>
	public static BaseMainMenuScreen CurrentScreen { get; private set; }

	/// <summary>
	/// Raised by SetCurrentScreen with (previous, new); previous is null on the first call.
	/// </summary>
	public event Action<BaseMainMenuScreen, BaseMainMenuScreen> CurrentScreenChanged;
	public event Action GameSetupFinishedEvent;
	/// <summary>
	/// Raised at the end of each HandleSceneHasChanged run, after the new scene's states are set
	/// up, including the first run from GameSetupReady.
	/// </summary>
	public event Action GameRootReadyAfterSceneChangeEvent;
	public event Action DisplayPlatformSpecificLoginScreen;

	/// <summary>
	/// These three re-raise the state machine's events from the Handle methods below, passing only
	/// the target state.
	/// </summary>
	public event Action<BaseState> ScreenStateMachineChangeTriggeredEvent;
	public event Action<BaseState> ScreenStateMachineStateChangedEvent;
	public event Action<BaseState> ScreenStateMachineStateChangeFinishedEvent;

	public BaseStateMachine.ResultCode SetActiveMenuState(string menuState)
	{
		return SetActiveMenuState(menuState, null);
	}

	public BaseStateMachine.ResultCode SetActiveMenuState(string menuState, Action onDone)
	{
		return ScreenStateMachine.SetActiveState(menuState, onDone);
	}

	public string GetActiveMenuState()
	{
		// Returns an empty string when no state is active, e.g. before any scene has set one.
		return ScreenStateMachine.GetActiveState() != null ? ScreenStateMachine.GetActiveState().Name : string.Empty;
	}

	public void SetCurrentScreen(BaseMainMenuScreen screen)
	{
		var previousScreen = CurrentScreen;
		CurrentScreen = screen;

		if (CurrentScreenChanged != null)
		{
			CurrentScreenChanged(previousScreen, screen);
		}
	}

	public static string GetMainMenuScene()
	{
		// Enum.GetName yields "MainMenu" and IsDesktop returns false, so the result is
		// "MainMenu_Mobile".
		string sceneName = Enum.GetName(typeof(UniverseGameState), UniverseGameState.MainMenu) + GetSceneSuffix();
		return sceneName;
	}

	public static string GetDefaultScene()
	{
		return "default";
	}

	public static string GetSceneSuffix()
	{
		string retVal = IsDesktop() ? "_Desktop" : "_Mobile";
		return retVal;
	}

	public static bool IsDesktop()
	{
		// Fixed to false, so GetSceneSuffix gives "_Mobile", IsMobile gives true and
		// SetupDefaultGameOptions targets 30 fps.
		return false;
	}

	public static bool IsMobile()
	{
		return !IsDesktop();
	}

	public static bool UsesMobileInput()
	{
		// Unlike IsMobile, this asks the runtime platform, so it can differ from the scene flavour
		// chosen by IsDesktop.
		return Application.isMobilePlatform;
	}

	/// <summary>
	/// One-shot target screen for the next main menu scene. HandleSceneHasChanged activates it when
	/// it is not Invalid and resets it to Invalid; OnForceLogout sets it to Login.
	/// </summary>
	GameHub.States.GameHubMenuStates mainMenuTargetState = GameHub.States.GameHubMenuStates.Invalid;
	public GameHub.States.GameHubMenuStates MainMenuTargetState
	{
		get { return mainMenuTargetState; }
		set { mainMenuTargetState = value; }
	}

	void SetupDefaultGameOptions()
	{
		// gameOptions must be a CyrevioUniverseGameOptions; otherwise the as-cast gives null and
		// the next line throws.
		var options = (gameOptions as CyrevioUniverseGameOptions);
		options.CurrentLanguage = (Languages)GameLocalization.GetSystemLanguageShort();

		var foundLocal = false;
		// Keeps the system language only if it matches a registered id other than 0. gameOptions
		// and options are the same object, so the comparison sees the value just set.
		foreach (var i in Languages.Enumerate())
		{
			if (i != 0 && (Languages)i == gameOptions.CurrentLanguage)
			{
				foundLocal = true;
				break;
			}
		}

		// Fallback id 2 is "en" as registered in Initialize; e.g. a system language outside ids 1
		// to 5 ends up as English.
		options.CurrentLanguage = foundLocal ? options.CurrentLanguage : (Languages)2;
		options.ShowIngameAnimations = false;

		// With IsDesktop returning false, this is 30.
		var targetFramerate = IsDesktop() ? 60 : 30;
		SetTargetFramerate(targetFramerate);
	}

	void RegisterMusic()
	{
		// Ids 1 and 2 are the music states HandleSceneHasChanged later plays: (SMusicState)1 in
		// the main menu, (SMusicState)2 in games.
		var menu = SMusicState.Add(1, "Menu");
		menu.AddClip("audio/music/menu");

		var game = SMusicState.Add(2, "Game");
		game.AddClip("audio/music/ingame_01");
		game.AddClip("audio/music/ingame_02");
		game.AddClip("audio/music/ingame_03");
	}

	public SGameState CurrentGameState { get; private set; }

	protected override void Initialize()
	{
		// The instance becomes a child of this object, so Mappings refers to a scene object rather
		// than to the prefab.
		Mappings = (Mappings)Instantiate(mappingsPrefab);
		Mappings.transform.SetParent(transform);

		Thrift.Utilities.Serializer.CurrentFormat = Thrift.Utilities.Serializer.Format.binary;

		// add languages
		Languages.Add(1, "de");
		// Ids 1 to 5 are what SetupDefaultGameOptions checks the system language against, and id 2
		// is its fallback.
		Languages.Add(2, "en");
		Languages.Add(3, "fr");
		Languages.Add(4, "es");
		Languages.Add(5, "nl");

		// Each UniverseGameState is registered under its numeric value and enum name, e.g.
		// MainMenu as 2 named "MainMenu".
		SGameState.Add((ushort)GameRoot.UniverseGameState.MainMenu, GameRoot.UniverseGameState.MainMenu.ToString());
		SGameState.Add((ushort)GameRoot.UniverseGameState.CyrevioIngame, GameRoot.UniverseGameState.CyrevioIngame.ToString());
		SGameState.Add((ushort)GameRoot.UniverseGameState.RivalsIngame, GameRoot.UniverseGameState.RivalsIngame.ToString());

        ScreenStateMachine = new BaseStateMachine();
        
        // Hooked once here; the machine stays for the object's lifetime while its states are
        // swapped on each scene change.
        ScreenStateMachine.StateChangeTriggered += HandleStateChangeTriggered;
        ScreenStateMachine.StateChanged += HandleStateChanged;
		ScreenStateMachine.StateChangeFinished += HandleStateChangeFinished;
	}

	protected override void GameSetupReady()
	{
		// Raised before SetupDefaultGameOptions runs, so subscribers see options not yet adjusted
		// by it.
		if (this.GameSetupFinishedEvent != null)
		{
			this.GameSetupFinishedEvent();
		}

		this.SetupDefaultGameOptions();

		Game.Instance.sceneTransition.fadeDuration = 1f;
		Game.Instance.sceneTransition.fadeTexture = UIHelpers.TransparentTexture;
		// Subscribed before LoadScene below so that the main menu scene's arrival reaches
		// HandleSceneHasChanged.
		Game.Instance.sceneTransition.SceneHasChanged += HandleSceneHasChanged;

		if (this.DisplayPlatformSpecificLoginScreen != null)
		{
			this.DisplayPlatformSpecificLoginScreen();
		}

		var loadingScreen = Game.Instance.gameObject.AddComponent<CyrevioLoadingScreen>();
		Game.Instance.sceneTransition.loadingScreenController = loadingScreen;
		RegisterMusic();

		// In testing mode the current scene stays loaded, and only the direct
		// HandleSceneHasChanged call below sets it up.
		if (!Game.Instance.testing)
		{
			Game.Instance.sceneTransition.LoadScene(GetMainMenuScene());
		}

		audioSetup.Initialize();

		// A forced logout goes to OnForceLogout, which decides where the login screen appears.
		CommonNetworking.Instance.Authentication.ForceLogout += OnForceLogout;

		// Runs the scene setup once for the scene open now, with no NextScene; the parameter is
		// not read.
		HandleSceneHasChanged(null);
	}

	private void AddGameHubStates()
	{
		// Each state is named after its GameHubMenuStates value. That is the same string that
		// SetActiveState, RemoveStates and OnForceLogout use to find it.
		ScreenStateMachine.AddState(new GameHub.States.MainState(GameHub.States.GameHubMenuStates.Main.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.MailState(GameHub.States.GameHubMenuStates.Mail.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.FriendsState(GameHub.States.GameHubMenuStates.Friends.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.OptionState(GameHub.States.GameHubMenuStates.Option.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.ShowWelcomeScreenState(GameHub.States.GameHubMenuStates.Welcome.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.AlmanacState(GameHub.States.GameHubMenuStates.Almanac.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.PlayerStatisticsState(GameHub.States.GameHubMenuStates.PlayerStatistics.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.ShowLeaderboardsState(GameHub.States.GameHubMenuStates.ShowLeaderboards.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.PlayerMainState(GameHub.States.GameHubMenuStates.PlayerMain.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.ReportPlayerState(GameHub.States.GameHubMenuStates.ReportPlayer.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.TournamentsState(GameHub.States.GameHubMenuStates.Tournaments.ToString()));
		// cyrevio game
		ScreenStateMachine.AddState(new GameHub.States.CyrevioModeSelectState(GameHub.States.GameHubMenuStates.CyrevioModeSelect.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.CyrevioScenarioSelectState(GameHub.States.GameHubMenuStates.CyrevioScenarioSelect.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.CyrevioAutoMatchState(GameHub.States.GameHubMenuStates.CyrevioAutoMatch.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.CyrevioCustomMatchState(GameHub.States.GameHubMenuStates.CyrevioCustomMatch.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.CyrevioLoadIngameState(GameHub.States.GameHubMenuStates.CyrevioLoadIngame.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.CyrevioSingleplayerOptionsState(GameHub.States.GameHubMenuStates.CyrevioSingleplayerOptions.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.CyrevioTutorialSelectState(GameHub.States.GameHubMenuStates.CyrevioTutorialSelect.ToString()));
		// city and knights
		ScreenStateMachine.AddState(new GameHub.States.CakModeSelectState(GameHub.States.GameHubMenuStates.CakModeSelect.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.CakScenarioSelectState(GameHub.States.GameHubMenuStates.CakScenarioSelect.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.CakAutoMatchState(GameHub.States.GameHubMenuStates.CakAutoMatch.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.CakCustomMatchState(GameHub.States.GameHubMenuStates.CakCustomMatch.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.CakLoadIngameState(GameHub.States.GameHubMenuStates.CakLoadIngame.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.CakSingleplayerOptionsState(GameHub.States.GameHubMenuStates.CakSingleplayerOptions.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.CakTutorialSelectState(GameHub.States.GameHubMenuStates.CakTutorialSelect.ToString()));
        // seafarer
        ScreenStateMachine.AddState(new GameHub.States.SeafarerModeSelectState(GameHub.States.GameHubMenuStates.SeafarerModeSelect.ToString()));
        ScreenStateMachine.AddState(new GameHub.States.SeafarerScenarioSelectState(GameHub.States.GameHubMenuStates.SeafarerScenarioSelect.ToString()));
        ScreenStateMachine.AddState(new GameHub.States.SeafarerLoadIngameState(GameHub.States.GameHubMenuStates.SeafarerLoadIngame.ToString()));
        ScreenStateMachine.AddState(new GameHub.States.SeafarerAutoMatchState(GameHub.States.GameHubMenuStates.SeafarerAutoMatch.ToString()));
        ScreenStateMachine.AddState(new GameHub.States.SeafarerCustomMatchState(GameHub.States.GameHubMenuStates.SeafarerCustomMatch.ToString()));
        ScreenStateMachine.AddState(new GameHub.States.SeafarerSingleplayerOptionsState(GameHub.States.GameHubMenuStates.SeafarerSingleplayerOptions.ToString()));
        ScreenStateMachine.AddState(new GameHub.States.SeafarerTutorialSelectState(GameHub.States.GameHubMenuStates.SeafarerTutorialSelect.ToString()));
        // rivals
		ScreenStateMachine.AddState(new GameHub.States.RivalsModeSelectState(GameHub.States.GameHubMenuStates.RivalsModeSelect.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.RivalsLoadIngameState(GameHub.States.GameHubMenuStates.RivalsLoadIngame.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.RivalsScenarioSelectState(GameHub.States.GameHubMenuStates.RivalsScenarioSelect.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.RivalsAutoMatchState(GameHub.States.GameHubMenuStates.RivalsAutoMatch.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.RivalsCustomMatchState(GameHub.States.GameHubMenuStates.RivalsCustomMatch.ToString()));
		// login
		ScreenStateMachine.AddState(new GameHub.States.GuildState(GameHub.States.GameHubMenuStates.Guilds.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.LoginState(GameHub.States.GameHubMenuStates.Login.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.RegisterState(GameHub.States.GameHubMenuStates.Register.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.RegisterStep2State(GameHub.States.GameHubMenuStates.RegisterStep2.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.LostPasswordState(GameHub.States.GameHubMenuStates.LostPassword.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.CreateNewPasswordState(GameHub.States.GameHubMenuStates.CreateNewPassword.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.WannaLoginState(GameHub.States.GameHubMenuStates.WannaLogin.ToString()));
        // credits
        ScreenStateMachine.AddState(new CreditsScreenState(GameHub.States.GameHubMenuStates.Credits.ToString()));
		// meta tutorial
		ScreenStateMachine.AddState(new GameHub.States.MetaTutorialNamePlayerState(GameHub.States.GameHubMenuStates.MetaTutorialNamePlayerState.ToString()));
	}

	private void AddCyrevioStates()
	{
		// Ingame states are named after CyrevioMenuStates values, which RemoveStates enumerates to
		// clear them.
		ScreenStateMachine.AddState(new Common.IngameMenu.CyrevioIngameState(Common.IngameMenu.CyrevioMenuStates.CyrevioIngame.ToString()));
		ScreenStateMachine.AddState(new Common.IngameMenu.SelectTradePlayer(Common.IngameMenu.CyrevioMenuStates.SelectTradePlayer.ToString()));
		ScreenStateMachine.AddState(new Common.IngameMenu.SelectRobPlayerState(Common.IngameMenu.CyrevioMenuStates.SelectRobPlayer.ToString()));
		ScreenStateMachine.AddState(new Common.IngameMenu.CyrevioLargestArmyOverlayState(Common.IngameMenu.CyrevioMenuStates.GatheredLargestArmy.ToString()));
		ScreenStateMachine.AddState(new Common.IngameMenu.CyrevioLongestRoadOverlayState(Common.IngameMenu.CyrevioMenuStates.ReceiveLongestRoad.ToString()));
		ScreenStateMachine.AddState(new Common.IngameMenu.BuyDevcardOverlayState(Common.IngameMenu.CyrevioMenuStates.BuyDevcard.ToString()));
		ScreenStateMachine.AddState(new Common.IngameMenu.CyrevioWinGameDefeatState(Common.IngameMenu.CyrevioMenuStates.WinGameDefeat.ToString()));
		ScreenStateMachine.AddState(new Common.IngameMenu.CyrevioWinGameVictoryState(Common.IngameMenu.CyrevioMenuStates.WinGameVictory.ToString()));
		ScreenStateMachine.AddState(new Common.IngameMenu.CyrevioHarborMasterOverlayState(Common.IngameMenu.CyrevioMenuStates.ReceivedHarborMaster.ToString()));
		ScreenStateMachine.AddState(new Common.IngameMenu.SelectBarbarianLoseCityState(Common.IngameMenu.CyrevioMenuStates.SelectBarbarianLoseCity.ToString()));
		ScreenStateMachine.AddState(new Common.IngameMenu.CakDefenderOfCyrevioState(Common.IngameMenu.CyrevioMenuStates.ReceivedDefenderOfCyrevio.ToString()));
		ScreenStateMachine.AddState(new Common.IngameMenu.SelectProgressCardState(Common.IngameMenu.CyrevioMenuStates.ReceivedChooseProgressCardType.ToString()));
		ScreenStateMachine.AddState(new Common.IngameMenu.SelectDiceValueState(Common.IngameMenu.CyrevioMenuStates.SelectDiceValue.ToString()));
		ScreenStateMachine.AddState(new Common.IngameMenu.CakMasterMerchantState(Common.IngameMenu.CyrevioMenuStates.MasterMerchant.ToString()));
		ScreenStateMachine.AddState(new Common.IngameMenu.CakCommercialHarborState(Common.IngameMenu.CyrevioMenuStates.CommercialHarbor.ToString()));
		ScreenStateMachine.AddState(new Common.IngameMenu.MerchantFleetOverlayState(Common.IngameMenu.CyrevioMenuStates.MerchantFleetOverlay.ToString()));
		ScreenStateMachine.AddState(new Common.IngameMenu.CakSelectPlayerState(Common.IngameMenu.CyrevioMenuStates.SelectPlayer.ToString()));
		ScreenStateMachine.AddState(new Common.IngameMenu.CakSpySelectCardState(Common.IngameMenu.CyrevioMenuStates.StealProgressCard.ToString()));
		ScreenStateMachine.AddState(new Common.IngameMenu.ResultStatisticsState(Common.IngameMenu.CyrevioMenuStates.ResultStatistics.ToString()));
		ScreenStateMachine.AddState(new Cyrevio.IngameMenu.ReductionInResourceState(Common.IngameMenu.CyrevioMenuStates.ReductionInResources.ToString()));
		ScreenStateMachine.AddState(new Common.IngameMenu.CyrevioWinGameByServerState(Common.IngameMenu.CyrevioMenuStates.WinGameByServer.ToString()));
		// The four load-ingame hub states are added here as well, so they stay reachable in a
		// scene with the Cyrevio component; RemoveStates clears them through GameHubMenuStates.
		ScreenStateMachine.AddState(new GameHub.States.SeafarerLoadIngameState(GameHub.States.GameHubMenuStates.SeafarerLoadIngame.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.CakLoadIngameState(GameHub.States.GameHubMenuStates.CakLoadIngame.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.CyrevioLoadIngameState(GameHub.States.GameHubMenuStates.CyrevioLoadIngame.ToString()));
		ScreenStateMachine.AddState(new GameHub.States.RivalsLoadIngameState(GameHub.States.GameHubMenuStates.RivalsLoadIngame.ToString()));
	}

	private void AddRivalsStates()
	{
		ScreenStateMachine.AddState(new GameHub.RivalsIngameState(Rivals.IngameMenu.RivalsGameStates.RivalsIngame.ToString()));
	}

	private void RemoveStates()
	{
		// Nothing to remove before Initialize has created the machine.
		if (this.ScreenStateMachine == null)
		{
			return;
		}

		// Removes by name every value of all three state enums, whichever set the previous scene
		// added, so each scene starts without any of these states.
		foreach (object val in System.Enum.GetValues(typeof(Common.IngameMenu.CyrevioMenuStates)))
		{
			this.ScreenStateMachine.RemoveState(val.ToString(), false);
		}

		foreach (object val in System.Enum.GetValues(typeof(Rivals.IngameMenu.RivalsGameStates)))
		{
			this.ScreenStateMachine.RemoveState(val.ToString(), false);
		}

		foreach (object val in System.Enum.GetValues(typeof(GameHub.States.GameHubMenuStates)))
		{
			this.ScreenStateMachine.RemoveState(val.ToString(), false);
		}
	}

	private void OnApplicationQuit()
	{
		Common.Unity.Utilities.AtlasHelper.CleanUp();
	}

	/// <summary>
	/// Each of the three handlers forwards only next to its public event; previous is dropped.
	/// </summary>
	private void HandleStateChangeFinished(BaseState previous, BaseState next)
	{
		if (this.ScreenStateMachineStateChangeFinishedEvent != null)
		{
			this.ScreenStateMachineStateChangeFinishedEvent(next);
		}
	}

	private void HandleStateChanged(BaseState previous, BaseState next)
	{
		if (this.ScreenStateMachineStateChangedEvent != null)
		{
			this.ScreenStateMachineStateChangedEvent(next);
		}
	}

	private void HandleStateChangeTriggered(BaseState previous, BaseState next)
	{
		if (this.ScreenStateMachineChangeTriggeredEvent != null)
		{
			this.ScreenStateMachineChangeTriggeredEvent(next);
		}
	}

	private void HandleSceneHasChanged(NextScene scene)
	{
		(gameOptions as CyrevioUniverseGameOptions).UpdateAntiAliasing();

		// Clearing first keeps states from the previous scene from staying registered alongside
		// the new set, e.g. Cyrevio ingame states after a return to the menu.
		this.RemoveStates();

		// Checks Cyrevio, then Rivals, then the main menu, so only the first one present gets its
		// states. In a scene with none of them, no states are added but the ready event below
		// still fires.
		if (Common.Unity.CommonGameComponent<Cyrevio.Unity.Components.CyrevioGameComponent>.Instance != null)
		{
			// State 2 is the "Game" music registered in RegisterMusic.
			gameMusic.PlayClip((SMusicState)2);
			AddCyrevioStates();
			// States are added before StartLogic, so the ingame state name is already registered
			// when SetActiveState is called after it.
			Common.Unity.CommonGameComponent<Cyrevio.Unity.Components.CyrevioGameComponent>.Instance.StartLogic();
			ScreenStateMachine.SetActiveState(Common.IngameMenu.CyrevioMenuStates.CyrevioIngame.ToString());
			Common.Unity.Audio.AudioResources.StopAmbient();
		}
        else if ( Common.Unity.CommonGameComponent<Rivals.Unity.Components.RivalsGameComponent>.Instance != null )
        {
			gameMusic.PlayClip((SMusicState)2);
            AddRivalsStates();
            Common.Unity.CommonGameComponent<Rivals.Unity.Components.RivalsGameComponent>.Instance.StartLogic();
			ScreenStateMachine.SetActiveState( Rivals.IngameMenu.RivalsGameStates.RivalsIngame.ToString() );
			Common.Unity.Audio.AudioResources.StopAmbient();
        }
        else if (GameHub.MainMenu.Instance != null)
		{
			// State 1 is the "Menu" music registered in RegisterMusic.
			gameMusic.PlayClip((SMusicState)1);
			AddGameHubStates();
			GameHub.MainMenu.Instance.StartLogic();

			// While still in a lobby, the screen is chosen only inside the callback passed to
			// ReenterLobbyAfterMatch, not in this method's flow.
			if (CommonNetworking.Instance.Lobby != null && CommonNetworking.Instance.Lobby.IsInLobby)
			{
				CommonNetworking.Instance.Lobby.ReenterLobbyAfterMatch((isInLobby) => 
				{ 
					// Back in the lobby: show the custom match state that matches the current game
					// info, and drop any pending target.
					if (isInLobby)
					{
						var state = GameHub.States.BaseCustomMatchState.GetCustomMatchStateFromGameInfo();
						ScreenStateMachine.SetActiveState(state.ToString());
						MainMenuTargetState = GameHub.States.GameHubMenuStates.Invalid;
					}
					else
					{
						// Not in the lobby: the pending target wins, else Login; the target is
						// reset to Invalid either way.
						ScreenStateMachine.SetActiveState(MainMenuTargetState != GameHub.States.GameHubMenuStates.Invalid
							? MainMenuTargetState.ToString()
							: GameHub.States.GameHubMenuStates.Login.ToString());
						MainMenuTargetState = GameHub.States.GameHubMenuStates.Invalid;
					}
				});
			}
			// Check, whether we have a target prepared
			else if (MainMenuTargetState != GameHub.States.GameHubMenuStates.Invalid)
			{
				// E.g. after OnForceLogout in a game the target is Login, so the login screen
				// opens once the main menu scene loads.
				ScreenStateMachine.SetActiveState(MainMenuTargetState.ToString());
				MainMenuTargetState = GameHub.States.GameHubMenuStates.Invalid;
			}
			else
			{
				// No lobby and no target: the main menu starts at Login.
				ScreenStateMachine.SetActiveState(GameHub.States.GameHubMenuStates.Login.ToString());
			}
			GameHub.MainMenu.PlayMenuAmbientSoundsLastSelected();
		}
		if (GameRootReadyAfterSceneChangeEvent != null)
		{
			GameRootReadyAfterSceneChangeEvent();
		}
	}

	void OnForceLogout()
	{
		var activeState = ScreenStateMachine.GetActiveState();

		// No active state yet: store Login so that the next main menu setup opens it.
		if (activeState == null)
		{
			MainMenuTargetState = GameHub.States.GameHubMenuStates.Login;
			return;
		}

		// In a game the login screen belongs to the main menu scene, so the target is stored and
		// that scene is loaded; HandleSceneHasChanged then activates Login.
		if (activeState.Name == Common.IngameMenu.CyrevioMenuStates.CyrevioIngame.ToString()
			|| activeState.Name == Rivals.IngameMenu.RivalsGameStates.RivalsIngame.ToString())
		{
			MainMenuTargetState = GameHub.States.GameHubMenuStates.Login;
			this.GotoMainMenu();
			return;
		}
		// Already on Login, Register or RegisterStep2: stay there rather than restarting at Login.
		if (activeState.Name != GameHub.States.GameHubMenuStates.Login.ToString()
			&& activeState.Name != GameHub.States.GameHubMenuStates.RegisterStep2.ToString()
			&& activeState.Name != GameHub.States.GameHubMenuStates.Register.ToString())
		{
			SetActiveMenuState(GameHub.States.GameHubMenuStates.Login.ToString());
		}
	}

	private void GotoMainMenu()
	{
		Game.Instance.sceneTransition.LoadScene(GetMainMenuScene());
	}
}
