// The start: plays the Unity player's part for GameRoot (see README). Unity would build the first scene and the
// main menu scene from the project's scene files, which are not shipped. FirstScene builds each scene as a blank
// placeholder (as the stand-in gives any asset that is not shipped: every part its fields name is there, blank)
// holding the scripts that scene holds, and the player runs frames of the stand-in engine.
using System;
using UnityEngine;

namespace Player
{
    public static class FirstScene
    {
        // the scripts of the first scene, on GameRoot's object (which outlives the scene changes): the command line,
        // the options, the shop's billing stand-in, the program-wide controllers, the game set-up the menu fills in, the
        // chat's commands and cheats, the tooltips, the item icons, the match reconnect, GameRoot and the online layer with the players
        static readonly Type[] FirstSceneScripts =
        {
            typeof(Common.Unity.Utilities.CommandLineController), typeof(CyrevioUniverseGameOptions), typeof(Common.Payment.PaymentController),
            typeof(BackButtonHandler), typeof(Common.Unity.KeyboardInputHandler), typeof(Common.Screens.TickerOverlayGenerator),
            typeof(Common.Unity.UI.ContextMenuController), typeof(Common.IngameMenu.ViewControllers.ReportScreenController),
            typeof(Common.IngameMenu.ViewControllers.BadgeGenerator), typeof(Common.IngameMenu.ViewControllers.MutePlayersController),
            typeof(Common.Screens.Chat.ChatController), typeof(Common.Shop.ShopController), typeof(Common.Shop.ShopContentController),
            typeof(Common.PlayerAccount.Almanac.AlmanacController), typeof(Common.Metatutorial.MetaTutorialController),
            typeof(Common.Unity.ResourceToIconMapping), typeof(Cyrevio.GamePieceManagement.CyrevioBoardPieceReferenceManager),
            typeof(ContinuousDataDownloader), typeof(Common.Promotion.PromotionManager), typeof(GameHub.Handlers.SpriteLoader),
            typeof(Common.Screens.OverlayGenerator), typeof(Common.Tutorials.TutorialQueue), typeof(Common.Tutorials.TriggeredTutorials),
            typeof(Common.Unity.PlayerPortrait.PlayerPortraitFactory), typeof(Camera), typeof(VFXOptionManager),
            typeof(Common.Unity.ScenarioSetupComponent), typeof(ScenarioSetupCollection),
            typeof(Common.Screens.Chat.ChatCommandController), typeof(ChatCheatingComponent), typeof(Common.Unity.UI.ToolTipController),
            typeof(Common.AvatarSetup.ItemSpriteLoader), typeof(GameHub.Handlers.MatchReconnectHandler),
            typeof(GameRoot), typeof(Common.Net.CommonNetworking), typeof(Common.Net.PlayerCollection),
        };

        // the scripts of the main menu scene
        static readonly Type[] MainMenuScripts =
        {
            typeof(GameHub.MainMenu), typeof(GameHub.Controllers.ChatMenuController), typeof(GameHub.Controllers.AltkundenbonusController),
            typeof(GameHub.Controllers.WaitForMultiplayerGameController), typeof(GameHub.Screens.AchievementValuesMapping),
            typeof(GameHub.States.GuildRequestReceivedHandler), typeof(GameHub.States.FriendRequestAcceptHandler), typeof(GameHub.Handlers.MatchInvitedHandler),
        };

