/*
 * Talks to the game's GameSparks backend on behalf of the rest of the client. Each public method
 * builds one request, fills its fields, sends it and, in the response callback, turns the raw
 * response into game objects for the caller's callback. Failures mostly go through OnError, which
 * logs them and raises ErrorEvent, and OnDefaultResponse is the shared handler for calls that only
 * need error reporting. Match calls read the current challenge id from
 * CommonNetworking.Instance.MatchConnecting, and several of them do nothing once that challenge is
 * closed. Larger payloads (items, friends, guilds) are parsed in coroutines that yield between
 * entries, so their callbacks arrive some frames after the response.
 */
using System;
using Bundles;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Common.AvatarSetup;
using Common.GameLogic;
using Common.GameLogic.Model;
using Common.Net.Friends;
using Common.Net.MailSystem;
using Common.Payment;
using Common.PlayerAccount.Almanac;
using Common.PlayerAccount.Blacklist;
using Common.Promotion;
using Common.Shop;
using Common.Unity.Utilities;
using GameSparks.Api.Responses;
using GameSparks.Core;
using GameSparks.Api.Requests;
using UnityEngine;
using UnityEngine.Analytics;
using UnityGameBase;
using Thrift.Utilities;

namespace Common.Net
{
	/// <summary>
	/// Has no state of its own beyond the three events. Coroutine-based parsing is started on this
	/// component with StartCoroutine, so it runs on this component's update loop.
	/// </summary>
	public class GameSparksSender : UnityGameBase.GameComponent<GameRoot>
	{
		/// <summary>
		/// Raised with the merged friends, incoming-request and outgoing-request list whenever a
		/// friends response is parsed, including after accept, decline and request calls, and with
		/// an empty list when the plain friends-list request fails.
		/// </summary>
		public event Action<List<PlayerDetails>> OnFriendListLoaded;

		/// <summary>
		/// Raised by OnError for every error whose code is not ErrorCode.None, whichever request
		/// produced it.
		/// </summary>
		public event Action<Error> ErrorEvent;
		/// <summary>
		/// Raised from SendGetAccountDetails when the account data carries an "aspirantForGuildId"
		/// entry, but only if a subscriber exists when the response arrives.
		/// </summary>
		public event Action<string> AspirantshipForGuildIdReceivedEvent;

		/// <summary>
		/// A null error or one with ErrorCode.None is dropped without logging, so callers can pass
		/// the result of Error.Create unchecked.
		/// </summary>
		private void OnError(Error error)
		{
			if(error != null && error.Code != ErrorCode.None)
			{
				Debug.logger.LogError("Network", string.Format("Error: {0} Details: {1}", error.Code.ToString(), error.Description));
				if(ErrorEvent != null)
				{
					ErrorEvent(error);
				}
			}

		}

		/// <summary>
		/// Single-argument form so it can be passed straight to request.Send as a method group, as
		/// the chat and game-action sends do.
		/// </summary>
		private void OnDefaultResponse(GSTypedResponse response)
		{
			OnDefaultResponse(response, null);
		}

		/// <summary>
		/// Does nothing when the response has no errors. On failure it reports through OnError
		/// first and only then gives the caller the bare code, so ErrorEvent subscribers always run
		/// before errorCallback.
		/// </summary>
		private void OnDefaultResponse(GSTypedResponse response, Action<ErrorCode> errorCallback)
		{
			if(response.HasErrors)
			{
				Error error = Error.Create(response);
				OnError(error);
				if(errorCallback != null)
				{
					errorCallback(error.Code);
				}
			}

		}

		/// <summary>
		/// Marked durable and sent with an empty callback, so the result of the report is never
		/// looked at. The log type travels as the enum's name string.
		/// </summary>
		public void SendException(string challengeId, string condition, string callstack, LogType type)
		{

			LogEventRequest_ERROR_REPORT_EXCEPTION request = new LogEventRequest_ERROR_REPORT_EXCEPTION();
			request.Set_CALLSTACK(callstack);
			request.Set_CHALLENGE_ID(challengeId);
			request.Set_CONDITION(condition);
			request.Set_TYPE(type.ToString());
			request.SetDurable(true);
			request.Send((resp) =>
			{
			});
		}

		/// <summary>
		/// A null challenge id (no match running) becomes an empty string. HighestUniqueActionId
		/// ties the crash report to the last action number seen in the match.
		/// </summary>
		public void SendAiCrash(int playerIndex, string description)
		{
			string challengeId = CommonNetworking.Instance.MatchConnecting.GameInfo.ChallengeId ?? string.Empty;
			int uniqueActionId = CommonNetworking.Instance.MatchConnecting.HighestUniqueActionId;

			var request = new LogEventRequest_ERROR_AI_CRASH();
			request.Set_CHALLENGE_ID(challengeId);
			request.Set_UNIQUE_ID(uniqueActionId);
			request.Set_PLAYER_INDEX(playerIndex);
			request.Set_DESCRIPTION(description);
			request.SetDurable(true);
			request.Send((resp) =>
			{
				if(resp.HasErrors)
				{
					OnError(Error.Create(resp));
				}
			});
		}

		/// <summary>
		/// Every response, success or error, is wrapped in a NetworkResponse and handed on; this
		/// method never calls OnError, so the caller must check the result itself.
		/// </summary>
		public void MarkServerNewsSeen(Action<NetworkResponse> onNewsMarkedAsSeen)
		{

			LogEventRequest_SERVERNEWS_MARK_SEEN request = new LogEventRequest_SERVERNEWS_MARK_SEEN();
			request.Send((resp) =>
			{
				NetworkResponse response = new NetworkResponse();
				response.InitializeWithResponse(resp);
				if(onNewsMarkedAsSeen != null)
				{
					onNewsMarkedAsSeen(response);
				}
			});

		}

		/// <summary>
		/// News is requested in the current UI language, so the same call after a language switch
		/// can return different text.
		/// </summary>
		public void GetServerNews(Action<ServerNewsResponse> onNewsResultReceived)
		{
			string language = UGB.Loca.currentLanguage;

			LogEventRequest_SERVERNEWS_GET request = new LogEventRequest_SERVERNEWS_GET();
			request.Set_LANGUAGE(language);
			request.Send((resp) =>
			{
				ServerNewsResponse response = new ServerNewsResponse();
				response.InitializeWithResponse(resp);
				if(onNewsResultReceived != null)
				{
					onNewsResultReceived(response);
				}
			});

		}

		/// <summary>
		/// The email is lowercased and used as the user name, so addresses that differ only in case
		/// map to one account; the chosen username becomes the display name.
		/// </summary>
		public void RegisterWithCredentials(string email, string password, string username, Action<NetworkResponse> onFinished)
		{
			RegistrationRequest registrationRequest = new RegistrationRequest();
			registrationRequest.SetPassword(password);
			registrationRequest.SetUserName(email.ToLower());
			registrationRequest.SetDisplayName(username);
			// Registration currently sends the same script data as login (see
			// GetScriptDataForRegistration).
			registrationRequest.SetScriptData(GetScriptDataForRegistration());


			registrationRequest.Send((resp) =>
			{
				// Maintenance, admin mode and the blocked flag are cleared on every response,
				// error or not, before the callback sees the response.
				CommonNetworking.Instance.Authentication.DisableMaintenance();
				CommonNetworking.Instance.Authentication.DisableAdminMode();
				CommonNetworking.Instance.Authentication.ResetAccountBlocked();
				NetworkResponse response = new NetworkResponse();
				response.InitializeWithResponse(resp);
				if(onFinished != null)
				{
					onFinished(response);
				}
			});

		}

		public void ResendRegisterCode(string email, Action<NetworkResponse> onFinished)
		{
			LogEventRequest_ACCOUNT_RESEND_ACTIVATION_CODE request = new LogEventRequest_ACCOUNT_RESEND_ACTIVATION_CODE();
			request.Set_email(email.ToLower());
			request.Send((resp) =>
			{
				NetworkResponse response = new NetworkResponse();
				response.InitializeWithResponse(resp);
				if(onFinished != null)
				{
					onFinished(response);
				}
			});

		}

		public void SendRegisterCode(string email, string code, Action<NetworkResponse> onFinished)
		{
			LogEventRequest_ACCOUNT_EMAIL_VERIFY request = new LogEventRequest_ACCOUNT_EMAIL_VERIFY();
			request.Set_code(code);
			request.Set_email(email.ToLower());
			request.Send((resp) =>
			{
				NetworkResponse response = new NetworkResponse();
				response.InitializeWithResponse(resp);
				if(onFinished != null)
				{
					onFinished(response);
				}
			});

		}

		/// <summary>
		/// The email is lowercased here as at registration, so login matches the stored user name
		/// whatever case the player types.
		/// </summary>
		public void LoginWithCredentials(string email, string password, Action<NetworkResponse> onLoginDone)
		{

			AuthenticationRequest authRequest = new AuthenticationRequest();
			authRequest.SetPassword(password);
			authRequest.SetUserName(email.ToLower());
			authRequest.SetScriptData(GetScriptDataForAuthentication());
			authRequest.Send((resp) =>
			{
				CommonNetworking.Instance.Authentication.DisableMaintenance();
				CommonNetworking.Instance.Authentication.DisableAdminMode();
				CommonNetworking.Instance.Authentication.ResetAccountBlocked();

				// Unlike registration, the NetworkResponse is only built when a callback was
				// given, but the authentication flags are reset either way.
				if(onLoginDone != null)
				{
					NetworkResponse response = new NetworkResponse();
					response.InitializeWithResponse(resp);
					onLoginDone(response);
				}
			});

		}

		/// <summary>
		/// Logs in by device instead of by email and password, with the same script data and the
		/// same flag resets as LoginWithCredentials.
		/// </summary>
		public void LoginWithDevice(Action<NetworkResponse> onLoginDone)
		{
			DeviceAuthenticationRequest deviceAuthenticationRequest = new DeviceAuthenticationRequest();
			deviceAuthenticationRequest.SetScriptData(GetScriptDataForAuthentication());
			deviceAuthenticationRequest.Send((resp) =>
			{
				CommonNetworking.Instance.Authentication.DisableMaintenance();
				CommonNetworking.Instance.Authentication.DisableAdminMode();
				CommonNetworking.Instance.Authentication.ResetAccountBlocked();

				if(onLoginDone != null)
				{
					NetworkResponse response = new NetworkResponse();
					response.InitializeWithResponse(resp);
					onLoginDone(response);
				}
			});
		}

		/// <summary>
		/// Builds a fresh GSRequestData through GetScriptDataForAuthentication, so registration and
		/// login send identical fields.
		/// </summary>
		private GSRequestData GetScriptDataForRegistration()
		{
			GSRequestData allRequestData = GetScriptDataForAuthentication();
			return allRequestData;
		}

		/// <summary>
		/// Each call builds a new object with three fields: a fixed app version number, the
		/// platform folder name and the current game language.
		/// </summary>
		private GSRequestData GetScriptDataForAuthentication()
		{
			GSRequestData allRequestData = new GSRequestData();
			allRequestData.Add("appVersion", 8);
			allRequestData.AddString("currentPlatform", GetCurrentPlatform());
			allRequestData.AddString("lang", UnityGameBase.Game.Instance.gameLoca.currentLanguage);
			return allRequestData;
		}

		/// <summary>
		/// Reuses the asset bundle platform folder name for Application.platform as the platform
		/// identifier sent to the server.
		/// </summary>
		private string GetCurrentPlatform()
		{
			return BaseLoader.GetPlatformFolderForAssetBundles(Application.platform);
		}

		/// <summary>
		/// onDone is required and always called, with ErrorCode.None on success. Errors here bypass
		/// OnError, so ErrorEvent is not raised for a failed rename.
		/// </summary>
		public void SendSetDisplayName(string username, Action<ErrorCode> onDone)
		{
			ChangeUserDetailsRequest request = new ChangeUserDetailsRequest();
			request.SetDisplayName(username);
			request.SetDurable(true);
			request.Send((response) =>
			{
				ErrorCode error = ErrorCode.None;
				if(response.HasErrors)
				{
					error = Error.Create(response).Code;
				}
				onDone(error);
			});
		}

		/// <summary>
		/// Achievements are parsed from "achievementsProgress" without checking HasErrors; what
		/// comes back on a failed response depends on Achievement.CreateAchievementsFromGSData.
		/// </summary>
		public void SendIncreaseAchievement(AchievementId achievementId, Action<List<Achievement>> onDone)
		{

			LogEventRequest_ACHIEVEMENTS_INCREASE request = new LogEventRequest_ACHIEVEMENTS_INCREASE();
			request.Set_ACHIEVEMENT_ID(achievementId.ToString());
			request.Send((response) =>
			{
				List<Achievement> changedUnseenAchievements = Achievement.CreateAchievementsFromGSData(response.ScriptData, "achievementsProgress");
				onDone(changedUnseenAchievements);
			});
		}

		/// <summary>
		/// onDone is only called on the success path when ScriptData has an "unlocked" list. On
		/// error the failure goes to OnError and the caller gets no callback.
		/// </summary>
		public void SendRegisterCyrevioClassic(string username, string password, Action<List<ExpansionsEnum>> onDone)
		{
			LogEventRequest_ACCOUNT_UNLOCK_CLASSIC request = new LogEventRequest_ACCOUNT_UNLOCK_CLASSIC();
			request.Set_LOGIN(username);
			request.Set_PASSWORD(password);
			request.Send((response) =>
			{
				List<ExpansionsEnum> unlockedExpansions = new List<ExpansionsEnum>();
				if(response.HasErrors)
				{
					OnError(Error.Create(response));
				}
				else if(response.ScriptData != null && response.ScriptData.ContainsKey("unlocked"))
				{
					List<string> returnedExpansionList = response.ScriptData.GetStringList("unlocked");
					foreach(string expansionFromGS in returnedExpansionList)
					{
						// Enum.Parse throws ArgumentException for a name that is not an
						// ExpansionsEnum member, which would abort the rest of this callback.
						ExpansionsEnum expansion = (ExpansionsEnum)Enum.Parse(typeof(ExpansionsEnum), expansionFromGS);
						unlockedExpansions.Add(expansion);
					}
					onDone(unlockedExpansions);
				}
			});
		}

