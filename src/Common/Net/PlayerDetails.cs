/*
 * Holds one player's profile and moves it between three forms: GameSparks GSData responses, Thrift
 * binary fields, and in-place merges into an existing instance. The profile covers identity,
 * guild, level and XP, currencies, expansion flags, per-expansion Elo, AI settings, achievements
 * and owned items. The GSData factories start from CreateEmpty, which gives AvatarData a value,
 * and then share GetPlayerDataFromGSData to fill most fields from the "scriptData" object. The
 * list builders swap the entry for the logged-in user with the shared CommonNetworking
 * LocalPlayer.Details instance, so the local player is one object everywhere.
 * UpdateWithPlayerDetails copies a newer snapshot into an existing object and then raises
 * PlayerDetailsChangedEvent. Read and Write handle Thrift field IDs 1 to 11 as required and 14 and
 * 16 to 21 as optional.
 */
using Common.AvatarSetup;
using Common.GameLogic;
using Common.GameLogic.Model;
using Common.Net.Friends;
using Common.Net.PlayerStatistics;
using Common.Unity.DistributeEntries;
using GameSparks.Api.Responses;
using GameSparks.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Utilities;
using UnityEngine;

namespace Common.Net
{
    /// <summary>
    /// Runtime-only members are not part of Read, Write, Equals or GetHashCode. These are the
    /// promotion flags, the online and in-game flags, WasKicked, Stats, Friendship and XpBoost.
    /// </summary>
    [Serializable]
    public class PlayerDetails : TAbstractBase, TBase, IEntryDataObject
    {
        /// <summary>
        /// Bit flags for expansions granted by promotion. They are read from
        /// "expansionsViaPromoFlag" and counted by HasExpansion only while connected. They are not
        /// part of the Thrift fields.
        /// </summary>
        public long ExpansionsViaPromotionFlags;
        /// <summary>
        /// Position supplied by the caller of the factories; this is Thrift field 1, which is
        /// required.
        /// </summary>
        public int Index;
        public string Name;
        public string GuildName;
        public string Id;
        public PlayerAvatar AvatarData;
        /// <summary>
        /// Bit flags of owned expansions, decoded by Expansions.HasPlayerExpansion. A value of 0
        /// means none, which HasAnyExpansions checks for.
        /// </summary>
        public long ExpansionsFlags;
        public long Level;
        public long Xp;
        public long XpFromThisLevelToNext;
        /// <summary>
        /// Set to 3 by GetPlayerDataFromGSData when script data has no "karma" value.
        /// </summary>
        public double Karma;
        public long GoldAmount;
        /// <summary>
        /// Keyed by expansion. GSData parsing adds an entry only for expansions named in the "elo"
        /// object, so an expansion can be missing entirely.
        /// </summary>
        public Dictionary<ExpansionsEnum, double> Elos;
        /// <summary>
        /// Null means not stated. Write then omits field 16 and IsAiPlayer treats it as false.
        /// GSData parsing always assigns true or false.
        /// </summary>
        public bool? IsAi = null;
        public AIDifficulty? AiDifficulty = null;
        public AIStrategy? AiStrategy = null;
        /// <summary>
        /// Stays null until a response or script data supplies currency2. Write skips field 19
        /// while it is null.
        /// </summary>
        public long? TicketsAmount = null;
        /// <summary>
        /// Starts null. UpdateAchievements calls Find and Add on it, so it must be assigned first,
        /// for example by GSData parsing or field 20 of Read.
        /// </summary>
        public List<Achievement> EarnedAchievements = null;
        /// <summary>
        /// Holds the keys of the "virtualGoods" object when parsed from GSData.
        /// </summary>
        public List<string> OwnedItemIds = null;
        public bool IsOnline { get; set; }
        public bool IsInGame { get; set; }
        public bool IsLocallyInGame { get; set; }
        public bool WasKicked { get; set; }
        /// <summary>
        /// Assigned only by GetPlayerDataFromGSData and UpdateWithPlayerDetails.
        /// </summary>
        public Statistics Stats { get; private set; }
        /// <summary>
        /// Create sets UNKNOWN and CreateFromAccountDetails sets ME. UpdateWithPlayerDetails keeps
        /// the current value when the incoming one is UNKNOWN.
        /// </summary>
        public FriendshipState Friendship { get; set; }
        /// <summary>
        /// Multiplier read from "xpBoost", which defaults to 1 when missing. It is copied by
        /// UpdateWithPlayerDetails but not serialized.
        /// </summary>
        public float XpBoost { get; private set; }

        /// <summary>
        /// Leaves AvatarData null. GSData paths use CreateEmpty instead, because
        /// GetPlayerDataFromGSData and UpdateWithPlayerDetails call methods on AvatarData. Read
        /// assigns it from field 5.
        /// </summary>
        public PlayerDetails()
        {
        }

        /// <summary>
        /// Sets exactly the eleven values that Read requires, Thrift fields 1 to 11. The optional
        /// fields keep their null defaults.
        /// </summary>
        public PlayerDetails
        (
            int Index,
            string Name,
            string GuildName,
            string Id,
            PlayerAvatar AvatarData,
            long ExpansionsFlags,
            long Level,
            long Xp,
            long XpFromThisLevelToNext,
            double Karma,
            long GoldAmount
        ) : this()
        {
            this.Index = Index;
            this.Name = Name;
            this.GuildName = GuildName;
            this.Id = Id;
            this.AvatarData = AvatarData;
            this.ExpansionsFlags = ExpansionsFlags;
            this.Level = Level;
            this.Xp = Xp;
            this.XpFromThisLevelToNext = XpFromThisLevelToNext;
            this.Karma = Karma;
            this.GoldAmount = GoldAmount;
        }

