/*
 * Drives one step of the action loop over a shared CommonGameState. Generate fills the current
 * context's system, automatic-player and player action lists from GameActionMapping, numbers them
 * and filters out invalid ones. PlaySystemActions and PlayAutomaticPlayerActions play the system
 * and automatic lists in bulk, while ApplyGameAction applies player actions one at a time after
 * matching each against the stored list. ShouldSwitchContext reports when the context is finished
 * or empty. CreateNextContext then replaces ContextState, carrying over the last played ids and
 * the unique-id counter. Local saves are triggered after context creation and bulk play, only in
 * play mode and outside multiplayer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.GameLogic.Model;
using Common.Net;
using Common.Unity;
using Common.Unity.Utilities;
using UnityEngine;

namespace Common.GameLogic.Actions
{
	public static class ActionContext
	{

		/// <summary>
		/// True once an action has marked the context finished, or when all three action lists are
		/// empty, e.g. after both bulk lists were played and the last player action was removed.
		/// </summary>
		public static bool ShouldSwitchContext( CommonGameState gameState )
		{
			return gameState.ContextState.IsFinished || ActionsLeft( gameState.ContextState ) == 0;
		}

		private static int ActionsLeft( GameActionContextState actionContext )
		{
			return actionContext.SystemActions.Count + actionContext.AutomaticPlayerActions.Count + actionContext.PlayerActions.Count;
		}


		/// <summary>
		/// Builds a fresh context instead of resetting the old one, so lists and hints start empty.
		/// Copying NextUniqueId keeps unique ids rising across contexts instead of restarting, and
		/// a null counter or last unique id becomes 0.
		/// </summary>
		public static void CreateNextContext( CommonContextId nextContextId, CommonGameState gameState )
		{
			GameActionContextState state = GameActionContextState.CreateEmpty();
			state.CurrentContextId = nextContextId;
			state.IsFinished = false;
			state.PreviousContextId = gameState.ContextState.CurrentContextId;
			state.LastPlayedActionId = gameState.ContextState.LastPlayedActionId;
			state.LastPlayedUniqueId = gameState.ContextState.LastPlayedUniqueId ?? 0;
			state.NextUniqueId = gameState.ContextState.NextUniqueId ?? 0;
			gameState.ContextState = state;

			SaveCurrentGameState(gameState);
		}


		/// <summary>
		/// Numbers actions from the shared counter: with NextUniqueId null and three actions, they
		/// receive 1, 2 and 3, and the counter ends at 3. The networking layer's highest id is kept
		/// equal to that counter.
		/// </summary>
		private static void SetAtomicActionIds( List<CommonGameActionState> actions, CommonGameState gameState )
		{
			foreach (CommonGameActionState action in actions)
			{
				gameState.ContextState.NextUniqueId = (gameState.ContextState.NextUniqueId ?? 0) + 1;
				action.UniqueId = gameState.ContextState.NextUniqueId.Value;

				CommonNetworking.Instance.MatchConnecting.HighestUniqueActionId = gameState.ContextState.NextUniqueId ?? 0;
			}
		}

		/// <summary>
		/// Expects ContextState to hold the context to fill, and appends to its existing lists.
		/// Mappings of another game type or not in enabledGameActions are skipped silently, while
		/// those not valid in the current context are recorded as hints.
		/// </summary>
		public static void Generate( CommonGameState gameState, HashSet<CommonActionId> enabledGameActions )
		{
			// Must run before the loop, which writes to Hints for mappings not valid in this
			// context.
			CreateHintCollection(gameState);

			GameActionContextState currentContext = gameState.ContextState;

			foreach (KeyValuePair<CommonActionId, ActionClassDelegate> mapping in GameActionMapping.Mappings)
			{
				if (gameState.GameType != mapping.Key.GameType)
				{
					continue;
				}

				if (!enabledGameActions.Contains(mapping.Key))
				{
					continue;
				}

				ActionClassDelegate actionClassDelegate = mapping.Value;

				if (actionClassDelegate.ValidContexts.Invoke().Contains(currentContext.CurrentContextId))
				{
					if (actionClassDelegate.PlayType.Invoke() == ActionClassDelegate.ActionPlayType.System)
					{
						// System actions are generated once, not per player, using player id 0.
						actionClassDelegate.GenerateAll.Invoke(gameState, 0, ref currentContext.SystemActions);
						continue;
					}

					// Non-system actions are generated for every player, going into the automatic
					// list or the interactive player list by play type.
					foreach (CommonPlayerState playerState in gameState.CommonPlayerStates)
					{
						if (actionClassDelegate.PlayType.Invoke() == ActionClassDelegate.ActionPlayType.Automatically)
						{
							actionClassDelegate.GenerateAll.Invoke(gameState, playerState.Id, ref currentContext.AutomaticPlayerActions);
						}
						else
						{
							actionClassDelegate.GenerateAll.Invoke(gameState, playerState.Id, ref currentContext.PlayerActions);
						}
					}
				}
				else
				{
					gameState.ContextState.Hints.AddNotValidInContext(mapping.Key);
				}
			}

			// Ids are assigned before filtering, so removed actions leave gaps in the numbering.
			SetUniqueIds(gameState);

			RemoveInvalidActions(gameState);
		}

		private static void CreateHintCollection( CommonGameState gameState )
		{
			if (gameState.ContextState.Hints == null)
			{
				gameState.ContextState.Hints = CommonHintCollection.CreateEmpty();
			}
		}

		/// <summary>
		/// Keeps only actions that their mapping accepts. Validation here passes false and the hint
		/// collection, unlike ApplyGameAction, which passes true and no hints.
		/// </summary>
		private static void RemoveInvalidActions( CommonGameState gameState )
		{
			gameState.ContextState.SystemActions.RemoveAll(p => !GameActionMapping.Mappings[p.CommonActionId].IsValid.Invoke(gameState, p, false, gameState.ContextState.Hints));
			gameState.ContextState.AutomaticPlayerActions.RemoveAll(p => !GameActionMapping.Mappings[p.CommonActionId].IsValid.Invoke(gameState, p, false, gameState.ContextState.Hints));
			gameState.ContextState.PlayerActions.RemoveAll(p => !GameActionMapping.Mappings[p.CommonActionId].IsValid.Invoke(gameState, p, false, gameState.ContextState.Hints));
		}

		private static void SetUniqueIds( CommonGameState gameState )
		{
			SetAtomicActionIds(gameState.ContextState.SystemActions, gameState);
			SetAtomicActionIds(gameState.ContextState.AutomaticPlayerActions, gameState);
			SetAtomicActionIds(gameState.ContextState.PlayerActions, gameState);
		}

		public static bool HasSystemActions( CommonGameState gameState )
		{
			return gameState.ContextState.SystemActions.Count > 0;
		}


		public static bool HasAutomaticPlayerActions( CommonGameState gameState )
		{
			return gameState.ContextState.AutomaticPlayerActions.Count > 0;
		}

		public static bool HasPlayerActions( CommonGameState gameState )
		{
			return gameState.ContextState.PlayerActions.Count > 0;
		}

		/// <summary>
		/// Only the player list is searched. A match needs both the same unique id and the same
		/// action id, and null means the action is not currently offered.
		/// </summary>
		public static CommonGameActionState GetGameActionReference( CommonGameActionState actionState, CommonGameState gameState )
		{
			foreach (CommonGameActionState state in gameState.ContextState.PlayerActions)
			{
				if (state.UniqueId == actionState.UniqueId && state.CommonActionId.Equals(actionState.CommonActionId))
				{
					return state;
				}
			}

			return null;
		}

		public enum ApplyActionResult
		{
			NoError,
			Failed,
			GameEnded,
			MissingPreviouslyAction
		}

		/// <summary>
		/// An action is applied only if it matches an offered player action and its mapping
		/// validates it. After applying, it is removed from the player list and recorded as last
		/// played. An exit command of LeaveContextAfterAction finishes the context, so
		/// ShouldSwitchContext becomes true.
		/// </summary>
		public static ApplyActionResult ApplyGameAction( CommonGameActionState actionState, CommonGameState gameState )
		{
			CommonGameActionState reference = GetGameActionReference(actionState, gameState);

			if (reference != null && GameActionMapping.Mappings[actionState.CommonActionId].IsValid.Invoke(gameState, actionState, true, null))
			{
				gameState.Apply(actionState);
				gameState.ContextState.PlayerActions.Remove(actionState);
				gameState.ContextState.LastPlayedActionId = actionState.CommonActionId;
				gameState.ContextState.LastPlayedUniqueId = actionState.UniqueId;

				if (GameActionMapping.Mappings[actionState.CommonActionId].ContextCommandOnExit.Invoke() == ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction)
				{
					gameState.ContextState.IsFinished = true;
				}
				else if (GameActionMapping.Mappings[actionState.CommonActionId].ContextCommandOnExit.Invoke() == ActionClassDelegate.ContextExitCommands.EndGame)
				{
					return ApplyActionResult.GameEnded;
				}

				return ApplyActionResult.NoError;
			}

			// A unique id beyond the counter means this state has not yet generated that action,
			// e.g. counter 10 and incoming id 12. When the counter is null, int.MaxValue makes
			// this branch unreachable.
			if (actionState.UniqueId > (gameState.ContextState.NextUniqueId ?? int.MaxValue))
			{
				return ApplyActionResult.MissingPreviouslyAction;
			}

			return ApplyActionResult.Failed;
		}

		/// <summary>
		/// Groups player actions by player id in list order. Every player action needs a PlayerId,
		/// since Value on a null nullable throws.
		/// </summary>
		public static Dictionary<int, List<CommonGameActionState>> GetPlayerActions( CommonGameState gameState )
		{
			var actionDict = new Dictionary<int, List<CommonGameActionState>>();
			foreach (CommonGameActionState state in gameState.ContextState.PlayerActions)
			{
				if (!actionDict.ContainsKey(state.PlayerId.Value))
				{
					actionDict.Add(state.PlayerId.Value, new List<CommonGameActionState>());
				}

				actionDict[state.PlayerId.Value].Add(state);
			}

			return actionDict;
		}


		public static ApplyActionResult PlaySystemActions( CommonGameState gameState, ref List<CommonGameActionState> playedActions )
		{
			return PlayActionsFromList(gameState, ref gameState.ContextState.SystemActions, ref playedActions);
		}

		public static ApplyActionResult PlayAutomaticPlayerActions( CommonGameState gameState, ref List<CommonGameActionState> playedActions )
		{
			return PlayActionsFromList(gameState, ref gameState.ContextState.AutomaticPlayerActions, ref playedActions);
		}

		/// <summary>
		/// Applies actions in list order and appends each to playedActions. An EndGame exit saves
		/// and returns at once, leaving the list uncleared. Otherwise the list is emptied only
		/// after all actions have run, and then the state is saved.
		/// </summary>
		private static ApplyActionResult PlayActionsFromList( CommonGameState gameState, ref List<CommonGameActionState> actions, ref List<CommonGameActionState> playedActions )
		{
			foreach (CommonGameActionState action in actions)
			{
				gameState.Apply(action);
				gameState.ContextState.LastPlayedActionId = action.CommonActionId;
				gameState.ContextState.LastPlayedUniqueId = action.UniqueId;

				playedActions.Add(action);

				if (GameActionMapping.Mappings[action.CommonActionId].ContextCommandOnExit.Invoke() == ActionClassDelegate.ContextExitCommands.EndGame)
				{
					SaveCurrentGameState(gameState);
					return ApplyActionResult.GameEnded;
				}
			}

			actions.Clear();
			SaveCurrentGameState(gameState);

			return ApplyActionResult.NoError;
		}


		/// <summary>
		/// Skipped outside play mode and during multiplayer; otherwise the environment chooses
		/// between release and development saving.
		/// </summary>
		private static void SaveCurrentGameState( CommonGameState gameState )
		{
			if (!Application.isPlaying)
			{
				return;
			}

			if (!CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning)
			{
				if (MonoBehaviourSingleton<CommandLineController>.Instance.IsProductionEnvironment)
				{
					SaveCurrentReleaseSession(gameState);
				}
				else
				{
					SaveCurrentDevSession(gameState);
				}
			}
		}


		/// <summary>
		/// Tutorials are never saved here. Other sessions get their play times updated and are
		/// written to the local save only when the last played action is one of the listed ones.
		/// </summary>
		private static void SaveCurrentReleaseSession( CommonGameState gameState )
		{
			if (ScenarioSetupComponent.Instance.Scenario.IsTutorial)
			{
				return;
			}

			gameState.GameStateInfo.UpdatePlayTimes();

			//Saving game after specific action has happened..
			if (gameState.ContextState.LastPlayedActionId != null && gameState.ContextState.LastPlayedActionId.CyrevioActionId != null )
			{
				switch (gameState.ContextState.LastPlayedActionId.CyrevioActionId)
				{
					case Cyrevio.GameLogic.Model.CyrevioGameActionId.Base_StartPhase_NextPlayer:
					case Cyrevio.GameLogic.Model.CyrevioGameActionId.Base_NextPlayer:
					case Cyrevio.GameLogic.Model.CyrevioGameActionId.Seafarer_Check_FogField:
					case Cyrevio.GameLogic.Model.CyrevioGameActionId.Seafarer_Check_Treasure:
					case Cyrevio.GameLogic.Model.CyrevioGameActionId.CakSf_StartPhase_Treasure_GetACard:
					case Cyrevio.GameLogic.Model.CyrevioGameActionId.CakSf_Treasure_GetACard:
					case Cyrevio.GameLogic.Model.CyrevioGameActionId.Base_RollDice:
					case Cyrevio.GameLogic.Model.CyrevioGameActionId.Base_RobPlayer:
					case Cyrevio.GameLogic.Model.CyrevioGameActionId.Base_DevCard_Monopoly_HandOverResourcesToPlayer:
					case Cyrevio.GameLogic.Model.CyrevioGameActionId.CaK_RollDice:
					case Cyrevio.GameLogic.Model.CyrevioGameActionId.Cak_BarbariansChooseProgressCard:
					case Cyrevio.GameLogic.Model.CyrevioGameActionId.Cak_PlayProgressCard_Spy:
					case Cyrevio.GameLogic.Model.CyrevioGameActionId.Seafarer_Check_FogField_FogIsland:
						CommonGameStateSerializer.SaveLocalGame(gameState.GameType, gameState);
						break;

				}
			}
		}


		/// <summary>
		/// Writes the local save on every call unless in a tutorial or multiplayer, then adds debug
		/// saves keyed on the last played action of either game type.
		/// </summary>
		private static void SaveCurrentDevSession( CommonGameState gameState )
		{
			gameState.GameStateInfo.UpdatePlayTimes();

			if (!ScenarioSetupComponent.Instance.Scenario.IsTutorial && !CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning)
			{
				CommonGameStateSerializer.SaveLocalGame(gameState.GameType, gameState);
			}

			//Save game
			if (gameState.ContextState.LastPlayedActionId != null )
			{
				if (gameState.ContextState.LastPlayedActionId.CyrevioActionId != null)
				{
					switch (gameState.ContextState.LastPlayedActionId.CyrevioActionId)
					{
						case Cyrevio.GameLogic.Model.CyrevioGameActionId.Base_EndTurn:
							CommonGameStateSerializer.DebugSaveGame(gameState);
							break;
							
						case Cyrevio.GameLogic.Model.CyrevioGameActionId.Base_SetupPlayerInventory:
						case Cyrevio.GameLogic.Model.CyrevioGameActionId.Cak_SetupPlayerInventory:
							CommonGameStateSerializer.DebugSaveGame(gameState, true);
							break;
					}
				}

				if (gameState.ContextState.LastPlayedActionId.RivalsActionId != null)
				{
					switch (gameState.ContextState.LastPlayedActionId.RivalsActionId)
					{
						case Rivals.GameLogic.Model.RivalsGameActionId.Base_RollDice:
							PrepareRivalsSavegame(gameState);
							break;
					}
					
				}
			}
		}

		/// <summary>
		/// Only for Rivals: the AI manager fills the state for the AI player index. That player's
		/// type is set to PermanentAI for the debug save and then restored, so the live state keeps
		/// its original type.
		/// </summary>
		private static void PrepareRivalsSavegame( CommonGameState gameState )
		{
			if (gameState.GameType == GameType.Rivals)
			{
				int playerId = Rivals.AI.RivalsAiUtils.GetAiPlayerIndex();
				MonoBehaviourSingleton<Rivals.Unity.AI.RivalsAIManager>.Instance.FillGameState(ref gameState, playerId);

				//prepare gamestate for saving
				PlayerType playerType = gameState.RivalsGameState.PlayerState[playerId].PlayerType;

				//Rivals hack
				gameState.RivalsGameState.PlayerState[playerId].PlayerType = PlayerType.PermanentAI;

				CommonGameStateSerializer.DebugSaveGame(gameState);

				//reset
				gameState.RivalsGameState.PlayerState[playerId].PlayerType = playerType;
			}
		}
	}
	
}