		/// <summary>
		/// Falls back to version 1 when the request fails, ScriptData is null or the key is absent,
		/// so onDone always receives a usable number.
		/// </summary>
		public void SendGetAlmanacVersion(Action<int> onDone)
		{
			LogEventRequest_ALMANAC_GET_VERSION request = new LogEventRequest_ALMANAC_GET_VERSION();
			request.Send((response) =>
			{
				int almanacVersion = 1;
				if(!response.HasErrors && response.ScriptData != null)
				{
					almanacVersion = response.ScriptData.GetInt("almanacVersion") ?? 1;
				}
				onDone(almanacVersion);
			});

		}

		/// <summary>
		/// On failure the caller gets an empty category list with version 1. On success both values
		/// come from the same response, so the list and its version always match.
		/// </summary>
		public void SendGetAlmanacData(Action<List<Category>, int> onDone)
		{
			string language = UGB.Loca.currentLanguage;

			LogEventRequest_ALMANAC_GET_DATA request = new LogEventRequest_ALMANAC_GET_DATA();
			request.Set_LANGUAGE(language);
			request.Send((response) =>
			{
				List<Category> categoryList;
				int version = 1;
				if(!response.HasErrors && response.ScriptData != null)
				{
					categoryList = Category.CreateFromJson(response.ScriptData, "almanac");
					version = response.ScriptData.GetInt("almanacVersion") ?? 1;
				}
				else
				{
					categoryList = new List<Category>();
				}
				onDone(categoryList, version);
			});
		}

		/// <summary>
		/// onDone always runs, after any side effects. On success the account data may also set the
		/// global CanCheat flag and raise AspirantshipForGuildIdReceivedEvent before the caller
		/// sees the result.
		/// </summary>
		public void SendGetAccountDetails(Action<PlayerDetailsResponse> onDone)
		{
			AccountDetailsRequest request = new AccountDetailsRequest();
			request.Send((resp) =>
			{
				PlayerDetailsResponse playerDetailsResponse = new PlayerDetailsResponse();
				playerDetailsResponse.InitializeWithResponse(resp);
				if(playerDetailsResponse.HasError())
				{
					OnError(playerDetailsResponse.Error);
				}
				else
				{
					if(resp.ScriptData.ContainsKey("canCheat"))
					{
						// GetBoolean returns a nullable bool, and .Value assumes the key holds a
						// boolean once it is present.
						MonoBehaviourSingleton<ChatCheatingComponent>.Instance.CanCheat = resp.ScriptData.GetBoolean("canCheat").Value;
					}

					if(resp.ScriptData.ContainsKey("aspirantForGuildId"))
					{
						if(AspirantshipForGuildIdReceivedEvent != null)
						{
							string guildId = resp.ScriptData.GetString("aspirantForGuildId");
							AspirantshipForGuildIdReceivedEvent(guildId);
						}
					}
				}
				onDone(playerDetailsResponse);
			});
		}

		/// <summary>
		/// A null id is only logged; the request is still sent. With detailsToUpdate, the fresh
		/// data is merged into that object and the same instance is returned, so existing
		/// references see the update.
		/// </summary>
		public void SendGetAccountDetailsForId(string id, PlayerDetails detailsToUpdate = null, Action<PlayerDetails> onDone = null)
		{
			if(id == null)
			{
				Debug.LogError("SendGetAccountDetailsForId ID is null!");
			}
			LogEventRequest_ACCOUNT_GET_DETAILS_BY_ID request = new LogEventRequest_ACCOUNT_GET_DETAILS_BY_ID();
			request.SetDurable(true);
			request.Set_PLAYER_ID(id);
			request.Send((resp) =>
			{
				// Stays null on error or when PlayerDetails.Create returns null, so onDone must
				// handle null.
				PlayerDetails playerDetails = null;
				if(resp.HasErrors)
				{
					OnError(Error.Create(resp));
				}
				else
				{
					playerDetails = PlayerDetails.Create(resp.ScriptData);
					if(playerDetails != null && detailsToUpdate != null)
					{
						detailsToUpdate.UpdateWithPlayerDetails(playerDetails);
						playerDetails = detailsToUpdate;
					}
				}
				if(onDone != null)
				{
					onDone(playerDetails);
				}
			});
		}

		/// <summary>
		/// The timestamp travels with the change. onDone runs only on success, and errors here are
		/// not passed to OnError at all.
		/// </summary>
		public void SendSetPlayerColor(int colorIdx, long timestamp, Action onDone = null)
		{
			LogEventRequest_ACCOUNT_SET_COLOR request = new LogEventRequest_ACCOUNT_SET_COLOR();
			request.Set_COLOR_INDEX(colorIdx);
			request.Set_TIMESTAMP(timestamp);
			request.SetDurable(true);
			request.Send((resp) =>
			{
				if(!resp.HasErrors)
				{
					if(onDone != null)
					{
						onDone();
					}
				}
			});
		}

		/// <summary>
		/// onFinished is required and gets the raw ScriptData on success or null on error, after
		/// OnError has reported the failure.
		/// </summary>
		public void SendSetSex(Sex sex, long timestamp, Action<GSData> onFinished)
		{
			LogEventRequest_ACCOUNT_SET_SEX request = new LogEventRequest_ACCOUNT_SET_SEX();
			request.Set_SEX(sex.ToString());
			request.Set_TIMESTAMP(timestamp);
			request.SetDurable(true);
			request.Send((resp) =>
			{
				GSData data = null;
				if(resp.HasErrors)
				{
					OnError(Error.Create(resp));
				}
				else
				{
					data = resp.ScriptData;
				}
				onFinished(data);
			});
		}

		/// <summary>
		/// onDone gets true exactly when the response has no errors; the error is reported first.
		/// </summary>
		public void SendSetSkinColor(ItemColor color, long timestamp, Action<bool> onDone = null)
		{
			LogEventRequest_ACCOUNT_SET_SKIN_COLOR request = new LogEventRequest_ACCOUNT_SET_SKIN_COLOR();
			request.Set_COLOR_ID(color.Id);
			request.Set_TIMESTAMP(timestamp);
			request.SetDurable(true);
			request.Send((resp) =>
			{
				if(resp.HasErrors)
				{
					OnError(Error.Create(resp));
				}
				if(onDone != null)
				{
					onDone(!resp.HasErrors);
				}
			});
		}

		/// <summary>
		/// Same flow as SendSetSkinColor, with the eye color request.
		/// </summary>
		public void SendSetEyeColor(ItemColor color, long timestamp, Action<bool> onDone = null)
		{
			LogEventRequest_ACCOUNT_SET_EYE_COLOR request = new LogEventRequest_ACCOUNT_SET_EYE_COLOR();
			request.Set_COLOR_ID(color.Id);
			request.Set_TIMESTAMP(timestamp);
			request.SetDurable(true);
			request.Send((resp) =>
			{
				if(resp.HasErrors)
				{
					OnError(Error.Create(resp));
				}
				if(onDone != null)
				{
					onDone(!resp.HasErrors);
				}
			});
		}

		/// <summary>
		/// Fetches the terms in the current language. TOSResponse reads the text from "TOS" and the
		/// date from "tosDate". On error onDone is never called.
		/// </summary>
		public void SendGetTOS(Action<TOSResponse> onDone)
		{
			LogEventRequest_TERMS_GET_TOS request = new LogEventRequest_TERMS_GET_TOS();
			request.Set_LANGUAGE(UnityGameBase.Game.Instance.gameLoca.currentLanguage);
			request.Send((resp) =>
			{
				if(resp.HasErrors)
				{
					OnError(Error.Create(resp));
				}
				else
				{
					onDone(TOSResponse.Create(resp.ScriptData, "TOS", "tosDate"));
				}
			});
		}

		/// <summary>
		/// Same as SendGetTOS, but reads the "AGB" text and the "agbDate" date.
		/// </summary>
		public void SendGetAGB(Action<TOSResponse> onDone)
		{
			LogEventRequest_TERMS_GET_AGB request = new LogEventRequest_TERMS_GET_AGB();
			request.Set_LANGUAGE(UnityGameBase.Game.Instance.gameLoca.currentLanguage);
			request.Send((resp) =>
			{
				if(resp.HasErrors)
				{
					OnError(Error.Create(resp));
				}
				else
				{
					onDone(TOSResponse.Create(resp.ScriptData, "AGB", "agbDate"));
				}
			});
		}

		/// <summary>
		/// The caller's callback, if any, gets the wrapped response whether or not it failed;
		/// OnError is not called here.
		/// </summary>
		public void SendAcceptAGB(Action<NetworkResponse> onDone = null)
		{
			LogEventRequest_TERMS_ACCEPT_AGB request = new LogEventRequest_TERMS_ACCEPT_AGB();
			request.Send((resp) =>
			{
				NetworkResponse response = new NetworkResponse();
				response.InitializeWithResponse(resp);
				if(onDone != null)
				{
					onDone(response);
				}
			});
		}

		public void SendAcceptTOS(Action<NetworkResponse> onDone = null)
		{
			LogEventRequest_TERMS_ACCEPT_TOS request = new LogEventRequest_TERMS_ACCEPT_TOS();
			request.Send((resp) =>
			{
				NetworkResponse response = new NetworkResponse();
				response.InitializeWithResponse(resp);
				if(onDone != null)
				{
					onDone(response);
				}
			});
		}

		/// <summary>
		/// On failure onDone gets false with a new empty dictionary at once. On success parsing
		/// runs as a coroutine and onDone(true, …) arrives several frames later.
		/// </summary>
		public void SendGetItemsAndColors(Action<bool, AvatarItemsDictionary> onDone)
		{
			LogEventRequest_ITEM_GET_PRODUCT_ITEMS request = new LogEventRequest_ITEM_GET_PRODUCT_ITEMS();
			request.Send((resp) =>
			{
				if(resp.HasErrors)
				{
					OnError(Error.Create(resp));
					onDone(false, new AvatarItemsDictionary());
				}
				else
				{
					StartCoroutine(CreateItemsAndColors(resp, onDone));
				}
			});
		}

		/// <summary>
		/// Colors are parsed first because every item parser is given avatarItems.Colors to resolve
		/// its colors. Example with 10 colors, 20 items, 5 board pieces and 3 tables: 10 color
		/// frames, then 21, 6 and 4 frames from the three item passes (each adds a trailing frame),
		/// plus 1 final frame, so 42 frames before onDone.
		/// </summary>
		System.Collections.IEnumerator CreateItemsAndColors(LogEventResponse resp, Action<bool, AvatarItemsDictionary> onDone)
		{
			AvatarItemsDictionary avatarItems = AvatarItemsDictionary.CreateEmpty();
			// GamePieces and Tables are given new lists here before the item passes fill them.
			avatarItems.GamePieces = new List<Item>();
			avatarItems.Tables = new List<Item>();

			GSData scriptData = resp.ScriptData;
			if(scriptData.ContainsKey("colors"))
			{
				List<GSData> itemsJsonList = scriptData.GetGSDataList("colors");
				foreach(GSData itemJson in itemsJsonList)
				{
					ItemColor color = ItemColor.CreateItemColor(itemJson);
					// Colors that ItemColor.CreateItemColor rejects (null) are skipped rather than
					// stored.
					if(color != null)
					{
						avatarItems.Colors.Add(color);
					}

					yield return new WaitForEndOfFrame();
				}
			}

			// Yielding a nested IEnumerator makes Unity run it to completion before continuing, so
			// the three lists fill one after another, never at the same time.
			yield return GetItemsFromScriptData(avatarItems.Items, "items", scriptData, avatarItems.Colors);
			yield return GetItemsFromScriptData(avatarItems.GamePieces, "boardPieces", scriptData, avatarItems.Colors);
			yield return GetItemsFromScriptData(avatarItems.Tables, "tables", scriptData, avatarItems.Colors);
			yield return new WaitForEndOfFrame();

			onDone(true, avatarItems);
		}

		/// <summary>
		/// Appends to the given list rather than returning a new one. A missing key still costs one
		/// frame, and null results from Item.CreateItem are skipped.
		/// </summary>
		System.Collections.IEnumerator GetItemsFromScriptData(List<Item> itemsList, string key, GSData scriptData, List<ItemColor> colors)
		{
			if(scriptData.ContainsKey(key))
			{
				List<GSData> itemsJsonList = scriptData.GetGSDataList(key);
				foreach(GSData itemJson in itemsJsonList)
				{
					Item item = Item.CreateItem(itemJson, colors);
					if(item != null)
					{
						itemsList.Add(item);
					}

					yield return new WaitForEndOfFrame();
				}
			}
			yield return new WaitForEndOfFrame();
		}

		/// <summary>
		/// onFinished is required; it gets ScriptData on success and null on error after OnError.
		/// </summary>
		public void SendUnequipItem(Categories category, string id, long timestamp, Action<GSData> onFinished)
		{
			LogEventRequest_ITEM_UNEQUIP_ITEM request = new LogEventRequest_ITEM_UNEQUIP_ITEM();
			request.Set_ITEM_ID(id);
			request.Set_CATEGORY(category.ToString());
			request.Set_TIMESTAMP(timestamp);
			request.SetDurable(true);
			request.Send((resp) =>
			{
				GSData data = null;
				if(resp.HasErrors)
				{
					OnError(Error.Create(resp));
				}
				else
				{
					data = resp.ScriptData;
				}
				onFinished(data);
			});
		}

		/// <summary>
		/// Same flow as SendUnequipItem, but also sends the chosen color id with the item.
		/// </summary>
		public void SendEquipItem(Categories category, string id, string colorId, long timestamp, Action<GSData> onFinished)
		{
			LogEventRequest_ITEM_EQUIP_ITEM request = new LogEventRequest_ITEM_EQUIP_ITEM();
			request.Set_ITEM_ID(id);
			request.Set_CATEGORY(category.ToString());
			request.Set_COLOR_ID(colorId);
			request.Set_TIMESTAMP(timestamp);
			request.SetDurable(true);
			request.Send((resp) =>
			{
				GSData data = null;
				if(resp.HasErrors)
				{
					OnError(Error.Create(resp));
				}
				else
				{
					data = resp.ScriptData;
				}
				onFinished(data);
			});
		}