        /// <summary>
        /// Raised only at the end of UpdateWithPlayerDetails, after every copied field has its new
        /// value.
        /// </summary>
        public event Action PlayerDetailsChangedEvent;

        /// <summary>
        /// Satisfies IEntryDataObject by exposing the player Id as the entry key.
        /// </summary>
        public string EntryId
        {
            get { return Id; }
        }

        /// <summary>
        /// Base for every GSData factory. It guarantees a non-null avatar that
        /// GetPlayerDataFromGSData can update in place.
        /// </summary>
        public static PlayerDetails CreateEmpty()
        {
            PlayerDetails details = new PlayerDetails();
            details.AvatarData = AvatarSetup.PlayerAvatar.CreateEmpty();
            return details;
        }

        /// <summary>
        /// Delegates to Serializer.Clone. How deep the copy goes depends on that helper.
        /// </summary>
        public PlayerDetails Copy()
        {
            return Serializer.Clone(this);
        }

        /// <summary>
        /// Same as Copy, but passes memoryConsumption by reference so Clone can add its measurement
        /// to the caller's running total.
        /// </summary>
        public PlayerDetails CopyMeasured(ref int memoryConsumption)
        {
            return Serializer.Clone(this, ref memoryConsumption);
        }

        /// <summary>
        /// Coroutine form of CreateListOfPlayerDetailsFromScriptData. An iterator cannot return a
        /// value, so the result lands in vo.list, which the caller reads after the coroutine
        /// finishes. vo.list is replaced first, so a null data object or a missing key leaves an
        /// empty list, not a stale one. The local-player swap happens only after every entry is
        /// parsed, so a caller reading vo.list mid-run may see the parsed copy of the local player.
        /// </summary>
        public static System.Collections.IEnumerator CreateListOfPlayerDetailsFromScriptDataAsync(GSData data, string listKey, ListOfPlayerDetailsVO vo)
		{
            vo.list = new List<PlayerDetails>();
            if (data != null && data.ContainsKey(listKey))
            {
                List<GSData> playersList = data.GetGSDataList(listKey);
                foreach (GSData detailsObject in playersList)
                {
                    PlayerDetails details = PlayerDetails.Create(detailsObject);
					vo.list.Add(details);
					// Spreads the parsing over frames, one player per frame. A list of 20 players
					// therefore takes 20 frames to finish.
					yield return new WaitForEndOfFrame();
                }
                // Skip our own details
                string myId = CommonNetworking.Instance.LocalPlayer.LoggedInUserId;
                // Matches on the logged-in user id. FindIndex returns only the first match, and -1
                // leaves the list unchanged.
                int index = vo.list.FindIndex( details => { return details.Id == myId; });
                if (index > -1)
                {
                    // Removing and reinserting at the same index keeps the order. For example, [A,
                    // me, B] with index 1 becomes [A, LocalPlayer.Details, B].
                    vo.list.RemoveAt(index);
                    PlayerDetails myDetails = CommonNetworking.Instance.LocalPlayer.Details;
                    vo.list.Insert(index, myDetails);
                }
            }
		}

		/// <summary>
		/// Synchronous version of the coroutine above, with a default key of "playerDetails". It
		/// returns an empty list, never null, when data is null or lacks the key.
		/// </summary>
		public static List<PlayerDetails> CreateListOfPlayerDetailsFromScriptData(GSData data, string listKey = "playerDetails")
        {
            List<PlayerDetails> list = new List<PlayerDetails>();
            if (data != null && data.ContainsKey(listKey))
            {
                List<GSData> playersList = data.GetGSDataList(listKey);
                foreach (GSData detailsObject in playersList)
                {
                    PlayerDetails details = PlayerDetails.Create(detailsObject);
                    list.Add(details);
                }
                // Skip our own details
                string myId = CommonNetworking.Instance.LocalPlayer.LoggedInUserId;
                // Only the first entry whose Id equals the logged-in user id is replaced by the
                // shared local-player instance, keeping its position.
                int index = list.FindIndex( details => { return details.Id == myId; });
                if (index > -1)
                {
                    list.RemoveAt(index);
                    PlayerDetails myDetails = CommonNetworking.Instance.LocalPlayer.Details;
                    list.Insert(index, myDetails);
                }
            }
            return list;
        }


        /// <summary>
        /// Builds a player from one GSData object. When playerDetailsKey is given, the player is
        /// read from that nested object instead of data itself. index is stored as-is and
        /// Friendship starts as UNKNOWN.
        /// </summary>
        public static PlayerDetails Create(GSData data, int index = 0, string playerDetailsKey = null)
        {
            PlayerDetails newPlayer = CreateEmpty();

            if (!string.IsNullOrEmpty(playerDetailsKey))
            {
                data = data.GetGSData(playerDetailsKey);
            }

            // With no data, the result keeps an empty Name, a null Id and the empty avatar, and an
            // error is logged instead of throwing.
            if (data == null)
            {
                newPlayer.Name = string.Empty;
                Debug.LogError("Player data aren't available for key: " + playerDetailsKey);
                return newPlayer;
            }

            newPlayer.Name = data.GetString("displayName");

            // Some responses carry the id under "userId" and others under "id"; only when "userId"
            // is absent is "id" used.
            if (data.ContainsKey("userId"))
            {
                newPlayer.Id = data.GetString("userId");

                // GameSparks API is inconsistent
                if (newPlayer.Id == null)
                {
                    List<string> lList = data.GetStringList("userId");
                    newPlayer.Id = lList[0];
                }
            }
            else
            {
                newPlayer.Id = data.GetString("id");
            }

			// Fills everything except Name, Id, Index and Friendship, which this method sets
			// itself.
			GetPlayerDataFromGSData(data, newPlayer);

            newPlayer.Index = index;
            // UNKNOWN tells UpdateWithPlayerDetails to keep whatever friendship state the existing
            // object already has.
            newPlayer.Friendship = FriendshipState.UNKNOWN;

            return newPlayer;
        }