        // the scripts of the ingame scenes
        static readonly Type[] CyrevioIngameScripts =
        {
            typeof(Common.GameLogic.Unity.UnityPlayerController), typeof(Cyrevio.Unity.Components.CyrevioServerComponent),
            typeof(Common.IngameMenu.ViewControllers.IngameTutorialController), typeof(Cyrevio.Unity.Components.CyrevioGameComponent),
            typeof(Cyrevio.Unity.Components.TimedAIPlayer), typeof(Cyrevio.Unity.Components.TurnTimer),
            typeof(Common.Unity.UI.IngameHudController),
            typeof(Common.Unity.UI.IngameOptions), typeof(Common.IngameMenu.IngameOptions.IngameOptionsButton),
            typeof(Common.Unity.UI.SocialLog.SocialLog), typeof(ChatCheatingComponent), typeof(Common.IngameMenu.Handlers.UserQuitsGameHandler),
            typeof(Cyrevio.Unity.Components.TradePreferencesController), typeof(Common.Unity.UI.SocialLog.GameLog),
            // the drag-to-build panel, started after the in-game options whose panel it watches
            typeof(Cyrevio.Unity.UI.DragAndDropBuild.DragAndDropMenu),
            // the tutorial's arrow, which a quest page shows at the button the quest asks for
            typeof(Common.IngameMenu.ViewControllers.TutorialArrow),
            // the board: its hex grid and light, the candidates the human taps, the quick build
            typeof(Cyrevio.Unity.Components.LightReference), typeof(Cyrevio.Unity.Components.HexGridGameComponent),
            typeof(Cyrevio.Unity.Components.CyrevioCandidateControllerComponent), typeof(Cyrevio.GamePieceManagement.CandidateFactory),
            typeof(QuickBuildContainer), typeof(CandidateTypeToIconMapping), typeof(Cyrevio.GamePieceManagement.QuickBuildMenu),
            // the build menus before the board, each player's pieces and (Cities & Knights) his city improvements
            typeof(Cyrevio.Unity.UI.BuildMenuGenerator),
            // a tap on a board piece handed to it (Seafarers: the ship to move)
            typeof(Common.TouchHandling.TapRaycaster),
        };
        // the Cyrevio HUD's parts, each on its own object (each button takes the first Button under its object), named after
        // its last script (those before it are the parts its fields find on its object), loaded before the scene's other
        // scripts: the turn button, the trade board, the trade, block-trade and build buttons, and IngameUiStarter, which sets
        // up the first two
        static readonly Type[][] CyrevioIngameParts =
        {
            new[] { typeof(Cyrevio.Unity.UI.Hud.PlayerTurnButtonUiController), typeof(Cyrevio.Unity.UI.Hud.PlayerTurnButton) },
            new[] { typeof(Cyrevio.Unity.UI.Trade.TradeBoardUiReferences), typeof(Cyrevio.Unity.UI.Trade.TradeBoard),
                typeof(Cyrevio.Unity.UI.Trade.TradeBoardTouchHandler), typeof(Cyrevio.Unity.UI.Trade.TradeBoardController) },
            new[] { typeof(Cyrevio.Unity.UI.Hud.CyrevioTradeButton) }, new[] { typeof(Cyrevio.Unity.UI.Hud.CyrevioBlockTradeButton) },
            new[] { typeof(Cyrevio.Unity.UI.Buttons.CyrevioCancelBuildButton) },
            new[] { typeof(Cyrevio.Unity.UI.Buttons.CyrevioConfirmBuildButton) }, new[] { typeof(Cyrevio.Unity.UI.IngameUiStarter) },
            // the button groups the result hides and shows again with their objects
            new[] { typeof(Cyrevio.Unity.UI.Buttons.CyrevioInTurnButtonGroup) }, new[] { typeof(Cyrevio.Unity.UI.Buttons.CyrevioConfirmButtonGroup) },
            // the buy-card button, the card panel, the dice, the card sprites and the player frames
            new[] { typeof(Cyrevio.Unity.UI.Hud.CyrevioBuyCardButton) },
            new[] { typeof(Cyrevio.Unity.UI.Cards.CardPanelController) }, new[] { typeof(Cyrevio.Unity.UI.CyrevioDicesComponent) },
            // (Cities & Knights) the Spy's panel of the cards to take
            new[] { typeof(Cyrevio.Unity.UI.Cards.ChooseCardPanelController) },
            new[] { typeof(Common.Unity.ResourceToCardSpriteMapping) }, new[] { typeof(Cyrevio.Unity.UI.PlayerView.CyrevioPlayerFrameControlComponent) },
            // the camera, whose controller moves its object over the board; the board's pieces, made and held under their object
            new[] { typeof(Camera), typeof(Common.Unity.CameraController) },
            new[] { typeof(Cyrevio.GamePieceManagement.GamePiecePrefabFactory), typeof(Cyrevio.GamePieceManagement.GamePieceManager) },
        };
        static readonly Type[] RivalsIngameScripts =
        {
            typeof(Common.GameLogic.Unity.UnityPlayerController), typeof(Rivals.Unity.Components.RivalsServerComponent),
            typeof(CardDefinitionsResourceComponent), typeof(Rivals.GameLogic.Model.RivalsHandleActionManager), typeof(Rivals.Unity.AI.RivalsAIManager),
            typeof(Common.IngameMenu.ViewControllers.IngameTutorialController), typeof(Rivals.Unity.Components.RivalsGameComponent),
        };
        // the Rivals table's and HUD's parts, each on its own object (the stack menus destroy the children of theirs when the game starts)
        static readonly Type[] RivalsIngameParts =
        {
            typeof(Rivals.DragInput.RivalsDragInputManager), typeof(Rivals.Unity.Components.RivalsDrawStackMenuComponent), typeof(Rivals.Unity.RivalsBuildMenu),
            typeof(Rivals.Unity.Components.RivalsProceduralCardStacks),
            // the discard stack (the stack's own script is the discard stack's here), before the principalities it registers with
            typeof(Rivals.Unity.Components.RivalsGameStackComponent), typeof(Rivals.GameLogic.Model.RivalsPrincipalitysComponent),
            typeof(Rivals.Unity.RivalsCardFanComponent), typeof(Rivals.Unity.RivalsCardClick), typeof(Rivals.Unity.RivalsActionButton),
            typeof(Rivals.Unity.RivalsStackSearchManager), typeof(Rivals.GameLogic.Model.RivalsHandleCardToolTip), typeof(Rivals.Unity.RivalsOverlayController),
            typeof(Rivals.Unity.DiceSelectionUI), typeof(Rivals.Unity.RivalsCardTextures), typeof(Rivals.Unity.AnimationManager),
            typeof(Rivals.Unity.RivalsDicesComponent), typeof(VFXOptionManager), typeof(RivalsColorHelper), typeof(Rivals.Unity.RivalsHandleAudio),
            typeof(Rivals.Unity.RivalsGameEndHandler), typeof(Rivals.Unity.RivalsPayIndicatorComponent),
            typeof(Rivals.Unity.RivalsCameraController), typeof(Rivals.Unity.RivalsActiveSkillButton), typeof(Rivals.Unity.RivalsRemoveCardFromBoardButton),
            typeof(Rivals.Unity.RivalsCandidateControllerComponent), typeof(Rivals.Unity.UI.BubbleSystem.BubbleController),
            typeof(Rivals.Unity.UI.PlayerView.RivalsPlayerFrameControlComponent), typeof(Rivals.Unity.RollDiceForProtectionUI),
            // the trade button
            typeof(Rivals.Unity.RivalsTradeStartButton),
        };