		/// <summary>
		/// results starts as UNKNOWN_ERROR and promo as null, which is what the caller gets when
		/// the request fails.
		/// </summary>
		public void SendPromotionCode(string code, Action<PromotionCodeResults, Promotion.Promotion> onDone)
		{
			var request = new LogEventRequest_PROMOTION_SEND_CODE();
			request.Set_CODE(code);
			request.Send((response) =>
			{
				PromotionCodeResults results = PromotionCodeResults.UNKNOWN_ERROR;
				Promotion.Promotion promo = null;
				if(response.HasErrors)
				{
					OnError(Error.Create(response));
				}
				else
				{
					promo = Promotion.Promotion.CreateFromGSData(response.ScriptData.GetGSData("promotion"));
					string resultsString = response.ScriptData.GetString("promotionResults");
					// Enum.Parse throws if "promotionResults" is missing or not a
					// PromotionCodeResults name.
					results = (PromotionCodeResults)Enum.Parse(typeof(PromotionCodeResults), resultsString);
				}
				onDone(results, promo);
			});
		}

		/// <summary>
		/// promoData is always passed to onDone. On error it keeps its defaults; on success its
		/// lists are filled from the response.
		/// </summary>
		public void GetPlayersPromotions(Action<PlayerPromotionFromGsData> onDone)
		{
			string language = UGB.Loca.currentLanguage;

			var request = new LogEventRequest_PROMOTION_GET_PLAYERS_PROMOTIONS();
			request.Set_LANGUAGE(language);

			request.Send((response) =>
			{
				PlayerPromotionFromGsData promoData = new PlayerPromotionFromGsData();

				if(response.HasErrors)
				{
					OnError(Error.Create(response));
				}
				else
				{
					promoData.serverTime = Promotion.Promotion.GetDataTimeFromServerString(response.ScriptData.GetString("currentTime"));
					promoData.activePromotions = Promotion.Promotion.CreateListFromGSData(response.ScriptData, "activePromotions");
					promoData.activePromotionsAll = Promotion.Promotion.CreateListFromGSData(response.ScriptData, "activePromotionsAll");

					// The offer, XP boost and expansion lists are only filled when both
					// "activeFeatures" and its nested "durationFeatures" are present; otherwise
					// those fields keep their defaults.
					if(response.ScriptData.ContainsKey("activeFeatures"))
					{
						GSData durationData = response.ScriptData.GetGSData("activeFeatures");
						if(durationData.ContainsKey("durationFeatures"))
						{
							GSData durationFeatures = durationData.GetGSData("durationFeatures");
							promoData.offers = Promotion.Promotion.CreateListFromGSData(durationFeatures, "Offer");
							promoData.xpBoosts = Promotion.Promotion.CreateListFromGSData(durationFeatures, "XPBoost");
							promoData.expansions = Promotion.Promotion.CreateListFromGSData(durationFeatures, "Expansion");
						}
					}
				}

				onDone(promoData);
			});
		}

		/// <summary>
		/// Fire-and-report: no callback, only errors surface through OnError.
		/// </summary>
		public void SetPromotionShown(string promoId)
		{
			var request = new LogEventRequest_PROMOTION_SHOWN();
			request.Set_ID(promoId);
			request.Send((response) =>
			{
				if(response.HasErrors)
				{
					OnError(Error.Create(response));
				}
			});
		}

		/// <summary>
		/// On error the caller gets creation date 0 and an empty email. A missing "creationDate"
		/// also gives 0.
		/// </summary>
		public void SendGetPaymentWallValues(Action<long, string> onDone)
		{
			LogEventRequest_ACCOUNT_GET_PAYMENTWALL_INFOS request = new LogEventRequest_ACCOUNT_GET_PAYMENTWALL_INFOS();
			request.Send((response) =>
			{
				string email = string.Empty;
				long creationDate = 0L;
				if(response.HasErrors)
				{
					OnError(Error.Create(response));
				}
				else
				{
					email = response.ScriptData.GetString("email");
					creationDate = response.ScriptData.GetLong("creationDate") ?? 0L;
				}
				onDone(creationDate, email);
			});
		}

		/// <summary>
		/// Every product returned is filed under ProductCategoryEnum.Coins. onDone gets null on
		/// error.
		/// </summary>
		public void SendGetExternalProductIds(Action<ProductCategory> onDone)
		{
			LogEventRequest_SHOP_GET_EXTERNAL_PRODUCTS request = new LogEventRequest_SHOP_GET_EXTERNAL_PRODUCTS();
			request.Send((response) =>
			{
				ProductCategory productCategory = null;
				if(response.HasErrors)
				{
					OnError(Error.Create(response));
				}
				else
				{
					List<Product> products = Product.CreateListFromGSData(response.ScriptData, ProductCategoryEnum.Coins);
					productCategory = new ProductCategory(ProductCategoryEnum.Coins, products);
				}
				onDone(productCategory);
			});
		}

		/// <summary>
		/// onDone is only called on success with non-null ScriptData, so the caller gets no
		/// callback after a failure.
		/// </summary>
		public void SendGetShopCategories(Action<List<ProductCategoryEnum>> onDone)
		{
			LogEventRequest_SHOP_GET_CATEGORIES request = new LogEventRequest_SHOP_GET_CATEGORIES();
			request.Send((response) =>
			{
				if(response.HasErrors)
				{
					OnError(Error.Create(response));
				}
				else if(response.ScriptData != null)
				{
					List<ProductCategoryEnum> productCategory = ProductCategory.CreateCategoryList(response.ScriptData, "categories");
					onDone(productCategory);
				}
			});
		}

		/// <summary>
		/// Items and products share one purchase path, keyed only by their Id.
		/// </summary>
		public void SendBuyItem(Item i, Action<List<Product>> onDone)
		{
			BuyProductWithId(i.Id, onDone);
		}

		public void SendBuyProduct(Product p, Action<List<Product>> onDone)
		{
			BuyProductWithId(p.Id, onDone);
		}

		/// <summary>
		/// onDone always runs: with the bought products on success, or with an empty list on error
		/// after OnError.
		/// </summary>
		private void BuyProductWithId(string id, Action<List<Product>> onDone)
		{
			LogEventRequest_SHOP_BUY_OFFER request = new LogEventRequest_SHOP_BUY_OFFER();
			request.Set_OFFERCODE(id);
			request.Send((resp) =>
			{
				List<Product> boughtProducts = new List<Product>();
				if(resp.HasErrors)
				{
					OnError(Error.Create(resp));
				}
				else
				{
					List<GSData> productsJson = resp.ScriptData.GetGSDataList("products");
					foreach(GSData productJson in productsJson)
					{
						// Each entry of "products" is parsed from its nested "product" key with
						// category None, because one purchase can return products of mixed
						// categories.
						boughtProducts.Add(Product.CreateProductFromGSData(productJson, ProductCategoryEnum.None, "product"));
					}
				}
				onDone(boughtProducts);
			});
		}

		/// <summary>
		/// The server chooses the category. An empty or missing category leaves pCategory at None
		/// and productCategory at null even when the request succeeded.
		/// </summary>
		public void SendGetListOfProductsForSetCollectionId(string collectionId, Action<ProductCategoryEnum, ProductCategory> onDone)
		{
			var request = new LogEventRequest_SHOP_FIND_CATEGORY_WITH_SET_COLLECTION();
			request.Set_COLLECTION_ID(collectionId);
			request.Send((response) =>
			{
				ProductCategoryEnum pCategory = ProductCategoryEnum.None;
				ProductCategory productCategory = null;

				if(response.HasErrors)
				{
					OnError(Error.Create(response));
				}
				else
				{
					string category = response.ScriptData.GetString("category");
					if(!string.IsNullOrEmpty(category))
					{
						// Enum.Parse throws if the returned category is not a ProductCategoryEnum
						// name.
						pCategory = (ProductCategoryEnum)Enum.Parse(typeof(ProductCategoryEnum), category);
						List<Product> products = Product.CreateListFromGSData(response.ScriptData, pCategory);
						productCategory = new ProductCategory(pCategory, products);
					}
				}
				onDone(pCategory, productCategory);
			});
		}

		/// <summary>
		/// The requested category is sent as its enum name and also stamped on the resulting
		/// ProductCategory; onDone gets null on error.
		/// </summary>
		public void SendGetListOfProducts(ProductCategoryEnum category, Action<ProductCategory> onDone)
		{
			LogEventRequest_SHOP_PRODUCTS_FOR_CATEGORY request = new LogEventRequest_SHOP_PRODUCTS_FOR_CATEGORY();
			request.SetDurable(true);
			request.Set_CATEGORY(category.ToString());
			request.Send((response) =>
			{
				ProductCategory productCategory = null;
				if(response.HasErrors)
				{
					OnError(Error.Create(response));
				}
				else
				{
					List<Product> products = Product.CreateListFromGSData(response.ScriptData, category);
					productCategory = new ProductCategory(category, products);
				}

				onDone(productCategory);
			});
		}

		/// <summary>
		/// Success means the nested "response" object's "status" equals "Success" exactly (an
		/// ordinal, case-sensitive comparison). Any other status, or a request error, gives false.
		/// </summary>
		public void FinalizeUnityBuy(string productID, string transactionID, string provider, Action<bool> onDone)
		{
			LogEventRequest_PAYMENT_FINALIZE_UNITY_BUY request = new LogEventRequest_PAYMENT_FINALIZE_UNITY_BUY();
			request.Set_PRODUCT_ID(productID);
			request.Set_TRANSACTION_ID(transactionID);
			request.Set_PROVIDER(provider);
			request.Set_LIVE_PAYMENT(1);
			request.Send((response) =>
			{
				if(!response.HasErrors)
				{
					var boughtStatus = response.ScriptData.GetGSData("response").GetString("status");
					onDone(boughtStatus == "Success");
				}
				else
				{
					OnError(Error.Create(response));
					onDone(false);
				}
			});
		}

		/// <summary>
		/// Same success rule as FinalizeUnityBuy, keyed by an order id instead of product and
		/// transaction ids.
		/// </summary>
		public void FinalizeSteamBuy(string orderID, Action<bool> onDone)
		{
			LogEventRequest_PAYMENT_FINALIZE_STEAM_BUY request = new LogEventRequest_PAYMENT_FINALIZE_STEAM_BUY();
			request.Set_ORDER_ID(orderID);
			request.Set_LIVE_PAYMENT(1);
			request.Send((response) =>
			{
				if(!response.HasErrors)
				{
					var boughtStatus = response.ScriptData.GetGSData("response").GetString("status");
					onDone(boughtStatus == "Success");
				}
				else
				{
					OnError(Error.Create(response));
					onDone(false);
				}
			});
		}

		/// <summary>
		/// onDone gets true exactly when the response has no errors; failures are not passed to
		/// OnError.
		/// </summary>
		public void SetAccountbBalance(string money, Action<bool> onDone)
		{
			LogEventRequest_ACCOUNT_SET_BALANCE request = new LogEventRequest_ACCOUNT_SET_BALANCE();
			request.Set_MONEY(money);
			request.Send((response) =>
			{
				if(!response.HasErrors)
				{
					onDone(true);
				}
				else
				{
					onDone(false);
				}
			});
		}

		/// <summary>
		/// Has no callback: a successful response is ignored, and only a failure surfaces through
		/// OnError and ErrorEvent.
		/// </summary>
		public void BuySteamGood(ProductDescription product, string steamID, string steamLanguage)
		{
			LogEventRequest_PAYMENT_BUY_STEAM_GOOD request = new LogEventRequest_PAYMENT_BUY_STEAM_GOOD();
			request.SetDurable(true);
			request.Set_GOOD_ID(product.Id);
			request.Set_LANGUAGE(steamLanguage);
			request.Set_STEAM_ID(steamID);
			request.Set_GOOD_DESCRIPTION(product.Description);
			request.Set_LIVE_PAYMENT(1);
			request.Send((response) =>
			{
				if(!response.HasErrors)
				{
				}
				else
				{
					OnError(Error.Create(response));
				}
			});
		}

		/// <summary>
		/// callBack gets null on error. On success the display price, id and currency come from the
		/// nested "result" object, with the currency also copied into AnalyticsCurrency.
		/// </summary>
		public void GetSteamProductPrice(string productID, string steamID, Action<ProductPriceInfo> callBack)
		{
			LogEventRequest_PAYMENT_GET_STEAM_PRODUCT_PRICE request = new LogEventRequest_PAYMENT_GET_STEAM_PRODUCT_PRICE();
			request.SetDurable(true);
			request.Set_PRODUCT_ID(productID);
			request.Set_STEAM_ID(steamID);
			request.Send((response) =>
			{
				if(!response.HasErrors)
				{
					var info = new ProductPriceInfo();
					GSData resultData = response.ScriptData.GetGSData("result");
					info.Price = resultData.GetString("displayPrice");
					info.ID = resultData.GetString("id");
					info.Currency = resultData.GetString("currency");
					info.AnalyticsCurrency = resultData.GetString("currency");
					callBack(info);
				}
				else
				{
					OnError(Error.Create(response));
					callBack(null);
				}
			});
		}

		/// <summary>
		/// Same shape as GetSteamProductPrice, but the price comes from "amount" instead of
		/// "displayPrice".
		/// </summary>
		public void GetPaymentWallProductPrice(string productID, Action<ProductPriceInfo> callBack)
		{
			LogEventRequest_PAYMENT_GET_PAYMENTWALL_PRODUCT_PRICE request = new LogEventRequest_PAYMENT_GET_PAYMENTWALL_PRODUCT_PRICE();
			request.SetDurable(true);
			request.Set_PRODUCT_ID(productID);
			request.Set_COUNTRY_CODE(string.Empty);
			request.Send((response) =>
			{
				if(!response.HasErrors)
				{
					var info = new ProductPriceInfo();
					GSData resultData = response.ScriptData.GetGSData("result");
					info.Price = resultData.GetString("amount");
					info.Currency = resultData.GetString("currency");
					info.ID = resultData.GetString("id");
					info.AnalyticsCurrency = resultData.GetString("currency");
					callBack(info);
				}
				else
				{
					OnError(Error.Create(response));
					callBack(null);
				}
			});
		}