        /// <summary>
        /// Makes sure an entry named id exists, creating new Achievement(1, id) if it is missing.
        /// It then merges the incoming list by Id, copying Progress onto existing entries and
        /// appending unseen ones as the same objects. If achievements also contains id, its
        /// Progress overwrites the entry just created, since the loop runs after the creation.
        /// EarnedAchievements must be non-null.
        /// </summary>
        public void UpdateAchievements(AchievementId id, List<Achievement> achievements)
        {
            var earnedAchievement = EarnedAchievements.Find(a => a.Id == id.ToString());
            if (earnedAchievement == null)
            {
                earnedAchievement = new Achievement(1, id.ToString());
                EarnedAchievements.Add(earnedAchievement);
            }
            foreach (var achive in achievements)
            {
                var achievement = EarnedAchievements.Find(ac => ac.Id == achive.Id);
                if (achievement != null)
                {
                    // Only Progress is copied; the existing Achievement object stays in the list.
                    achievement.Progress = achive.Progress;
                }
                else
                    EarnedAchievements.Add(achive);
            }
        }

        /// <summary>
        /// Builds the local player's own profile. It starts as online, not in game and with
        /// Friendship ME, and takes currencies from the response. GetPlayerDataFromGSData runs
        /// last, so "online", "ingame", "currency1" and "currency2" found in the base data or its
        /// script data override these starting values.
        /// </summary>
        public static PlayerDetails CreateFromAccountDetails(AccountDetailsResponse resp, int index = 0)
        {
            PlayerDetails newPlayer = CreateEmpty();
            newPlayer.Id = resp.UserId;
            newPlayer.Index = index;
            newPlayer.Name = string.IsNullOrEmpty(resp.DisplayName) ? string.Empty : resp.DisplayName;
            newPlayer.IsOnline = true;
            newPlayer.IsInGame = false;
            newPlayer.Friendship = FriendshipState.ME;
            newPlayer.GoldAmount = resp.Currency1.Value;
            newPlayer.TicketsAmount = resp.Currency2.Value;
            // Runs after the currency assignments, so script-data currencies win over Currency1
            // and Currency2 from the response.
            GetPlayerDataFromGSData(resp.BaseData, newPlayer);
            return newPlayer;
        }

