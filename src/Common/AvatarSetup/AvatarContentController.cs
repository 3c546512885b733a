/*
 * Keeps the avatar item catalog (colors, wearable items, game pieces, tables) for the local player
 * and turns avatar edits into local changes plus server requests. On Start the catalog is read
 * from disk if a saved copy exists, and a download from the server is started once a connection is
 * available; a successful download replaces the catalog and is saved back to disk. Each edit first
 * changes the local AvatarData, stamps and saves it, then sends a request carrying that time code,
 * and most replies overwrite the local data. OnItemLoaded fires after each disk load or download
 * attempt finishes.
 */
using System;
using System.Collections.Generic;
using Common.Net;
using GameSparks.Core;
using UnityEngine;

namespace Common.AvatarSetup
{
	public class AvatarContentController:MonoBehaviour
	{
		/// <summary>
		/// Raised after the catalog is read from disk or a download attempt ends, whether or not it
		/// succeeded or delivered any data.
		/// </summary>
		public event Action OnItemLoaded;

		/// <summary>
		/// Catalog in use; null until the disk load or the first successful download sets it.
		/// </summary>
		private AvatarItemsDictionary dictionary;

		/// <summary>
		/// Together these guards keep OnAuthenticated from starting a second download;
		/// hasDownloadedOnce is set as soon as a request goes out, so after a failed download
		/// neither OnAuthenticated nor GetItems starts another.
		/// </summary>
		private bool isDownloading = false;
		private bool hasDownloadedOnce = false;

		public bool HasItemsLocally {
			// True when a saved catalog file exists or the in-memory catalog is complete, so it
			// can be true before the disk copy has been read.
			get{ return AvatarItemsDictSerializer.ItemsExist()||AreItemsLoaded;}
		}

		public bool AreItemsLoaded {
            // Complete only when all four lists are non-null and non-empty; one empty list, for
            // example no tables, makes the catalog count as not loaded and lets GetItems start a
            // download.
            get { return dictionary != null && dictionary.Colors != null && dictionary.Colors.Count > 0 && dictionary.Items != null && dictionary.Items.Count > 0 && dictionary.GamePieces != null && dictionary.GamePieces.Count > 0 && dictionary.Tables != null && dictionary.Tables.Count > 0; }
		}

		void Start()
		{
			// The disk copy is read asynchronously and only used if no download has filled the
			// catalog by then (see OnItemsLoaded).
			if (AvatarItemsDictSerializer.ItemsExist ()) {
				AvatarItemsDictSerializer.LoadItems (OnItemsLoaded);
			}

			// Subscribing first means later authentication changes also trigger a download
			// attempt; DownloadItems returns without effect while not connected, so the direct
			// call below does nothing offline.
			CommonNetworking.Instance.Authentication.AuthenticationChanged += this.OnAuthenticated;
			OnAuthenticated (); //if auth state already happened, this will bring up the controller
		}

		public void OnAuthenticated()
		{
			if (!hasDownloadedOnce && !isDownloading) {
				DownloadItems (() => {
					TrySendItemsLoaded ();
				});
			}

		}

		/// <summary>
		/// Stamps the local avatar data with a time code and persists the player details with the
		/// current auth type. Without an argument the stamp is the current time as a UTC FILETIME
		/// (100-nanosecond ticks since 1601); callers read this same value back to send with their
		/// request.
		/// </summary>
		private void SavePlayerDetailsChanged(long? timestamp=null)
		{
			if (timestamp == null) {
				CommonNetworking.Instance.LocalPlayer.Details.AvatarData.TimeCode = DateTime.Now.ToFileTimeUtc ();
			} else {
				CommonNetworking.Instance.LocalPlayer.Details.AvatarData.TimeCode = timestamp;
			}
			AuthenticationDetails details = new AuthenticationDetails (CommonNetworking.Instance.Authentication.AuthType, CommonNetworking.Instance.LocalPlayer.Details);
			AuthenticationDetailsSerializer.SaveAuthenticationDetails (details, null);
		}

		private void TrySendItemsLoaded()
		{
			if (OnItemLoaded != null) {
				OnItemLoaded ();
			}
		}

		/// <summary>
		/// Applies the change locally first, then saves, then sends the saved time code so the
		/// request and the stored details carry the same stamp; the server reply then replaces the
		/// local avatar data. An item without a color is sent with the COLOR_ASHGREY id.
		/// </summary>
		public void EquipItem(Categories cat, Item item, bool updateImmediately)
        {

            string colorId = item.Color != null ? item.Color.Id : "COLOR_ASHGREY";

            CommonNetworking.Instance.LocalPlayer.Details.AvatarData.EquipItem(item);
            SavePlayerDetailsChanged();
            long timeCode = CommonNetworking.Instance.LocalPlayer.Details.AvatarData.TimeCode.Value;

            CommonNetworking.Instance.GameSparksSender.SendEquipItem(cat, item.Id, colorId, timeCode, (GSData data) =>
            {
                CommonNetworking.Instance.LocalPlayer.Details.AvatarData.UpdateFromGSData(data);
            });
		}

