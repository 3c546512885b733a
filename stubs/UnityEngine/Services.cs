// Stand-in for the Unity engine (stubs/UnityEngine): Analytics (events written to the log, nothing is sent),
// UnityWebRequest (a real HTTP request through HttpClient), and the Rendering enums.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Analytics
{
    /// <summary>
    /// Analytics only logs. SendWebRequest starts the HTTP call on a pool task and returns at once.
    /// Its AsyncOperation's isDone turns true once the request finishes or fails.
    /// </summary>
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName) => CustomEvent(customEventName, null);
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics: " + customEventName + (eventData == null ? "" : " " + string.Join(", ", eventData)));
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        public byte[] data { get; internal set; } = new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(data);
        internal bool isDone { get; set; }
        void IDisposable.Dispose() { }
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Every request here gives up after 30 seconds, unlike Unity, whose default timeout of
        /// zero means no limit.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        Task task;
        internal UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        internal string url { get; set; }
        internal string method { get; set; }
        public string error { get; private set; }
        public bool isError => isNetworkError || isHttpError;
        internal bool isNetworkError { get; private set; }
        internal bool isHttpError => responseCode >= 400;
        internal long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET");

        public AsyncOperation SendWebRequest()
        {
            var op = new AsyncOperation { isDone = false };
            task = Task.Run(async () =>
            {
                try
                {
                    using (var response = await client.SendAsync(new HttpRequestMessage(new HttpMethod(method), url)))
                    {
                        responseCode = (long)response.StatusCode;
                        downloadHandler.data = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception ex) { isNetworkError = true; error = ex.Message; }
                downloadHandler.isDone = true;
                op.isDone = true;
            });
            return op;
        }
        public AsyncOperation Send() => SendWebRequest();
        void IDisposable.Dispose() { }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
    public enum GraphicsDeviceType { Null = 4, OpenGLES2 = 8 }
}
