/*
 * Reports each distinct logged exception to the backend once per authentication state. It listens
 * to Unity's log stream and keeps a list of exceptions already sent, compared by message, stack
 * trace and log type. That list is cleared whenever authentication changes, so the same exception
 * is sent again afterwards. While a multiplayer match is running, the match's challenge id is
 * attached to the report.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Common.Net
{
    public class ErrorReporter : MonoBehaviour
    {
        class SentException
        {
            private string condition;
            private string stackTrace;
            private LogType type;

            public SentException(string condition, string stackTrace, LogType type)
            {
                this.condition = condition;
                this.stackTrace = stackTrace;
                this.type = type;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            public override bool Equals(object ex)
            {
                if (ex is SentException)
                {
                    SentException sex = (SentException)ex;
                    return condition == sex.condition && stackTrace == sex.stackTrace && type == sex.type;
                }
                return false;
            }
        }
        /// <summary>
        /// Searched linearly by Contains, which relies on SentException.Equals comparing all three
        /// fields.
        /// </summary>
        List<SentException> sentExceptions = new List<SentException>();
        void Start()
        {
            Application.logMessageReceived += HandleException;
            // Needs CommonNetworking.Instance and its Authentication to exist before Start runs.
            CommonNetworking.Instance.Authentication.AuthenticationChanged += OnAuthenticated;
        }

        void OnAuthenticated()
        {
            sentExceptions.Clear();
        }

        void OnDestroy()
        {
            Application.logMessageReceived -= HandleException;
            CommonNetworking.Instance.Authentication.AuthenticationChanged -= OnAuthenticated;
        }

        void HandleException(string condition, string stackTrace, LogType type)
        {
            SentException exception = new SentException(condition, stackTrace, type);
            // Only LogType.Exception entries are recorded and sent; other log types are ignored.
            if (!sentExceptions.Contains(exception) && type == LogType.Exception)
            {
                sentExceptions.Add(exception);
                // Stays empty unless a multiplayer match is running and has game info.
                string gameInfoId = string.Empty;
                if (CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning
                && CommonNetworking.Instance.MatchConnecting.GameInfo != null)
                {
                    gameInfoId = CommonNetworking.Instance.MatchConnecting.GameInfo.ChallengeId;
                }
                CommonNetworking.Instance.GameSparksSender.SendException(gameInfoId, condition, stackTrace, type);
            }
        }
    }
}