        // the prefabs' parts with the serialized fields their prefab files give them, from Resources/prefabs/<path>/<part>.json
        // (the part alone where there is no file): the path and type the code loads the prefab by, and the part
        static readonly (string path, Type asked, Type part)[] PrefabData =
        {
            // the main menu's screens and the prefabs they load (the versus frame's own script on its root, its karma panel below)
            ("LoadingScreen", typeof(Common.Screens.LoadingScreen), typeof(Common.Screens.LoadingScreen)),
            ("VersusScreen", typeof(GameHub.Screens.VersusScreen), typeof(GameHub.Screens.VersusReferences)),
            ("VersusFrame", typeof(GameObject), typeof(GameHub.Screens.VsPlayerPanel)), ("VersusFrame", typeof(GameObject), typeof(GameHub.Misc.KarmaPanel)),
            ("Mappings", typeof(Mappings), typeof(Mappings)),
            ("GameStartPanel", typeof(GameHub.Screens.GameStartPanel), typeof(GameHub.Screens.GameStartReferences)),
            ("ChatScreen", typeof(Common.Screens.Chat.MainMenuChatScreenMobile), typeof(Common.Screens.Chat.MainMenuChatScreenMobileReferences)),
            ("PlayerStatisticsScreen", typeof(GameHub.Screens.PlayerStatisticsScreen), typeof(GameHub.Screens.PlayerStatisticsReferences)),
            ("PlayerStatisticsScreen", typeof(GameHub.Screens.PlayerStatisticsScreen), typeof(GameHub.Screens.PlayerStatisticsPanel)),
            ("PlayerStatisticsScreen", typeof(GameHub.Screens.PlayerStatisticsScreen), typeof(GameHub.Screens.PlayerStatisticsScreen).Assembly.GetType("GameHub.Screens.PlayerStatisticsItemsPanelMobile")),
            ("Option", typeof(GameHub.Screens.OptionScreen), typeof(GameHub.Screens.OptionReferences)),
            ("Option", typeof(GameHub.Screens.OptionScreen), typeof(Common.Screens.OptionAntiAliasingPanel)),
            ("CommonAutoMatch", typeof(GameHub.Screens.CommonAutoMatchScreen), typeof(GameHub.Screens.CommonAutoMatchReferences)),
            ("CommonSingleplayerOptions", typeof(GameHub.Screens.CommonSingleplayerOptionsScreen), typeof(GameHub.Screens.CommonSingleplayerOptionsReferences)),
            ("CommonSingleplayerOptions", typeof(GameHub.Screens.CommonSingleplayerOptionsScreen), typeof(GameHub.Screens.MatchPlayersPanel)),
            ("CommonSingleplayerOptions", typeof(GameHub.Screens.CommonSingleplayerOptionsScreen), typeof(GameHub.Screens.MatchSelectPlayerSlot)),
            ("ShopScreen", typeof(Common.Shop.ShopScreen), typeof(Common.Shop.ShopProductsPanelMobile)),
            ("ShopScreen", typeof(Common.Shop.ShopScreen), typeof(Common.Shop.ShopInfoBoxController)),
            // the back button of each menu screen a user opens from another (its references part)
            ("ShopScreen", typeof(Common.Shop.ShopScreen), typeof(Common.Shop.ShopReferences)),
            ("PlayerMainScreen", typeof(GameHub.PlayerMainScreen), typeof(GameHub.PlayerMainReferences)),
            ("ShowLeaderboards", typeof(GameHub.Screens.ShowLeaderboardsScreen), typeof(GameHub.Screens.ShowLeaderboardsReferences)),
            ("TournamentsScreen", typeof(GameHub.Screens.TournamentsScreen), typeof(GameHub.Screens.TournamentsReferences)),
            ("Friends", typeof(GameHub.Screens.FriendsScreen), typeof(GameHub.Screens.FriendsReferences)),
            ("GuildScreen", typeof(GameHub.Screens.GuildScreen), typeof(GameHub.Screens.GuildReferences)),
            ("Mail", typeof(GameHub.Screens.MailScreen), typeof(GameHub.Screens.MailReferences)),
            ("AlmanacScreen", typeof(GameHub.Screens.AlmanacScreen), typeof(GameHub.Screens.AlmanacReferences)),
            ("CommonModeSelect", typeof(GameHub.Screens.CommonModeSelectScreen), typeof(GameHub.Screens.CommonModeSelectReferences)),
            ("CommonScenarioSelect", typeof(GameHub.Screens.CommonScenarioSelectScreen), typeof(GameHub.Screens.CommonScenarioSelectReferences)),
            ("CommonTutorialSelect", typeof(GameHub.Screens.CommonTutorialSelectScreen), typeof(GameHub.Screens.CommonTutorialSelectReferences)),
            ("CommonCustomMatch", typeof(GameHub.Screens.CommonCustomMatchScreen), typeof(GameHub.Screens.CommonCustomMatchReferences)),
            ("Register", typeof(GameHub.Screens.RegisterScreen), typeof(GameHub.Screens.RegisterReferences)),
            ("RegisterStep2", typeof(GameHub.Screens.RegisterStep2Screen), typeof(GameHub.Screens.RegisterStep2References)),
            ("LostPassword", typeof(GameHub.Screens.LostPasswordScreen), typeof(GameHub.Screens.LostPasswordReferences)),
            ("CreateNewPassword", typeof(GameHub.Screens.CreateNewPasswordScreen), typeof(GameHub.Screens.CreateNewPasswordReferences)),
            // the Cyrevio ingame screens: the select-player buttons; the in-game options (its parts first, then the scoreboard's
            // entry prefab and the almanac text panel's values); the result screens' karma stars; the scoreboard entry; the
            // statistics screen's rows of the players and dice
            ("SelectPlayer", typeof(Cyrevio.IngameMenu.Screens.SelectPlayerScreen), typeof(Cyrevio.IngameMenu.Screens.SelectPlayerReferences)),
            ("IngameOptions", typeof(Common.IngameMenu.IngameOptions.IngameOptionsScreen), typeof(Common.IngameMenu.IngameOptions.IngameOptionsReferences)),
            ("IngameOptions", typeof(Common.IngameMenu.IngameOptions.IngameOptionsScreen), typeof(Common.IngameMenu.IngameOptions.ScoreBoardPanel)),
            ("IngameOptions", typeof(Common.IngameMenu.IngameOptions.IngameOptionsScreen), typeof(GameHub.Screens.AlmanacTextPanel)),
            ("WinGameVictory", typeof(Common.IngameMenu.Screens.ResultScreenBase), typeof(Common.IngameMenu.Screens.ResultReferences)),
            ("WinGameDefeat", typeof(Common.IngameMenu.Screens.ResultScreenBase), typeof(Common.IngameMenu.Screens.ResultReferences)),
            ("ScoreBoardEntry", typeof(GameObject), typeof(Common.IngameMenu.Screens.ScoreBoardEntryReferences)),
            ("ResultStatistics", typeof(Common.IngameMenu.IngameOptions.ResultStatisticsScreen), typeof(Common.IngameMenu.IngameOptions.ResultStatisticsReferences)),
            // the in-game tutorial screen: the quest panel's description text
            ("IngameTutorialScreen", typeof(Common.IngameMenu.Screens.IngameTutorialScreen), typeof(Common.IngameMenu.Screens.IngameTutorialReferences)),
            // the Rivals card and stack prefabs the scene's parts make their cards and stacks of
            ("rivals/RivalsCard", typeof(GameObject), typeof(Rivals.Unity.RivalsGameCardComponent)), ("rivals/RivalsCardUI", typeof(GameObject), typeof(Rivals.Unity.RivalsCardUI)),
            ("rivals/RivalsCardStack", typeof(GameObject), typeof(Rivals.Unity.Components.RivalsGameStackComponent)),
            // a card's collider, the box a tap on the table finds it by (its layer, the table's cards, in its script's data)
            ("rivals/RivalsCard", typeof(GameObject), typeof(BoxCollider)),
            // the Cyrevio board's pieces (blank art), each with its script; the ship, the candidate the human taps and the quick
            // build's corner and edge triggers with the collider a tap's ray hits
            ("board/Tile", typeof(GameObject), typeof(Cyrevio.Unity.Components.CyrevioTileGameComponent)),
            ("board/ValueChip", typeof(GameObject), typeof(Cyrevio.Unity.Components.CyrevioValueChipGameComponent)),
            ("board/BarbarianIndicator", typeof(GameObject), typeof(Cyrevio.Unity.Components.BarbarIndicatorComponent)),
            ("board/Settlement", typeof(GameObject), typeof(Cyrevio.Unity.BoardPieces.CyrevioSettlementBoardPiece)),
            ("board/Road", typeof(GameObject), typeof(Cyrevio.Unity.BoardPieces.CyrevioRoadBoardPiece)),
            ("board/City", typeof(GameObject), typeof(Cyrevio.Unity.BoardPieces.CyrevioCityBoardPiece)),
            ("board/CityWall", typeof(GameObject), typeof(Cyrevio.Unity.BoardPieces.CyrevioWallBoardPiece)),
            ("board/Robber", typeof(GameObject), typeof(Cyrevio.Unity.BoardPieces.CyrevioRobberBoardPiece)),
            ("board/Harbor", typeof(GameObject), typeof(Cyrevio.Unity.Components.CyrevioHarborComponent)),
            ("board/Metropol", typeof(GameObject), typeof(Cyrevio.Unity.BoardPieces.CyrevioMetropolisBoardPiece)),
            ("board/KnightWeak", typeof(GameObject), typeof(Cyrevio.Unity.BoardPieces.CyrevioKnightWeakBoardPiece)),
            ("board/KnightStrong", typeof(GameObject), typeof(Cyrevio.Unity.BoardPieces.CyrevioKnightStrongBoardPiece)),
            ("board/KnightMighty", typeof(GameObject), typeof(Cyrevio.Unity.BoardPieces.CyrevioKnightMightyBoardPiece)),
            ("board/CityDestroyed", typeof(GameObject), typeof(Cyrevio.Unity.BoardPieces.CyrevioCityDestroyedBoardPiece)),
            ("board/Merchant", typeof(GameObject), typeof(Cyrevio.Unity.BoardPieces.CyrevioMerchantBoardPiece)),
            ("board/Ship", typeof(GameObject), typeof(Cyrevio.Unity.BoardPieces.CyrevioShipBoardPiece)), ("board/Ship", typeof(GameObject), typeof(BoxCollider)),
            ("board/Pirate", typeof(GameObject), typeof(Cyrevio.Unity.BoardPieces.CyrevioPiratBoardPiece)),
            ("board/Treasure", typeof(GameObject), typeof(Cyrevio.Unity.BoardPieces.CyrevioTreasureBoardPieceGameComponent)),
            ("board/Candidate", typeof(GameObject), typeof(Cyrevio.Unity.Components.CyrevioCandidateComponent)), ("board/Candidate", typeof(GameObject), typeof(BoxCollider)),
            ("board/CornerTrigger", typeof(GameObject), typeof(Cyrevio.GamePieceManagement.QuickBuildTrigger)), ("board/CornerTrigger", typeof(GameObject), typeof(BoxCollider)),
            ("board/EdgeTrigger", typeof(GameObject), typeof(Cyrevio.GamePieceManagement.QuickBuildTrigger)), ("board/EdgeTrigger", typeof(GameObject), typeof(BoxCollider)),
            // a stack's collider, the box a tap or a card dropped on the table finds it by (its layer, the draw stacks', in its script's data)
            ("rivals/RivalsCardStack", typeof(GameObject), typeof(BoxCollider)),
            // a card of a stack search (picked with a click) and its card canvas
            ("rivals/RivalsStackSearchElement", typeof(Rivals.Unity.RivalsStackSearchBaseElement), typeof(Rivals.Unity.RivalsStackSearchBaseElement)),
            // the candidates the candidate controller shows on the table, each with the collider a tap or drop finds it by
            ("rivals/RivalsCandidate", typeof(GameObject), typeof(BoxCollider)), ("rivals/RivalsCandidateOnTop", typeof(GameObject), typeof(BoxCollider)),
            // a player's build menu before the board: its piece groups and the city improvements, whose three categories a tap's ray hits
            ("board/BuildMenu", typeof(Cyrevio.Unity.UI.BuildMenu), typeof(Cyrevio.Unity.UI.BuildMenu)),
            ("board/BuildMenuGroup", typeof(GameObject), typeof(BuildMenuGroup)), ("board/GamePieceGroup", typeof(GameObject), typeof(GamePieceGroup)),
            ("board/CityImprovement", typeof(GameObject), typeof(Cyrevio.Unity.UI.BuildCityImprovementComponent)),
            // the Cities & Knights overlays: the Merchant Fleet's eight resource toggles
            ("MerchantFleetOverlayScreen", typeof(Cyrevio.IngameMenu.Screens.MerchantFleetOverlayScreen), typeof(Cyrevio.IngameMenu.Screens.MerchantFleetOverlayReferences)),
        };
        static bool prefabsFilled;