		/// <summary>
		/// onDone gets true exactly when the response has no errors, after OnError has reported any
		/// failure.
		/// </summary>
		public void SendUnlockExpansionByTicket(ExpansionsEnum exp, Action<bool> onDone)
		{
			LogEventRequest_TICKET_UNLOCK_EXPANSION request = new LogEventRequest_TICKET_UNLOCK_EXPANSION();
			request.Set_EXPANSION(exp.ToString());
			request.Send((response) =>
			{
				if(response.HasErrors)
				{
					OnError(Error.Create(response));
				}
				onDone(!response.HasErrors);
			});
		}

		/// <summary>
		/// Lowercases the email as registration does. Errors are turned into a code for the caller
		/// and not passed to OnError.
		/// </summary>
		public void SendPasswordResetCode(string email, Action<ErrorCode> onFinished)
		{
			LogEventRequest_ACCOUNT_CHANGE_PASSWORD_REQUEST request = new LogEventRequest_ACCOUNT_CHANGE_PASSWORD_REQUEST();
			request.Set_EMAIL(email.ToLower());
			request.Send((response) =>
			{
				ErrorCode errorCode = ErrorCode.None;
				if(response.HasErrors)
				{
					Error error = Error.Create(response);
					errorCode = error.Code;
				}

				if(onFinished != null)
				{
					onFinished(errorCode);
				}
			});
		}

		/// <summary>
		/// The code from the reset mail, the email and the new password go together in one request.
		/// The result is reported as an ErrorCode only.
		/// </summary>
		public void SendNewPassword(string email, string code, string password, Action<ErrorCode> onFinished)
		{
			LogEventRequest_ACCOUNT_CHANGE_PASSWORD request = new LogEventRequest_ACCOUNT_CHANGE_PASSWORD();
			request.Set_EMAIL(email.ToLower());
			request.Set_CODE(code);
			request.Set_PASSWORD(password);
			request.Send((response) =>
			{
				ErrorCode errorCode = ErrorCode.None;
				if(response.HasErrors)
				{
					Error error = Error.Create(response);
					errorCode = error.Code;
				}

				if(onFinished != null)
				{
					onFinished(errorCode);
				}
			});
		}

		/// <summary>
		/// Get, block and unblock all return the current blocked list, so each one feeds
		/// SendBlockedPlayersOnDone and the caller can redraw from the result.
		/// </summary>
		public void SendGetBlockedPlayers(Action<List<PlayerDetails>> onPlayerDetails)
		{
			LogEventRequest_BLACKLIST_GET_BLOCKED_PLAYERS request = new LogEventRequest_BLACKLIST_GET_BLOCKED_PLAYERS();
			request.Send((response) =>
			{
				SendBlockedPlayersOnDone(response, onPlayerDetails);
			});
		}

		public void SendBlockPlayer(string playerId, Action<List<PlayerDetails>> onPlayerDetails)
		{
			LogEventRequest_BLACKLIST_BLOCK_PLAYER request = new LogEventRequest_BLACKLIST_BLOCK_PLAYER();
			request.Set_PLAYER_ID(playerId);
			request.Send((response) =>
			{
				SendBlockedPlayersOnDone(response, onPlayerDetails);
			});
		}

		public void SendUnblockPlayer(string playerId, Action<List<PlayerDetails>> onPlayerDetails)
		{
			LogEventRequest_BLACKLIST_UNBLOCK_PLAYER request = new LogEventRequest_BLACKLIST_UNBLOCK_PLAYER();
			request.Set_PLAYER_ID(playerId);
			request.Send((response) =>
			{
				SendBlockedPlayersOnDone(response, onPlayerDetails);
			});
		}

		/// <summary>
		/// onPlayerDetails is required and always called, with an empty list on error or with the
		/// list parsed from "blockedPlayers".
		/// </summary>
		void SendBlockedPlayersOnDone(LogEventResponse response, Action<List<PlayerDetails>> onPlayerDetails)
		{
			if(response.HasErrors)
			{
				OnError(Error.Create(response));
				List<PlayerDetails> blockedPlayersList = new List<PlayerDetails>();
				onPlayerDetails(blockedPlayersList);
			}
			else
			{
				List<PlayerDetails> blockedPlayersList = PlayerDetails.CreateListOfPlayerDetailsFromScriptData(response.ScriptData, "blockedPlayers");
				onPlayerDetails(blockedPlayersList);
			}
		}

		/// <summary>
		/// Durable and fire-and-forget: the response callback is empty. Game log and chat are
		/// optional and default to empty strings.
		/// </summary>
		public void SendReport(string playerId, ReportReason reason, string description, string gameLog = "", string gameChat = "")
		{
			LogEventRequest_BLACKLIST_REPORT_PLAYER request = new LogEventRequest_BLACKLIST_REPORT_PLAYER();
			request.SetDurable(true);

			string currentChallengeId = CommonNetworking.Instance.MatchConnecting.GameInfo.ChallengeId;
			// Sends "-" when no challenge id is set, so the CHALLENGE_ID field is never null or
			// empty.
			if(string.IsNullOrEmpty(currentChallengeId)) currentChallengeId = "-";

			request.Set_CHALLENGE_ID(currentChallengeId);
			request.Set_DESCRIPTION(description);
			request.Set_GAMECHAT(gameChat);
			request.Set_GAMELOG(gameLog);
			request.Set_PLAYER_ID(playerId);
			request.Set_REASON((int)reason);
			request.Send((response) =>
			{
			});
		}

		/// <summary>
		/// Has no callback parameter: results arrive only through OnFriendListLoaded, empty on
		/// error and merged by GetFriendslistFromResponse on success.
		/// </summary>
		public void SendGetFriendsAndRequestsList()
		{
			ListGameFriendsRequest request = new ListGameFriendsRequest();
			request.Send((response) =>
			{
				if(response.HasErrors)
				{
					OnError(Error.Create(response));
					if(OnFriendListLoaded != null)
					{
						List<PlayerDetails> returnList = new List<PlayerDetails>();
						OnFriendListLoaded(returnList);
					}
				}
				else
				{
					// The parser is given BaseData rather than ScriptData because it looks for
					// "friends" at the top level first.
					StartCoroutine(GetFriendslistFromResponse(response.BaseData, null));
				}
			});
		}

		/// <summary>
		/// The server's reply carries the updated friend lists, so onDone gets the new merged list,
		/// or an empty list on error.
		/// </summary>
		public void SendAcceptFriendshipRequest(string userId, Action<List<PlayerDetails>> onDone)
		{
			LogEventRequest_FRIEND_ACCEPT_FRIENDSHIP request = new LogEventRequest_FRIEND_ACCEPT_FRIENDSHIP();
			request.Set_USER_ID(userId);
			request.Send((response) =>
			{
				if(response.HasErrors)
				{
					OnError(Error.Create(response));
					List<PlayerDetails> returnList = new List<PlayerDetails>();
					onDone(returnList);
				}
				else
				{
					StartCoroutine(GetFriendslistFromResponse(response.BaseData, onDone));
				}
			});
		}

		public void SendDeclineFriendshipRequest(string userId, Action<List<PlayerDetails>> onDone)
		{
			LogEventRequest_FRIEND_DECLINE_FRIENDSHIP request = new LogEventRequest_FRIEND_DECLINE_FRIENDSHIP();
			request.Set_USER_ID(userId);
			request.Send((response) =>
			{
				if(response.HasErrors)
				{
					OnError(Error.Create(response));
					List<PlayerDetails> returnList = new List<PlayerDetails>();
					onDone(returnList);
				}
				else
				{
					StartCoroutine(GetFriendslistFromResponse(response.BaseData, onDone));
				}
			});
		}

		/// <summary>
		/// onDone is optional here, unlike accept and decline. On success OnFriendListLoaded fires
		/// as well.
		/// </summary>
		public void SendRequestFriendship(string userId, Action<List<PlayerDetails>> onDone = null)
		{
			LogEventRequest_FRIEND_REQUEST_FRIENDSHIP request = new LogEventRequest_FRIEND_REQUEST_FRIENDSHIP();
			request.Set_USER_ID(userId);
			request.Send((response) =>
			{
				if(response.HasErrors)
				{
					OnError(Error.Create(response));
					if(onDone != null)
					{
						List<PlayerDetails> returnList = new List<PlayerDetails>();
						onDone(returnList);
					}
				}
				else
				{
					StartCoroutine(GetFriendslistFromResponse(response.BaseData, onDone));
				}
			});
		}

		/// <summary>
		/// Looks for the list key ("friends" by default) at the top level and falls back to the
		/// nested "scriptData" when it is missing. After the friends pass it descends into
		/// "scriptData" again if there is one, because the two request lists are read from there.
		/// Incoming and outgoing requests are then parsed the same way.
		/// </summary>
		System.Collections.IEnumerator GetFriendslistFromResponse(GSData data, Action<List<PlayerDetails>> onDone, string key = "friends")
		{
			if(!data.ContainsKey(key))
			{
				data = data.GetGSData("scriptData");
			}

			PlayerDetails.ListOfPlayerDetailsVO friendListVO = new PlayerDetails.ListOfPlayerDetailsVO();
			yield return PlayerDetails.CreateListOfPlayerDetailsFromScriptDataAsync(data, key, friendListVO);

			if(data != null && data.ContainsKey("scriptData"))
			{
				data = data.GetGSData("scriptData");
			}

			PlayerDetails.ListOfPlayerDetailsVO requestsInVO = new PlayerDetails.ListOfPlayerDetailsVO();
			yield return PlayerDetails.CreateListOfPlayerDetailsFromScriptDataAsync(data, "playersRequestingFriendshipFromMe", requestsInVO);

			PlayerDetails.ListOfPlayerDetailsVO requestsOutVO = new PlayerDetails.ListOfPlayerDetailsVO();
			yield return PlayerDetails.CreateListOfPlayerDetailsFromScriptDataAsync(data, "playersIRequestedForFriendship", requestsOutVO);

			// States are set on each sublist before merging, since after AddRange the entries can
			// no longer be told apart by list.
			SetListOfFriendsToFriendState(requestsInVO.list, FriendshipState.REQUESTING_FRIENDSHIP_FROM_ME);
			SetListOfFriendsToFriendState(requestsOutVO.list, FriendshipState.I_REQUESTED_FRIENDSHIP_FROM);
			SetListOfFriendsToFriendState(friendListVO.list, FriendshipState.FRIENDS);

			yield return new WaitForEndOfFrame();

			friendListVO.list.AddRange(requestsInVO.list);

			yield return new WaitForEndOfFrame();

			friendListVO.list.AddRange(requestsOutVO.list);

			yield return new WaitForEndOfFrame();

			// The caller's onDone and OnFriendListLoaded both receive the same list instance, so a
			// change made by one is seen by the other.
			if(onDone != null)
			{
				onDone(friendListVO.list);
			}

			if(OnFriendListLoaded != null)
			{
				OnFriendListLoaded(friendListVO.list);
			}
		}

		/// <summary>
		/// Overwrites Friendship on every entry, whatever state it had before.
		/// </summary>
		private void SetListOfFriendsToFriendState(List<PlayerDetails> friendsList, FriendshipState friendsState)
		{
			foreach(PlayerDetails detail in friendsList)
			{
				detail.Friendship = friendsState;
			}
		}

		/// <summary>
		/// playerList stays null on error, when ScriptData is null or when "players" is absent.
		/// onDone is called in every case.
		/// </summary>
		public void SendFindPlayerByName(string displayName, Action<List<PlayerDetails>> onDone)
		{
			LogEventRequest_FRIEND_FIND_PLAYER_BY_NAME request = new LogEventRequest_FRIEND_FIND_PLAYER_BY_NAME();
			request.Set_DISPLAYNAME(displayName);
			request.Send((response) =>
			{
				List<PlayerDetails> playerList = null;
				if(!response.HasErrors && response.ScriptData != null)
				{
					GSData responseScriptData = response.ScriptData;
					if(responseScriptData.ContainsKey("players"))
					{
						playerList = PlayerDetails.CreateListOfPlayerDetailsFromScriptData(responseScriptData, "players");
					}
				}
				else
				{
					// This branch is also taken for a successful response whose ScriptData is
					// null.
					OnError(Error.Create(response));
				}
				onDone(playerList);
			});
		}

		/// <summary>
		/// The subject, body and date are packed into one message string by
		/// Mail.MailToMessageString. A successful send is counted with a "mailSend" analytics
		/// event.
		/// </summary>
		public void SendMailToFriend(List<string> toIds, string subject, string message, long date)
		{
			string messageContent = Mail.MailToMessageString(subject, message, date);

			var request = new SendFriendMessageRequest();
			request.SetMessage(messageContent);
			request.SetFriendIds(toIds);

			request.Send((response) =>
			{
				if(response.HasErrors)
				{
					OnError(Error.Create(response));
				}
				else
				{
					Analytics.CustomEvent("mailSend");
				}
			});
		}

