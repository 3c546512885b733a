/*
 * Represents a backend or client error as an ErrorCode, a localized description and an optional
 * URI. Create turns a GameSparks typed response into an Error. A numeric errorCode wins; otherwise
 * known string values under specific Errors keys, or guild errors in ScriptData when Errors is
 * absent, are mapped to codes. Anything else becomes Unknown, with the raw JSON as its
 * description. Constructors that take a code look up the description through a localization key
 * built from the code's name, and equality compares code, description and URI.
 */
using System;
using GameSparks.Core;
using UnityGameBase.Core.Globalization;

namespace Common.Net
{
    public class Error : IEquatable<Error>
    {
        public Error(int code, string uri)
        {
            Type type = typeof(ErrorCode);
            // Numeric codes that are not defined members of ErrorCode collapse to Unknown. For
            // example, if 9999 is not defined, Code becomes Unknown and the description is the
            // generic message formatted with 9999.
            Code = Enum.IsDefined(type, code) ? (ErrorCode)Enum.ToObject(type, code) : ErrorCode.Unknown;
            // A null URI is stored as empty, so Uri is never null after this constructor.
            Uri = uri ?? string.Empty;
            Description = GetErrorLocaString(Code);

            //Override default error message
            if (Code == ErrorCode.Unknown)
            {
                // GetErrorLocaString returns empty for Unknown, so the generic localized message
                // is used instead, with the raw numeric code as its format argument.
                Description = string.Format((string)new LString("error_something_went_wrong"), code);
            }
        }

        /// <summary>
        /// For free-text errors: Code is Unknown and the description is used as given, with no
        /// localization lookup.
        /// </summary>
        public Error(string description)
        {
            Code = ErrorCode.Unknown;
            Uri = string.Empty;
            Description = description;
        }

        /// <summary>
        /// Delegates to the numeric constructor, so the description comes from the localization key
        /// for this code.
        /// </summary>
        public Error(ErrorCode code)
            : this((int)code, string.Empty)
        {
        }

        public ErrorCode Code
        {
            get;
            private set;
        }

        public string Description
        {
            get;
            private set;
        }

