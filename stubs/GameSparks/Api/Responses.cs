// Replacement for the GameSparks SDK (stubs/GameSparks): the SDK's standard responses that src/ uses, reading
// the answer's GSData.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class LogEventResponse : GSTypedResponse
    {
        public LogEventResponse(GSData data) : base(data) { }
    }

    public class LogChallengeEventResponse : GSTypedResponse
    {
        public LogChallengeEventResponse(GSData data) : base(data) { }
    }
}