		/// <summary>
		/// currentIndex is sent as a paging cursor, and the server's "lastIndex" (0 if missing) is
		/// returned for the next call. Every mail gets the logged-in user's id as its collection
		/// id.
		/// </summary>
		public void SendGetListOfLatestMails(long currentIndex, Action<long, List<Mail>> onDone)
		{
			var request = new LogEventRequest_MAIL_GET_LATEST_MAILS();
			request.Set_INDEX(currentIndex);
			request.Send((response) =>
			{
				long lastIndex = 0L;
				List<Mail> mailList = new List<Mail>();
				if(!response.HasErrors && response.ScriptData != null)
				{
					GSData responseScriptData = response.ScriptData;
					if(responseScriptData.ContainsKey("lastIndex"))
					{
						lastIndex = responseScriptData.GetLong("lastIndex").Value;
					}

					if(responseScriptData.ContainsKey("messages"))
					{
						List<GSData> mailList2 = responseScriptData.GetGSDataList("messages");
						foreach(GSData mailData in mailList2)
						{
							// Null entries in "messages" are skipped, so the list can be shorter
							// than the server's array.
							if(mailData != null)
							{
								string collectionId = CommonNetworking.Instance.LocalPlayer.LoggedInUserId;
								Mail mail = Mail.CreateFromGSData(mailData, collectionId);
								mailList.Add(mail);
							}
						}
					}
				}
				else
				{
					OnError(Error.Create(response));
				}
				if(onDone != null)
				{
					onDone(lastIndex, mailList);
				}
			});
		}

		public void SendRemoveMail(string messageId)
		{
			var request = new LogEventRequest_MAIL_REMOVE_MAIL();
			request.Set_MESSAGE_ID(messageId);
			request.Send((response) =>
			{
				if(response.HasErrors)
				{
					OnError(Error.Create(response));
				}
			});
		}

		/// <summary>
		/// The id is set as the challenge instance id to accept; only errors are reported.
		/// </summary>
		public void SendAcceptChallenge(string challengeId)
		{
			AcceptChallengeRequest request = new AcceptChallengeRequest();
			request.SetChallengeInstanceId(challengeId);
			request.Send((resp) =>
			{
				if(resp.HasErrors)
				{
					OnError(Error.Create(resp));
				}
			});
		}

		/// <summary>
		/// Does nothing once the current challenge is closed. Otherwise it reports the timeout
		/// against the current challenge id as a durable request.
		/// </summary>
		public void SendPlayerTurnTimerRanOut()
		{
			if(CommonNetworking.Instance.MatchConnecting.IsChallengeClosed)
			{
				return;
			}
			LogChallengeEventRequest_GAME_TURNTIMER_RAN_OUT request = new LogChallengeEventRequest_GAME_TURNTIMER_RAN_OUT();
			request.SetChallengeInstanceId(CommonNetworking.Instance.MatchConnecting.GameInfo.ChallengeId);
			request.SetDurable(true);
			request.Send((response) =>
			{
				if(response.HasErrors)
				{
					OnError(Error.Create(response));
				}
			});
		}

		/// <summary>
		/// Selects the binary Serializer format before SaveAsText, so the GAMESTATE field holds the
		/// text form of that format.
		/// </summary>
		public void SendPlayerSetupReady(CommonGameState initGameState)
		{
			Serializer.CurrentFormat = Serializer.Format.binary;
			string jsonGameState = Serializer.SaveAsText(initGameState);

			LogChallengeEventRequest_GAME_PLAYER_SETUP_READY request = new LogChallengeEventRequest_GAME_PLAYER_SETUP_READY();
			request.SetChallengeInstanceId(CommonNetworking.Instance.MatchConnecting.GameInfo.ChallengeId);
			request.SetDurable(true);
			request.Set_GAMESTATE(jsonGameState);
			request.Send((response) =>
			{
				if(response.HasErrors)
				{
					OnError(Error.Create(response));
				}
			});
		}

		/// <summary>
		/// Skipped for a closed challenge. The preferences travel as their JSON string, and the
		/// response is ignored.
		/// </summary>
		public void SendSetTradePreferences(TradePreferences prefs)
		{
			if(CommonNetworking.Instance.MatchConnecting.IsChallengeClosed)
			{
				return;
			}
			LogChallengeEventRequest_GAME_SET_TRADE_PREFS request = new LogChallengeEventRequest_GAME_SET_TRADE_PREFS();
			request.SetChallengeInstanceId(CommonNetworking.Instance.MatchConnecting.GameInfo.ChallengeId);
			request.Set_PREFS(prefs.ToJsonString());
			request.Send((response) =>
			{
			});

		}

		/// <summary>
		/// Uses the players of the current game plus the local player's details so that
		/// TradePreferences.DictFromJsonList can assign the returned preferences to players. On
		/// error the caller gets an empty dictionary.
		/// </summary>
		public void SendGetTradePreferences(Action<Dictionary<string, TradePreferences>> onDone)
		{
			LogChallengeEventRequest_GAME_GET_TRADE_PREFS request = new LogChallengeEventRequest_GAME_GET_TRADE_PREFS();
			request.SetChallengeInstanceId(CommonNetworking.Instance.MatchConnecting.GameInfo.ChallengeId);
			request.Send((response) =>
			{
				Dictionary<string, TradePreferences> tradePrefs;
				if(!response.HasErrors)
				{
					List<PlayerDetails> playerDetailsList = new List<PlayerDetails>(PlayerCollection.Instance.PlayersInCurrentGame.Values);
					PlayerDetails localPlayer = CommonNetworking.Instance.LocalPlayer.Details;
					tradePrefs = TradePreferences.DictFromJsonList(response.ScriptData, playerDetailsList, localPlayer);
				}
				else
				{
					tradePrefs = new Dictionary<string, TradePreferences>();
				}
				if(onDone != null)
				{
					onDone(tradePrefs);
				}
			});
		}

		/// <summary>
		/// On success onDone gets the "gameState" string, the whole ScriptData and the players
		/// parsed from "playerDetails". On error only OnError runs.
		/// </summary>
		public void SendGetGameDetails(string challengeId, Action<string, GSData, List<PlayerDetails>> onDone)
		{
			LogEventRequest_GAME_GET_GAME_DETAILS request = new LogEventRequest_GAME_GET_GAME_DETAILS();
			request.Set_CHALLENGE_ID(challengeId);
			request.Send((response) =>
			{
				if(response.HasErrors)
				{
					OnError(Error.Create(response));
				}
				else if(onDone != null)
				{
					string gameState = response.ScriptData.GetString("gameState");
					List<PlayerDetails> playerList = PlayerDetails.CreateListOfPlayerDetailsFromScriptData(response.ScriptData, "playerDetails");
					onDone(gameState, response.ScriptData, playerList);
				}
			});
		}

		/// <summary>
		/// The state is filed under the current challenge id from MatchConnecting, not under
		/// gameInfo.
		/// </summary>
		public void SendSetGameState(string gameState, MultiplayerGameInformation gameInfo)
		{
			LogEventRequest_GAME_SET_GAMESTATE request = new LogEventRequest_GAME_SET_GAMESTATE();
			request.Set_CHALLENGE_ID(CommonNetworking.Instance.MatchConnecting.GameInfo.ChallengeId);
			request.Set_GAMESTATE(gameState);
			request.Set_GAMEINFO(gameInfo.ToGSData());
			request.Send((response) =>
			{
				if(response.HasErrors)
				{
					OnError(Error.Create(response));
				}
			});
		}

		/// <summary>
		/// On failure onError gets the error code with both lists null; on success onDone runs with
		/// no arguments.
		/// </summary>
		public void SendRegisterForFreeMatch(MultiplayerGameInformation gameInfo, Action onDone = null, Action<ErrorCode, List<string>, List<string>> onError = null)
		{
			LogEventRequest_MATCH_REGISTER_FOR_QUICKMATCH request = new LogEventRequest_MATCH_REGISTER_FOR_QUICKMATCH();
			request.Set_GAMEINFO(gameInfo.ToGSData());
			request.SetDurable(true);
			request.Send((response) =>
			{
				if(response.HasErrors)
				{
					Error error = Error.Create(response);
					OnError(error);
					if(onError != null)
					{
						onError(error.Code, null, null);
					}
				}
				else if(onDone != null)
				{
					onDone();
				}
			});
		}

		/// <summary>
		/// Has no success callback: registration only reports failures, through OnError and the
		/// optional onError.
		/// </summary>
		public void SendRegisterForAutoMatch(MultiplayerGameInformation gameInfo, Action<ErrorCode, List<string>, List<string>> onError = null)
		{
			LogEventRequest_MATCH_REGISTER_FOR_AUTOMATCH request = new LogEventRequest_MATCH_REGISTER_FOR_AUTOMATCH();
			request.Set_GAMEINFO(gameInfo.ToGSData());
			request.SetDurable(true);
			request.Send((response) =>
			{
				if(response.HasErrors)
				{
					Error error = Error.Create(response);
					OnError(error);
					if(onError != null)
					{
						onError(error.Code, null, null);
					}
				}
			});
		}

		/// <summary>
		/// Nothing is sent when gameInfo is null or has no selected expansions.
		/// </summary>
		public void SendCancelMatch(GameInformation gameInfo)
		{
			if(gameInfo == null || gameInfo.SelectedExpansions.Count == 0)
			{
				return;
			}

			LogEventRequest_MATCH_CANCEL request = new LogEventRequest_MATCH_CANCEL();
			request.SetDurable(true);
			request.Set_GAMEINFO(gameInfo.ToGSData());
			request.Send((response) =>
			{
				if(response.HasErrors)
				{
					OnError(Error.Create(response));
				}
			});
		}

		/// <summary>
		/// Fire-and-forget report about another player in the current challenge; the response is
		/// ignored.
		/// </summary>
		public void SendOtherPlayerNotPingable(string playerID)
		{
			LogEventRequest_GAME_OTHER_PLAYER_NOT_PINGABLE request = new LogEventRequest_GAME_OTHER_PLAYER_NOT_PINGABLE();
			request.Set_PLAYER_ID(playerID);
			request.Set_CHALLENGE_ID(CommonNetworking.Instance.MatchConnecting.GameInfo.ChallengeId);
			request.Send((response) =>
			{
			});
		}

		public void SendOtherPlayerPingableAgain(string playerID)
		{
			LogEventRequest_GAME_OTHER_PLAYER_PINGABLE_AGAIN request = new LogEventRequest_GAME_OTHER_PLAYER_PINGABLE_AGAIN();
			request.Set_PLAYER_ID(playerID);
			request.Set_CHALLENGE_ID(CommonNetworking.Instance.MatchConnecting.GameInfo.ChallengeId);
			request.Send((response) =>
			{
			});
		}

		/// <summary>
		/// On success the host, port, access token, match id and "opponents" players are copied
		/// into RTMatchData and raised through GameSparksListener, not returned to the caller.
		/// </summary>
		public void SendMatchDetailsRequest(string matchID)
		{
			MatchDetailsRequest request = new MatchDetailsRequest();
			request.SetMatchId(matchID);

			request.SetDurable(true);
			request.Send((response) =>
			{
				if(response.HasErrors)
				{
					OnError(Error.Create(response));
					return;
				}
				RTMatchData rtMatchData = new RTMatchData();
				rtMatchData.host = response.Host;
				rtMatchData.port = response.Port.Value;
				rtMatchData.accessToken = response.AccessToken;
				rtMatchData.matchID = response.MatchId;
				rtMatchData.rtPlayers = RTPlayer.CreateListFromScriptData(response.BaseData, "opponents");
				CommonNetworking.Instance.GameSparksListener.ThrowRealTimeMatchFoundEvent(rtMatchData);

			});

		}

		/// <summary>
		/// onDone always gets a list, empty on error. A NotLoggedIn error is not reported through
		/// OnError, so asking before login stays silent.
		/// </summary>
		public void SendGetListOfRunningChallenges(Action<List<ListChallengeResponse._Challenge>> onDone)
		{
			ListChallengeRequest request = new ListChallengeRequest();
			request.SetState("RUNNING");
			request.Send((response) =>
			{
				List<ListChallengeResponse._Challenge> runningChallenges = new List<ListChallengeResponse._Challenge>();
				if(!response.HasErrors)
				{
					runningChallenges.AddRange(response.ChallengeInstances);
				}
				else
				{
					Error error = Error.Create(response);
					if(error.Code != ErrorCode.NotLoggedIn)
					{
						OnError(error);
					}
				}
				onDone(runningChallenges);
			});
		}

		/// <summary>
		/// onDone gets the LobbyUpdate built from ScriptData, or null after OnError on failure.
		/// </summary>
		public void SendGetLobbyGameInfo(string lobbyId, Action<LobbyUpdate> onDone)
		{
			LogEventRequest_LOBBY_GET_GAMEINFO request = new LogEventRequest_LOBBY_GET_GAMEINFO();
			request.Set_LOBBY_ID(lobbyId);
			request.Send((LogEventResponse resp) =>
			{
				if(resp.HasErrors)
				{
					Error error = Error.Create(resp);
					OnError(error);
					onDone(null);
				}
				else
				{
					GSData data = resp.ScriptData;
					LobbyUpdate lobbyUpdate = LobbyUpdate.Create(data);
					onDone(lobbyUpdate);
				}
			});
		}

		/// <summary>
		/// Same result handling as SendGetLobbyGameInfo; the new lobby's state comes back as a
		/// LobbyUpdate.
		/// </summary>
		public void SendCreateLobby(MultiplayerGameInformation gameInfo, Action<LobbyUpdate> onDone)
		{
			LogEventRequest_LOBBY_CREATE request = new LogEventRequest_LOBBY_CREATE();
			request.Set_GAME_INFO(gameInfo.ToGSData());
			request.Send((LogEventResponse resp) =>
			{
				if(resp.HasErrors)
				{
					Error error = Error.Create(resp);
					OnError(error);
					onDone(null);
				}
				else
				{
					GSData data = resp.ScriptData;
					LobbyUpdate lobbyUpdate = LobbyUpdate.Create(data);
					onDone(lobbyUpdate);
				}
			});
		}

		/// <summary>
		/// onDone gets ErrorCode.None on success or the failure's code. The gameInfo parameter is
		/// not sent.
		/// </summary>
		public void SendInviteToLobby(string lobbyId, string playerId, GameInformation gameInfo, Action<ErrorCode> onDone)
		{
			LogEventRequest_LOBBY_INVITE request = new LogEventRequest_LOBBY_INVITE();
			request.Set_LOBBY_ID(lobbyId);
			request.Set_PLAYER_ID(playerId);
			request.Send((LogEventResponse resp) =>
			{
				if(resp.HasErrors)
				{
					Error error = Error.Create(resp);
					OnError(error);
					onDone(error.Code);
				}
				else
				{
					onDone(ErrorCode.None);
				}
			});
		}