		private void UnequipOnSexChange(Categories cat, long timestamp)
		{
			// Only the first equipped item of the category is removed; nothing is sent when none
			// is equipped, but the caller's timestamp has still been used up.
			var item = CommonNetworking.Instance.LocalPlayer.Details.AvatarData.EquippedItems.Find (i => (i.Category == cat));
			if (item != null) {
				CommonNetworking.Instance.LocalPlayer.Details.AvatarData.UnequipItem (item);
				CommonNetworking.Instance.GameSparksSender.SendUnequipItem (cat, item.Id,timestamp, (GSData data) => {});
			}
		}

		/// <summary>
		/// Equips the first matching catalog item in catalog order and does nothing when none
		/// matches. The callback defaults to a no-op so SendEquipItem always receives one.
		/// </summary>
		private void EquipFirstAvailable(Categories cat, Sex sex, long timestamp, Action<GSData> onDone = null)
		{
			if (onDone == null)
				onDone = (data) => {};
			var items = GetItemsFor (cat, sex);
			if (items.Count > 0) {
				var i = items [0];
				var colorId = i.Color != null ? i.Color.Id : "COLOR_ASHGREY";
				CommonNetworking.Instance.LocalPlayer.Details.AvatarData.EquipItem (i);
				CommonNetworking.Instance.GameSparksSender.SendEquipItem (cat, i.Id, colorId, timestamp, onDone);
			}
		}

		public void SendSetSex(Sex sex, bool updateImmediately)
		{
			CommonNetworking.Instance.LocalPlayer.Details.AvatarData.Sex = sex;
			// Each request gets its own time code, one tick after the previous one: starting at T,
			// sex is sent at T, Back at T+1, Beard at T+2, Cloth at T+3 and Hair at T+4.
			long timestamp = DateTime.Now.ToFileTimeUtc ();
			CommonNetworking.Instance.GameSparksSender.SendSetSex (sex, timestamp, (data) => {});

			timestamp++;
			UnequipOnSexChange (Categories.Back, timestamp); //otherwise the cape would stay for men
			timestamp++;
			UnequipOnSexChange (Categories.Beard, timestamp); //otherwise the beard would stay for women
			timestamp++;
			EquipFirstAvailable(Categories.Cloth, sex, timestamp, null);
			timestamp++;
			// Only the hair reply is copied back into the local avatar data; the other replies are
			// ignored.
			EquipFirstAvailable (Categories.Hair, sex, timestamp, (data) => {
				CommonNetworking.Instance.LocalPlayer.Details.AvatarData.UpdateFromGSData(data);
			});

            // Saves the last time code used, T+4, instead of the current time, so the stored stamp
            // matches the final request.
            SavePlayerDetailsChanged(timestamp);
        }

		/// <summary>
		/// Same order as EquipItem: change locally, save, send the saved time code, then take the
		/// server's avatar data.
		/// </summary>
		public void UnequipItem(Categories cat, Item item, bool updateImmediately)
		{
			CommonNetworking.Instance.LocalPlayer.Details.AvatarData.UnequipItem (item);
			SavePlayerDetailsChanged ();
			long timeCode = CommonNetworking.Instance.LocalPlayer.Details.AvatarData.TimeCode.Value;
			CommonNetworking.Instance.GameSparksSender.SendUnequipItem (cat, item.Id,timeCode, (GSData data) => {
				CommonNetworking.Instance.LocalPlayer.Details.AvatarData.UpdateFromGSData(data);
			});
		}

		public void SetColor(Categories cat, Item item, ItemColor color, bool updateImmediately)
		{
			// Eye and skin colors go through their own requests, which answer with a success flag;
			// on success the same color is applied again locally instead of reading server data.
			// Any other category resends an equip of the item with the new color id.
			if (cat == Categories.Eye) {
				CommonNetworking.Instance.LocalPlayer.Details.AvatarData.SetEyeColor (color);
				SavePlayerDetailsChanged ();
				long timeCode = CommonNetworking.Instance.LocalPlayer.Details.AvatarData.TimeCode.Value;
				CommonNetworking.Instance.GameSparksSender.SendSetEyeColor (color,timeCode, (success) => {
					if(success) CommonNetworking.Instance.LocalPlayer.Details.AvatarData.SetEyeColor (color);
				});
			}else if (cat == Categories.Skin) {
				CommonNetworking.Instance.LocalPlayer.Details.AvatarData.SetSkinColor (color);
				SavePlayerDetailsChanged ();
				long timeCode = CommonNetworking.Instance.LocalPlayer.Details.AvatarData.TimeCode.Value;
				CommonNetworking.Instance.GameSparksSender.SendSetSkinColor (color, timeCode, (success) => {
					if(success) CommonNetworking.Instance.LocalPlayer.Details.AvatarData.SetSkinColor (color);
				});
			} else {
				CommonNetworking.Instance.LocalPlayer.Details.AvatarData.SetItemColor (item, color);
				SavePlayerDetailsChanged ();
				long timeCode = CommonNetworking.Instance.LocalPlayer.Details.AvatarData.TimeCode.Value;
				CommonNetworking.Instance.GameSparksSender.SendEquipItem(cat, item.Id, color.Id, timeCode,
					(GSData data) => {
						CommonNetworking.Instance.LocalPlayer.Details.AvatarData.UpdateFromGSData(data);
					});
			}
		}

