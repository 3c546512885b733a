/*
 * Runs a game as a loop of action contexts over one shared CommonGameState and fans every result
 * out to the linked player connections, which are keyed by player id. Each update first switches
 * context while the current one is done, then plays system or automatic actions or sends the
 * available player actions, and finally applies the player actions received so far. Received
 * actions arrive through a transport event, are queued under a lock with duplicates by UniqueId
 * dropped, and are applied in ascending UniqueId order. MarkUpdateGameLogic sets a flag and
 * updates at once unless AdvanceLogicExternal is set, in which case TriggerExternalUpdate must
 * drive the loop. Start needs a connection for every player, and once GameFinished is set no
 * update runs again.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Controllers;
using Common.GameLogic.Actions;
using Common.GameLogic.Communication;
using Common.GameLogic.Model;
using UnityEngine;

namespace Common.GameLogic {
public class GameLogic
{
	public delegate void OnLogDelegate(string message);
	public event OnLogDelegate OnLog;

	public CommonGameState GameState { get { return gameState; } }
	/// <summary>
	/// Builds a new set on every call from action.Copy() of each entry, so callers never receive
	/// the internal set itself.
	/// </summary>
	public HashSet<CommonActionId> EnabledGameActions
	{
		get
		{
			HashSet<CommonActionId> actions = new HashSet<CommonActionId>();
			foreach(CommonActionId action in enabledGameActions)
			{
				actions.Add(action.Copy());
			}
			return actions;
		}
	}

	private CommonGameState gameState;
	private HashSet<CommonActionId> enabledGameActions = new HashSet<CommonActionId>();
	/// <summary>
	/// Guards only actionList; playingAction and the game state are read and written outside this
	/// lock.
	/// </summary>
	private object actionListLock = new object();
	private List<CommonGameActionState> actionList = new List<CommonGameActionState>();
	/// <summary>
	/// Non-null while one queued action is applied. Applying can call MarkUpdateGameLogic and,
	/// through UpdateGameLogic, PlayReceivedAction again on the same thread, where the reentrant
	/// lock would not stop it; this field makes that nested call return instead of re-sorting the
	/// list under the outer loop.
	/// </summary>
	private CommonGameActionState playingAction = null;
	private Dictionary<int, PlayerConnection> playerConnections = new Dictionary<int, PlayerConnection>();

	public bool EnableLogging = true;
	/// <summary>
	/// When true, marked updates wait until TriggerExternalUpdate is called instead of running
	/// inside the call that marked them.
	/// </summary>
	public bool AdvanceLogicExternal = false;
	public bool GameFinished { get; private set; }

	public GameLogic(CommonGameState gameState, IGameLogicExtension logicExtension)
	{
		this.gameState = gameState;
		this.logicExtension = logicExtension;

		// The enabled set is fetched once here and reused for every later context generation.
		enabledGameActions = this.logicExtension.GetEnabledGameActions(gameState);
		GameFinished = false;
	}

	public CommonPlayerState CreateNewPlayer(string communicationId, int slotIdx, PlayerType type, AIDifficulty aiDifficulty = AIDifficulty.Normal)
	{
		var state = CommonPlayerState.CreateEmpty();
		state.CommunicationId = communicationId;
		// The id is the player's index in CommonPlayerStates at creation, e.g. the third player
		// added gets 2; this id is the key in playerConnections.
		state.Id = gameState.CommonPlayerStates.Count;
		state.SlotIdx = slotIdx;

		gameState.CommonPlayerStates.Add(state);
		logicExtension.CreateNewPlayer(gameState, state.Id, type, aiDifficulty);
		return state;
	}

	public void DestroyPlayerConnections()
	{
		// The handler is detached before the map is cleared, so the transports stop calling into
		// this instance.
		foreach (var connection in playerConnections.Values)
		{
			connection.Transport.OnReceivePlayAction -= OnReceivePlayAction;
			connection.UnregisterFromPlayerController();
		}
		playerConnections.Clear();
	}

	public void Start()
	{
		if (AllPlayerConnected() == false)
			throw new Exception("Not all players are assigned by a player communication.");

		foreach(var connection in playerConnections)
		{
			connection.Value.Transport.SendStart(gameState, connection.Key);
		}

		// The first update sends the first available actions, or plays system actions, to the
		// now-started players.
		MarkUpdateGameLogic();
	}

	private bool shouldUpdateLogic = false;
	public void TriggerExternalUpdate()
	{
		// Does nothing unless a mark is pending, so calling it repeatedly without new marks is
		// harmless.
		UpdateGameLogic();	
	}

	private void MarkUpdateGameLogic()
	{
		shouldUpdateLogic = true;
		if(AdvanceLogicExternal == false)
		{
			UpdateGameLogic();
		}
	}

	private IGameLogicExtension logicExtension;
	private void UpdateGameLogic()
	{
		if(GameFinished == true)
		{
			return;
		}

		if(shouldUpdateLogic == true)
		{
			// Cleared before the steps run, so a mark raised by any step sets it again: in
			// immediate mode this recurses at once, in external mode it stays set for the next
			// trigger.
			shouldUpdateLogic = false;
			TrySwitchActionContext();
			PlayAndDispatchActions();
			PlayReceivedAction();
		}
	}

	private void TrySwitchActionContext()
	{
		// Repeats because the entered context may itself be finished at once and need another
		// switch.
		while(ActionContext.ShouldSwitchContext(gameState))
		{
			CommonContextId prevContextId = gameState.ContextState.CurrentContextId;
			var nextContextId = ActionContextTransitions.Instance.GetEnabledExitContext(gameState);
			if(nextContextId == null)
			{
				throw new Exception(String.Format("The context {0} is finished, but has no follow up context", gameState.ContextState.CurrentContextId.ToString()));
			}

			// The active player is updated before the next context is built, so the new context
			// and its enter action see it.
			gameState.UpdateActivePlayerId();

			ActionContext.CreateNextContext(nextContextId, gameState);
			ActionContextTransitions.Instance.CallEnterContextAction(prevContextId, nextContextId, gameState);
			ActionContext.Generate(gameState, enabledGameActions);
			
			// Compared by reference, so players hear of a switch only when the current and
			// previous id objects differ.
			if(ReferenceEquals(gameState.ContextState.CurrentContextId, gameState.ContextState.PreviousContextId) == false)
			{
				foreach(var connection in playerConnections.Values)
				{
					connection.Transport.SendActionContextSwitched(gameState.ContextState.CurrentContextId, gameState.ContextState.PreviousContextId);
				}
				Log("Changed Action Context: " + gameState.ContextState.CurrentContextId.ToString());
			}

			// Re-entering the same context while it still wants to switch would loop forever, so
			// this throws instead.
			if(prevContextId.Equals(nextContextId) && ActionContext.ShouldSwitchContext(gameState))
			{
				throw new Exception(String.Format("The context {0} is looped, but did not generated any action.", gameState.ContextState.CurrentContextId.ToString()));
			}
		}
	}

	public void CreateActionsAfterLoadGame()
	{
		// Only regenerates the actions of the current context; no switch happens and no player is
		// notified.
		ActionContext.Generate(gameState, enabledGameActions);
	}

	public void RestartLogicAfterNetworkProblem(GameActionContextState context)
	{
		lock (actionListLock)
		{
			// Queued actions belong to the discarded context state, so they are dropped before the
			// given context is installed.
			actionList.Clear();
		}
		this.gameState.ContextState = context;
		MarkUpdateGameLogic();
	}

	private void OnReceivePlayAction(CommonGameActionState action)
	{
		Log("Received Action from player [" + action.UniqueId + "]: " + action.ToString());
		QueueReceivedAction(action);
	}

	public void OnReceivePlayActionAfterNetworkIssues(CommonGameActionState action)
	{
		Log("Received Action after network issues from player [" + action.UniqueId + "]: " + action.ToString());
		QueueReceivedAction(action);
	}

	private void QueueReceivedAction(CommonGameActionState action)
	{
		lock (actionListLock)
		{
			// Only UniqueId is compared, so a second action with an id already queued is logged
			// and dropped whatever its content.
			CommonGameActionState sameActionState = actionList.Find((CommonGameActionState a) =>
			{
				return a.UniqueId == action.UniqueId;
			});
			if (sameActionState != null)
			{
				Log("Action already in list. Unable to add action from player [" + action.UniqueId + "]: " + action.ToString());
			}
			else
			{
				actionList.Add(action);
			}
		}
		// Tries to play at once; this returns early if an action is already being applied further
		// up the stack.
		PlayReceivedAction();
	}

	private void PlayReceivedAction()
	{
		if(playingAction != null)
		{
			return;
		}

		lock(actionListLock)
		{
			// The comparer returns 1 when a is smaller, so the list is ordered by descending id,
			// and walking it from the end applies ascending ids. Example: ids 5, 3, 7 sort to 7,
			// 5, 3 and are applied as 3, 5, 7; RemoveAt(i) only shifts entries that were already
			// visited.
			actionList.Sort((CommonGameActionState a, CommonGameActionState b) =>
				{
				if (a.UniqueId < b.UniqueId)
				{
					return 1;
				}
				else
				{
					return -1;
				}
			});
			for(int i=actionList.Count-1; i>=0; i--)
			{
				playingAction = actionList[i];
				// False only for MissingPreviouslyAction, which keeps the action queued to be
				// retried on a later pass.
				bool removing = ApplyReceivedPlayAction(playingAction);
				if(removing == true)
				{
					actionList.RemoveAt(i);
				}
				playingAction = null;
			}
		}
	}

	bool ApplyReceivedPlayAction(CommonGameActionState action)
	{
		var applyActionResult = ActionContext.ApplyGameAction(action, gameState);
		// A played action, including the one that ends the game, is broadcast to every connection
		// before the follow-up is decided.
		if (applyActionResult == ActionContext.ApplyActionResult.NoError ||
			applyActionResult == ActionContext.ApplyActionResult.GameEnded)
		{
			foreach(var connection in playerConnections.Values)
			{
				connection.Transport.SendPlayerActionPlayed(gameState, action);
			}

			// A context switch is scheduled only after a normal result; otherwise the next update
			// waits for another received action or mark.
			if(applyActionResult == ActionContext.ApplyActionResult.NoError && ActionContext.ShouldSwitchContext(gameState))
			{
				MarkUpdateGameLogic();
			}
			else if(applyActionResult == ActionContext.ApplyActionResult.GameEnded)
			{
				FinishGame();
			}
		}
		else if(applyActionResult == ActionContext.ApplyActionResult.MissingPreviouslyAction)
		{
			return false;
		}
		else
		{
		    Log("Invalid/Obsolete Game action received [" + action.UniqueId + "]: " + action.ToString());
		    Debug.LogWarning("---- Sync Lookup : Invalid/Obsolete action : " + action.UniqueId + " --- context " + gameState.ContextState.CurrentContextId.ToString() + " --- " + action.ToString());
		}
		// Invalid or obsolete actions also return true, so they leave the queue after being
		// logged.
		return true;
	}

	private void FinishGame()
	{
		// Set before notifying, so any update reached from here returns early.
		GameFinished = true;
		foreach(var connection in playerConnections.Values)
		{
			connection.Transport.SendGameFinished();
		}
	}

	private void PlayAndDispatchActions()
	{
		// Only one branch runs per update, in the order system actions, automatic player actions,
		// player actions; the first two mark another update so the loop goes on until player input
		// is needed.
		if(ActionContext.HasSystemActions(gameState) == true)
		{
			List<CommonGameActionState> playedActions = new List<CommonGameActionState>();
			var lastPlayedResult = ActionContext.PlaySystemActions(gameState, ref playedActions);
			foreach (var connection in playerConnections.Values)
			{
				connection.Transport.SendSystemActionsPlayed(gameState, playedActions);
			}
			LogPlayedActions(playedActions);

			// Any result other than NoError from the last played action ends the game.
			if(lastPlayedResult == ActionContext.ApplyActionResult.NoError)
			{
				MarkUpdateGameLogic();
			}
			else
			{
				FinishGame();
			}
		}
		else if(ActionContext.HasAutomaticPlayerActions(gameState) == true)
		{
			List<CommonGameActionState> playedActions = new List<CommonGameActionState>();
			var lastPlayedResult = ActionContext.PlayAutomaticPlayerActions(gameState, ref playedActions);
			foreach (var connection in playerConnections.Values)
			{
				connection.Transport.SendAutomaticPlayerActionsPlayed(gameState, playedActions);
			}
			LogPlayedActions(playedActions);

			if(lastPlayedResult == ActionContext.ApplyActionResult.NoError)
			{
				MarkUpdateGameLogic();
			}
			else
			{
				FinishGame();
			}
		}
		else if(ActionContext.HasPlayerActions(gameState) == true)
		{
			DispatchPlayerActions();
		}

		LogHints(gameState);
		// Hints are cleared after every pass, so each hint lives only for the update that produced
		// it.
		RemoveHints(gameState);
	}

	void RemoveHints(CommonGameState gameState)
	{
		if(null != gameState.ContextState.Hints)
		{
			gameState.ContextState.Hints.Hints.Clear();
		}
	}

	private void DispatchPlayerActions()
	{
		// Grouped by player id; the indexer below needs a connection for every such id, which
		// Start checks before the first update.
		var groupedActions = ActionContext.GetPlayerActions(gameState);
		foreach(var playerActions in groupedActions)
		{
			LogSendActions(playerActions.Value);
			playerConnections[playerActions.Key].Transport.SendNewAvailableActions(playerActions.Value);
		}

		// Send actions from all players. This is needed for remote player representation.
		// As additional information the slotIdx to the real player controller
		foreach (var otherPlayer in gameState.CommonPlayerStates)
		{
			var slotIdx = otherPlayer.SlotIdx;
			// Every player receives the whole grouping, not only its own actions.
			playerConnections[otherPlayer.Id].Transport.SendNewAvailableActionsForAllPlayers(groupedActions);
		}
	}

	public void LinkPlayerConnection(PlayerConnection connection)
	{
		// Players are matched by CommunicationId, and the first match decides: an already linked
		// id is left as it is.
		foreach(var playerState in gameState.CommonPlayerStates)
		{
			if(playerState.CommunicationId.Equals(connection.CommunicationId))
			{
				if(playerConnections.ContainsKey(playerState.Id) == false)
				{
					playerConnections.Add(playerState.Id, connection);
					connection.Transport.OnReceivePlayAction += OnReceivePlayAction;
				}
				return; // already attached this player
			}
		}

		// reaching here means that no player controller is available for the AIControlled player
		// take first available Controller
		if(connection.PlayerController.GetType()==typeof(CyrevioAIPlayerController))
		{
			foreach(var playerState in gameState.CommonPlayerStates)
			{
				if(playerConnections.ContainsKey(playerState.Id) == false)
				{
					playerConnections.Add(playerState.Id, connection);
					connection.Transport.OnReceivePlayAction += OnReceivePlayAction;
					UnityEngine.Debug.LogWarning("Replacing player with name " + playerState.CommunicationId + " with ai player with name " + connection.CommunicationId);
					return;
				}
			}
		}
	}

	public void RemovePlayerConnection(int playerId)
	{
		PlayerConnection connection = null;
		// Unknown ids are ignored, so removing twice does nothing.
		if(playerConnections.TryGetValue(playerId, out connection))
		{
			playerConnections.Remove(playerId);
			connection.Transport.OnReceivePlayAction -= OnReceivePlayAction;
			connection.UnregisterFromPlayerController();
		}
	}

	public PlayerConnection GetPlayerConnection(int playerId)
	{
		// Throws KeyNotFoundException when the player has no linked connection.
		return playerConnections[playerId];
	}

	private bool AllPlayerConnected()
	{
		foreach(var player in gameState.CommonPlayerStates)
		{
			if(playerConnections.ContainsKey(player.Id) == false)
			{
				return false;
			}
		}
		return true;
	}

	private void Log(string message)
	{
		// Messages are dropped when logging is off or no handler is attached.
		if(EnableLogging && OnLog != null)
		{
			OnLog(message);
		}
	}

	private void LogPlayedActions(List<CommonGameActionState> actions)
	{
		foreach(var action in actions)
		{
			Log("Played action [" + action.UniqueId + "]: " + action.ToString());
		}
	}

	private void LogSendActions(List<CommonGameActionState> actions)
	{
		foreach(var action in actions)
		{
			Log("Send action to player [" + action.UniqueId + "]: " + action.ToString());
		}
	}
	
	private void LogHints(CommonGameState gameState)
	{
		if (null != gameState.ContextState.Hints)
		{
		}
	}
}
}