		/// <summary>
		/// Same flow as SendInviteToLobby, with the kick request; gameInfo is not sent here either.
		/// </summary>
		public void SendKickPlayerFromLobby(string lobbyId, string playerId, GameInformation gameInfo, Action<ErrorCode> onDone)
		{
			LogEventRequest_LOBBY_KICK request = new LogEventRequest_LOBBY_KICK();
			request.Set_LOBBY_ID(lobbyId);
			request.Set_PLAYER_ID(playerId);
			request.Send((LogEventResponse resp) =>
			{
				if(resp.HasErrors)
				{
					Error error = Error.Create(resp);
					OnError(error);
					onDone(error.Code);
				}
				else
				{
					onDone(ErrorCode.None);
				}
			});
		}

		/// <summary>
		/// Durable and fire-and-forget: the response is ignored.
		/// </summary>
		public void SendLeaveLobby(string lobbyId)
		{
			LogEventRequest_LOBBY_LEAVE request = new LogEventRequest_LOBBY_LEAVE();
			request.Set_LOBBY_ID(lobbyId);
			request.SetDurable(true);
			request.Send((LogEventResponse resp) =>
			{
			});
		}

		/// <summary>
		/// onDone gets None with the parsed lobby on success, or the error code with null lobby
		/// after OnError.
		/// </summary>
		public void SendAcceptLobby(string lobbyId, Action<ErrorCode, LobbyUpdate> onDone)
		{
			LogEventRequest_LOBBY_ACCEPT request = new LogEventRequest_LOBBY_ACCEPT();
			request.Set_LOBBY_ID(lobbyId);
			request.Send((LogEventResponse resp) =>
			{
				if(resp.HasErrors)
				{
					Error error = Error.Create(resp);
					OnError(error);
					onDone(error.Code, null);
				}
				else
				{
					GSData data = resp.ScriptData;
					LobbyUpdate lobbyUpdate = LobbyUpdate.Create(data);
					onDone(ErrorCode.None, lobbyUpdate);
				}
			});
		}

		/// <summary>
		/// Durable. Only a failure is acted on, through OnError.
		/// </summary>
		public void SendDeclineLobby(string lobbyId)
		{
			LogEventRequest_LOBBY_DECLINE request = new LogEventRequest_LOBBY_DECLINE();
			request.SetDurable(true);
			request.Set_LOBBY_ID(lobbyId);
			request.Send((LogEventResponse resp) =>
			{
				if(resp.HasErrors)
				{
					Error error = Error.Create(resp);
					OnError(error);
				}
			});
		}

		public void SendSetLobbyPlayerReady(string lobbyId, bool isReady, Action onDone = null)
		{
			LogEventRequest_LOBBY_PLAYER_IS_READY request = new LogEventRequest_LOBBY_PLAYER_IS_READY();
			request.Set_LOBBY_ID(lobbyId);
			// The ready flag is sent as 1 or 0. onDone runs whether or not the request failed.
			request.Set_IS_READY(isReady ? 1 : 0);
			request.Send((LogEventResponse resp) =>
			{
				if(onDone != null)
				{
					onDone();
				}
			});
		}

		/// <summary>
		/// onError is required and is also called on success, with ErrorCode.None.
		/// </summary>
		public void SendLobbyStartGame(string lobbyId, Action<ErrorCode> onError)
		{
			LogEventRequest_LOBBY_START_GAME request = new LogEventRequest_LOBBY_START_GAME();
			request.Set_LOBBY_ID(lobbyId);
			request.Send((LogEventResponse resp) =>
			{
				if(resp.HasErrors)
				{
					Error error = Error.Create(resp);
					OnError(error);
					onError(error.Code);
				}
				else
				{
					onError(ErrorCode.None);
				}
			});
		}

		/// <summary>
		/// Pushes the changed game settings to the lobby; the response is ignored.
		/// </summary>
		public void SendUpdateLobby(string lobbyId, MultiplayerGameInformation gameInfo)
		{
			LogEventRequest_LOBBY_UPDATE_GAME_INFO request = new LogEventRequest_LOBBY_UPDATE_GAME_INFO();
			request.Set_LOBBY_ID(lobbyId);
			request.Set_GAME_INFO(gameInfo.ToGSData());
			request.Send((LogEventResponse resp) =>
			{
			});
		}

		/// <summary>
		/// Mute state is sent as 1 or 0 for the given challenge; nothing is reported back.
		/// </summary>
		public void SendMutePlayer(string challengeId, string mutePlayerId, bool mute)
		{
			LogChallengeEventRequest_GAME_SET_PLAYER_MUTED request = new LogChallengeEventRequest_GAME_SET_PLAYER_MUTED();
			request.SetChallengeInstanceId(challengeId);
			request.Set_IS_MUTED(mute ? 1 : 0);
			request.Set_PLAYER_ID(mutePlayerId);
			request.Send((LogChallengeEventResponse resp) =>
			{
			});
		}

		/// <summary>
		/// onDone gets an empty list on error, otherwise the "mutedPlayerIds" list as read from
		/// ScriptData.
		/// </summary>
		public void SendGetMutedPlayers(string challengeId, Action<List<string>> onDone)
		{
			LogChallengeEventRequest_GAME_GET_MUTED_PLAYERS request = new LogChallengeEventRequest_GAME_GET_MUTED_PLAYERS();
			request.SetChallengeInstanceId(challengeId);
			request.Send((LogChallengeEventResponse resp) =>
			{
				List<string> mutedPlayersIds = new List<string>();
				if(!resp.HasErrors)
				{
					mutedPlayersIds = resp.ScriptData.GetStringList("mutedPlayerIds");
				}
				onDone(mutedPlayersIds);
			});
		}

		/// <summary>
		/// Single-player start and finish are only announced; both responses are ignored.
		/// </summary>
		public void SendIsInSinglePlayerGame()
		{
			LogEventRequest_GAME_SINGLE_PLAYER_GAME_STARTED request = new LogEventRequest_GAME_SINGLE_PLAYER_GAME_STARTED();
			request.Send((LogEventResponse response) =>
			{
			});
		}

		public void SendFinishedSinglePlayerGame()
		{
			LogEventRequest_GAME_SINGLE_PLAYER_GAME_FINISHED request = new LogEventRequest_GAME_SINGLE_PLAYER_GAME_FINISHED();
			request.Send((LogEventResponse response) =>
			{
			});
		}

		/// <summary>
		/// Skipped for a closed challenge. The vote is sent as 1 or 0, and failures go through
		/// OnDefaultResponse.
		/// </summary>
		public void SendVoteForContinue(bool voteForContinue)
		{
			if(CommonNetworking.Instance.MatchConnecting.IsChallengeClosed)
			{
				return;
			}
			LogEventRequest_GAME_VOTE_FOR_CONTINUE request = new LogEventRequest_GAME_VOTE_FOR_CONTINUE();
			request.Set_CONTINUE_GAME(voteForContinue ? 1 : 0);
			request.SetDurable(true);
			request.Send(OnDefaultResponse);
		}

		/// <summary>
		/// The action strings are wrapped as an array under "list" in a new GSData, because
		/// ACTION_LIST takes a GSData rather than a list.
		/// </summary>
		public void SendCyrevioSysAutoAction(string currentChallengeId, List<string> stringList, int uniqueActionId, string contextState)
		{
			if(CommonNetworking.Instance.MatchConnecting.IsChallengeClosed)
			{
				return;
			}
			string[] arr = stringList.ToArray();
			GSData gameResultsAsData = new GSData();
			gameResultsAsData.BaseData.Add("list", arr);
			var request = new LogChallengeEventRequest_GAME_SYSAUTO_ACTION();
			request.SetChallengeInstanceId(currentChallengeId);
			request.Set_ACTION_LIST(gameResultsAsData);
			request.Set_UNIQUE_ACTION_ID(uniqueActionId);
			request.Set_CONTEXT_STATE(contextState);
			request.SetDurable(true);
			request.Send(OnDefaultResponse);
		}

		/// <summary>
		/// Skipped for a closed challenge. The action, its unique id and the context state are sent
		/// together, durable, for the challenge passed in.
		/// </summary>
		public void SendCyrevioAction(string challengeId, string gameActionString, int uniqueId, string contextState)
		{
			if(CommonNetworking.Instance.MatchConnecting.IsChallengeClosed)
			{
				return;
			}
			LogChallengeEventRequest_GAME_ACTION request = new LogChallengeEventRequest_GAME_ACTION();
			request.SetChallengeInstanceId(challengeId);
			request.Set_GAME_ACTION_STATE(gameActionString);
			request.Set_CURRENT_UNIQUE_ID(uniqueId);
			request.Set_CONTEXT_STATE(contextState);
			request.SetDurable(true);
			request.Send(OnDefaultResponse);
		}

		/// <summary>
		/// On success with ScriptData, setActionId (if given) gets "uniqueActionId" (0 if missing)
		/// before onDone gets the state, actions, context id and players. A success with null
		/// ScriptData calls neither.
		/// </summary>
		public void SendGetGameStateAndActions(string challengeId, Action<int> setActionId, Action<string, List<string>, string, List<PlayerDetails>> onDone, Action<ErrorCode, List<string>, List<string>> onError = null)
		{
			LogChallengeEventRequest_GAME_GET_GAMESTATE_AND_ACTIONS request = new LogChallengeEventRequest_GAME_GET_GAMESTATE_AND_ACTIONS();
			request.SetDurable(true);
			request.SetChallengeInstanceId(challengeId);
			request.Send((response) =>
			{
				if(!response.HasErrors)
				{
					if(response.ScriptData != null)
					{
						string jsonGameState = response.ScriptData.GetString("gameState");
						List<string> jsonActions = response.ScriptData.GetStringList("gameActions");
						string contextId = response.ScriptData.GetString("contextId");

						List<PlayerDetails> playersList = PlayerDetails.CreateListOfPlayerDetailsFromScriptData(response.ScriptData, "playerDetails");
						List<PlayerDetails> kickedPlayers = PlayerDetails.CreateListOfPlayerDetailsFromScriptData(response.ScriptData, "kickedPlayerDetails");

						// Kicked players are matched to the player list by Id and flagged with
						// WasKicked. Kicked ids not in the list are ignored.
						foreach(PlayerDetails kickedPlayer in kickedPlayers)
						{
							PlayerDetails foundPlayer = playersList.Find((PlayerDetails player) =>
							{
								return player.Id == kickedPlayer.Id;
							});
							if(foundPlayer != null)
							{
								foundPlayer.WasKicked = true;
							}
						}
						if(setActionId != null)
						{
							int actionId = response.ScriptData.GetInt("uniqueActionId") ?? 0;
							setActionId(actionId);
						}
						onDone(jsonGameState, jsonActions, contextId, playersList);
					}
				}
				else if(response.HasErrors)
				{
					Error error = Error.Create(response);
					OnError(error);
					if(onError != null)
					{
						onError(error.Code, null, null);
					}
				}
			});
		}

		public void SendPlayerIsBackInGame()
		{
			if(CommonNetworking.Instance.MatchConnecting.IsChallengeClosed)
			{
				return;
			}
			LogChallengeEventRequest_GAME_PLAYER_RETURNED request = new LogChallengeEventRequest_GAME_PLAYER_RETURNED();
			request.SetChallengeInstanceId(CommonNetworking.Instance.MatchConnecting.GameInfo.ChallengeId);
			request.SetDurable(true);
			request.Send(OnDefaultResponse);
		}

		/// <summary>
		/// isForcedQuit is sent as bool.ToString(), so the server receives "True" or "False".
		/// </summary>
		public void SendPlayerLeftGame(bool isForcedQuit = false)
		{
			if(CommonNetworking.Instance.MatchConnecting.IsChallengeClosed)
			{
				return;
			}
			LogChallengeEventRequest_GAME_PLAYER_LEFT request = new LogChallengeEventRequest_GAME_PLAYER_LEFT();
			request.SetChallengeInstanceId(CommonNetworking.Instance.MatchConnecting.GameInfo.ChallengeId);
			request.Set_FORCED_QUIT(isForcedQuit.ToString());
			request.SetDurable(true);
			request.Send((response) =>
			{
			});
		}

		/// <summary>
		/// Only a closed multiplayer challenge skips the report; single-player games always send.
		/// Example: single player, lost game gives SINGLEPLAYER 1, WON 0 and an empty CHALLENGE_ID.
		/// </summary>
		public void SendGameIsOver(ExpansionsEnum expansion, string mapName, bool gameWon, GSData winLoseStats, string finalGameState)
		{
			if(CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning && CommonNetworking.Instance.MatchConnecting.IsChallengeClosed)
			{
				return;
			}
			MatchConnectingComponent matchConnecting = CommonNetworking.Instance.MatchConnecting;
			bool isSinglePlayer = matchConnecting.IsMultiplayerRunning == false;
			int singlePlayerParam = (isSinglePlayer == true ? 1 : 0);
			int won = (gameWon == true ? 1 : 0);
			string currentChallengeId = (isSinglePlayer == true ? string.Empty : matchConnecting.GameInfo.ChallengeId);

			LogEventRequest_GAME_WON request = new LogEventRequest_GAME_WON();
			request.SetDurable(true);
			request.Set_CHALLENGE_ID(currentChallengeId);
			request.Set_EXPANSION(expansion.ToString());
			request.Set_MAP(mapName);
			request.Set_ITS_THE_FINAL_GAMESTATE(finalGameState);
			request.Set_SINGLEPLAYER(singlePlayerParam);
			request.Set_WIN_LOSE(winLoseStats);
			request.Set_WON(won);
			request.Send((response) =>
			{
				OnDefaultResponse(response);
			});
		}

		/// <summary>
		/// Posts to the current challenge's chat as a durable request; failures go through
		/// OnDefaultResponse.
		/// </summary>
		public void SendChatMessageChallenge(string message)
		{
			var req = new ChatOnChallengeRequest();
			req.SetChallengeInstanceId(CommonNetworking.Instance.MatchConnecting.GameInfo.ChallengeId);
			req.SetMessage(message);
			req.SetDurable(true);
			req.Send(OnDefaultResponse);
		}