        /// <summary>
        /// Shared parser for both response shapes. When data has a "scriptData" child, most values
        /// come from it; otherwise data itself is used, so flat and nested layouts both parse.
        /// Missing numbers fall back to defaults: expansions 0, xp 0, xp-to-next 0, level 0, boost
        /// 1 and karma 3. newPlayer.AvatarData must already be non-null.
        /// </summary>
        private static void GetPlayerDataFromGSData(GSData data, PlayerDetails newPlayer)
        {
            newPlayer.GuildName = string.Empty;
            GSData scriptData = data;
            if (data.ContainsKey("scriptData"))
            {
                scriptData = data.GetGSData("scriptData");
            }

            // A new list on every parse, so a player with no "virtualGoods" ends up with an empty
            // list, not null.
            newPlayer.OwnedItemIds = new List<string>();
            if (data.ContainsKey("virtualGoods"))
            {
                var vgData = data.GetGSData("virtualGoods");
                if (vgData != null)
                {
                    // Item ids are the keys of the virtualGoods object; the values are not read.
                    var keys = vgData.BaseData.Keys;
                    newPlayer.OwnedItemIds.AddRange(keys);
                }
            }

            newPlayer.GuildName = scriptData.GetString("guildName") ?? string.Empty;
            var expansions = scriptData.GetNumber("expansions");
            newPlayer.ExpansionsFlags = expansions.HasValue ? expansions.Value : 0L;
            // Assigned only when the key exists, so otherwise the flags keep their earlier value,
            // which is 0 on a fresh instance.
            if (scriptData.ContainsKey("expansionsViaPromoFlag"))
            {
                newPlayer.ExpansionsViaPromotionFlags = (scriptData.GetNumber("expansionsViaPromoFlag")) ?? 0L;
            }

            var earnedAchievements = Achievement.CreateAchievementsFromGSData(scriptData, "achievementsProgress");
            newPlayer.EarnedAchievements = earnedAchievements;

            var xpForThisLevel = scriptData.GetLong("xpForThisLevel");
            newPlayer.Xp = xpForThisLevel.HasValue ? xpForThisLevel.Value : 0L;

            var xpFromThisLevelToNext = scriptData.GetLong("xpFromThisLevelToNext");
            newPlayer.XpFromThisLevelToNext = xpFromThisLevelToNext.HasValue ? xpFromThisLevelToNext.Value : 0L;

            var xpBoost = scriptData.GetFloat("xpBoost");
            // A missing boost becomes 1, leaving XP unscaled if it is used as a multiplier.
            newPlayer.XpBoost = xpBoost.HasValue ? xpBoost.Value : 1f;

            var level = scriptData.GetLong("level");
            newPlayer.Level = level.HasValue ? level.Value : 0L;

            var karma = scriptData.GetDouble("karma");
            // A missing karma becomes 3, not 0, unlike the other numeric fields here.
            newPlayer.Karma = karma.HasValue ? karma.Value : 3d;

            Statistics stats = Statistics.CreateFromScriptData(scriptData);
            newPlayer.Stats = stats;

            GSData scriptData2 = scriptData != null ? scriptData : data;
            // The avatar updates itself from the same script data used for the rest of the
            // profile.
            newPlayer.AvatarData.UpdateFromGSData(scriptData2);

            newPlayer.Elos = new Dictionary<ExpansionsEnum, double>();
            GSData eloData = scriptData.GetGSData("elo");
            if (eloData != null)
            {
                // Tries every ExpansionsEnum value and looks it up by its enum name in "elo".
                // Names not present add no entry, so Elos can hold fewer entries than the enum has
                // values.
                foreach (ExpansionsEnum item in Enum.GetValues(typeof(ExpansionsEnum)))
                {
                    if (eloData.ContainsKey(item.ToString()))
                    {
                        var elo = eloData.GetDouble(item.ToString());
                        // A value of 1000 is used only when the key exists but GetDouble yields no
                        // value.
                        var expansionElo = elo.HasValue ? elo.Value : 1000d;
                        newPlayer.Elos.Add(item, expansionElo);
                    }
                }
            }

            // The top-level "online" flag takes precedence; the script-data copy is consulted only
            // when the top level lacks the key.
            if (data.ContainsKey("online"))
            {
                newPlayer.IsOnline = data.GetBoolean("online").Value;
            }
            else
            {
                //This is for account details
                if (scriptData.ContainsKey("online"))
                {
                    newPlayer.IsOnline = scriptData.GetBoolean("online").Value;
                }
            }

            // Same precedence as "online": top level first, then script data, and unchanged when
            // neither has "ingame".
            if (data.ContainsKey("ingame"))
            {
                newPlayer.IsInGame = data.GetBoolean("ingame").Value;
            }
            else
            {
                //This is for account details
                if (scriptData.ContainsKey("ingame"))
                {
                    newPlayer.IsInGame = scriptData.GetBoolean("ingame").Value;
                }
            }

            // Always assigned, false when "isAi" is missing, so after GSData parsing IsAi is never
            // null. Both keys are read from the top level only.
            newPlayer.IsAi = data.GetBoolean("isAi") ?? false;
            if (newPlayer.IsAi.GetValueOrDefault())
            {
                // A missing "difficulty" becomes 1 before the cast. Non-AI players keep
                // AiDifficulty null.
                newPlayer.AiDifficulty = (AIDifficulty)(data.GetInt("difficulty") ?? 1);
            }

            // Overrides GoldAmount, including the value set from the account-details response.
            if (scriptData.ContainsKey("currency1"))
            {
                newPlayer.GoldAmount = scriptData.GetLong("currency1").Value;
            }

            if (scriptData.ContainsKey("currency2"))
            {
                newPlayer.TicketsAmount = scriptData.GetLong("currency2").Value;
            }
        }

        /// <summary>
        /// Merges a freshly parsed snapshot into this long-lived instance so existing references
        /// see new values. Lists and the Elo dictionary are taken by reference and are shared with
        /// details afterwards. Index, AiStrategy, IsLocallyInGame and WasKicked are not copied.
        /// AvatarData on this instance must be non-null because it is merged in place.
        /// </summary>
        public void UpdateWithPlayerDetails(PlayerDetails details)
        {
            Name = details.Name;
            GuildName = details.GuildName;
            Id = details.Id;
            Xp = details.Xp;
            XpFromThisLevelToNext = details.XpFromThisLevelToNext;
            XpBoost = details.XpBoost;
            Level = details.Level;
            ExpansionsViaPromotionFlags = details.ExpansionsViaPromotionFlags;
            ExpansionsFlags = details.ExpansionsFlags;
            GoldAmount = details.GoldAmount;

            TicketsAmount = details.TicketsAmount;
            Elos = details.Elos;
            Karma = details.Karma;

            // Replaces the whole list; entries are not merged the way UpdateAchievements does.
            EarnedAchievements = details.EarnedAchievements;

            // UpdateListOfPlayersDetails() message contains client's friendship status and we want to preserve it
            // except of own profile details because there is no relationship with itself
            if (details.Friendship != FriendshipState.UNKNOWN)
            {
                Friendship = details.Friendship;
            }
            IsOnline = details.IsOnline;
            IsInGame = details.IsInGame;
            // Copied even when null, while AiDifficulty below keeps its old value when the
            // incoming one is missing.
            IsAi = details.IsAi;
            if (details.AiDifficulty.HasValue)
            {
                AiDifficulty = details.AiDifficulty.Value;
            }
            OwnedItemIds = details.OwnedItemIds;

            // Merges into the existing avatar object instead of replacing it, so references held
            // to it stay current.
            AvatarData.Update(details.AvatarData);

            // The first snapshot's Stats object is adopted by reference; later snapshots are
            // merged into it.
            if (Stats == null)
            {
                Stats = details.Stats;
            }
            else
            {
                Stats.Update(details.Stats);
            }

            // Fires last so handlers observe a fully updated object.
            if (PlayerDetailsChangedEvent != null)
            {
                PlayerDetailsChangedEvent();
            }
        }

