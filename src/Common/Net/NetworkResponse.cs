using GameSparks.Core;

namespace Common.Net
{
    /// <summary>
    /// The outcome of a request to the server as the online layer hands it on: its Error (ErrorCode.None when it went well).
    /// </summary>
    public class NetworkResponseBase
    {
        public Error Error { get; protected set; }

        public NetworkResponseBase()
        {
            Error = new Error(ErrorCode.None);
        }

        /// <summary>
        /// A null Error counts as no error.
        /// </summary>
        public bool HasError()
        {
            return Error != null && Error.Code != ErrorCode.None;
        }

        public bool IsError(ErrorCode code)
        {
            return Error != null && Error.Code == code;
        }

        public virtual void InitializeWithResponse(GSTypedResponse response)
        {
            Error = Error.Create(response);
        }

        /// <summary>
        /// Takes over the other response's Error object itself.
        /// </summary>
        public void InitializeWithResponse(NetworkResponseBase response)
        {
            Error = response.Error;
        }
    }

    public class NetworkResponse : NetworkResponseBase
    {
    }

    /// <summary>
    /// The server's news for the welcome screen (LogEventRequest_SERVERNEWS_GET).
    /// </summary>
    public class ServerNewsResponse : NetworkResponse
    {
        public bool SeenByPlayer { get; private set; }

        public string Title { get; private set; }

        public string Content { get; private set; }

        public string LinkURL { get; private set; }

        public override void InitializeWithResponse(GSTypedResponse response)
        {
            base.InitializeWithResponse(response);
            GSData news = response.ScriptData != null ? response.ScriptData.GetGSData("news") : null;
            // With no news, SeenByPlayer is true so nothing is shown. With news but no
            // seenByPlayer key, it counts as unseen.
            SeenByPlayer = news == null || (news.GetBoolean("seenByPlayer") ?? false);
            if (news != null)
            {
                Title = news.GetString("title");
                Content = news.GetString("content");
                LinkURL = news.GetString("link");
            }
        }
    }

    /// <summary>
    /// The terms of service or the general terms (AGB) and the date of their last change.
    /// </summary>
    public class TOSResponse
    {
        public string Text { get; private set; }

        public long Date { get; private set; }

        /// <summary>
        /// With null script data, Text is null and Date is 0. A missing date is also 0.
        /// </summary>
        public static TOSResponse Create(GSData scriptData, string textKey, string dateKey)
        {
            TOSResponse response = new TOSResponse();
            if (scriptData != null)
            {
                response.Text = scriptData.GetString(textKey);
                response.Date = scriptData.GetLong(dateKey) ?? 0L;
            }
            return response;
        }

        /// <summary>
        /// The terms must be shown only when last seen strictly before Date. With Date 0, this is
        /// never.
        /// </summary>
        public bool MustSee(long lastSeen)
        {
            return lastSeen < Date;
        }
    }
}
