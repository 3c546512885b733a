// Replacement for the GameSparks SDK (stubs/GameSparks): the base classes of the typed requests and responses.
// A request is its GSRequestData ("@class" names its kind); Send hands it to GS, which calls back with the answer.
using System;

namespace GameSparks.Core
{
    public abstract class GSTypedRequest<TRequest, TResponse>
        where TRequest : GSTypedRequest<TRequest, TResponse>
        where TResponse : GSTypedResponse
    {
        protected GSRequestData request;
        bool durable;

        protected GSTypedRequest(string requestType)
        {
            request = new GSRequestData();
            request.AddString("@class", "." + requestType);
        }

        protected abstract GSTypedResponse BuildResponse(GSObject response);

        public TRequest SetScriptData(GSRequestData scriptData)
        {
            request.AddObject("scriptData", scriptData);
            return (TRequest)this;
        }

        // a durable request outlives GS.Reset and is answered once the service is available again
        public TRequest SetDurable(bool durable)
        {
            this.durable = durable;
            return (TRequest)this;
        }

        public void Send(Action<TResponse> callback)
        {
            GS.Send(request, durable, response =>
            {
                TResponse typed = (TResponse)BuildResponse(response);
                if (callback != null) callback(typed);
            });
        }
    }

    public class GSTypedResponse
    {
        protected GSData response;

        internal GSTypedResponse(GSData response)
        {
            this.response = response ?? new GSData();
        }

        public GSData BaseData { get { return response; } }

        public bool HasErrors { get { return response.ContainsKey("error"); } }

        public GSData Errors { get { return response.GetGSData("error"); } }

        public GSData ScriptData { get { return response.GetGSData("scriptData"); } }
    }
}