        /// <summary>
        /// Sets only IsAi. AiDifficulty and AiStrategy are left as they were.
        /// </summary>
        public static void SetAllAIPlayers(List<PlayerDetails> list)
        {
            foreach (PlayerDetails player in list)
            {
                player.IsAi = true;
            }
        }

        /// <summary>
        /// A null guild yields false. Ownership is decided by comparing the guild's OwnerId with
        /// this player's Id.
        /// </summary>
        public bool IsGuildOwner(Guild guild)
        {
            return guild != null && guild.OwnerId == Id;
        }

        /// <summary>
        /// Membership here is known only from a non-empty GuildName; a null or empty name means not
        /// in a guild.
        /// </summary>
        public bool IsInGuild()
        {
            return !string.IsNullOrEmpty(GuildName);
        }

        /// <summary>
        /// Compares by guild name, not by id. A null guild yields false.
        /// </summary>
        public bool IsInGuild(Guild guild)
        {
            return guild != null && GuildName == guild.Name;
        }

        /// <summary>
        /// A null IsAi counts as not AI.
        /// </summary>
        public bool IsAiPlayer()
        {
            return IsAi.GetValueOrDefault(false);
        }

        /// <summary>
        /// Unlike the other guild checks, guild must be non-null here.
        /// </summary>
        public bool IsGuildAspirant(Guild guild)
        {
            return guild.AspirantIds.Contains(Id);
        }

        /// <summary>
        /// AI players count as owning everything. Only purchased flags are checked; promotional
        /// flags are ignored, so a player with only promotional expansions returns false.
        /// </summary>
        public bool HasAnyExpansions()
        {
            if (IsAiPlayer())
            {
                return true;
            }
            return ExpansionsFlags != 0;
        }

        /// <summary>
        /// AI players pass every check. Promotional flags count only while CommonNetworking reports
        /// a connection. For example, an expansion granted only by promotion returns true online
        /// and false offline.
        /// </summary>
        public bool HasExpansion(ExpansionsEnum expansion)
        {
            if (IsAiPlayer())
            {
                return true;
            }

            long[] expansionsFlags = null;
            var isOnline = CommonNetworking.Instance.IsConnected;
            if (isOnline)
            {
                expansionsFlags = new long[] { ExpansionsFlags, ExpansionsViaPromotionFlags };
            }
            else
            {
                expansionsFlags = new long[] { ExpansionsFlags };
            }
            return Expansions.HasPlayerExpansion(expansion, expansionsFlags);
        }

        /// <summary>
        /// Checks the promotional flags alone, regardless of connection state.
        /// </summary>
        public bool HasExpansionViaPromotion(ExpansionsEnum expansion)
        {
            return Expansions.HasPlayerExpansion(expansion, new long[] { ExpansionsViaPromotionFlags });
        }

        /// <summary>
        /// Copies the params array into a list and defers to the IEnumerable overload.
        /// </summary>
        public bool HasExpansions(params ExpansionsEnum[] selectedExpansions)
        {
            List<ExpansionsEnum> expansions = new List<ExpansionsEnum>(selectedExpansions);
            return HasExpansions(expansions);
        }

