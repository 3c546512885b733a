/*
 * Builds guild records from GameSparks GSData, with a private constructor so that only the static
 * factories create them. The plain factories parse in one go, while the coroutine versions spread
 * the work over frames with WaitForEndOfFrame and hand results back through small VO holder
 * objects, since an iterator cannot return a value. A GuildDetails with full player lists is
 * attached only when the data carries "members" or "aspirants". UpdateFromGuild and
 * UpdateFromDetails copy a newer record into an existing instance so that references held
 * elsewhere stay current.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameSparks.Core;
using Common.Unity.DistributeEntries;

namespace Common.Net
{
	public class Guild : IEntryDataObject
	{
		/// <summary>
		/// Holder the coroutine writes into; read vo.guild only after the coroutine has finished.
		/// </summary>
		public class GuildVO
		{
			public Guild guild;
		}

		public class ListOfGuildsVO
		{
			public List<Guild> list;
		}

		private Guild ()
		{
		}
		
		/// <summary>
		/// Entry identity for IEntryDataObject is the guild Id.
		/// </summary>
		public string EntryId {
			get {
				return Id;
			}
		}
		
		public string Id {
			get;
			private set;
		}
		
		public string Name {
			get;
			private set;
		}
		
		public string Description {
			get;
			private set;
		}
		
		public string MessageOfTheDay {
			get;
			private set;
		}
		
		/// <summary>
		/// Counts distinct ids, since the set drops duplicates from the server list.
		/// </summary>
		public int MemberCount {
			get {
				return MemberIds.Count;
			}
		}
		
		public HashSet<string> MemberIds {
			get;
			private set;
		}
		
		public HashSet<string> AspirantIds {
			get;
			private set;
		}
		
		public string OwnerId {
			get;
			private set;
		}
		
		public string OwnerName {
			get;
			private set;
		}
		
		public bool OwnedByLocalUser {
			get;
			private set;
		}
		public float Elo {
			get;
			private set;
		}
		public GuildDetails Details {
			get;
			private set;
		}
		
		/// <summary>
		/// Null data leaves every property as it was. Elo falls back to 1000 when absent.
		/// OwnedByLocalUser is fixed against the user logged in at parse time.
		/// </summary>
		private void UpdateFromGSData (GSData gsData)
		{
			if (gsData != null) {
				Name = gsData.GetString ("guildName");
				Id = gsData.GetString ("guildId");
				Description = gsData.GetString ("guildDescription");
				MessageOfTheDay = gsData.GetString ("guildMessageOfTheDay");
				OwnerId = gsData.GetString ("ownerId");
				OwnerName = gsData.GetString ("ownerName");
				Elo = gsData.GetFloat ("elo") ?? 1000f;
				
				string localDbId = CommonNetworking.Instance.LocalPlayer.LoggedInUserId;
				OwnedByLocalUser = localDbId == OwnerId;
				
				MemberIds = new HashSet<string> (gsData.GetStringList ("memberIds"));
				AspirantIds = new HashSet<string> (gsData.GetStringList ("aspirantIds"));
				
				// Reset so data without member lists does not keep details from an earlier update.
				Details = null;
				if (gsData.ContainsKey ("members") || gsData.ContainsKey ("aspirants")) {
					Details = GuildDetails.CreateFromGSData (gsData);
				}
			}
		}

		/// <summary>
		/// Copies references, so the id sets become shared with the source guild. Existing Details
		/// are updated in place so holders see the new lists; a null source Details leaves them
		/// unchanged.
		/// </summary>
		public void UpdateFromGuild (Guild guild)
		{
			Name = guild.Name;
			Id = guild.Id;
			Description = guild.Description;
			MessageOfTheDay = guild.MessageOfTheDay;
			OwnerId = guild.OwnerId;
			OwnerName = guild.OwnerName;
			OwnedByLocalUser = guild.OwnedByLocalUser;
			Elo = guild.Elo;
			MemberIds = guild.MemberIds;
			AspirantIds = guild.AspirantIds;
			if (Details != null) {
				Details.UpdateFromDetails (guild.Details);
			} else {
				Details = guild.Details;
			}
		}
		
		/// <summary>
		/// Same mapping as UpdateFromGSData, but waits a frame before the heavier details parse;
		/// gsData must be non-null, which CreateFromGSDataAsync checks.
		/// </summary>
		private static IEnumerator UpdateFromGSDataAsync (GuildVO vo, GSData gsData)
		{
			vo.guild.Name = gsData.GetString ("guildName");
			vo.guild.Id = gsData.GetString ("guildId");
			vo.guild.Description = gsData.GetString ("guildDescription");
			vo.guild.MessageOfTheDay = gsData.GetString ("guildMessageOfTheDay");
			vo.guild.OwnerId = gsData.GetString ("ownerId");
			vo.guild.OwnerName = gsData.GetString ("ownerName");
			vo.guild.Elo = gsData.GetFloat ("elo") ?? 1000f;
			
			string localId = CommonNetworking.Instance.LocalPlayer.LoggedInUserId;
			vo.guild.OwnedByLocalUser = localId == vo.guild.OwnerId;
			
			vo.guild.MemberIds = new HashSet<string> (gsData.GetStringList ("memberIds"));
			vo.guild.AspirantIds = new HashSet<string> (gsData.GetStringList ("aspirantIds"));
			
			yield return new WaitForEndOfFrame ();
			
			if (gsData.ContainsKey ("members") || gsData.ContainsKey ("aspirants")) {
				GuildDetails.GuildDetailsVO detailsVO = new GuildDetails.GuildDetailsVO ();
				yield return GuildDetails.CreateFromGSDataAsync (gsData, detailsVO);
				vo.guild.Details = detailsVO.details;
			}
		}
		
		/// <summary>
		/// When key is given and present, the nested object is parsed; a missing key falls back to
		/// gsData itself. Data without "guildName" yields null.
		/// </summary>
		public static Guild CreateFromGSData (GSData gsData, string key = null)
		{
			if (!string.IsNullOrEmpty (key) && gsData != null && gsData.ContainsKey (key)) {
				gsData = gsData.GetGSData (key);
			}
			if (gsData == null || !gsData.ContainsKey ("guildName")) {
				return null;
			}
			
			Guild gui = new Guild ();
			gui.UpdateFromGSData (gsData);
			return gui;
		}

		public static Guild CreateFromGSObject (GSData data)
		{
			Guild gui = CreateFromGSData (data);
			return gui;
		}
		
		/// <summary>
		/// Yields after each guild, so vo.list fills gradually. An entry lacking "guildName" adds a
		/// null to the list.
		/// </summary>
		public static IEnumerator CreateListOfGuildsFromScriptDataAsync (GSData data, ListOfGuildsVO vo, string key = "guilds")
		{
			vo.list = new List<Guild> ();
			if (data != null && data.ContainsKey (key)) {
				List<GSData> list = data.GetGSDataList (key);
				foreach (var detailsObject in list) {
					GuildVO guildVo = new GuildVO ();
					yield return CreateFromGSDataAsync (detailsObject, guildVo, "guildData");
					vo.list.Add (guildVo.guild);
					yield return new WaitForEndOfFrame ();
				}
			}
		}

		/// <summary>
		/// Always ends with one end-of-frame yield; vo.guild stays null when nothing was parsed.
		/// </summary>
		public static IEnumerator CreateFromGSDataAsync (GSData gsData, GuildVO vo, string key = "guildData")
		{
			if (!string.IsNullOrEmpty(key) && gsData != null && gsData.ContainsKey (key)) {
				gsData = gsData.GetGSData (key);
			}
			if (gsData != null && gsData.ContainsKey ("guildName")) {
				vo.guild = new Guild ();
				yield return UpdateFromGSDataAsync (vo, gsData);
			}
			yield return new WaitForEndOfFrame ();
		}
	}

	public class GuildDetails
	{
		public class GuildDetailsVO
		{
			public GuildDetails details;
		}
		
		private GuildDetails ()
		{
		}
		
		public PlayerDetails Owner {
			get;
			private set;
		}
		
		public List<PlayerDetails> Members {
			get;
			private set;
		}
		
		public List<PlayerDetails> Aspirants {
			get;
			private set;
		}
		
		public static GuildDetails CreateFromGSData (GSData data)
		{
			return new GuildDetails () {
				Members = PlayerDetails.CreateListOfPlayerDetailsFromScriptData (data, "members"),
				Aspirants = PlayerDetails.CreateListOfPlayerDetailsFromScriptData (data, "aspirants"),
				Owner = PlayerDetails.Create (data, 0, "owner")
			};
		}
		
		/// <summary>
		/// vo.details is assigned first and filled over three frames: members, aspirants, then
		/// owner.
		/// </summary>
		public static IEnumerator CreateFromGSDataAsync (GSData data, GuildDetailsVO vo)
		{
			vo.details = new GuildDetails ();
			
			PlayerDetails.ListOfPlayerDetailsVO membersVO = new PlayerDetails.ListOfPlayerDetailsVO ();
			yield return PlayerDetails.CreateListOfPlayerDetailsFromScriptDataAsync (data, "members", membersVO);
			vo.details.Members = membersVO.list;
			
			yield return new WaitForEndOfFrame ();
			
			PlayerDetails.ListOfPlayerDetailsVO aspirantsVO = new PlayerDetails.ListOfPlayerDetailsVO ();
			yield return PlayerDetails.CreateListOfPlayerDetailsFromScriptDataAsync (data, "aspirants", aspirantsVO);
			vo.details.Aspirants = aspirantsVO.list;
			
			yield return new WaitForEndOfFrame ();
			
			vo.details.Owner = PlayerDetails.Create (data, 0, "owner");
		}
		
		/// <summary>
		/// Null input keeps the current lists; otherwise the references are replaced, not copied.
		/// </summary>
		public void UpdateFromDetails (GuildDetails details)
		{
			if (details != null) {
				Owner = details.Owner;
				Aspirants = details.Aspirants;
				Members = details.Members;
			}
		}
	}
}
