/*
 * Holds the settings of one online match (match type, allowed player count, shuffle-map choices,
 * tournament and friends/guilds/karma filters) on top of the base game information, and converts
 * them to and from GameSparks GSData. The preset methods for free, auto and custom matches each
 * call Reset first and then fill in defaults for their match type. UpdateFromGSData also resets,
 * but it keeps the current match type while reading server data. The shuffle-map choice is stored
 * as an array of allowed values, which SetShuffleMapPossibilities normalizes and from which it
 * derives UseShuffleMap. Changing expansions, scenarios or invited players re-filters the sorted
 * invited player id list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Core;
using Common.Unity;
using Rivals.GameLogic.Model;

namespace Common.Net
{
	public class MultiplayerGameInformation : GameLogic.GameInformation
	{
		public enum PlayersCountEnum
		{
			match_2_players = -1,
			match_3_or_4_players = 0,
			match_3_players = 1,
			match_4_players = 2,
			size = 3,
			RANDOM
		}

		public string ChallengeId { get; set; }
		public PlayersCountEnum PlayersCount { get; set; }
		/// <summary>
		/// Minimum is 2 for the two-player value, 3 for the 3-or-4 and 3-player values, and 4 for
		/// everything else.
		/// </summary>
		public int MinPlayers { get { return PlayersCount == PlayersCountEnum.match_2_players ? 2 : PlayersCount == PlayersCountEnum.match_3_or_4_players || PlayersCount == PlayersCountEnum.match_3_players ? 3 : 4; } }
		/// <summary>
		/// Maximum is 2 for the two-player value, 4 for the 3-or-4 and 4-player values, and 3 for
		/// everything else, so match_3_or_4_players yields the range 3 to 4.
		/// </summary>
		public int MaxPlayers { get { return PlayersCount == PlayersCountEnum.match_2_players ? 2 : PlayersCount == PlayersCountEnum.match_3_or_4_players || PlayersCount == PlayersCountEnum.match_4_players ? 4 : 3; } }
		public string TournamentId { get; set; }
		public bool Karma { get; set; }
		public bool FriendsOnly { get; set; }
		public bool GuildsOnly { get; set; }
		/// <summary>
		/// One element means the shuffle choice is fixed; two elements mean either value is still
		/// acceptable.
		/// </summary>
		public bool[] ShuffleMapPossibilities { get; private set; }
		public List<RivalsThemeSetTypes> rivalsAutoMatchThemeSetWishlist = new List<RivalsThemeSetTypes>();

		public MultiplayerGameInformation()
		{
		}

		public MultiplayerGameInformation(MultiplayerGameInformation info)
			: base(info)
		{
			ChallengeId = info.ChallengeId;
			PlayersCount = info.PlayersCount;
			TournamentId = info.TournamentId;
			Karma = info.Karma;
			FriendsOnly = info.FriendsOnly;
			GuildsOnly = info.GuildsOnly;
			// The array is duplicated rather than shared, so later normalization on either object
			// does not affect the other.
			if (info.ShuffleMapPossibilities.Length > 0)
			{
				ShuffleMapPossibilities = new bool[info.ShuffleMapPossibilities.Length];
				info.ShuffleMapPossibilities.CopyTo(ShuffleMapPossibilities, 0);
			}
		}

		/// <summary>
		/// An empty array becomes a single false element, and more than two elements become {true,
		/// false}; arrays of one or two are kept as passed. UseShuffleMap is true only for exactly
		/// one true element, so (true) gives true while (true, false) gives false.
		/// </summary>
		public void SetShuffleMapPossibilities(params bool[] shuffle)
		{
			ShuffleMapPossibilities = shuffle;
			if (ShuffleMapPossibilities != null)
			{
				if (ShuffleMapPossibilities.Length == 0)
					ShuffleMapPossibilities = new bool[1];
				else if (ShuffleMapPossibilities.Length > 2)
					ShuffleMapPossibilities = new bool[] { true, false };
			}
			UseShuffleMap = ShuffleMapPossibilities.Length == 1 && ShuffleMapPossibilities[0];
		}
		public bool GetRandomShouldShuffleMap()
		{
			// Unity's integer Range excludes its upper bound, so each stored value can be picked;
			// for {true, false} the index is 0 or 1.
			var value = ShuffleMapPossibilities[UnityEngine.Random.Range(0, ShuffleMapPossibilities.Length)];
			// Collapses the possibilities to the chosen value, so later calls return the same
			// result and UseShuffleMap matches it.
			SetShuffleMapPossibilities(value);
			return value;
		}

		/// <summary>
		/// Re-filters invited players after the base class has stored the new expansions.
		/// </summary>
		public override void SetExpansions(IEnumerable<ExpansionsEnum> expansions)
		{
			base.SetExpansions(expansions);
			UpdateSortedPlayersForSelectedExpansions();
		}
		public override void SetScenarios(IEnumerable<string> scenarios)
		{
			base.SetScenarios(scenarios);
			UpdateSortedPlayersForSelectedExpansions();
		}

		/// <summary>
		/// Besides clearing filters and the timer, this restores the 3-or-4 player range and a
		/// fixed shuffle-map choice of true.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			Match = MatchType.UNKNOWN;
			AnalyticsMatchType = MatchType.UNKNOWN;
			TournamentId = null;
			Karma = false;
			FriendsOnly = false;
			GuildsOnly = false;
			UseTurnTimer = false;
			TurnTime = 0;
			PlayersCount = PlayersCountEnum.match_3_or_4_players;
			SetShuffleMapPossibilities(true);
		}

		public void SetPlayersCount(PlayersCountEnum count)
		{
			PlayersCount = count;
		}
		public void SetReEnterMatch(GSData infoData)
		{
			UpdateFromGSData(infoData);
			// Set after loading, because UpdateFromGSData keeps the previous match type and may
			// overwrite it with the matchType read from the data.
			Match = MatchType.REENTER_MATCH;
		}
		public void SetFreeMatch(ExpansionsEnum expansion, string scenarioName)
		{
			Reset();
			Match = MatchType.QUICK_MATCH;
			AnalyticsMatchType = MatchType.QUICK_MATCH;
			SelectedExpansions.Add(expansion);
			SelectedScenarios.Add(scenarioName);
			// GetGameType reads the first selected expansion, so the expansion must be added
			// before this check.
			if (GetGameType() == GameLogic.Model.GameType.Cyrevio)
				PlayersCount = PlayersCountEnum.match_3_players;
			else
			{
				PlayersCount = PlayersCountEnum.match_2_players;
				SelectedGameMode = RivalsGameMode.FirstCataner;
				SelectedThemeSet1 = RivalsThemeSetTypes.None;
				SelectedThemeSet2 = RivalsThemeSetTypes.None;
				SelectedThemeSet3 = RivalsThemeSetTypes.None;
			}
			// Free matches never shuffle and always use a 90-second turn timer.
			SetShuffleMapPossibilities(false);
			UseTurnTimer = true;
			TurnTime = 90;
		}
		public void SetAutoMatch(HashSet<ExpansionsEnum> expansions, HashSet<string> scenarios, string tournamentId)
		{
			Reset();
			Match = MatchType.AUTO_MATCH;
			AnalyticsMatchType = MatchType.AUTO_MATCH;
			// Adds the given sets to the current selection instead of replacing the set objects.
			SelectedExpansions.UnionWith(expansions);
			SelectedScenarios.UnionWith(scenarios);
			TournamentId = tournamentId;
			SetShuffleMapPossibilities(true);
		}
		public void SetAutoMatch(ExpansionsEnum e)
		{
			Reset();
			Match = MatchType.AUTO_MATCH;
			AnalyticsMatchType = MatchType.AUTO_MATCH;
			SetShuffleMapPossibilities(true);
			SelectedExpansions.Clear();
			SelectedExpansions.Add(e);
			// Runs once, for the single expansion just added, and selects every scenario that
			// expansion offers.
			foreach (var expansion in SelectedExpansions)
			{
				var setup = ScenarioSetupCollection.Instance.GetScenariosForExpansion(expansion, false, null);
				foreach (var item in setup)
					SelectedScenarios.Add(item.ScenarioName);
			}
		}
		public void SetCustomMatch(ExpansionsEnum expansion)
		{
			Reset();
			Match = MatchType.CUSTOM_MATCH;
			AnalyticsMatchType = MatchType.CUSTOM_MATCH;
			SetShuffleMapPossibilities(true);
			SelectedExpansions.Add(expansion);
			var setups = ScenarioSetupCollection.Instance.GetScenariosForExpansion(expansion, false, null);
			// Expects the expansion to have at least one scenario, and uses the first one with its
			// default victory points.
			SelectedScenarios.Add(setups[0].ScenarioName);
			VictoryPoints = setups[0].DefaultVictoryPoints;
		}
		/// <summary>
		/// Merges several players' requests into one match. It picks a random expansion from the
		/// common expansions, keeps that expansion's scenarios that are also common (in setup
		/// order), and picks one of them at random. Both collections must be non-empty, because
		/// index 0 of an empty array or list throws.
		/// </summary>
		public void SetupFromListOfGameInfos(List<MultiplayerGameInformation> gameInfoList)
		{
			var expMatches = GetMinSubsetExpansions(gameInfoList);            
			var scMatches = GetMinSubsetScenarios(gameInfoList);
			var id = UnityEngine.Random.Range(0, expMatches.Count);
			var expArray = new ExpansionsEnum[expMatches.Count];
			expMatches.CopyTo(expArray);
			var expList = new List<ExpansionsEnum>();
			expList.Add(expArray[id]);
			SetExpansions(expList);
			var selScenarios = GetAvailableScenariosForExpansionSelection(null);
			selScenarios.IntersectWith(scMatches);
			var ex = expList[0];
			var setups = ScenarioSetupCollection.Instance.GetScenariosForExpansion(ex, false, null);
			var finalScenarios = new List<string>();
			foreach (var setup in setups)
				if (scMatches.Contains(setup.ScenarioName))
					finalScenarios.Add(setup.ScenarioName);
			// Acts as the union of everyone's allowed shuffle values, so it holds at most two
			// values. For example, {true} from one player and {false} from another gives {true,
			// false}, which is left open for a later random pick.
			var mapMatches = new HashSet<bool>();
			foreach (var info in gameInfoList)
				mapMatches.UnionWith(info.ShuffleMapPossibilities);
			var mapMatchArray = new List<bool>(mapMatches);
			SetShuffleMapPossibilities(mapMatchArray.ToArray());
			var index = UnityEngine.Random.Range(0, finalScenarios.Count);
			var randomScenario = new List<string>();
			randomScenario.Add(finalScenarios[index]);
			SetScenarios(randomScenario);
		}

		public override void AddInvitedPlayer(PlayerDetails player)
		{
			base.AddInvitedPlayer(player);
			UpdateSortedPlayersForSelectedExpansions();
		}

		/// <summary>
		/// Only when the Cyrevio base game is not selected: players who own the selected expansions
		/// are taken out of the working list, and the players left over, who lack them, are then
		/// removed from SortedPlayerIds.
		/// </summary>
		void UpdateSortedPlayersForSelectedExpansions()
		{
			if (!SelectedExpansions.Contains(ExpansionsEnum.CyrevioBaseGame))
			{
				var sortedPlayerDetails = GetSortedPlayerDetails();
				RemovePlayersWithAllSelectedExpansions(sortedPlayerDetails);
				foreach (var player in sortedPlayerDetails)
					SortedPlayerIds.RemoveAll(p => p == player.Id);
			}
		}
		/// <summary>
		/// Removes each player whose HasExpansions result equals the flag; with the default true,
		/// owners are dropped and non-owners are kept. For Cyrevio, owning either the base game or
		/// the arrival expansion counts.
		/// </summary>
		void RemovePlayersWithAllSelectedExpansions(List<PlayerDetails> players, bool hasSelectedExpansions = true)
		{
			if (SelectedExpansions.Contains(ExpansionsEnum.CyrevioBaseGame))
				players.RemoveAll(p => p.HasExpansions(ExpansionsEnum.CyrevioBaseGame) == hasSelectedExpansions || p.HasExpansions(ExpansionsEnum.CyrevioArrivalAtCyrevio) == hasSelectedExpansions);
			else
				players.RemoveAll(p => p.HasExpansions(SelectedExpansions) == hasSelectedExpansions);
		}

		public List<PlayerDetails> GetSortedPlayerDetails()
		{
			// Ids in SortedPlayerIds with no matching guild or friend entry are skipped, so the
			// result can be shorter than the id list.
			var list = GetAllPlayerDetailsFromGuildsAndFriends(true);            
			var sortedPlayerDetails = new List<PlayerDetails>();
			foreach (var id in SortedPlayerIds)
			{
				var player = list.Find(p => p.Id == id);
				if (player != null)
					sortedPlayerDetails.Add(player);
			}
			return sortedPlayerDetails;
		}
		public List<PlayerDetails> GetAllHumanPlayerDetailsForSelectedExpansions()
		{
			// Returns all guild and friend player details except AI players.
			var players = GetAllPlayerDetailsFromGuildsAndFriends(true);
			players.RemoveAll(p => p.IsAiPlayer());
			return players;
		}
		public List<string> GetPlayerNamesFromInvitedPlayerIds()
		{
			var names = new List<string>();
			var list = GetAllPlayerDetailsFromGuildsAndFriends(true);            
			// Uses the same id lookup as GetSortedPlayerDetails, so names come out in invite
			// order.
			foreach (var id in SortedPlayerIds)
			{
				var player = list.Find(p => p.Id == id);
				if (player != null)
					names.Add(player.Name);
			}
			return names;
		}

		public override GSData ToGSData()
		{
			var ht = CreateGSDataDict();
			if (GetGameType() == GameLogic.Model.GameType.Cyrevio)
			{
				var ints = new List<int>();
				// Booleans are sent as 1 and 0; UpdateFromGSData reads 1 as true and any other
				// value as false.
				foreach (var shuffle in ShuffleMapPossibilities)
					ints.Add(shuffle ? 1 : 0);
				ht["useShuffleMap"] = ints;
			}
			// Sent as the enum name, which UpdateFromGSData parses back ignoring case.
			ht["playersCount"] = PlayersCount.ToString();
			// The karma, friends and guilds filters are sent only for auto matches.
			if (Match == MatchType.AUTO_MATCH)
			{
				ht.Add("karma", Karma);
				ht.Add("friendsOnly", FriendsOnly);
				ht.Add("guildsOnly", GuildsOnly);
			}
			if (!string.IsNullOrEmpty(TournamentId))
				ht.Add("tournamentId", TournamentId);
			ht.Add("startPlayer", StartPlayer);
			ht.Add("rivalsThemeSetWishlist", rivalsAutoMatchThemeSetWishlist);
			var data = new GSData(ht);
			return data;
		}
		public void UpdateFromGSData(GSData infoData)
		{
			// The match type is kept across Reset and can then be overridden by a matchType value
			// in the data.
			var matchType = Match;
			Reset();
			Match = matchType;
			AnalyticsMatchType = matchType;
			TrySetChallengeIdFromGSData(infoData);
			// The challenge id is looked for at the top level first, and inside scriptData only if
			// none was found there.
			if (infoData.ContainsKey("scriptData"))
				infoData = infoData.GetGSData("scriptData");
			if (string.IsNullOrEmpty(ChallengeId))
				TrySetChallengeIdFromGSData(infoData);

			if (infoData.ContainsKey("gameInfo"))
				infoData = infoData.GetGSData("gameInfo");
			var type = infoData.GetString("matchType");
			if (!string.IsNullOrEmpty(type))
			{
				var match = (MatchType)Enum.Parse(typeof(MatchType), type);
				Match = match;
				AnalyticsMatchType = match;
			}
			// Expansions must be read before GetGameType, which depends on the first selected
			// expansion.
			Expansions.GetExpansionsHashSetFromGSData(infoData, SelectedExpansions, "expansions");
			var gameType = GetGameType();
			if (gameType == GameLogic.Model.GameType.Cyrevio)
			{
				if (infoData.ContainsKey("useShuffleMap"))
				{
					var ints = infoData.GetIntList("useShuffleMap");
					var bools = new List<bool>();
					foreach (var shuffle in ints)
						bools.Add(shuffle == 1 ? true : false);
					SetShuffleMapPossibilities(bools.ToArray());
				}
			}
			else if (gameType == GameLogic.Model.GameType.Rivals)
			{
				// Theme sets and game mode are reset first, so keys missing from the data do not
				// leave old values in place.
				SelectedGameMode = RivalsGameMode.FirstCataner;
				SelectedThemeSet1 = RivalsThemeSetTypes.None;
				SelectedThemeSet2 = RivalsThemeSetTypes.None;
				SelectedThemeSet3 = RivalsThemeSetTypes.None;
				var themeSetChallengeType = infoData.GetString("gameMode");
				if (!string.IsNullOrEmpty(themeSetChallengeType))
					SelectedGameMode = (RivalsGameMode)Enum.Parse(typeof(RivalsGameMode), themeSetChallengeType);
				var mode1 = infoData.GetString("themeSet1");
				if (!string.IsNullOrEmpty(mode1))
					SelectedThemeSet1 = (RivalsThemeSetTypes)Enum.Parse(typeof(RivalsThemeSetTypes), mode1);
				var mode2 = infoData.GetString("themeSet2");
				if (!string.IsNullOrEmpty(mode2))
					SelectedThemeSet2 = (RivalsThemeSetTypes)Enum.Parse(typeof(RivalsThemeSetTypes), mode2);
				var mode3 = infoData.GetString("themeSet3");
				if (!string.IsNullOrEmpty(mode3))
					SelectedThemeSet3 = (RivalsThemeSetTypes)Enum.Parse(typeof(RivalsThemeSetTypes), mode3);
			}
			var pcount = infoData.GetString("playersCount");
			// playersCount is required; Enum.Parse throws when the key is missing or the name is
			// unknown.
			PlayersCount = (PlayersCountEnum)Enum.Parse(typeof(PlayersCountEnum), pcount, true);
			var ids = infoData.GetStringList("sortedPlayerIds");
			SortedPlayerIds = ids != null ? ids : new List<string>();
			var scenarios = infoData.GetStringList("scenarios");
			SelectedScenarios.UnionWith(scenarios);
			var friendlyRobber = infoData.GetBoolean("friendlyRobber");
			// Missing booleans become false; below, a missing turnTime becomes 0, victoryPoints 10
			// and startPlayer 0.
			FriendlyRobber = friendlyRobber != null && friendlyRobber.Value;
			var diceMode = infoData.GetBoolean("diceMode");
			DiceMode = diceMode != null && diceMode.Value;
			var friendsOnly = infoData.GetBoolean("friendsOnly");
			FriendsOnly = friendsOnly != null && friendsOnly.Value;
			var guildsOnly = infoData.GetBoolean("guildsOnly");
			GuildsOnly = guildsOnly != null && guildsOnly.Value;
			var karma = infoData.GetBoolean("karma");
			Karma = karma != null && karma.Value;
			var useTurnTimer = infoData.GetBoolean("useTurnTimer");
			UseTurnTimer = useTurnTimer != null && useTurnTimer.Value;
			var turnTime = infoData.GetInt("turnTime");
			TurnTime = turnTime != null ? turnTime.Value : 0;
			var victoryPoints = infoData.GetInt("victoryPoints");
			VictoryPoints = victoryPoints != null ? victoryPoints.Value : 10;
			var startPlayer = infoData.GetInt("startPlayer");
			StartPlayer = startPlayer != null ? startPlayer.Value : 0;
			TournamentId = infoData.ContainsKey("tournamentId") ? infoData.GetString("tournamentId") : null;
		}

		public override GameLogic.Model.GameType GetGameType()
		{
			// Requires at least one selected expansion, since First throws on an empty set.
			var key = SelectedExpansions.First();
			return Expansions.GetGameType(key);
		}

		public void TrySetChallengeIdFromGSData(GSData infoData)
		{
			// challengeId takes precedence over challengeInstanceId; null data, or data with
			// neither key, leaves ChallengeId unchanged.
			if (infoData != null)
				if (infoData.ContainsKey("challengeId"))
					ChallengeId = infoData.GetString("challengeId");
				else if (infoData.ContainsKey("challengeInstanceId"))
					ChallengeId = infoData.GetString("challengeInstanceId");
		}

		public MultiplayerGameInformation Copy()
		{
			var mpInfo = new MultiplayerGameInformation();
			mpInfo.AnalyticsMatchType = AnalyticsMatchType;
			mpInfo.DiceMode = DiceMode;
			mpInfo.FriendlyRobber = FriendlyRobber;
			mpInfo.Match = Match;
			mpInfo.SaveGameToLoad = SaveGameToLoad;
			mpInfo.SelectedExpansions = SelectedExpansions;
			mpInfo.SelectedGameMode = SelectedGameMode;
			mpInfo.SelectedThemeSet1 = SelectedThemeSet1;
			mpInfo.SelectedThemeSet2 = SelectedThemeSet2;
			mpInfo.SelectedThemeSet3 = SelectedThemeSet3;
			mpInfo.rivalsAutoMatchThemeSetWishlist = new List<RivalsThemeSetTypes>(rivalsAutoMatchThemeSetWishlist);
			// Scenarios, expansions, player ids and the wishlist get new collections, while
			// ShuffleMapPossibilities is assigned by reference to the same array.
			mpInfo.SelectedScenarios = new HashSet<string>(SelectedScenarios);
			mpInfo.SelectedExpansions = new HashSet<ExpansionsEnum>(SelectedExpansions);
			mpInfo.SortedPlayerIds = new List<string>(SortedPlayerIds);
			mpInfo.StartPlayer = StartPlayer;
			mpInfo.TurnTime = TurnTime;
			mpInfo.UseTurnTimer = UseTurnTimer;
			mpInfo.UseShuffleMap = UseShuffleMap;
			mpInfo.VictoryPoints = VictoryPoints;
			mpInfo.ChallengeId = ChallengeId;
			mpInfo.FriendsOnly = FriendsOnly;
			mpInfo.GuildsOnly = GuildsOnly;
			mpInfo.Karma = Karma;
			mpInfo.PlayersCount = PlayersCount;
			mpInfo.TournamentId = TournamentId;
			mpInfo.ShuffleMapPossibilities = ShuffleMapPossibilities;
			return mpInfo;
		}
	}
}
