/*
 * Configures single-player match options for the Cyrevio base game, narrowing the inherited
 * options flow for a local player who doesn't own that game. Such a player is held to three seats:
 * the seat cap drops to 3, and any loaded or created game info is trimmed to three player ids
 * while keeping the local player. The AI characters offered to that player are cut to easy AI if
 * they own CyrevioArrivalAtCyrevio and to none otherwise, and both AI lists pass through the same
 * filter.
 */
using Common.GameLogic;
using Common.GameLogic.Model;
using Common.Net;
using Common.Unity.Utilities;
using GameHub.Screens;
using System.Collections.Generic;
using UnityEngine;

namespace GameHub.States
{
	public class CyrevioSingleplayerOptionsState : BaseSingleplayerOptionsState
	{
		public CyrevioSingleplayerOptionsState( string name ) : base( name ) 
		{
		}

		protected override GameHubMenuStates LastMainState {
			get {
				return GameHubMenuStates.CyrevioScenarioSelect;
			}
		}

		protected override ExpansionsEnum Expansion {
			get {
				return ExpansionsEnum.CyrevioBaseGame;
			}
		}

		/// <summary>
		/// Expansion is fixed to CyrevioBaseGame in this class, so only the ownership check decides
		/// between 3 and the base limit.
		/// </summary>
		protected override int GetMaxPlayers()
		{
			// if local player doesn't own the base game, max players are capped to 3
			if ( Expansion == ExpansionsEnum.CyrevioBaseGame && !CommonNetworking.Instance.LocalPlayer.Details.HasExpansion( Expansion ) ) 
			{
				return 3;
			}
			return base.GetMaxPlayers();
		}

		protected override void LoadOrCreateGameInfo()
		{
			base.LoadOrCreateGameInfo();

			if ( !CommonNetworking.Instance.LocalPlayer.Details.HasExpansion( ExpansionsEnum.CyrevioBaseGame ) ) 
			{
				// Each pass drops the first id in the sorted list that isn't the local player's.
				// For example, [local, A, B, C] loses A and becomes [local, B, C].
				while ( GameInfo.SortedPlayerIds.Count > 3 ) 
				{
					string idToRemove = GameInfo.SortedPlayerIds.Find( ( a ) => 
					{
						return ( a != CommonNetworking.Instance.LocalPlayer.Details.Id );
					} );

					GameInfo.SortedPlayerIds.Remove( idToRemove );

					foreach ( KeyValuePair<int, PlayerDetails> item in PlayerCollection.Instance.PlayersInCurrentGame ) 
					{
						if ( item.Value.Id == idToRemove ) 
						{
							PlayerCollection.Instance.PlayersInCurrentGame.Remove( item.Key );
							// Stops enumerating right after removing from the dictionary being
							// iterated, because continuing would use an invalidated enumerator.
							// Only the first entry with that id is removed.
							break;
						} 
					}
				}

				GameInfo.ApplyArrivalAtCyrevioOptions();
			}
		}

		protected override List<PlayerDetails> GetAvailableAiCharsFromSelection( List<PlayerDetails> alreadySelected )
		{
			List<PlayerDetails> aiAvailableList = base.GetAvailableAiCharsFromSelection( alreadySelected );

			RemoveNonEasyAiIfArrivalAtCyrevio( aiAvailableList );

			return aiAvailableList;
		}

		protected override List<PlayerDetails> GetAvailableAiCharsWithSlotIdx( int slotIdx = -1 )
		{
			List<PlayerDetails> aiAvailableList = base.GetAvailableAiCharsWithSlotIdx( slotIdx );

			RemoveNonEasyAiIfArrivalAtCyrevio( aiAvailableList );

			return aiAvailableList;
		}

		/// <summary>
		/// Edits the list it is given in place, which is why the two overrides above can return the
		/// list they passed in.
		/// </summary>
		private void RemoveNonEasyAiIfArrivalAtCyrevio( List<PlayerDetails> aiChars )
		{
			// if local player doesn't own the scenario's expansion but has "ArrivalAtCyrevio", he can only play with easy AI
			if ( !CommonNetworking.Instance.LocalPlayer.Details.HasExpansion( Expansion ) ) 				
			{
				if ( CommonNetworking.Instance.LocalPlayer.Details.HasExpansion( ExpansionsEnum.CyrevioArrivalAtCyrevio ) ) 
				{
					// remove all but easy ai
					aiChars.RemoveAll( ( PlayerDetails p ) => 
					{
						return ( p.AiDifficulty != AIDifficulty.Easy );
					} );
				}
				else
				{
					// remove all ai
					aiChars.Clear();
				}
			}
		}

		protected override GameHubMenuStates LoadState 
		{
			get 
			{
				return GameHubMenuStates.CyrevioLoadIngame;
			}
		}
	}
}