		/// <summary>
		/// Offline, each AIPlayerNames value is loaded locally, and onDone fires when the list
		/// reaches the enum's size (with 4 names, on the 4th load). SetAllAIPlayers is updated
		/// after every load, so it briefly holds a partial list. Online, the fetched players are
		/// stored and saved locally, and onDone waits for every save.
		/// </summary>
		public void SendGetPlayerDetailsForAI(Action<List<PlayerDetails>> onDone)
		{
			if(!CommonNetworking.Instance.Connection.IsConnected)
			{
				List<PlayerDetails> playerDetails = new List<PlayerDetails>();
				foreach(AIPlayerNames ainame in Enum.GetValues(typeof(AIPlayerNames)))
				{
					CommonCyrevioSerializer.LoadAIPlayerDetails(ainame, (PlayerDetails playerDetails1) =>
					{
						playerDetails.Add(playerDetails1);
						PlayerDetails.SetAllAIPlayers(playerDetails);
						if(playerDetails.Count == Enum.GetValues(typeof(AIPlayerNames)).Length)
						{
							onDone(playerDetails);
						}
					});
				}
			}
			else
			{
				LogEventRequest_GAME_GET_AI_PLAYERDETAILS request = new LogEventRequest_GAME_GET_AI_PLAYERDETAILS();
				request.SetDurable(true);
				request.Send((response) =>
				{
					if(response.HasErrors)
					{
						List<PlayerDetails> playerDetails = null;
						// On a failed fetch the caller gets null rather than an empty list.
						onDone(playerDetails);
					}
					else
					{
						GSData responseData = response.ScriptData;
						List<PlayerDetails> playerDetails = PlayerDetails.CreateListOfPlayerDetailsFromScriptData(responseData, "playerDetails");
						PlayerDetails.SetAllAIPlayers(playerDetails);
						int savedCount = 0;
						foreach(PlayerDetails playerDetails1 in playerDetails)
						{
							CommonCyrevioSerializer.SaveAIPlayerDetails(playerDetails1, (bool playerDetails2) =>
							{
								savedCount++;
								if(savedCount == playerDetails.Count)
								{
									onDone(playerDetails);
								}
							});
						}
						// With no players the save loop never runs and its counter never matches,
						// so onDone is called here directly.
						if(playerDetails.Count == 0)
						{
							onDone(playerDetails);
						}
					}
				});
			}
		}

		/// <summary>
		/// skip pages through the member-sorted list. Success parses in a coroutine; on error
		/// onDone gets an empty list after OnDefaultResponse.
		/// </summary>
		public void SendGetGuildsSortedByMemberCount(int skip, Action<List<Guild>> onDone)
		{
			LogEventRequest_GUILD_GET_MEMBER_SORTED_LIST request = new LogEventRequest_GUILD_GET_MEMBER_SORTED_LIST();
			request.SetDurable(true);
			request.Set_SKIP(skip);
			request.Send((response) =>
			{
				List<Guild> guildList = new List<Guild>();
				if(!response.HasErrors)
				{
					StartCoroutine(GetGuildsFromResponse(response.ScriptData, "guilds", onDone));
				}
				else
				{
					OnDefaultResponse(response);
					onDone(guildList);
				}
			});
		}

		/// <summary>
		/// Same paging and result handling as SendGetGuildsSortedByMemberCount, sorted by rating.
		/// </summary>
		public void SendGetGuildsSortedByELO(int skip, Action<List<Guild>> onDone)
		{
			LogEventRequest_GUILD_GET_ELO_SORTED_LIST request = new LogEventRequest_GUILD_GET_ELO_SORTED_LIST();
			request.SetDurable(true);
			request.Set_SKIP(skip);
			request.Send((response) =>
			{
				List<Guild> guildList = new List<Guild>();
				if(!response.HasErrors)
				{
					StartCoroutine(GetGuildsFromResponse(response.ScriptData, "guilds", onDone));
				}
				else
				{
					OnDefaultResponse(response);
					onDone(guildList);
				}
			});
		}

		/// <summary>
		/// Same paging and result handling as the sorted guild lists, filtered by guild name.
		/// </summary>
		public void SendFindGuildByName(int skip, string guildName, Action<List<Guild>> onDone)
		{
			LogEventRequest_GUILD_FIND_BY_NAME request = new LogEventRequest_GUILD_FIND_BY_NAME();
			request.SetDurable(true);
			request.Set_GUILDNAME(guildName);
			request.Set_SKIP(skip);
			request.Send((response) =>
			{
				List<Guild> guildList = new List<Guild>();
				if(!response.HasErrors)
				{
					StartCoroutine(GetGuildsFromResponse(response.ScriptData, "guilds", onDone));
				}
				else
				{
					OnDefaultResponse(response);
					onDone(guildList);
				}
			});
		}

		/// <summary>
		/// onDone always gets both values: Error with ErrorCode.None and the guild parsed from
		/// "guildData" on success, or the real error with a null guild.
		/// </summary>
		public void SendCreateGuild(string guildName, string guildDesription, string messageOfTheDay, Action<Error, Guild> onDone)
		{
			LogEventRequest_GUILD_CREATE request = new LogEventRequest_GUILD_CREATE();
			request.Set_GUILD_NAME(guildName);
			request.Set_GUILD_DESCRIPTION(guildDesription);
			request.Set_GUILD_MESSAGE_OF_THE_DAY(messageOfTheDay);
			request.SetDurable(true);
			request.Send((resp) =>
			{
				Guild guild = null;
				Error error = new Error(ErrorCode.None);
				if(!resp.HasErrors)
				{
					GSData scriptData = resp.ScriptData;
					guild = Guild.CreateFromGSData(scriptData, "guildData");
				}
				else
				{
					error = Error.Create(resp);
				}
				onDone(error, guild);
			});
		}

		/// <summary>
		/// onDone runs whether or not the update failed; failures only surface through
		/// OnDefaultResponse.
		/// </summary>
		public void SendSetGuildDescription(string description, string messageOfTheDay, Action onDone)
		{
			LogEventRequest_GUILD_SET_DESCRIPTION request = new LogEventRequest_GUILD_SET_DESCRIPTION();
			request.SetDurable(true);
			request.Set_DESCRIPTION(description);
			request.Set_MESSAGE_OF_THE_DAY(messageOfTheDay);
			request.Send((response) =>
			{
				OnDefaultResponse(response);
				if(onDone != null)
				{
					onDone();
				}
			});
		}

		/// <summary>
		/// Both guild-detail fetches hand the raw response to GetGuildFromResponseSendOnDone, so
		/// the result always arrives at least one frame later.
		/// </summary>
		public void SendGetGuildDetails(Action<Guild> handleResult)
		{
			LogEventRequest_GUILD_GET_DETAILS request = new LogEventRequest_GUILD_GET_DETAILS();
			request.Send((resp) =>
			{
				StartCoroutine(GetGuildFromResponseSendOnDone(handleResult, resp));
			});
		}

		public void SendGetGuildDetailsForId(string guildId, Action<Guild> handleResult)
		{
			LogEventRequest_GUILD_GET_DETAILS_BY_ID request = new LogEventRequest_GUILD_GET_DETAILS_BY_ID();
			request.Set_GUILD_ID(guildId);
			request.Send((resp) =>
			{
				StartCoroutine(GetGuildFromResponseSendOnDone(handleResult, resp));
			});
		}

		/// <summary>
		/// Waits one frame, then parses "guildData" asynchronously into a GuildVO holder. On error
		/// handleResult gets null after OnDefaultResponse.
		/// </summary>
		private System.Collections.IEnumerator GetGuildFromResponseSendOnDone(Action<Guild> handleResult, LogEventResponse resp)
		{
			yield return new WaitForEndOfFrame();
			if(!resp.HasErrors)
			{
				Guild.GuildVO guildVO = new Guild.GuildVO();
				GSData scriptData = resp.ScriptData;

				yield return Guild.CreateFromGSDataAsync(scriptData, guildVO, "guildData");
				handleResult(guildVO.guild);
			}
			else
			{
				OnDefaultResponse(resp);
				handleResult(null);
			}
		}

		/// <summary>
		/// onDone runs even when closing failed; the error only goes to OnError.
		/// </summary>
		public void SendCloseGuild(Action onDone = null)
		{
			LogEventRequest_GUILD_CLOSE request = new LogEventRequest_GUILD_CLOSE();
			request.Send((resp) =>
			{
				if(resp.HasErrors)
				{
					OnError(Error.Create(resp));
				}
				if(onDone != null)
				{
					onDone();
				}
			});
		}

		/// <summary>
		/// Durable. onDone runs after the default error handling whatever the outcome.
		/// </summary>
		public void SendLeaveGuild(Action onDone = null)
		{
			LogEventRequest_GUILD_LEAVE request = new LogEventRequest_GUILD_LEAVE();
			request.SetDurable(true);
			request.Send((resp) =>
			{
				OnDefaultResponse(resp);
				if(onDone != null)
				{
					onDone();
				}
			});
		}

		/// <summary>
		/// onDone gets true exactly when the response has no errors.
		/// </summary>
		public void SendJoinGuildRequest(string guildId, Action<bool> onDone)
		{
			LogEventRequest_GUILD_JOIN_REQUEST request = new LogEventRequest_GUILD_JOIN_REQUEST();
			request.SetDurable(true);
			request.Set_GUILD_ID(guildId);
			request.Send((resp) =>
			{
				OnDefaultResponse(resp);
				if(onDone != null)
				{
					onDone(!resp.HasErrors);
				}
			});
		}

		/// <summary>
		/// The server's reply carries the guild data, so the caller gets the updated guild, or null
		/// on failure.
		/// </summary>
		public void SendAcceptGuildAspirant(string playerId, Action<Guild> onDone)
		{
			LogEventRequest_GUILD_ACCEPT_ASPIRANT request = new LogEventRequest_GUILD_ACCEPT_ASPIRANT();
			request.SetDurable(true);
			request.Set_PLAYER_ID(playerId);
			request.Send((resp) =>
			{
				StartCoroutine(GetGuildFromResponseSendOnDone(onDone, resp));
			});
		}

		/// <summary>
		/// Parses synchronously, unlike the other guild fetches. onDone is only called on success.
		/// </summary>
		public void SendGetGuildDetailsForPlayerId(string playerId, Action<Guild> onDone)
		{
			LogEventRequest_GUILD_GET_GUILD_DETAILS_FOR_PLAYER request = new LogEventRequest_GUILD_GET_GUILD_DETAILS_FOR_PLAYER();
			request.Set_PLAYER_ID(playerId);
			request.Send((resp) =>
			{
				if(!resp.HasErrors)
				{
					GSData scriptData = resp.ScriptData;
					Guild guild = Guild.CreateFromGSData(scriptData, "guildData");
					onDone(guild);
				}
				else
				{
					OnError(Error.Create(resp));
				}
			});
		}

		/// <summary>
		/// Silent when the local player has no guild. With a guild whose id is empty, it logs an
		/// error and sends nothing.
		/// </summary>
		public void SendGuildChatMessage(string message)
		{
			if(CommonNetworking.Instance.LocalPlayer.Guilds.Guild != null)
			{
				string guildId = CommonNetworking.Instance.LocalPlayer.Guilds.Guild.Id;
				if(string.IsNullOrEmpty(guildId))
				{
					Debug.LogError("Trying to send guild chat message, but no Guild supplied.");
				}
				else
				{
					var req = new SendTeamChatMessageRequest();
					req.SetDurable(true);
					req.SetTeamId(guildId);
					req.SetMessage(message);
					req.Send(OnDefaultResponse);
				}
			}
		}

		/// <summary>
		/// Same flow as SendAcceptGuildAspirant, with the decline request.
		/// </summary>
		public void SendDeclineGuildAspirant(string playerId, Action<Guild> onDone)
		{
			LogEventRequest_GUILD_DECLINE_ASPIRANT request = new LogEventRequest_GUILD_DECLINE_ASPIRANT();
			request.SetDurable(true);
			request.Set_PLAYER_ID(playerId);
			request.Send((resp) =>
			{
				StartCoroutine(GetGuildFromResponseSendOnDone(onDone, resp));
			});
		}

		/// <summary>
		/// Same flow as SendAcceptGuildAspirant: the caller gets the guild as returned after the
		/// kick.
		/// </summary>
		public void SendKickGuildMember(string playerId, Action<Guild> onDone)
		{
			LogEventRequest_GUILD_KICK_PLAYER request = new LogEventRequest_GUILD_KICK_PLAYER();
			request.SetDurable(true);
			request.Set_PLAYER_ID(playerId);
			request.Send((resp) =>
			{
				StartCoroutine(GetGuildFromResponseSendOnDone(onDone, resp));
			});
		}

		/// <summary>
		/// Uses the same top-level-then-"scriptData" lookup as the friends parser, then fills a
		/// ListOfGuildsVO holder asynchronously before calling onDone.
		/// </summary>
		System.Collections.IEnumerator GetGuildsFromResponse(GSData data, string key = "guilds", Action<List<Guild>> onDone = null)
		{
			if(!data.ContainsKey(key))
			{
				data = data.GetGSData("scriptData");
			}

			Guild.ListOfGuildsVO guildVO = new Guild.ListOfGuildsVO();
			yield return Guild.CreateListOfGuildsFromScriptDataAsync(data, guildVO, key);

			if(onDone != null)
			{
				onDone(guildVO.list);
			}
		}

		/// <summary>
		/// Both tournament list calls share CreateListOfTournamentResponse and send the current
		/// language.
		/// </summary>
		public void SendGetMyRunningTournaments(Action<List<TournamentInformation>> onDone)
		{
			string language = UGB.Loca.currentLanguage;

			LogEventRequest_TOURNAMENT_GET_MY_RUNNING_TOURNAMENTS request = new LogEventRequest_TOURNAMENT_GET_MY_RUNNING_TOURNAMENTS();
			request.Set_LANGUAGE(language);
			request.Send((response) =>
			{
				CreateListOfTournamentResponse(onDone, response);
			});
		}