        /// <summary>
        /// Every expansion must pass HasExpansion, and the loop stops at the first one missing. An
        /// empty sequence returns true.
        /// </summary>
        public bool HasExpansions(IEnumerable<ExpansionsEnum> selectedExpansions)
        {
            if (IsAiPlayer())
            {
                return true;
            }

            foreach (ExpansionsEnum expansion in selectedExpansions)
            {
                if (!HasExpansion(expansion))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Highest rating across all expansions, converted to float. The maximum starts at 0, so an
        /// empty dictionary gives 0; for example, ratings 1200 and 950 give 1200. Elos must be
        /// non-null.
        /// </summary>
        public float EloMax
        {
            get
            {
                float eloMax = 0;
                foreach (var elo in Elos.Values)
                {
                    eloMax = Mathf.Max(eloMax, (float)elo);
                }

                return eloMax;
            }
        }

        /// <summary>
        /// Keeps list order and includes null Ids as they are.
        /// </summary>
        public static List<string> GetIdList(List<PlayerDetails> players)
        {
            List<string> idList = new List<string>();
            foreach (PlayerDetails player in players)
            {
                idList.Add(player.Id);
            }

            return idList;
        }

        /// <summary>
        /// Maps the color id of the first equipped item in the BoardPieces category to an index
        /// from 0 to 7, in the order listed. For example, "COLOR_PLAYER_GREEN" gives 5. No avatar,
        /// no such item or an unlisted color all return 0, the same index as red.
        /// </summary>
        public int PlayerColorIdx
        {
            get
            {
                if (AvatarData != null && AvatarData.EquippedItems != null)
                {
                    Item item = AvatarData.EquippedItems.Find((i) => { return i.Category == Categories.BoardPieces; });
					if (item != null)
					{
	                    switch (item.ColorId)
	                    {
	                        case "COLOR_PLAYER_RED":
	                            return 0;
	                        case "COLOR_PLAYER_BLUE":
	                            return 1;
	                        case "COLOR_PLAYER_ORANGE":
	                            return 2;
	                        case "COLOR_PLAYER_CREMEWHITE":
	                            return 3;
	                        case "COLOR_PLAYER_BROWN":
	                            return 4;
	                        case "COLOR_PLAYER_GREEN":
	                            return 5;
	                        case "COLOR_PLAYER_BLACK":
	                            return 6;
	                        case "COLOR_PLAYER_WHITE":
	                            return 7;
	                    }
	                }
                }
                
                return 0;
            }
        }

        /// <summary>
        /// Decodes a Thrift struct by reading field headers until the Stop marker. A field is
        /// stored only when both its ID and wire type match; otherwise the value is skipped with
        /// TProtocolUtil.Skip, so unknown IDs are stepped over. Optional fields that are absent
        /// keep their current values instead of being reset. After the struct ends, any missing
        /// field from 1 to 11 raises INVALID_DATA.
        /// </summary>
        public void Read(TProtocol iprot)
        {
            // Flags recording which required fields were seen. Optional fields 14 and 16 to 21
            // have no flags because their absence is allowed.
            bool isset_Index = false;
            bool isset_Name = false;
            bool isset_GuildName = false;
            bool isset_Id = false;
            bool isset_AvatarData = false;
            bool isset_ExpansionsFlags = false;
            bool isset_Level = false;
            bool isset_Xp = false;
            bool isset_XpFromThisLevelToNext = false;
            bool isset_Karma = false;
            bool isset_GoldAmount = false;
            iprot.ReadStructBegin();
            while (true)
            {
                TField field = iprot.ReadFieldBegin();
                if (field.Type == TType.Stop)
                {
                    break;
                }
                switch (field.ID)
                {
                    case 1:
                        if (field.Type == TType.I32)
                        {
                            Index = iprot.ReadI32();
                            isset_Index = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.String)
                        {
                            Name = iprot.ReadString();
                            isset_Name = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.String)
                        {
                            GuildName = iprot.ReadString();
                            isset_GuildName = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 4:
                        if (field.Type == TType.String)
                        {
                            Id = iprot.ReadString();
                            isset_Id = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 5:
                        if (field.Type == TType.Struct)
                        {
                            // A fresh avatar replaces the current one before it reads its own
                            // nested struct from the same protocol.
                            AvatarData = new PlayerAvatar();
                            AvatarData.Read(iprot);
                            isset_AvatarData = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 6:
                        if (field.Type == TType.I64)
                        {
                            ExpansionsFlags = iprot.ReadI64();
                            isset_ExpansionsFlags = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 7:
                        if (field.Type == TType.I64)
                        {
                            Level = iprot.ReadI64();
                            isset_Level = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 8:
                        if (field.Type == TType.I64)
                        {
                            Xp = iprot.ReadI64();
                            isset_Xp = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 9:
                        if (field.Type == TType.I64)
                        {
                            XpFromThisLevelToNext = iprot.ReadI64();
                            isset_XpFromThisLevelToNext = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 10:
                        if (field.Type == TType.Double)
                        {
                            Karma = iprot.ReadDouble();
                            isset_Karma = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 11:
                        if (field.Type == TType.I64)
                        {
                            GoldAmount = iprot.ReadI64();
                            isset_GoldAmount = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 14:
                        if (field.Type == TType.Map)
                        {
                            // The map header gives the entry count. Each entry is an I32 key
                            // followed by a double, matching what Write emits.
                            Elos = new Dictionary<ExpansionsEnum, double>();
                            TMap map = iprot.ReadMapBegin();
                            for (int mapIndex = 0; mapIndex < map.Count; mapIndex++)
                            {
                                ExpansionsEnum key = (ExpansionsEnum)iprot.ReadI32();
                                double value = iprot.ReadDouble();
                                // The indexer is used instead of Add, so a repeated key keeps the
                                // last value instead of throwing.
                                Elos[key] = value;
                            }
                            iprot.ReadMapEnd();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 16:
                        if (field.Type == TType.Bool)
                        {
                            IsAi = iprot.ReadBool();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 17:
                        if (field.Type == TType.I32)
                        {
                            AiDifficulty = (AIDifficulty)iprot.ReadI32();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 18:
                        if (field.Type == TType.I32)
                        {
                            AiStrategy = (AIStrategy)iprot.ReadI32();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 19:
                        if (field.Type == TType.I64)
                        {
                            TicketsAmount = iprot.ReadI64();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 20:
                        if (field.Type == TType.List)
                        {
                            // Each list element is a nested struct that Achievement reads for
                            // itself.
                            EarnedAchievements = new List<Achievement>();
                            TList achievementsList = iprot.ReadListBegin();
                            for (int listIndex = 0; listIndex < achievementsList.Count; listIndex++)
                            {
                                Achievement achievement = new Achievement();
                                achievement.Read(iprot);
                                EarnedAchievements.Add(achievement);
                            }
                            iprot.ReadListEnd();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 21:
                        if (field.Type == TType.List)
                        {
                            // Each list element is a plain string id.
                            OwnedItemIds = new List<string>();
                            TList itemsList = iprot.ReadListBegin();
                            for (int listIndex = 0; listIndex < itemsList.Count; listIndex++)
                            {
                                string itemId = iprot.ReadString();
                                OwnedItemIds.Add(itemId);
                            }
                            iprot.ReadListEnd();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // IDs not handled above, such as 12, 13 and 15, are skipped by their wire
                    // type.
                    default:
                        TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                // Every field must be closed before the next header is read, including fields that
                // were skipped.
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            // These checks run only after the whole struct is consumed, so the protocol is
            // positioned past it even when an exception follows.
            if (!isset_Index)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_Name)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_GuildName)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_Id)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_AvatarData)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_ExpansionsFlags)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_Level)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_Xp)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_XpFromThisLevelToNext)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_Karma)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_GoldAmount)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        /// <summary>
        /// Encodes the struct that Read expects. Fields 1 to 11 are written unconditionally, and
        /// AvatarData.Write needs a non-null avatar. Optional fields 14 and 16 to 21 are emitted
        /// only when they have a value, mirroring what Read tolerates. The closing field-stop
        /// marker is what ends Read's loop.
        /// </summary>
        public void Write(TProtocol oprot)
        {
            TStruct struc = new TStruct("PlayerDetails");
            oprot.WriteStructBegin(struc);
            // One TField is reused. Its name, type and ID are overwritten before each
            // WriteFieldBegin.
            TField field = new TField();

            field.Name = "Index";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(Index);
            oprot.WriteFieldEnd();

            field.Name = "Name";
            field.Type = TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Name);
            oprot.WriteFieldEnd();

            field.Name = "GuildName";
            field.Type = TType.String;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(GuildName);
            oprot.WriteFieldEnd();

            field.Name = "Id";
            field.Type = TType.String;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(Id);
            oprot.WriteFieldEnd();

            field.Name = "AvatarData";
            field.Type = TType.Struct;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            AvatarData.Write(oprot);
            oprot.WriteFieldEnd();

            field.Name = "ExpansionsFlags";
            field.Type = TType.I64;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteI64(ExpansionsFlags);
            oprot.WriteFieldEnd();

            field.Name = "Level";
            field.Type = TType.I64;
            field.ID = 7;
            oprot.WriteFieldBegin(field);
            oprot.WriteI64(Level);
            oprot.WriteFieldEnd();

            field.Name = "Xp";
            field.Type = TType.I64;
            field.ID = 8;
            oprot.WriteFieldBegin(field);
            oprot.WriteI64(Xp);
            oprot.WriteFieldEnd();

            field.Name = "XpFromThisLevelToNext";
            field.Type = TType.I64;
            field.ID = 9;
            oprot.WriteFieldBegin(field);
            oprot.WriteI64(XpFromThisLevelToNext);
            oprot.WriteFieldEnd();

            field.Name = "Karma";
            field.Type = TType.Double;
            field.ID = 10;
            oprot.WriteFieldBegin(field);
            oprot.WriteDouble(Karma);
            oprot.WriteFieldEnd();

            field.Name = "GoldAmount";
            field.Type = TType.I64;
            field.ID = 11;
            oprot.WriteFieldBegin(field);
            oprot.WriteI64(GoldAmount);
            oprot.WriteFieldEnd();

            if (Elos != null)
            {
                field.Name = "Elos";
                field.Type = TType.Map;
                field.ID = 14;
                oprot.WriteFieldBegin(field);
                // The header declares I32 keys, double values and the entry count, which must
                // match the pairs written below it.
                oprot.WriteMapBegin(new TMap(TType.I32, TType.Double, Elos.Count));
                foreach (ExpansionsEnum key in Elos.Keys)
                {
                    oprot.WriteI32((int)key);
                    oprot.WriteDouble(Elos[key]);
                }
                oprot.WriteMapEnd();
                oprot.WriteFieldEnd();
            }

            if (IsAi.HasValue)
            {
                field.Name = "IsAi";
                field.Type = TType.Bool;
                field.ID = 16;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(IsAi.Value);
                oprot.WriteFieldEnd();
            }

            if (AiDifficulty.HasValue)
            {
                field.Name = "AiDifficulty";
                field.Type = TType.I32;
                field.ID = 17;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int)AiDifficulty.Value);
                oprot.WriteFieldEnd();
            }

            if (AiStrategy.HasValue)
            {
                field.Name = "AiStrategy";
                field.Type = TType.I32;
                field.ID = 18;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int)AiStrategy.Value);
                oprot.WriteFieldEnd();
            }

            if (TicketsAmount.HasValue)
            {
                field.Name = "TicketsAmount";
                field.Type = TType.I64;
                field.ID = 19;
                oprot.WriteFieldBegin(field);
                oprot.WriteI64(TicketsAmount.Value);
                oprot.WriteFieldEnd();
            }

            if (EarnedAchievements != null)
            {
                field.Name = "EarnedAchievements";
                field.Type = TType.List;
                field.ID = 20;
                oprot.WriteFieldBegin(field);
                // The element type is declared as Struct, so each achievement writes itself as a
                // nested struct.
                oprot.WriteListBegin(new TList(TType.Struct, EarnedAchievements.Count));
                foreach (Achievement achievement in EarnedAchievements)
                {
                    achievement.Write(oprot);
                }
                oprot.WriteListEnd();
                oprot.WriteFieldEnd();
            }

            if (OwnedItemIds != null)
            {
                field.Name = "OwnedItemIds";
                field.Type = TType.List;
                field.ID = 21;
                oprot.WriteFieldBegin(field);
                // The header declares String elements and the count, matching the strings written
                // below it.
                oprot.WriteListBegin(new TList(TType.String, OwnedItemIds.Count));
                foreach (string itemId in OwnedItemIds)
                {
                    oprot.WriteString(itemId);
                }
                oprot.WriteListEnd();
                oprot.WriteFieldEnd();
            }

            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Compares only the serialized fields. Online state, friendship, stats, XP boost and
        /// promotional flags do not affect equality. Collections are compared element-wise through
        /// TCollections.Equals.
        /// </summary>
        public override bool Equals(object that)
        {
            PlayerDetails other = that as PlayerDetails;
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return object.Equals(Index, other.Index)
                && object.Equals(Name, other.Name)
                && object.Equals(GuildName, other.GuildName)
                && object.Equals(Id, other.Id)
                && object.Equals(AvatarData, other.AvatarData)
                && object.Equals(ExpansionsFlags, other.ExpansionsFlags)
                && object.Equals(Level, other.Level)
                && object.Equals(Xp, other.Xp)
                && object.Equals(XpFromThisLevelToNext, other.XpFromThisLevelToNext)
                && object.Equals(Karma, other.Karma)
                && object.Equals(GoldAmount, other.GoldAmount)
                && TCollections.Equals(Elos, other.Elos)
                && object.Equals(IsAi, other.IsAi)
                && object.Equals(AiDifficulty, other.AiDifficulty)
                && object.Equals(AiStrategy, other.AiStrategy)
                && object.Equals(TicketsAmount, other.TicketsAmount)
                && TCollections.Equals(EarnedAchievements, other.EarnedAchievements)
                && TCollections.Equals(OwnedItemIds, other.OwnedItemIds);
        }

        /// <summary>
        /// Combines the same fields as Equals by multiplying by 397 and XORing each hash. unchecked
        /// lets the multiplication wrap on overflow. Name, GuildName, Id and AvatarData have
        /// GetHashCode called on them directly, so they must be non-null. Null collections and
        /// nullables contribute 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hashcode = 0;
            unchecked
            {
                hashcode = (hashcode * 397) ^ Index.GetHashCode();
                hashcode = (hashcode * 397) ^ Name.GetHashCode();
                hashcode = (hashcode * 397) ^ GuildName.GetHashCode();
                hashcode = (hashcode * 397) ^ Id.GetHashCode();
                hashcode = (hashcode * 397) ^ AvatarData.GetHashCode();
                hashcode = (hashcode * 397) ^ ExpansionsFlags.GetHashCode();
                hashcode = (hashcode * 397) ^ Level.GetHashCode();
                hashcode = (hashcode * 397) ^ Xp.GetHashCode();
                hashcode = (hashcode * 397) ^ XpFromThisLevelToNext.GetHashCode();
                hashcode = (hashcode * 397) ^ Karma.GetHashCode();
                hashcode = (hashcode * 397) ^ GoldAmount.GetHashCode();
                hashcode = (hashcode * 397) ^ (Elos == null ? 0 : TCollections.GetHashCode(Elos));
                hashcode = (hashcode * 397) ^ (!IsAi.HasValue ? 0 : IsAi.GetHashCode());
                hashcode = (hashcode * 397) ^ (!AiDifficulty.HasValue ? 0 : AiDifficulty.GetHashCode());
                hashcode = (hashcode * 397) ^ (!AiStrategy.HasValue ? 0 : AiStrategy.GetHashCode());
                hashcode = (hashcode * 397) ^ (!TicketsAmount.HasValue ? 0 : TicketsAmount.GetHashCode());
                hashcode = (hashcode * 397) ^ (EarnedAchievements == null ? 0 : TCollections.GetHashCode(EarnedAchievements));
                hashcode = (hashcode * 397) ^ (OwnedItemIds == null ? 0 : TCollections.GetHashCode(OwnedItemIds));
            }
            return hashcode;
        }

        /// <summary>
        /// Prints the serialized fields. Optional ones appear only when set, and collections are
        /// appended using their own ToString.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("PlayerDetails(");
            sb.Append(", Index: ");
            sb.Append(Index);
            sb.Append(", Name: ");
            sb.Append(Name);
            sb.Append(", GuildName: ");
            sb.Append(GuildName);
            sb.Append(", Id: ");
            sb.Append(Id);
            sb.Append(", AvatarData: ");
            sb.Append(AvatarData == null ? "<null>" : AvatarData.ToString());
            sb.Append(", ExpansionsFlags: ");
            sb.Append(ExpansionsFlags);
            sb.Append(", Level: ");
            sb.Append(Level);
            sb.Append(", Xp: ");
            sb.Append(Xp);
            sb.Append(", XpFromThisLevelToNext: ");
            sb.Append(XpFromThisLevelToNext);
            sb.Append(", Karma: ");
            sb.Append(Karma);
            sb.Append(", GoldAmount: ");
            sb.Append(GoldAmount);
            if (Elos != null)
            {
                sb.Append(", Elos: ");
                sb.Append(Elos);
            }
            if (IsAi.HasValue)
            {
                sb.Append(", IsAi: ");
                sb.Append(IsAi);
            }
            if (AiDifficulty.HasValue)
            {
                sb.Append(", AiDifficulty: ");
                sb.Append(AiDifficulty);
            }
            if (AiStrategy.HasValue)
            {
                sb.Append(", AiStrategy: ");
                sb.Append(AiStrategy);
            }
            if (TicketsAmount.HasValue)
            {
                sb.Append(", TicketsAmount: ");
                sb.Append(TicketsAmount);
            }
            if (EarnedAchievements != null)
            {
                sb.Append(", EarnedAchievements: ");
                sb.Append(EarnedAchievements);
            }
            if (OwnedItemIds != null)
            {
                sb.Append(", OwnedItemIds: ");
                sb.Append(OwnedItemIds);
            }
            sb.Append(")");
            return sb.ToString();
        }

        /// <summary>
        /// Result holder for CreateListOfPlayerDetailsFromScriptDataAsync, since a coroutine cannot
        /// return its list directly. The caller passes an instance in and reads list once the
        /// coroutine is done.
        /// </summary>
        public class ListOfPlayerDetailsVO
        {
            public List<PlayerDetails> list;
        }
    }
}
