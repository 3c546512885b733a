using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common.AvatarSetup;
using Common.GameLogic.Model;
using Common.Net;
using Common.Net.MailSystem;
using Common.PlayerAccount.Almanac;
using Common.Promotion;
using Common.Screens.Chat;
using Common.Unity.Utilities;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>The online layer (part net): the answers of the GameSparks service as the game reads them.</summary>
    public class NetTests
    {
        static LogEventResponse Answer(string json)
        {
            return new LogEventResponse(GSObject.FromJson(json));
        }

        [Fact]
        public void RegistrationWithAnEmptyOrWrongFieldGivesTheGamesOwnError()
        {
            Assert.Equal(ErrorCode.AccountNameIsNotAnEmail, Validation.AccountPreValidation("", "secret1", "secret1", "Ann"));
            Assert.Equal(ErrorCode.PasswordTooShort, Validation.AccountPreValidation("ann@example.org", "", "", "Ann"));
            Assert.Equal(ErrorCode.UsernameTooShort, Validation.AccountPreValidation("ann@example.org", "secret1", "secret1", " A "));
            Assert.Equal(ErrorCode.RepeatedPasswordNotCorrect, Validation.AccountPreValidation("ann@example.org", "secret1", "secret2", "Ann"));
            Assert.Equal(ErrorCode.None, Validation.AccountPreValidation("ann@example.org", "secret1", "secret1", "Ann"));
        }

        // a guild name longer than twenty characters, once trimmed, is refused as too long
        [Fact]
        public void AGuildNameTooLongGivesTheTooLongError()
        {
            Assert.Equal(ErrorCode.GuildNameTooLong, Validation.GuildPreValidation(" The Knights of the Isle ").Code);
        }

        [Fact]
        public void TheServicesErrorsBecomeTheGamesErrorCodes()
        {
            Assert.Equal(ErrorCode.AccountDoesntExistOrWrongPassword, Error.Create(Answer("{\"error\":{\"DETAILS\":\"UNRECOGNISED\"}}")).Code);
            Assert.Equal(ErrorCode.AccountNameAlreadyExists, Error.Create(Answer("{\"error\":{\"USERNAME\":\"TAKEN\"}}")).Code);
            Assert.Equal(ErrorCode.NotLoggedIn, Error.Create(Answer("{\"error\":{\"authentication\":\"NOTAUTHORIZED\"}}")).Code);
            Assert.Equal(ErrorCode.ChallengeClosed, Error.Create(Answer("{\"error\":{\"challengeInstanceId\":\"COMPLETE\"}}")).Code);
            Assert.Equal(ErrorCode.PlayerOffline, Error.Create(Answer("{\"error\":{\"errorCode\":" + (int)ErrorCode.PlayerOffline + "}}")).Code);
            Error unknown = Error.Create(Answer("{\"error\":{\"errorCode\":9999}}"));
            Assert.Equal(ErrorCode.Unknown, unknown.Code);
            Assert.Equal(ErrorCode.Unknown, Error.Create(Answer("{\"error\":{\"something\":\"odd\"}}")).Code);
            Assert.Equal(ErrorCode.None, Error.Create(Answer("{}")).Code);
        }
        // The account's expansion flags: a player owns exactly the expansions whose bits the server set (bought or
        // through a promotion), so the base game alone opens neither Seafarers nor Rivals.
        [Fact]
        public void AnAccountOwnsOnlyTheExpansionsItsFlagsName()
        {
            long baseGame = (long)ExpansionsEnum.CyrevioBaseGame;
            Assert.True(Expansions.HasPlayerExpansion(ExpansionsEnum.CyrevioBaseGame, baseGame));
            Assert.False(Expansions.HasPlayerExpansion(ExpansionsEnum.CyrevioSeafarer, baseGame));
            Assert.False(Expansions.HasPlayerExpansion(ExpansionsEnum.RivalsBaseGame, baseGame));
            Assert.False(Expansions.HasPlayerExpansion(ExpansionsEnum.CyrevioSeafarer, (long)ExpansionsEnum.CyrevioCitiesAndKnights));
            Assert.True(Expansions.HasPlayerExpansion(ExpansionsEnum.RivalsBaseGame, baseGame, (long)ExpansionsEnum.RivalsBaseGame));
        }

        // Job 11: a player signed in with his e-mail and password on the Login screen opens his profile with the avatar button
        // and the player menu's profile button: it shows his name (the service answers his own details) and its statistics tab;
        // the male toggle (the account's avatar is a woman) equips the first cloth and hair for men of the item catalogue
        // the service sends, and sends the sex and each item; the hair tab lists the hair for men with their icons (their bundles downloaded), and another hair tapped is chosen. The player
        // menu's rankings and tournaments buttons open their states, which ask the service for them; the profile's achievements
        // tab shows each achievement with his progress. Each screen's back button returns to the player menu, its own to
        // the main menu. After a restart on the same install he is
        // signed in again without a tap (the catalogue is kept on this machine), and the almanac and the computer players,
        // as the server sent them, come from this machine, not asked for again: an almanac entry for each scenario of the catalog.
        [Fact]
        public void TheProfileRankingsAchievementsAndWhatIsKeptOnThisMachine()
        {
            TestRun.FreshInstall();
            StandIn.Reset();
            var sent = new List<string>();
            Application.LogCallback log = (text, trace, type) => { if (text.StartsWith("GS: SEND") || type == LogType.Exception) sent.Add(text); };
            Application.logMessageReceived += log;
            GameRoot root = Player.FirstScene.Build();
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Login", 600));
            var login = Refs<GameHub.Screens.LoginScreen, GameHub.Screens.LoginReferences>("Login");
            login.emailInput.text = "ann@example.org";
            login.passwordInput.text = "secret1";
            login.loginButton.onClick.Invoke();
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Main" && !UnityGameBase.Game.Instance.sceneTransition.IsLoading, 600));
            Refs<GameHub.MainMenuScreen, GameHub.MainMenuReferences>("MainMenu").avatarButton.onClick.Invoke();
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "PlayerMain", 60));
            Refs<GameHub.PlayerMainScreen, GameHub.PlayerMainReferences>("PlayerMainScreen").playerProfileButton.onClick.Invoke();
            Assert.True(StandIn.RunUntil(() => sent.Any(r => r.Contains("ACCOUNT_GET_DETAILS_BY_ID")), 60));
            StandIn.RunUntil(() => false, 5);
            var profile = Refs<GameHub.Screens.PlayerStatisticsScreen, GameHub.Screens.PlayerStatisticsReferences>("PlayerStatisticsScreen");
            string name = CommonNetworking.Instance.LocalPlayer.Details.Name;
            Assert.Equal("ann@example.org", profile.playerName.text);
            profile.statisticToggle.isOn = true;
            Assert.True(profile.playerStatisticsPanel.IsShowing);
            // its achievements tab: an entry for each achievement, with the account's progress in it (a new account has none)
            profile.achievementToggle.isOn = true;
            StandIn.Frame();
            var achievements = profile.playerStatisticsAchievementsPanel.GetComponentsInChildren<GameHub.Screens.AchievementEntry>();
            Assert.Equal(System.Enum.GetNames(typeof(AchievementId)).Select(id => "Achievement Entry: " + id), achievements.Select(e => e.name));
            Assert.All(achievements, e => Assert.StartsWith("0 / ", Get<UnityGameBase.Core.XUI.LocalizedTextComponent>(e, "progressText").text));

            profile.sexMaleToggle.isOn = true;
            var equipped = CommonNetworking.Instance.LocalPlayer.Details.AvatarData.EquippedItems;
            Assert.Equal(new[] { Categories.Cloth, Categories.Hair }, equipped.Select(i => i.Category));
            Assert.All(equipped, i => Assert.Equal(ItemsSex.Male, i.ForSex));
            StandIn.Frame();
            Assert.Contains(sent, r => r.Contains("ACCOUNT_SET_SEX") && r.Contains("Male"));
            Assert.All(equipped, i => Assert.Contains(sent, r => r.Contains("ITEM_EQUIP_ITEM") && r.Contains(i.Id)));
            profile.headItemsToggle.isOn = true;
            System.Func<GameHub.Screens.AvatarItemUIEntry[]> hair = () => profile.playerStatisticsItemsPanel.GetComponentsInChildren<GameHub.Screens.AvatarItemUIEntry>();
            Assert.True(StandIn.RunUntil(() => hair().Length > 0 && hair().All(e => e.Item.Sprite != null), 300));
            Assert.All(hair(), e => Assert.True(e.Item.Category == Categories.Hair && e.Item.ForSex != ItemsSex.Female));
            Assert.Contains(hair(), e => e.Item.Id == equipped[1].Id);
            // another hair tapped is the one chosen, on the avatar, and the hair before it is off
            var longHair = hair().Single(e => e.Item.Id == "HAIR_MALE_LONG");
            longHair.GetComponentInChildren<UnityGameBase.Core.XUI.Toggle>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null) { button = UnityEngine.EventSystems.PointerEventData.InputButton.Left });
            StandIn.RunUntil(() => false, 5);
            Assert.Equal(new[] { longHair }, hair().Where(e => e.IsToggled));
            Assert.Equal(longHair.Item, CommonNetworking.Instance.LocalPlayer.Details.AvatarData.EquippedItems.Single(i => i.Category == Categories.Hair));
            GameHubTests.Back<GameHub.Screens.PlayerStatisticsScreen>(root, "PlayerStatisticsScreen", "PlayerMain");

            // the player menu's rankings button: the leaderboard state asks for the base game's ranking, its screen showing the base
            // game's filter; its tournaments button: the tournament state asks for theirs
            System.Action<System.Func<GameHub.PlayerMainReferences, UnityGameBase.Core.XUI.Button>, string> playerMenu = (button, state) =>
            {
                Refs<GameHub.MainMenuScreen, GameHub.MainMenuReferences>("MainMenu").avatarButton.onClick.Invoke();
                Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "PlayerMain", 60));
                button(Refs<GameHub.PlayerMainScreen, GameHub.PlayerMainReferences>("PlayerMainScreen")).onClick.Invoke();
                Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == state, 60));
            };
            playerMenu(menu => menu.eloRanksButton, "ShowLeaderboards");
            Assert.True(StandIn.RunUntil(() => sent.Any(r => r.Contains("LeaderboardDataRequest") && r.Contains("PLAYER_ELO_RANKING.EXPANSION.CyrevioBaseGame")), 60));
            StandIn.RunUntil(() => false, 5);
            var leaderboard = UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<GameHub.Screens.ShowLeaderboardsScreen>("ShowLeaderboards");
            Assert.True(leaderboard.IsVisible);
            var filter = leaderboard.screenInstance.GetComponentInChildren<GameHub.Screens.ShowLeaderboardsReferences>();
            Assert.True(filter.GetToggleForExpansion(ExpansionsEnum.CyrevioBaseGame).isOn);
            Assert.Equal(Expansions.GetLocaForExpansionsEnum(ExpansionsEnum.CyrevioBaseGame), filter.filterHeader.text);
            GameHubTests.Back<GameHub.Screens.ShowLeaderboardsScreen>(root, "ShowLeaderboards", "PlayerMain");
            playerMenu(menu => menu.tournamentButton, "Tournaments");
            Assert.True(StandIn.RunUntil(() => sent.Any(r => r.Contains("TOURNAMENT_GET_LIST")), 60));
            GameHubTests.Back<GameHub.Screens.TournamentsScreen>(root, "TournamentsScreen", "PlayerMain");
            // its mail and almanac buttons, each screen left with its back button; the player menu's own back button: the main menu
            playerMenu(menu => menu.mailButton, "Mail");
            GameHubTests.Back<GameHub.Screens.MailScreen>(root, "Mail", "PlayerMain");
            playerMenu(menu => menu.almanacButton, "Almanac");
            GameHubTests.Back<GameHub.Screens.AlmanacScreen>(root, "AlmanacScreen", "PlayerMain");
            GameHubTests.Back<GameHub.PlayerMainScreen>(root, "PlayerMainScreen", "Main");
            Assert.True(StandIn.RunUntil(() => MonoBehaviourSingleton<AlmanacController>.Instance.Almanac != null && PlayerCollection.Instance.AIplayerTemplates.Count > 0, 60));

            Assert.All(sent, r => Assert.StartsWith("GS: SEND", r));
            StandIn.Reset();
            sent.Clear();
            root = Player.FirstScene.Build();
            Assert.True(StandIn.RunUntil(() => CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Credentials && CommonNetworking.Instance.Authentication.IsOnline
                && MonoBehaviourSingleton<AlmanacController>.Instance.Almanac != null && PlayerCollection.Instance.AIplayerTemplates.Count > 0, 600));
            Assert.Equal(name, CommonNetworking.Instance.LocalPlayer.Details.Name);
            Application.logMessageReceived -= log;
            Assert.DoesNotContain(sent, r => r.Contains("ALMANAC_GET_DATA") || r.Contains("GAME_GET_AI_PLAYERDETAILS") || !r.StartsWith("GS: SEND"));
            AlmanacController almanac = MonoBehaviourSingleton<AlmanacController>.Instance;
            var catalog = ScenarioSetupCollection.Instance;
            foreach (var scenario in new[] { catalog.CyrevioScenarios, catalog.CakScenarios, catalog.SeafarerScenarios, catalog.CakSfScenarios, catalog.RivalsScenarios,
                catalog.CyrevioTutorialScenarios, catalog.SfTutorialScenarios, catalog.CakTutorialScenarios }.SelectMany(list => list))
                Assert.NotEmpty(almanac.GetEntryByID(scenario.AlmanacID).Text);
            Assert.Null(almanac.GetEntryByID("almanac_45"));
            Assert.NotEmpty(almanac.Almanac.GetCategories(GameType.Rivals));
            Assert.NotEmpty(almanac.Almanac.GetCategories(GameType.Cyrevio));
            Assert.All(System.Enum.GetNames(typeof(AIPlayerNames)), id => Assert.True(PlayerCollection.Instance.GetAiDetailsById(id).IsAiPlayer()));
            Assert.True(CommonCyrevioSerializer.DeleteAlmanac());
            StandIn.Reset();
        }

        static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        static R Refs<S, R>(string screen) where S : UnityGameBase.Core.XUI.BaseScreen where R : Component
        {
            return UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<S>(screen).screenInstance.GetComponentInChildren<R>();
        }
    }
}