        public static GameRoot Build()
        {
            StandIn.SceneLoader = LoadScene;
            if (!prefabsFilled)
                foreach (var (path, asked, part) in PrefabData)
                {
                    var asset = Resources.Load(path, asked);
                    var data = "prefabs/" + path + "/" + part.Name;
                    // a prefab the code takes as a GameObject: the first part listed is its root's own script, the others are below it
                    // but a collider, which is on the root (the object a ray hits)
                    var component = asset is GameObject prefab && (prefab.GetComponents(typeof(Component)).Length == 1 || typeof(Collider).IsAssignableFrom(part)) ? prefab.GetComponent(part)
                        : (asset as GameObject ?? ((Component)asset).gameObject).GetComponentInChildren(part, true);
                    if (Resources.Load<TextAsset>(data) != null) Fill(component, data);
                }
            prefabsFilled = true;
            var root = Load("GameRoot", FirstSceneScripts);
            Fill(root.GetComponent<ScenarioSetupCollection>(), "scenarios/ScenarioSetupCollection");
            return root.GetComponent<GameRoot>();
        }

        // the root objects of a scene GameRoot loads by name
        public static void LoadScene(string name)
        {
            SceneObjects.Clear();
            if (name == GameRoot.GetMainMenuScene())
            {
                // the single-player options screen the scene holds, its panels started with the scene (the computer-player list's too)
                UnityEngine.Object.Instantiate(Resources.Load<GameHub.Screens.CommonSingleplayerOptionsScreen>("CommonSingleplayerOptions")).name = "CommonSingleplayerOptions";
                Load(name, MainMenuScripts);
            }
            else if (name == GameRoot.UniverseGameState.CyrevioIngame + GameRoot.GetSceneSuffix())
            {
                foreach (var part in CyrevioIngameParts) Load(name + "/" + part[part.Length - 1].Name, part);
                Load(name, CyrevioIngameScripts);
            }
            else if (name == GameRoot.UniverseGameState.RivalsIngame + GameRoot.GetSceneSuffix())
            {
                foreach (var part in RivalsIngameParts) Load(name + "/" + part.Name, new[] { part });
                // the hint bubbles by each player's frame, which the frames hand to the bubble controller (SetBubbleRefs; not
                // serialized, so set on this load's instance)
                Fill(SceneObjects["scenes/" + name + "/BubbleController"].GetComponent<Rivals.Unity.UI.BubbleSystem.BubbleController>(), "scenes/" + name + "/BubbleController/BubblePlayerRefs");
                // the computer player's character and strategy table the scene's AI manager holds
                var ai = Load(name, RivalsIngameScripts).GetComponent<Rivals.Unity.AI.RivalsAIManager>();
                var fields = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                typeof(Rivals.Unity.AI.RivalsAIManager).GetField("characters", fields).SetValue(ai, new System.Collections.Generic.List<Rivals.AI.RivalsAICharacter> { Asset<Rivals.AI.RivalsAICharacter>("ai/rivals/Candamir") });
                typeof(Rivals.Unity.AI.RivalsAIManager).GetField("strategyValueTable", fields).SetValue(ai, Asset<Rivals.AI.StrategyClassCardTypeTable>("ai/rivals/StrategyClassCardTypeTable"));
            }
            else
                return;
            Console.WriteLine("player: scene " + name + " loaded");
        }

