using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common.GameLogic.Model;
using Common.Net;
using Common.Net.MailSystem;
using Common.PlayerAccount.Almanac;
using Common.Promotion;
using Common.Screens.Chat;
using Common.Shop;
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
        // the first scene as the start builds it (player/), on a fresh install unless told otherwise, without going
        // on to the main menu, once GameSparks is available
        static void Start(bool freshInstall = true)
        {
            if (freshInstall) TestRun.FreshInstall();
            StandIn.Reset();
            Player.FirstScene.Build().testing = true;
            Assert.True(StandIn.RunUntil(() => GS.Available, 60));
        }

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

        [Fact]
        public void AnAnswerWithoutScriptDataIsNoErrorAndShowsNoNews()
        {
            NetworkResponse failed = new NetworkResponse();
            failed.InitializeWithResponse(Answer("{\"error\":{\"error\":\"timeout\"}}"));
            Assert.True(failed.HasError());
            Assert.True(failed.IsError(ErrorCode.TimeOut));

            ServerNewsResponse news = new ServerNewsResponse();
            news.InitializeWithResponse(Answer("{}"));
            Assert.False(news.HasError());
            Assert.True(news.SeenByPlayer);

            news.InitializeWithResponse(Answer("{\"scriptData\":{\"news\":{\"title\":\"Hi\",\"seenByPlayer\":false}}}"));
            Assert.False(news.SeenByPlayer);
            Assert.Equal("Hi", news.Title);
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

        // Job 2: signing in through CommonNetworking, GameSparksSender and the service stand-in: without an e-mail or
        // password the service refuses and the code gives its own error; a new account is registered with its display
        // name, then the player signs in with the device, with e-mail and password, and sets a new display name.
        [Fact]
        public void RegisterThenSignInWithTheDeviceAndWithEmailAndPasswordAndSetTheDisplayName()
        {
            Start();
            Authentication auth = CommonNetworking.Instance.Authentication;

            var refused = new List<PlayerDetailsResponse>();
            auth.LoginWithCredentials("", "secret1", refused.Add);
            auth.LoginWithCredentials("ann@example.org", "", refused.Add);
            Assert.True(StandIn.RunUntil(() => refused.Count == 2, 60));
            Assert.All(refused, r => Assert.True(r.IsError(ErrorCode.AccountDoesntExistOrWrongPassword)));
            Assert.Equal(AuthenticationType.none, auth.AuthType);

            PlayerDetailsResponse registered = null;
            auth.RegisterWithCredentials("Cid@Example.org", "secret1", "Cid", r => registered = r);
            Assert.True(StandIn.RunUntil(() => registered != null, 60));
            Assert.False(registered.HasError());
            Assert.Equal(AuthenticationType.Credentials, auth.AuthType);
            Assert.Equal("Cid", CommonNetworking.Instance.LocalPlayer.Details.Name);

            auth.LoginWithDevice();
            Assert.True(StandIn.RunUntil(() => auth.AuthType == AuthenticationType.Device, 60));

            auth.LoginWithCredentials("Ann@Example.org", "secret1", null);
            Assert.True(StandIn.RunUntil(() => auth.AuthType == AuthenticationType.Credentials, 60));
            Assert.Equal("ann@example.org", CommonNetworking.Instance.LocalPlayer.Details.Id);

            ErrorCode named = ErrorCode.Unknown;
            CommonNetworking.Instance.GameSparksSender.SendSetDisplayName("Berta", e => named = e);
            Assert.True(StandIn.RunUntil(() => named != ErrorCode.Unknown, 60));
            Assert.Equal(ErrorCode.None, named);

            // lost password: the e-mail is checked before anything is sent
            Assert.Equal(ErrorCode.AccountNameIsNotAnEmail, Validation.ValidateEmail(""));
        }

        // Job 8: an auto match registers with the matchmaking; the stand-in runs no matchmaking script, so its
        // answer comes back as the code's error, and the match making is cancelled.
        [Fact]
        public void AnAutoMatchStartsMatchMakingAndIsCancelled()
        {
            Start();
            CommonNetworking.Instance.Authentication.LoginWithDevice();
            StandIn.RunUntil(() => CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Device, 60);
            MatchConnectingComponent match = CommonNetworking.Instance.MatchConnecting;
            match.GameInfo.SetAutoMatch(new HashSet<ExpansionsEnum> { ExpansionsEnum.CyrevioBaseGame }, new HashSet<string> { "firstisland" }, null);

            ErrorCode answer = ErrorCode.None;
            match.StartMatch((error, offline, ingame) => answer = error);
            Assert.Equal(MatchConnectingComponent.MatchMakingState.InProgress, match.MatchMakingStatus);
            Assert.True(StandIn.RunUntil(() => answer != ErrorCode.None, 60));
            Assert.Equal(ErrorCode.Unknown, answer);

            match.CancelMatchMaking();
            Assert.Equal(MatchConnectingComponent.MatchMakingState.NotRunning, match.MatchMakingStatus);
        }

        // Job 10: the friends, mail, guild and chat requests come back through their callbacks (the stand-in has no cloud
        // code: each answer takes the code's error path, with empty lists, and a name the chat looks up is nobody's); a
        // report goes out and expects no answer; a lobby chat message goes out as a team message, which the service takes.
        [Fact]
        public void FriendsMailGuildChatAndReportRequestsComeBackThroughTheirCallbacks()
        {
            Start();
            GameSparksSender sender = CommonNetworking.Instance.GameSparksSender;
            var errors = new List<ErrorCode>();
            sender.ErrorEvent += e => errors.Add(e.Code);

            List<PlayerDetails> friends = null;
            List<Mail> mails = null;
            List<Guild> guilds = null;
            sender.SendRequestFriendship("bob", f => friends = f);
            sender.SendGetListOfLatestMails(0, (index, m) => mails = m);
            sender.SendGetGuildsSortedByMemberCount(0, g => guilds = g);
            sender.SendReport("bob", Common.PlayerAccount.Blacklist.ReportReason.ANTI_SOCIAL, "rude");
            ChatController chat = MonoBehaviourSingleton<ChatController>.Instance;
            PlayerIDNamePair? whisperTo = null;
            chat.FindPlayerName("Bob", p => whisperTo = p);
            chat.Whisper("bob", "hi");
            chat.CreateLobbyChat();
            chat.LobbyChat.SendMessage("hello lobby");

            Assert.True(StandIn.RunUntil(() => friends != null && mails != null && guilds != null && whisperTo != null && errors.Count == 4, 60));
            StandIn.Frame();
            Assert.Empty(friends);
            Assert.Empty(mails);
            Assert.Empty(guilds);
            Assert.Equal("", whisperTo.Value.playerId);
            Assert.Equal(4, errors.Count); // friendship, mails, guilds, the whisper; the lobby message has none
            Assert.All(errors, e => Assert.Equal(ErrorCode.Unknown, e));
        }

        // Job 11: a ranking comes back from the leaderboard, the tournaments from theirs (none: the service holds no
        // tournament script); an achievement counted on the server is kept with the player's details; the almanac and the
        // computer players, as the server sends them on signing in, are kept on this machine: the AlmanacController and
        // the PlayerCollection of the next start serve them before signing in, an almanac entry for each scenario of the catalog.
        [Fact]
        public void RankingsTournamentsAchievementsAndTheAlmanacKeptOnThisMachine()
        {
            Start();
            CommonNetworking.Instance.Authentication.LoginWithDevice();
            Assert.True(StandIn.RunUntil(() => CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Device, 60));
            List<Common.LeaderboardEntry> ranking = null;
            ErrorCode rankingError = ErrorCode.Unknown;
            CommonNetworking.Instance.GameSparksSender.SendGetPlayerLeaderboardForExpansion(ExpansionsEnum.CyrevioBaseGame, 10, 0, false,
                (entries, error) => { ranking = entries; rankingError = error; });
            List<TournamentInformation> tournaments = null;
            CommonNetworking.Instance.GameSparksSender.SendGetListOfTournaments(t => tournaments = t);
            CommonNetworking.Instance.LocalPlayer.Achievements.IncreaseAchievementProgress(AchievementId.COMMON_ROAD_BUILDER);
            Assert.True(StandIn.RunUntil(() => ranking != null && tournaments != null, 60));
            Assert.Equal(ErrorCode.None, rankingError);
            Assert.Empty(tournaments);
            Assert.Equal(1, Assert.Single(CommonNetworking.Instance.LocalPlayer.Details.EarnedAchievements).Progress);

            Assert.True(StandIn.RunUntil(() => MonoBehaviourSingleton<AlmanacController>.Instance.Almanac != null && PlayerCollection.Instance.AIplayerTemplates.Count > 0, 60));

            Start(freshInstall: false);
            Assert.True(StandIn.RunUntil(() => MonoBehaviourSingleton<AlmanacController>.Instance.Almanac != null && PlayerCollection.Instance.AIplayerTemplates.Count > 0, 60));
            Assert.False(GS.Authenticated);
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
        }

        // Job 12: a promotion code goes out through PromotionManager; a code the service does not know ends as
        // PromotionCodeResults.UNKNOWN_ERROR without a promotion. The shop content comes from the service: a category's
        // products (none here: an error, no category) and a booster bought with the player's coins (nothing bought).
        [Fact]
        public void APromotionCodeTheServiceDoesNotKnowIsAnUnknownErrorAndTheShopSellsNothing()
        {
            Start();
            bool listed = false;
            ProductCategory coins = null;
            CommonNetworking.Instance.GameSparksSender.SendGetListOfProducts(ProductCategoryEnum.Coins, c => { listed = true; coins = c; });
            List<Product> bought = null;
            var booster = new Product("booster_1", "Booster", "100", "", "", false, true, false, ProductCategoryEnum.Booster, "coins", 1);
            MonoBehaviourSingleton<ShopContentController>.Instance.Purchase(booster, p => bought = p);
            Assert.True(StandIn.RunUntil(() => listed && bought != null, 60));
            Assert.Null(coins);
            Assert.Empty(bought);

            var promotions = new GameObject("Promotions").AddComponent<PromotionManager>();
            PromotionCodeResults result = (PromotionCodeResults)(-1);
            Promotion promotion = null;
            promotions.ActivatePromotionCode("WINTER", (r, p) => { result = r; promotion = p; });
            Assert.True(StandIn.RunUntil(() => (int)result != -1, 60));
            Assert.Equal(PromotionCodeResults.UNKNOWN_ERROR, result);
            Assert.Null(promotion);
        }
    }
}