		public void GetItems(Categories cat, Sex sex, Action<List<Item>, List<ItemColor>> onDone)
		{
			// Downloads only when no download has been started yet, the catalog is incomplete and
			// the connection is up; otherwise answers at once from what is present, which is an
			// empty item list and null colors when no catalog exists.
			if (!hasDownloadedOnce && !AreItemsLoaded && CommonNetworking.Instance.Connection.IsConnected) {
				DownloadItems (() => {
					onDone(GetItemsFor(cat, sex), GetColorsFor(cat));
					TrySendItemsLoaded();
				});
			} else {
				onDone (GetItemsFor (cat, sex), GetColorsFor (cat));
			}
		}

		private List<Item> GetItemsFor(Categories cat, Sex sex)
		{
			// Any sex value other than Female searches for male items.
			ItemsSex searchSex = (sex == Sex.Female) ? ItemsSex.Female : ItemsSex.Male;

			if (dictionary == null) {
				return new List<Item> ();
			}

			// Board tables and pieces live in their own lists; every other category is searched in
			// Items.
			if (cat == Categories.BoardTable) {
				return GetItemsFromSerializer (cat, searchSex, dictionary.Tables);
			} else if (cat == Categories.BoardPieces) {
				return GetItemsFromSerializer (cat, searchSex, dictionary.GamePieces);
			} else {
				return GetItemsFromSerializer (cat, searchSex, dictionary.Items);
			}
		}

		private List<Item> GetItemsFromSerializer(Categories cat, ItemsSex searchSex, List<Item> list)
		{
			// Items with no ForSex are never returned; Both matches either sex.
			return list.FindAll (
				           i => i.Category == cat
				           && i.ForSex != null 
				           && (i.ForSex.Value == ItemsSex.Both || i.ForSex.Value == searchSex)
				); //filter by Sex
		}

		private void DownloadItems(Action onDone = null)
		{
            // Returns before touching the flags, so an offline attempt leaves a later attempt
            // possible.
            if (!CommonNetworking.Instance.Connection.IsConnected) return;
            hasDownloadedOnce = true;
			isDownloading = true;
			CommonNetworking.Instance.GameSparksSender.SendGetItemsAndColors ((downloadSuccessful, avatarItems) => {
				// On failure the current catalog is kept, and onDone still runs.
				if(downloadSuccessful)
				{
					this.dictionary = avatarItems;
					AvatarItemsDictSerializer.SaveItems(this.dictionary);
				}
				if(onDone != null)
					onDone();
				// Cleared after onDone, so code run from onDone still sees a download in progress.
				isDownloading = false; 
			});
		}

		private void OnItemsLoaded(AvatarItemsDictionary dict)
		{
			// Disk data is ignored if a download already set the catalog; the event fires either
			// way, even when dict is null.
			if (dict != null && dictionary == null) {
				dictionary = dict;
			}
			TrySendItemsLoaded();
		}

		private List<ItemColor> GetColorsFor(Categories cat)
		{
			if (dictionary != null) {
				// Colors whose category list contains cat; returns null, not an empty list, when
				// no catalog exists.
				return dictionary.Colors.FindAll (c => c.AvailableForCategories.Contains (cat));
			}
			return null;
		}

		public ItemColor GetColorById(string colorId)
		{
			if (dictionary != null) {
				ItemColor color = dictionary.Colors.Find (c => c.Id == colorId);
				return color;
			}
			return null;
		}

		public Item GetItemById(string id)
		{
			// Searches Items, then Tables, then GamePieces and returns the first match; null when
			// the id is absent or no catalog exists.
			if (dictionary != null) {
				var item = dictionary.Items.Find (c => c.Id == id);
				if (item != null) {
					return item;
				}
				if (dictionary.Tables != null) {
					item = dictionary.Tables.Find (c => c.Id == id);
					if (item != null) {
						return item;
					}
				}
				if (dictionary.GamePieces != null) {
					item = dictionary.GamePieces.Find (c => c.Id == id);
					if (item != null) {
						return item;
					}
				}
			}
			return null;
		}
	}
}