        // a settings asset of a scene, shipped as its serialized fields in the form Unity's JsonUtility writes (Resources/<path>.json)
        public static T Asset<T>(string path) where T : ScriptableObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = System.IO.Path.GetFileName(path);
            Fill(asset, path);
            return asset;
        }

        // sets a scene object's serialized fields from Resources/<path>.json, as the scene file would
        public static void Fill(object target, string path)
        {
            Made.Clear();
            var json = System.Text.Encoding.UTF8.GetString(Resources.Load<TextAsset>(path).bytes);
            Fill(target, System.Text.Json.JsonDocument.Parse(json).RootElement);
        }

        static void Fill(object target, System.Text.Json.JsonElement json, GameObject owner = null)
        {
            owner = (target as Component)?.gameObject ?? owner;
            var at = (target as Component)?.gameObject ?? target as GameObject;
            foreach (var field in json.EnumerateObject())
            {
                // an object's name, its other parts (each its script's full name and its fields) and its child objects, as Unity's scene file holds them
                if (field.Name == "m_Name") at.name = field.Value.GetString();
                if (field.Name == "m_Layer") at.layer = field.Value.GetInt32();
                if (field.Name == "m_LocalPosition") at.transform.localPosition = (Vector3)Read(field.Value, typeof(Vector3), owner);
                if (field.Name == "m_Component")
                    foreach (var part in field.Value.EnumerateArray())
                        Fill(at.AddComponent(typeof(GameRoot).Assembly.GetType(part.GetProperty("m_Script").GetString()) ?? typeof(GameObject).Assembly.GetType(part.GetProperty("m_Script").GetString())), part, owner);
                if (field.Name == "m_Children")
                    foreach (var child in field.Value.EnumerateArray()) Fill(StandIn.BlankPart(at, typeof(GameObject)), child, owner);
                // (but a part's own serialized m_ fields, as a collider's box, m_Center and m_Size)
                if (field.Name.StartsWith("m_") && Field(target, field.Name) == null || field.Name == "instanceID") continue;
                var info = Field(target, field.Name);
                var blank = info.GetValue(target) is Component c ? c.gameObject : info.GetValue(target) as GameObject;
                var value = Read(field.Value, info.FieldType, owner);
                // the blank part the stand-in gave the field, on a child of its own, is in no scene file: it goes (also for none, null)
                if (blank != null && blank.transform.parent == owner?.transform && blank != ((value as Component)?.gameObject ?? value as GameObject))
                    UnityEngine.Object.DestroyImmediate(blank);
                info.SetValue(target, value);
            }
        }

