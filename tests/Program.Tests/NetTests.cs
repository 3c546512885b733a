using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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
    }
}
