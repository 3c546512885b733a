/*
 * Persists a player's last-used match settings in Unity PlayerPrefs and restores them into game
 * info objects. Every key starts with a prefix built from the match prefix, the expansion, an
 * optional map name and the local player id, so settings are kept apart per mode, expansion, map
 * and account. Each Save method writes one setting and flushes PlayerPrefs at once. Each Load
 * method reads one setting back and leaves the game info untouched when no value was stored. Lists
 * are saved as comma-joined strings and, on load, filtered against the current scenarios or the
 * player's known contacts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.GameLogic;
using Common.Net;
using Common.Unity;

namespace GameHub.States
{
	
	public class MatchSaveValues
	{
		/// <summary>
		/// Captured once in the constructor, so keys keep using this id even if the local player
		/// changes later.
		/// </summary>
		private string myId;
		private string prefix;
		private string mapName;
		private ExpansionsEnum expansion;

		public MatchSaveValues(string matchPrefix, ExpansionsEnum exp, string matchMapName = "")
		{
			prefix = matchPrefix;
			expansion = exp;
			mapName = matchMapName;

			myId = CommonNetworking.Instance.LocalPlayer.Details.Id;
		}

		/// <summary>
		/// Builds the key prefix. With prefix "match", expansion CyrevioBaseGame and id "42" it
		/// gives "match_CyrevioBaseGame_42_", and with map name "Isle" it gives
		/// "match_CyrevioBaseGame_Isle_42_". A null or empty map name takes the shorter form.
		/// </summary>
		private string GetPrefix()
		{
			if (string.IsNullOrEmpty(mapName)) 
			{
				return string.Format( "{0}_{1}_{2}_", prefix, expansion, myId );
			}

			return string.Format( "{0}_{1}_{2}_{3}_", prefix, expansion, mapName, myId );
		}

		public void SaveShuffleMapPossibilities( MultiplayerGameInformation gameInfo )
		{
			// Encodes the array as one number: any two-element array becomes 2, a one-element
			// array holding true becomes 1, and anything else becomes 0.
			// LoadShuffleMapPossibilities turns these back into {true, false}, {true} and {false}.
			int value = 0;

			if ( gameInfo.ShuffleMapPossibilities.Length == 2 ) 
			{
				value = 2;
			} 
			else if ( gameInfo.ShuffleMapPossibilities[ 0 ] ) 
			{
				value = 1;
			}

			PlayerPrefs.SetInt( GetPrefix() + "shuffleMapPossibilities", value );
			PlayerPrefs.Save();
		}

		public void SavePlayersCount( MultiplayerGameInformation gameInfo )
		{
			// Stored as the enum's text so LoadPlayersCount can parse it back by name.
			PlayerPrefs.SetString( GetPrefix() + "playersCount", gameInfo.PlayersCount.ToString() );
			PlayerPrefs.Save();
		}

		public void SaveFriendsOnly( MultiplayerGameInformation gameInfo )
		{
			PlayerPrefs.SetInt( GetPrefix() + "friendsOnly", gameInfo.FriendsOnly ? 1 : 0 );
			PlayerPrefs.Save();
		}

		public void SaveGuildOnly( MultiplayerGameInformation gameInfo )
		{
			PlayerPrefs.SetInt( GetPrefix() + "guildOnly", gameInfo.GuildsOnly ? 1 : 0 );
			PlayerPrefs.Save();
		}

		public void SaveKarma( MultiplayerGameInformation gameInfo )
		{
			PlayerPrefs.SetInt( GetPrefix() + "karma", gameInfo.Karma ? 1 : 0 );
			PlayerPrefs.Save();
		}

		public void SaveFriendlyRobber( GameInformation gameInfo )
		{
			PlayerPrefs.SetInt( GetPrefix() + "friendlyRobber", gameInfo.FriendlyRobber ? 1 : 0 );
			PlayerPrefs.Save();
		}

		public void SaveUseShuffleMap( GameInformation gameInfo )
		{
			PlayerPrefs.SetInt( GetPrefix() + "useShuffleMap", gameInfo.UseShuffleMap ? 1 : 0 );
			PlayerPrefs.Save();
		}

		public void SaveDiceMode( GameInformation gameInfo )
		{
			PlayerPrefs.SetInt( GetPrefix() + "diceMode", gameInfo.DiceMode ? 1 : 0 );
			PlayerPrefs.Save();
		}

		public void SaveUseTurnTimer( GameInformation gameInfo )
		{
			PlayerPrefs.SetInt( GetPrefix() + "useTurnTimer", gameInfo.UseTurnTimer ? 1 : 0 );
			PlayerPrefs.Save();
		}

		public void SaveTurnTimer( GameInformation gameInfo )
		{
			PlayerPrefs.SetInt( GetPrefix() + "turnTimer", gameInfo.TurnTime );
			PlayerPrefs.Save();
		}

		public void SaveVictoryPoints( GameInformation gameInfo )
		{
			PlayerPrefs.SetInt( GetPrefix() + "victoryPoints", gameInfo.VictoryPoints );
			PlayerPrefs.Save();
		}

		public void SaveSelectedScenarios( GameInformation gameInfo )
		{
			// Each item is prefixed with a comma, so ["A", "B"] becomes ",A,B". The loader
			// splitting this string therefore gets an empty first piece.
			string value = string.Empty;
			foreach ( string scenario in gameInfo.SelectedScenarios ) 
			{
				value = value + "," + scenario;
			}

			PlayerPrefs.SetString( GetPrefix() + "scenarios", value );
			PlayerPrefs.Save();
		}

		public void SaveSortedPlayerIds( GameInformation gameInfo )
		{
			string value = string.Empty;
			foreach ( string playerId in gameInfo.SortedPlayerIds ) 
			{
				value = value + "," + playerId;
			}

			PlayerPrefs.SetString( GetPrefix() + "sortedPlayerIds", value );
			PlayerPrefs.Save();
		}

		public void LoadSelectedScenariosIfPossible( GameInformation gameInfo)
		{
			if ( PlayerPrefs.HasKey( GetPrefix() + "scenarios" )) 
			{
				List<string> selectedScenarios = new List<string>();
				List<Common.Unity.ScenarioSetup> scenarios = new List<Common.Unity.ScenarioSetup>( ScenarioSetupCollection.Instance.GetScenariosForExpansion( expansion) );

				string savedScenarios = PlayerPrefs.GetString( GetPrefix() + "scenarios", String.Empty );
				// Keeps, in saved order, only the names that match a scenario setup of this
				// expansion, so scenarios no longer offered are dropped. The empty piece from the
				// leading comma needs a matching setup name like any other piece.
				string[] savedScenarioArray = savedScenarios.Split( ',' );
				foreach ( string savedScenario in savedScenarioArray ) 
				{
					var scenity = scenarios.Find( ( a ) => 
					{
						return a.ScenarioName == savedScenario;
					});

					if ( scenity != null ) {
						selectedScenarios.Add( savedScenario );
					}
				}
					
				// Runs whenever the key exists, so a saved list in which nothing matches still
				// calls SetScenarios with an empty list.
				gameInfo.SetScenarios( selectedScenarios );
			}
		}

		public void LoadFriendlyRobberIfPossible( GameInformation gameInfo )
		{
			if ( PlayerPrefs.HasKey( GetPrefix() + "friendlyRobber" ) ) 
			{
				int friendlyRoberInt = PlayerPrefs.GetInt( GetPrefix() + "friendlyRobber", 0 );
				gameInfo.FriendlyRobber = ( friendlyRoberInt == 1 );
			}
		}
		
		public void LoadUseShuffleMapIfPossible( GameInformation gameInfo )
		{
			if ( PlayerPrefs.HasKey( GetPrefix() + "useShuffleMap" ) ) 
			{
				int shuffleMapInt = PlayerPrefs.GetInt( GetPrefix() + "useShuffleMap", 1 );
				gameInfo.UseShuffleMap = ( shuffleMapInt == 1 );
			}
		}

		public void LoadDiceModeIfPossible( GameInformation gameInfo )
		{
			if ( PlayerPrefs.HasKey( GetPrefix() + "diceMode" ) ) 
			{
				int diceModeInt = PlayerPrefs.GetInt( GetPrefix() + "diceMode", 0 );
				gameInfo.DiceMode = ( diceModeInt == 1 );
			}
		}

		public void LoadUseTurnTimerIfPossible( GameInformation gameInfo )
		{
			if ( PlayerPrefs.HasKey( GetPrefix() + "useTurnTimer" ) ) 
			{
				int useTurnTimerInt = PlayerPrefs.GetInt( GetPrefix() + "useTurnTimer", 0 );
				gameInfo.UseTurnTimer = ( useTurnTimerInt == 1 );
			}
		}

		public void LoadTurnTimerIfPossible( GameInformation gameInfo )
		{
			if ( PlayerPrefs.HasKey( GetPrefix() + "turnTimer" ) ) 
			{
				gameInfo.TurnTime = PlayerPrefs.GetInt( GetPrefix() + "turnTimer", 40 );
			}
		}

		public void LoadVictoryPointsIfPossible( GameInformation gameInfo )
		{
			if ( PlayerPrefs.HasKey( GetPrefix() + "victoryPoints" ) ) 
			{
				gameInfo.VictoryPoints = PlayerPrefs.GetInt( GetPrefix() + "victoryPoints", 10 );
			}
		}

		/// <summary>
		/// Rebuilds the sorted player list from the saved ids. An id is kept only if it belongs to
		/// the local player, an AI, a friend or a member of the local player's guild. Returns true
		/// only if a saved list existed and at least one id survived. If nothing was saved, the
		/// list is left unchanged; if every id was filtered out, the list is left empty.
		/// </summary>
		public bool LoadSortedPlayerIds( GameInformation gameInfo )
		{
			bool playerDataPresent = PlayerPrefs.HasKey( GetPrefix() + "sortedPlayerIds" );
			if ( playerDataPresent ) 
			{
				//affects all players
				gameInfo.SortedPlayerIds.Clear();

				string savedSortedPlayerIds = PlayerPrefs.GetString( GetPrefix() + "sortedPlayerIds", String.Empty );
				string [] savedSortedPlayerIdsArray = savedSortedPlayerIds.Split( ',' );

				foreach ( string savedPlayerId in savedSortedPlayerIdsArray ) 
				{
					// update sorted players only of the player itself, if he has ai players or if he has players of his friendsand or guild
					if ( savedPlayerId == myId || 
						PlayerCollection.Instance.IsAiPlayer(savedPlayerId) ||
						CommonNetworking.Instance.LocalPlayer.Friends.IsFriendId( savedPlayerId ) ||
						CommonNetworking.Instance.LocalPlayer.Guilds.Guild != null &&
						CommonNetworking.Instance.LocalPlayer.Guilds.Guild.MemberIds.Contains( savedPlayerId )  )
					{
						gameInfo.SortedPlayerIds.Add( savedPlayerId );
					}
				}
			}
			
			// Success if data was present and at least 1 player was added to sorted list
			return ( playerDataPresent && gameInfo.SortedPlayerIds.Count > 0 );
		}

		public void LoadFriendsOnlyIfPossible( MultiplayerGameInformation gameInfo ) 
		{
			if ( PlayerPrefs.HasKey( GetPrefix() + "friendsOnly" ) ) 
			{
				int friendsOnlyInt = PlayerPrefs.GetInt( GetPrefix() + "friendsOnly", 0 );
				gameInfo.FriendsOnly = ( friendsOnlyInt == 1 ? true : false );
			}
		}

		public void LoadGuildOnlyIfPossible( MultiplayerGameInformation gameInfo ) 
		{
			if ( PlayerPrefs.HasKey( GetPrefix() + "guildOnly" ) ) 
			{
				int guildOnlyInt = PlayerPrefs.GetInt( GetPrefix() + "guildOnly", 0 );
				gameInfo.GuildsOnly = ( guildOnlyInt == 1 ? true : false );
			}
		}

		public void LoadKarmaIfPossible( MultiplayerGameInformation gameInfo ) 
		{
			if ( PlayerPrefs.HasKey( GetPrefix() + "karma" ) ) 
			{
				int karmaInt = PlayerPrefs.GetInt( GetPrefix() + "karma", 0 );
				gameInfo.Karma = ( karmaInt == 1 ? true : false );
			}
		}

		public void LoadPlayersCount( MultiplayerGameInformation gameInfo ) 
		{
			if ( PlayerPrefs.HasKey( GetPrefix() + "playersCount" ) ) 
			{
				// Enum.Parse throws ArgumentException if the stored text isn't a name or number of
				// PlayersCountEnum.
				string players = PlayerPrefs.GetString( GetPrefix() + "playersCount" );
				MultiplayerGameInformation.PlayersCountEnum playerCount = (MultiplayerGameInformation.PlayersCountEnum) Enum.Parse( typeof(MultiplayerGameInformation.PlayersCountEnum), players );

				gameInfo.PlayersCount = playerCount;
			}
		}

		public void LoadShuffleMapPossibilities( MultiplayerGameInformation gameInfo )
		{
			if ( PlayerPrefs.HasKey( GetPrefix() + "shuffleMapPossibilities" ) ) 
			{
				int shuffleMapValue = PlayerPrefs.GetInt(GetPrefix() + "shuffleMapPossibilities", 0);

				if ( shuffleMapValue == 2 ) 
				{
					gameInfo.SetShuffleMapPossibilities( new bool[]{ true, false } );
				}
				else if ( shuffleMapValue == 1 ) 
				{
					gameInfo.SetShuffleMapPossibilities( new bool[]{ true } );
				}
				else 
				{
					// new bool[1] holds a single false entry, which is the decoding of a stored 0
					// or any other unrecognised value.
					gameInfo.SetShuffleMapPossibilities( new bool[1]);
				}
			}
		}
	}

}