        static System.Reflection.FieldInfo Field(object target, string name)
        {
            System.Reflection.FieldInfo info = null;
            for (var t = target.GetType(); info == null && t != null; t = t.BaseType)
                info = t.GetField(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            return info;
        }

        // a reference to another object of the scene being loaded: its scene path (scenes/<scene>/<part>)
        static bool InScene(System.Text.Json.JsonElement json) => json.ValueKind == System.Text.Json.JsonValueKind.String && SceneObjects.ContainsKey(json.GetString());

        // on each load of the scene, as Unity resolves a scene's references: the fields of a loaded object that refer to
        // another object of the scene point at this load's instance of it (the fields copied from the scene's asset, filled
        // on its first load, at that load's)
        static void Link(object target, System.Text.Json.JsonElement json)
        {
            foreach (var field in json.EnumerateObject())
            {
                if (field.Name.StartsWith("m_")) continue;
                var info = Field(target, field.Name);
                var value = info.GetValue(target);
                if (InScene(field.Value)) info.SetValue(target, Read(field.Value, info.FieldType, null));
                else if (field.Value.ValueKind == System.Text.Json.JsonValueKind.Object && value != null) Link(value, field.Value);
                else if (field.Value.ValueKind == System.Text.Json.JsonValueKind.Array && value is System.Collections.IList list)
                    for (int i = 0; i < list.Count; i++)
                        if (InScene(field.Value[i])) list[i] = Read(field.Value[i], info.FieldType.IsArray ? info.FieldType.GetElementType() : info.FieldType.GetGenericArguments()[0], null);
                        else if (field.Value[i].ValueKind == System.Text.Json.JsonValueKind.Object && list[i] != null) Link(list[i], field.Value[i]);
            }
        }

        // a value in Unity's serialized form; a reference to an object is an asset's Resources path, or the object's own fields
        // (a part or child of the owner's, blank but for those fields, or under a blank object of its own when it names its
        // parent as Unity's Transform does, "m_Father": {}; a settings asset; blank art)
        static object Read(System.Text.Json.JsonElement json, Type type, GameObject owner)
        {
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                if (json.ValueKind == System.Text.Json.JsonValueKind.Null) return null;
                // another object of the scene, loaded before this one: this load's instance (see Link)
                if (InScene(json)) return type == typeof(GameObject) ? SceneObjects[json.GetString()] : SceneObjects[json.GetString()].GetComponent(type);
                // an object made before from the data of the object being filled, by its path below that object ("./<path>")
                if (json.ValueKind == System.Text.Json.JsonValueKind.String && json.GetString().StartsWith("./") && owner.transform.Find(json.GetString().Substring(2)) is Transform below)
                    return type == typeof(GameObject) ? below.gameObject : below.gameObject.GetComponent(type);
                if (json.ValueKind == System.Text.Json.JsonValueKind.String) return Resources.Load(json.GetString(), type);
                // an object the file made before, referred to again by its instanceID (JsonUtility's reference form)
                var id = json.TryGetProperty("instanceID", out var instance) ? instance.GetInt32() : 0;
                if (Made.TryGetValue(id, out var known)) return known;
                var at = json.TryGetProperty("m_Father", out var father) ? (GameObject)Read(father, typeof(GameObject), owner) : owner;
                var made = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) ? StandIn.BlankPart(at, type)
                    : typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (UnityEngine.Object)Activator.CreateInstance(type, true);
                Fill(made, json, owner);
                if (id != 0) Made[id] = made;
                return made;
            }
            if (type.IsEnum) return Enum.ToObject(type, json.GetInt32());
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(json.EnumerateArray(), e => Read(e, element, owner)));
                var array = Array.CreateInstance(element, items.Length);
                Array.Copy(items, array, items.Length);
                return type.IsArray ? array : Activator.CreateInstance(type, array);
            }
            if (type.IsPrimitive || type == typeof(string)) return System.Text.Json.JsonSerializer.Deserialize(json.GetRawText(), type);
            var value = Activator.CreateInstance(type, true);
            Fill(value, json, owner);
            return value;
        }

        static GameObject Load(string name, Type[] scripts)
        {
            var scene = Resources.Load<GameObject>("scenes/" + name);
            // each script added with the serialized fields the scene file gives it, from Resources/scenes/<scene>/<script>.json
            foreach (var script in scripts)
                if (scene.GetComponents(script).Length == 0 && Resources.Load<TextAsset>("scenes/" + name + "/" + script.Name) is var data)
                {
                    var component = scene.AddComponent(script);
                    if (data != null) Fill(component, "scenes/" + name + "/" + script.Name);
                }
            var root = UnityEngine.Object.Instantiate(scene);
            root.name = name;
            foreach (var script in scripts)
                if (Resources.Load<TextAsset>("scenes/" + name + "/" + script.Name) is TextAsset data)
                    Link(root.GetComponent(script), System.Text.Json.JsonDocument.Parse(System.Text.Encoding.UTF8.GetString(data.bytes)).RootElement);
            SceneObjects["scenes/" + name] = root;
            return root;
        }
        // the objects the file being read made with an instanceID of their own
        static readonly System.Collections.Generic.Dictionary<int, UnityEngine.Object> Made = new System.Collections.Generic.Dictionary<int, UnityEngine.Object>();
        // the root objects of the scene being loaded, by their scene path, for the references of the objects loaded after them
        static readonly System.Collections.Generic.Dictionary<string, GameObject> SceneObjects = new System.Collections.Generic.Dictionary<string, GameObject>();
    }

    public static class PlayerProgram
    {
        // runs frames until the program quits or the frames are spent (default 600, ten seconds of game time),
        // telling each menu state that becomes active
        public static int Main(string[] args)
        {
            int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
            var root = FirstScene.Build();
            Console.WriteLine("player: languages " + string.Join(", ", System.Linq.Enumerable.Select(UnityGameBase.Core.Globalization.Languages.Enumerate(), i => ((UnityGameBase.Core.Globalization.Languages)i).Name)));
            Console.WriteLine("player: screen state machine " + (root.ScreenStateMachine != null ? "ready" : "missing") + ", serializer format " + Thrift.Utilities.Serializer.CurrentFormat);
            string shown = null;
            for (int i = 0; i < frames && !StandIn.QuitRequested; i++)
            {
                StandIn.Frame();
                var state = root.ScreenStateMachine == null ? null : root.GetActiveMenuState();
                if (string.IsNullOrEmpty(state) || state == shown) continue;
                if (shown == null) Console.WriteLine("player: GameHub states registered: " + System.Linq.Enumerable.Count(Enum.GetNames(typeof(GameHub.States.GameHubMenuStates)), n => root.ScreenStateMachine.GetState(n) != null));
                Console.WriteLine("player: menu state " + (shown = state));
            }
            return 0;
        }
    }
}
