// Plain in-process stand-in of the GameSparks service (stubs/GameSparks): the SDK's GSInstance hands it each request
// and passes its answer back. Authentication without a user name or password is refused (DETAILS UNRECOGNISED); authentication, device authentication and registration answer with a signed-in player
// whose id and display name are made from the request (user name or device id); account details answer with that
// player (no currency, empty script data), or say that nobody is signed in; the sign-in service's own events
// (terms of service, password and e-mail checks) have nothing to object and answer with no errors and no
// scriptData; the game's other events (LogEvent, LogChallengeEvent) find no cloud code here and answer with an
// error on their eventKey; every other request gets an answer with no errors and no scriptData. It sends no messages of its own, finds no matches, and keeps nothing but the
// signed-in player.
using System.Collections.Generic;

namespace GameSparks.Core
{
    internal class GameSparksService
    {
        static readonly HashSet<string> SignInEvents = new HashSet<string>
        {
            "TERMS_GET_TOS", "TERMS_GET_AGB", "TERMS_ACCEPT_TOS", "TERMS_ACCEPT_AGB", "ACCOUNT_CHANGE_PASSWORD_REQUEST",
            "ACCOUNT_CHANGE_PASSWORD", "ACCOUNT_RESEND_ACTIVATION_CODE", "ACCOUNT_EMAIL_VERIFY",
        };

        string userId;
        string displayName;

        internal GSObject Answer(GSRequestData request)
        {
            string type = request.GetString("@class") ?? ".Request";
            var response = new GSObject(type.Substring(0, type.Length - "Request".Length) + "Response");
            switch (type)
            {
                case ".AuthenticationRequest":
                    if (string.IsNullOrEmpty(request.GetString("userName")) || string.IsNullOrEmpty(request.GetString("password")))
                    {
                        response.BaseData["error"] = new Dictionary<string, object> { { "DETAILS", "UNRECOGNISED" } };
                        break;
                    }
                    SignIn(request.GetString("userName"), null, response);
                    break;
                case ".RegistrationRequest":
                    SignIn(request.GetString("userName"), request.GetString("displayName"), response);
                    response.BaseData["newPlayer"] = true;
                    break;
                case ".DeviceAuthenticationRequest":
                    SignIn(request.GetString("deviceId"), null, response);
                    break;
                case ".ChangeUserDetailsRequest":
                    if (userId != null && request.ContainsKey("displayName")) displayName = request.GetString("displayName");
                    break;
                case ".LogEventRequest":
                case ".LogChallengeEventRequest":
                    // the service holds none of this game's cloud code but the sign-in's
                    if (!SignInEvents.Contains(request.GetString("eventKey")))
                        response.BaseData["error"] = new Dictionary<string, object> { { "eventKey", "INVALID" } };
                    break;
                case ".AccountDetailsRequest":
                    // the signed-in player's account: no currency and no script data of his own
                    if (userId == null)
                    {
                        response.BaseData["error"] = new Dictionary<string, object> { { "authentication", "NOTAUTHORIZED" } };
                        break;
                    }
                    response.BaseData["userId"] = userId;
                    response.BaseData["displayName"] = displayName;
                    response.BaseData["currency1"] = 0L;
                    response.BaseData["currency2"] = 0L;
                    response.BaseData["scriptData"] = new Dictionary<string, object>();
                    break;
            }
            return response;
        }

        void SignIn(string name, string newDisplayName, GSObject response)
        {
            userId = name;
            displayName = newDisplayName ?? name;
            response.BaseData["userId"] = userId;
            response.BaseData["displayName"] = displayName;
            response.BaseData["authToken"] = "token-" + userId;
            response.BaseData["newPlayer"] = false;
        }

        internal void SignOut()
        {
            userId = null;
            displayName = null;
        }
    }
}
