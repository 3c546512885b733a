/*
 * Loads and saves, for the logged-in user, the enum stages marked never-show-again. They are
 * stored in PlayerPrefs as JSON under the key prefix plus the user ID, with a single
 * "nevershowagain" array.
 */
using System.Collections.Generic;
using Common.Net;
using GameSparks.Core;
using UnityEngine;

namespace Common.Tutorials {

	public static class TutorialHelper {
		public static void LoadNeverShowAgain<T>(List<T> tutorialList, string playerPrefsIdentifier)
		{
			// The list is cleared first, so when there is no user, no data or no key, it ends up
			// empty.
			tutorialList.Clear();
			string userId = CommonNetworking.Instance.LocalPlayer.LoggedInUserId;
			if (string.IsNullOrEmpty(userId)) {
				return;
			}

			string data = PlayerPrefs.GetString(playerPrefsIdentifier + userId);
			if (string.IsNullOrEmpty(data)) {
				return;
			}

			IDictionary<string, object> dic = (IDictionary<string, object>) GSJson.From(data);
			if (dic.ContainsKey("nevershowagain") == false) {
				return;
			}

			List<object> innerList = (List<object>) dic["nevershowagain"];
			System.Type myType = typeof(T);

			foreach (var o in innerList) {
				string myString = (string) o;
				// Stored names that match no member of T are skipped.
				if (System.Enum.IsDefined(myType, myString)) {
					T tempEnum = (T) System.Enum.Parse(myType, myString);
					tutorialList.Add(tempEnum);
				}
			}
		}

		public static void SaveNeverShowAgain<T>(T stage, List<T> tutorialList, string playerPrefsIdentifier)
		{
			// Reloading first means the saved list is the stored data plus this stage; duplicates
			// are not checked.
			LoadNeverShowAgain(tutorialList, playerPrefsIdentifier);

			// With no logged-in user, the stage is added only to the in-memory list and nothing is
			// saved.
			tutorialList.Add(stage);
			string userId = CommonNetworking.Instance.LocalPlayer.LoggedInUserId;
			if (string.IsNullOrEmpty(userId)) {
				return;
			}

			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("nevershowagain", tutorialList);

			string json = GSJson.To(dic);
			PlayerPrefs.SetString(playerPrefsIdentifier + userId, json);
		}
	}
}
