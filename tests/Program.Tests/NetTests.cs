using Common.Net;
using GameSparks.Api.Responses;
using GameSparks.Core;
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
    }
}
