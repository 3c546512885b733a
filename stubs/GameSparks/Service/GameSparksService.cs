// Plain in-process stand-in of the GameSparks service (stubs/GameSparks): the SDK's GSInstance hands it each request
// and passes its answer back. Authentication without a user name or password is refused (DETAILS UNRECOGNISED); authentication, device authentication and registration answer with a signed-in player
// whose id is made from the request (the user name, or the device id) and whose display name is the one the request
// gives (registration), else the one the service keeps for that id, else none (a device's) or the e-mail's user name; it
// keeps each player's display name under his id (registration, sign-in, ChangeUserDetails); account details answer with that
// player (no currency, empty script data), or say that nobody is signed in; the sign-in service's own events
// (terms of service, password and e-mail checks) have nothing to object and answer with no errors and no
// scriptData; the server's data events answer with the server's data as their scriptData, read from the data files
// in Data/ (embedded): GAME_GET_AI_PLAYERDETAILS the computer players (AiPlayerDetails.json), ALMANAC_GET_DATA the
// almanac (Almanac.json, one language) and ALMANAC_GET_VERSION its version, the shop's events its content (Shop.json):
// SHOP_GET_CATEGORIES the categories, SHOP_PRODUCTS_FOR_CATEGORY a category's products (their pictures' bundles on the
// content server), and SHOP_BUY_OFFER, an offer
// bought with coins, is refused as one the player cannot pay (he has none); the game's other events (LogEvent,
// LogChallengeEvent) find no cloud code here and answer with an error on their eventKey; every other request gets an
// answer with no errors and no scriptData. It sends no messages of its own, finds no matches, and keeps nothing but the
// players' names and the last player signed in.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace GameSparks.Core
{
    internal class GameSparksService
    {
        static readonly HashSet<string> SignInEvents = new HashSet<string>
        {
            "TERMS_GET_TOS", "TERMS_GET_AGB", "TERMS_ACCEPT_TOS", "TERMS_ACCEPT_AGB", "ACCOUNT_CHANGE_PASSWORD_REQUEST",
            "ACCOUNT_CHANGE_PASSWORD", "ACCOUNT_RESEND_ACTIVATION_CODE", "ACCOUNT_EMAIL_VERIFY",
        };

        // the server's data events and the data file each answers with
        static readonly Dictionary<string, string> DataEvents = new Dictionary<string, string>
        {
            { "GAME_GET_AI_PLAYERDETAILS", "AiPlayerDetails.json" }, { "ALMANAC_GET_DATA", "Almanac.json" },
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
                    SignIn(request.GetString("userName"), null, response, request.GetString("userName"));
                    break;
                case ".RegistrationRequest":
                    SignIn(request.GetString("userName"), request.GetString("displayName"), response);
                    response.BaseData["newPlayer"] = true;
                    break;
                case ".DeviceAuthenticationRequest":
                    SignIn(request.GetString("deviceId"), request.GetString("displayName"), response);
                    break;
                case ".ChangeUserDetailsRequest":
                    if (userId != null && request.ContainsKey("displayName"))
                    {
                        displayName = request.GetString("displayName");
                        Keep();
                    }
                    break;
                case ".LogEventRequest":
                case ".LogChallengeEventRequest":
                    // the service holds none of this game's cloud code but the sign-in's and the server's data
                    string eventKey = request.GetString("eventKey") ?? string.Empty;
                    if (DataEvents.ContainsKey(eventKey))
                        response.BaseData["scriptData"] = Data(DataEvents[eventKey]);
                    else if (eventKey == "ALMANAC_GET_VERSION")
                        response.BaseData["scriptData"] = new Dictionary<string, object> { { "almanacVersion", Data("Almanac.json")["almanacVersion"] } };
                    else if (eventKey == "ITEM_GET_PRODUCT_ITEMS")
                        response.BaseData["scriptData"] = Items();
                    else if (eventKey == "ACCOUNT_GET_DETAILS_BY_ID" && userId != null && request.GetString("PLAYER_ID") == userId)
                        response.BaseData["scriptData"] = new Dictionary<string, object> { { "userId", userId }, { "displayName", displayName } };
                    else if (!SignInEvents.Contains(eventKey) && !Shop(eventKey, request, response))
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

        // the shop's events, answered from its content (Shop.json: the categories, each category's products as the
        // server lists them, each product's picture a bundle on the content server); the player has no coins (currency1 0), so an offer (a product priced in coins) is one he
        // cannot pay for
        static bool Shop(string eventKey, GSRequestData request, GSObject response)
        {
            IDictionary<string, object> shop = Data("Shop.json");
            var products = (IDictionary<string, object>)shop["products"];
            switch (eventKey)
            {
                case "SHOP_GET_CATEGORIES":
                    response.BaseData["scriptData"] = new Dictionary<string, object> { { "categories", shop["categories"] } };
                    return true;
                case "SHOP_PRODUCTS_FOR_CATEGORY":
                    string category = request.GetString("CATEGORY") ?? string.Empty;
                    if (products.ContainsKey(category))
                    {
                        // each product's picture, its bundle on the content server
                        foreach (IDictionary<string, object> product in (List<object>)products[category])
                            product["assetbundlePath"] = ContentServer.Url + product["assetbundlePath"];
                        response.BaseData["scriptData"] = new Dictionary<string, object> { { "products", products[category] } };
                    }
                    else
                        response.BaseData["error"] = new Dictionary<string, object> { { "CATEGORY", "INVALID" } };
                    return true;
                case "SHOP_BUY_OFFER":
                    string offer = request.GetString("OFFERCODE");
                    bool offered = products.Values.SelectMany(list => (List<object>)list).Cast<IDictionary<string, object>>()
                        .Any(product => (string)product["ID"] == offer && product.ContainsKey("Price"));
                    response.BaseData["error"] = offered ? new Dictionary<string, object> { { "currency1", "INSUFFICIENT_FUNDS" } }
                        : new Dictionary<string, object> { { "OFFERCODE", "INVALID" } };
                    return true;
            }
            return false;
        }

        // the avatar items' catalogue (Items.json: the colours, the items, board pieces and tables), each item's bundle
        // (itemDef.url3d) on the server's content server
        static IDictionary<string, object> Items()
        {
            IDictionary<string, object> items = Data("Items.json");
            foreach (string key in new[] { "items", "boardPieces", "tables" })
                foreach (IDictionary<string, object> item in (List<object>)items[key])
                {
                    var definition = (IDictionary<string, object>)item["itemDef"];
                    definition["url3d"] = ContentServer.Url + definition["url3d"];
                }
            return items;
        }

        // a data file of Data/ as the values GSData holds
        internal static IDictionary<string, object> Data(string name)
        {
            using (Stream stream = typeof(GameSparksService).Assembly.GetManifestResourceStream("GameSparks.Data." + name))
            using (var reader = new StreamReader(stream))
            {
                return (IDictionary<string, object>)GSJson.From(reader.ReadToEnd());
            }
        }

        // the session of the auth token the player signed in with last on this install (the service keeps his id, and each
        // player's display name under his id, in PlayerPrefs), or null
        internal string Resume(string authToken)
        {
            string kept = PlayerPrefs.GetString(KeptPlayer + "userId");
            if (kept.Length == 0 || authToken != "token-" + kept) return null;
            displayName = PlayerPrefs.GetString(KeptPlayer + "displayName." + kept);
            return userId = kept;
        }

        const string KeptPlayer = "gamesparks.service.player.";

        void Keep()
        {
            PlayerPrefs.SetString(KeptPlayer + "userId", userId);
            PlayerPrefs.SetString(KeptPlayer + "displayName." + userId, displayName ?? string.Empty);
        }

        void SignIn(string name, string newDisplayName, GSObject response, string unnamed = "")
        {
            userId = name;
            // a request that names nobody (a device's, an e-mail sign-in's) keeps the name the service holds for that id,
            // else the player has none (a device's) or the e-mail's user name
            displayName = string.IsNullOrEmpty(newDisplayName) ? PlayerPrefs.GetString(KeptPlayer + "displayName." + name, unnamed) : newDisplayName;
            Keep();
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