		public void SendGetListOfTournaments(Action<List<TournamentInformation>> onDone)
		{
			string language = UGB.Loca.currentLanguage;

			LogEventRequest_TOURNAMENT_GET_LIST request = new LogEventRequest_TOURNAMENT_GET_LIST();
			request.Set_LANGUAGE(language);
			request.Send((response) =>
			{
				CreateListOfTournamentResponse(onDone, response);
			});
		}

		/// <summary>
		/// Single-tournament calls share CreateTournamentResponse, which reads the nested
		/// "tournament" object.
		/// </summary>
		public void SendGetTournamentDetails(string tournamentId, Action<TournamentInformation> onDone)
		{
			string language = UGB.Loca.currentLanguage;

			var request = new LogEventRequest_TOURNAMENT_GET_DETAILS();
			request.Set_LANGUAGE(language);
			request.Set_TOURNAMENT_ID(tournamentId);
			request.Send((response) =>
			{
				CreateTournamentResponse(onDone, response);
			});
		}

		/// <summary>
		/// Durable. The caller gets the updated tournament on success and no callback on failure.
		/// </summary>
		public void SendJoinTournament(string tournamentId, Action<TournamentInformation> onDone)
		{
			string language = UGB.Loca.currentLanguage;

			var request = new LogEventRequest_TOURNAMENT_JOIN();
			request.Set_LANGUAGE(language);
			request.SetDurable(true);
			request.Set_TOURNAMENT_ID(tournamentId);
			request.Send((response) =>
			{
				CreateTournamentResponse(onDone, response);
			});
		}

		public void SendQuitTournament(string tournamentId, Action<TournamentInformation> onDone)
		{
			string language = UGB.Loca.currentLanguage;

			var request = new LogEventRequest_TOURNAMENT_QUIT();
			request.Set_LANGUAGE(language);
			request.SetDurable(true);
			request.Set_TOURNAMENT_ID(tournamentId);
			request.Send((response) =>
			{
				CreateTournamentResponse(onDone, response);
			});
		}

		/// <summary>
		/// onDone always runs, with an empty list on error, otherwise one TournamentInformation per
		/// "tournaments" entry.
		/// </summary>
		void CreateListOfTournamentResponse(Action<List<TournamentInformation>> onDone, LogEventResponse response)
		{
			List<TournamentInformation> tournaments = new List<TournamentInformation>();
			if(!response.HasErrors)
			{
				List<GSData> tournamentList = response.ScriptData.GetGSDataList("tournaments");
				foreach(GSData tournamentData in tournamentList)
				{
					TournamentInformation tournament = TournamentInformation.CreateFromGSData(tournamentData);
					tournaments.Add(tournament);
				}
			}
			else
			{
				OnDefaultResponse(response);
			}
			onDone(tournaments);
		}

		/// <summary>
		/// onDone is only called on success; a failure reaches only OnDefaultResponse.
		/// </summary>
		void CreateTournamentResponse(Action<TournamentInformation> onDone, LogEventResponse response)
		{
			if(!response.HasErrors)
			{
				TournamentInformation tournament = TournamentInformation.CreateFromGSData(response.ScriptData.GetGSData("tournament"));
				onDone(tournament);
			}
			else
			{
				OnDefaultResponse(response);
			}
		}

		/// <summary>
		/// SetDontErrorOnNotSocial(true) avoids a failure for friends-only queries on this board. A
		/// LeaderboardDoesntExist error is not reported, and the caller gets an empty list for any
		/// failure.
		/// </summary>
		public void SendGetGuildLeaderboard(int entryCount, int offset, bool friendsOnly, Action<List<LeaderboardEntry>> onDone)
		{
			LeaderboardDataRequest request = new LeaderboardDataRequest();
			request.SetLeaderboardShortCode("GUILD_ELO_RANKING");
			request.SetOffset(offset);
			request.SetEntryCount(entryCount);
			request.SetSocial(friendsOnly);
			request.SetDontErrorOnNotSocial(true);
			request.Send((response) =>
			{
				List<LeaderboardEntry> elements = null;
				if(response.HasErrors)
				{
					Error error = Error.Create(response);
					if(error.Code != ErrorCode.LeaderboardDoesntExist)
					{
						OnError(Error.Create(response));
					}
					elements = new List<LeaderboardEntry>();
				}
				else
				{
					// Entries are read from the "LAST-ELO" and "SUM-COUNT" columns of the response
					// data.
					elements = LeaderboardEntry.CreateFromLeaderboardDataResponse(response.Data, "LAST-ELO", "SUM-COUNT", true);
				}
				onDone(elements);
			});
		}

		/// <summary>
		/// The board short code is built per expansion, e.g. "PLAYER_ELO_RANKING.EXPANSION."
		/// followed by the expansion's enum name. onDone also gets the code from Error.Create,
		/// which is called before the error check.
		/// </summary>
		public void SendGetPlayerLeaderboardForExpansion(ExpansionsEnum expansion, int entryCount, int offset, bool friendsOnly, Action<List<LeaderboardEntry>, ErrorCode> onDone)
		{
			LeaderboardDataRequest request = new LeaderboardDataRequest();
			request.SetLeaderboardShortCode("PLAYER_ELO_RANKING." + "EXPANSION." + expansion.ToString());
			request.SetOffset(offset);
			request.SetEntryCount(entryCount);
			request.SetSocial(friendsOnly);
			request.SetDontErrorOnNotSocial(true);
			request.Send((response) =>
			{
				List<LeaderboardEntry> elements = null;
				Error error = Error.Create(response);
				if(response.HasErrors)
				{
					if(error.Code != ErrorCode.LeaderboardDoesntExist)
					{
						OnError(Error.Create(response));
					}
					elements = new List<LeaderboardEntry>();
				}
				else
				{
					elements = LeaderboardEntry.CreateFromLeaderboardDataResponse(response.Data, "ELO", "INCREASE", false);
				}
				onDone(elements, error.Code);
			});
		}

		/// <summary>
		/// Finds ranks by player name through a custom event instead of a leaderboard request, with
		/// the same empty-list and error-code handling.
		/// </summary>
		public void SendGetPlayerLeaderboardForExpansionAndPlayerName(string playername, ExpansionsEnum expansion, Action<List<LeaderboardEntry>, ErrorCode> onDone)
		{
			var request = new LogEventRequest_LEADERBOARD_FIND_RANKS_FOR_PLAYERNAMES();
			request.Set_EXPANSION(expansion.ToString());
			request.Set_PLAYERNAME(playername);
			request.Send((response) =>
			{
				List<LeaderboardEntry> elements = null;
				Error error = Error.Create(response);
				if(response.HasErrors)
				{
					if(error.Code != ErrorCode.LeaderboardDoesntExist)
					{
						OnError(Error.Create(response));
					}
					elements = new List<LeaderboardEntry>();
				}
				else
				{
					elements = LeaderboardEntry.CreateFromCustomResponse(response.ScriptData, "leaderboard", "ELO", "INCREASE");
				}
				onDone(elements, error.Code);
			});
		}

		/// <summary>
		/// This overload targets a specific team id (a lobby here) and is not durable; the
		/// two-argument overload sets only the team type and is durable.
		/// </summary>
		public void SendTeamChatMessage(string lobbyId, string teamType, string message)
		{
			SendTeamChatMessageRequest request = new SendTeamChatMessageRequest();
			request.SetTeamId(lobbyId);
			request.SetTeamType(teamType);
			request.SetMessage(message);
			request.Send(OnDefaultResponse);
		}

		public void SendTeamChatMessage(string teamType, string message)
		{
			SendTeamChatMessageRequest request = new SendTeamChatMessageRequest();
			request.SetDurable(true);
			request.SetTeamType(teamType);
			request.SetMessage(message);
			request.Send(OnDefaultResponse);
		}

		public void SendWhisperChatMessage(string playerId, string message)
		{
			LogEventRequest_CHAT_SEND_TO_PLAYER_ID request = new LogEventRequest_CHAT_SEND_TO_PLAYER_ID();
			request.SetDurable(true);
			request.Set_PLAYER_ID(playerId);
			request.Set_MESSAGE(message);
			request.Send(OnDefaultResponse);
		}

		/// <summary>
		/// setter gets empty strings and false on error, otherwise whichever of "playerId",
		/// "displayName" and "isOnline" are present. A success with null ScriptData calls nothing.
		/// </summary>
		public void SendChatGetPlayerId(string possibleName, Action<string, string, bool> setter)
		{
			var request = new LogEventRequest_CHAT_GET_PLAYER_ID();
			request.Set_PLAYER_NAME(possibleName);
			request.SetDurable(true);
			request.Send((response) =>
			{
				if(!response.HasErrors)
				{
					if(response.ScriptData != null)
					{
						string playerId = string.Empty;
						if(response.ScriptData.ContainsKey("playerId"))
						{
							playerId = response.ScriptData.GetString("playerId");
						}
						string playerName = string.Empty;
						if(response.ScriptData.ContainsKey("displayName"))
						{
							playerName = response.ScriptData.GetString("displayName");
						}

						bool isOnline = false;
						if(response.ScriptData.ContainsKey("isOnline"))
						{
							isOnline = response.ScriptData.GetBoolean("isOnline") ?? false;
						}
						setter(playerId, playerName, isOnline);
					}
				}
				else
				{
					setter(string.Empty, string.Empty, false);
				}
			});
		}

		/// <summary>
		/// The callback gets the played chapter count and earned XP, each 0 if missing. A response
		/// containing "bonusReceived" ends here with no callback.
		/// </summary>
		public void SendTutorialChapterDone(int chapterIndex, int chapterCount, ExpansionsEnum currentExpansion, Action<int, int> callback)
		{
			var request = new LogEventRequest_TUTORIAL_FINISH_CHAPTER();
			request.SetDurable(true);
			request.Set_CHAPTER_ID(chapterIndex);
			request.Set_EXPANSION_ID(currentExpansion.ToString());
			request.Set_CHAPTER_COUNT(chapterCount);

			request.Send((response) =>
			{
				if(!response.HasErrors && response.ScriptData != null)
				{
					if(response.ScriptData.ContainsKey("bonusReceived"))
					{
						return;
					}

					int cnt = 0;
					int xpearned = 0;
					if(response.ScriptData.ContainsKey("chaptersPlayedCount"))
					{
						cnt = response.ScriptData.GetInt("chaptersPlayedCount") ?? 0;
					}
					if(response.ScriptData.ContainsKey("xpEarned"))
					{
						xpearned = response.ScriptData.GetInt("xpEarned") ?? 0;
					}
					callback(cnt, xpearned);
				}
			});
		}

		/// <summary>
		/// Asks for three fixed expansions and calls back once per expansion whose list is present,
		/// so the callback can run up to three times. Each chapter value 0 becomes false and any
		/// other value true, e.g. [1, 0, 2] gives [true, false, true].
		/// </summary>
		internal void SendGetTutorialProgress(Action<List<bool>, ExpansionsEnum> callback)
		{
			var list = new string[] { ExpansionsEnum.CyrevioBaseGame.ToString(), ExpansionsEnum.CyrevioCitiesAndKnights.ToString(), ExpansionsEnum.CyrevioSeafarer.ToString() };
			var request = new LogEventRequest_TUTORIAL_GET_PROGRESS();
			request.SetDurable(true);
			request.Set_EXPANSIONS(new GSData(new Dictionary<string, object>()
			{
				{"keys",list}
			}));

			request.Send((response) =>
			{
				if(!response.HasErrors && response.ScriptData != null && response.ScriptData.ContainsKey("tutorialPlayedList"))
				{
					GSData expansions = response.ScriptData.GetGSData("tutorialPlayedList");

					foreach(string id in list)
					{
						// The ids come from the enum names built above, so Enum.Parse gets back
						// the same members.
						ExpansionsEnum expansion = (ExpansionsEnum)Enum.Parse(typeof(ExpansionsEnum), id);

						List<int> playedList = expansions.GetIntList(id);
						if(playedList != null)
						{
							List<bool> completedList = new List<bool>();
							foreach(int chapter in playedList)
							{
								if(chapter == 0)
								{
									completedList.Add(false);
								}
								else
								{
									completedList.Add(true);
								}
							}
							callback(completedList, expansion);
						}
					}
				}
			});
		}

		/// <summary>
		/// Getting and resetting meta tutorial progress both report the current step and completed
		/// steps through TrySendMetaTutorialProgress.
		/// </summary>
		public void SendMetaTutorialGetProgress(Action<string, List<string>> onDone)
		{
			var request = new LogEventRequest_META_TUTORIAL_GET_PROGRESS();
			request.Send((response) =>
			{
				TrySendMetaTutorialProgress(onDone, response);
			});
		}

		/// <summary>
		/// Durable start notice; only failures are reported.
		/// </summary>
		public void SendMetaTutorialStarted(string tutorialId)
		{
			var request = new LogEventRequest_META_TUTORIAL_STARTED();
			request.Set_TUTORIAL_ID(tutorialId);
			request.SetDurable(true);
			request.Send((response) =>
			{
				OnDefaultResponse(response);
			});
		}

		public void SendMetaTutorialReset(Action<string, List<string>> onDone)
		{
			var request = new LogEventRequest_META_TUTORIAL_RESET();
			request.SetDurable(true);
			request.Send((response) =>
			{
				TrySendMetaTutorialProgress(onDone, response);
			});
		}

		/// <summary>
		/// onDone is only called on success, with "currentStep" and "stepsCompleted" as read from
		/// ScriptData. A failure goes only to OnError.
		/// </summary>
		void TrySendMetaTutorialProgress(Action<string, List<string>> onDone, LogEventResponse response)
		{
			if(response.HasErrors)
			{
				var error = Error.Create(response);
				OnError(error);
			}
			else
			{
				string currentStep = response.ScriptData.GetString("currentStep");
				List<string> stepsCompleted = response.ScriptData.GetStringList("stepsCompleted");
				onDone(currentStep, stepsCompleted);
			}
		}
	}
}