        public string Uri
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns an Error with Code None when the response has no errors, so callers compare Code
        /// instead of checking for null.
        /// </summary>
        public static Error Create(GSTypedResponse response)
        {
            if (response.HasErrors)
            {
                // Yields null when Errors is null or has no errorCode. A present code goes to the
                // numeric constructor, which maps undefined values to Unknown.
                int? codeError = response.Errors != null ? response.Errors.GetInt("errorCode") : null;
                if (codeError.HasValue)
                {
                    string uri = response.Errors.GetString("errorUri");
                    return new Error(codeError.Value, uri);
                }

                //No errorCode
                if (response.Errors != null)
                {
                    // The key checks form an else-if chain, so only the first key present in this
                    // order is examined. If that key's value is not one of the listed strings, the
                    // method falls through to the Unknown result and does not try later keys.
                    if (response.Errors.ContainsKey("requestId"))
                    {
                        string errorSting = response.Errors.GetString("requestId");
                        if (errorSting == "ALREADY_PROCESSED")
                        {
                            return new Error(ErrorCode.RequestAlreadyProcessed);
                        }
                    }
                    else if (response.Errors.ContainsKey("codeError"))
                    {
                        string errorSting = response.Errors.GetString("codeError");
                        if (errorSting == "codeIncorrect")
                        {
                            return new Error(ErrorCode.PasswordResetWrongCode);
                        }
                    }
                    else if (response.Errors.ContainsKey("displayName"))
                    {
                        string errorSting = response.Errors.GetString("displayName");
                        if ("already set".Equals(errorSting))
                        {
                            return new Error(ErrorCode.PlayerNameAlreadyExists);
                        }
                        if ("REQUIRED".Equals(errorSting))
                        {
                            return new Error(ErrorCode.AccountDoesntExist);
                        }
                    }
                    else if (response.Errors.ContainsKey("error"))
                    {
                        string errorSting = response.Errors.GetString("error");
                        if ("timeout".Equals(errorSting))
                        {
                            return new Error(ErrorCode.TimeOut);
                        }
                    }
                    else if (response.Errors.ContainsKey("authentication"))
                    {
                        string errorSting = response.Errors.GetString("authentication");
                        if ("NOTAUTHORIZED".Equals(errorSting))
                        {
                            return new Error(ErrorCode.NotLoggedIn);
                        }
                    }
                    else if (response.Errors.ContainsKey("DETAILS"))
                    {
                        string details = response.Errors.GetString("DETAILS");
                        if ("UNRECOGNISED".Equals(details))
                        {
                            return new Error(ErrorCode.AccountDoesntExistOrWrongPassword);
                        }
                        if ("LOCKED".Equals(details))
                        {
                            return new Error(ErrorCode.PlayerIsTemporarilyBlocked);
                        }
                    }
                    else if (response.Errors.ContainsKey("USERNAME")) {
                        string uname = response.Errors.GetString("USERNAME");
                        if ("TAKEN".Equals(uname)) {
                            return new Error(ErrorCode.AccountNameAlreadyExists);
                        }
                    }
                    else if (response.Errors.ContainsKey("team"))
                    {
                        string name = response.Errors.GetString("team");
                        if ("INVALID".Equals(name))
                        {
                            return new Error(ErrorCode.TeamDoesntExist);
                        }
                        if ("NOT_A_MEMBER".Equals(name))
                        {
                            return new Error(ErrorCode.NotAMember);
                        }
                    }
                    else if (response.Errors.ContainsKey("challengeInstanceId"))
                    {
                        string challengeId = response.Errors.GetString("challengeInstanceId");
                        // Three different values all map to ChallengeClosed.
                        if ((challengeId == "UNKNOWN") || (challengeId == "INVALID") || (challengeId == "COMPLETE"))
                        {
                            return new Error(ErrorCode.ChallengeClosed);
                        }

                    }
                    else if (response.Errors.ContainsKey("leaderboardShortCode"))
                    {
                        string leaderboarId = response.Errors.GetString("leaderboardShortCode");
                        // Both INVALID and NO_ENTRY map to LeaderboardDoesntExist.
                        if (leaderboarId == "INVALID")
                        {
                            return new Error(ErrorCode.LeaderboardDoesntExist);
                        }

                        if (leaderboarId == "NO_ENTRY")
                        {
                            return new Error(ErrorCode.LeaderboardDoesntExist);
                        }
                    }
                }
                else if (response.ScriptData != null)
                {
                    // ScriptData is read only when Errors is null. Guild errors are found under
                    // guildData.error.
                    GSData scriptData = response.ScriptData;
                    if (scriptData.ContainsKey("guildData"))
                    {
                        GSData guildDataError = scriptData.GetGSData("guildData");
                        if (guildDataError.ContainsKey("error"))
                        {
                            string error = guildDataError.GetString("error");
                            // An empty or missing string leads to reading error as a nested object
                            // instead, where MAX_OWNED_REACHED under teamType is reported as
                            // AlreadyGuildMember.
                            if (!string.IsNullOrEmpty(error))
                            {
                                if ("GUILD_ALREADY_EXISTS" == error)
                                {
                                    return new Error(ErrorCode.GuildNameAlreadyExists);
                                }

                                if ("Already guild member" == error)
                                {
                                    return new Error(ErrorCode.AlreadyGuildMember);
                                }
                            }
                            else
                            {
                                GSData error2 = guildDataError.GetGSData("error");
                                if (error2 != null)
                                {
                                    if (error2.ContainsKey("teamType"))
                                    {
                                        string maxOwnedError = error2.GetString("teamType");
                                        if ("MAX_OWNED_REACHED" == maxOwnedError)
                                        {
                                            return new Error(ErrorCode.AlreadyGuildMember);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }


                // Fallback for any unrecognised error. The description becomes the raw Errors
                // JSON, or the literal ERROR when Errors is null, replacing the empty text the
                // Unknown code gives.
                Error errorUnknown = new Error(ErrorCode.Unknown);
                if (response.Errors != null)
                {
                    errorUnknown.Description = response.Errors.JSON;
                }
                else
                {
                    errorUnknown.Description = "ERROR";
                }

                return errorUnknown;
            }
            return new Error(ErrorCode.None);
        }

        /// <summary>
        /// Builds the localization key by prefixing the enum member name; for example,
        /// ErrorCode.TimeOut gives network_TimeOut. Unknown has no key and returns empty.
        /// </summary>
        public static string GetErrorLocaString(ErrorCode error)
        {
            if (error == ErrorCode.Unknown)
            {
                return string.Empty;
            }

            return new LString("network_" + error).ToString();
        }

        public override bool Equals(object obj)
        {
            Error error = obj as Error;
            if (error != null)
            {
                return Equals(error);
            }
            return false;
        }

        public bool Equals(Error error)
        {
            // Reference equality short-circuits. Otherwise all three properties must match, using
            // ordinal string comparison.
            return error != null && (ReferenceEquals(error, this) || (error.Code == Code && error.Description == Description && error.Uri == Uri));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
