/*
 * Carries one controller callback: its kind, a copy of the game state, the player id, and the
 * actions or context ids that the callback needs. The set of waiters and the dispatched flag are
 * the state the dispatcher checks before it moves on to the next event.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;

namespace Common.GameLogic.Controllers {
	/// <summary>
	/// One PlayerController callback, queued by the DelayedPlayerController and dispatched by the UnityPlayerController.
	/// A handler that animates the event calls Wait(this) and Release(this) when it is done;
	/// the next event is dispatched once the dispatched event has no one waiting for it.
	/// </summary>
	public class DelayedControllerEvent {

		public enum CallType {
			OnReceiveStart,
			OnReceiveGameFinished,
			OnReceiveSystemActionsPlayed,
			OnReceiveAutomaticPlayerActionsPlayed,
			OnReceivePlayerActionPlayed,
			OnReceiveNewAvailableActions,
			OnReceiveAllPlayersAvailableActions,
			OnReceiveClearAvailableActions,
			OnReceiveActionContextSwitched,
			OnReceivePlayableActions
		}

		/// <summary>
		/// A set, so a waiter that calls Wait twice is counted once and a single Release frees it;
		/// releasing an object that never waited does nothing.
		/// </summary>
		private readonly HashSet<object> waiting = new HashSet<object>();
		private bool dispatched;

		public DelayedControllerEvent(CallType type, CommonGameState gameState, int playerId) {
			Type = type;
			// Stores the result of Copy() instead of the passed object; a null gameState throws
			// here.
			GameState = gameState.Copy();
			PlayerId = playerId;
		}

		/// <summary>
		/// Each overload fills only its own extra members, and the others stay null.
		/// </summary>
		public DelayedControllerEvent(CallType type, CommonGameState gameState, int playerId, List<CommonGameActionState> actions)
			: this(type, gameState, playerId) {
			Actions = actions;
		}

		public DelayedControllerEvent(CallType type, CommonGameState gameState, int playerId, CommonGameActionState action)
			: this(type, gameState, playerId) {
			Action = action;
		}

		public DelayedControllerEvent(CallType type, CommonGameState gameState, int playerId, CommonContextId newContextId, CommonContextId previousContextId)
			: this(type, gameState, playerId) {
			NewContextId = newContextId;
			PreviousContextId = previousContextId;
		}

		public CallType Type { get; private set; }
		public CommonGameState GameState { get; private set; }
		public int PlayerId { get; private set; }
		public CommonGameActionState Action { get; private set; }
		public List<CommonGameActionState> Actions { get; private set; }
		public CommonContextId NewContextId { get; private set; }
		public CommonContextId PreviousContextId { get; private set; }

		public Cyrevio.GameLogic.Model.CyrevioGameState CyrevioGameState { get { return GameState.CyrevioGameState; } }
		public Rivals.GameLogic.Model.RivalsGameState RivalsGameState { get { return GameState.RivalsGameState; } }
		/// <summary>
		/// These read the stored state by PlayerId, so PlayerId must be a valid index into the
		/// player list they use.
		/// </summary>
		public CommonPlayerState PlayerState { get { return GameState.CommonPlayerStates[PlayerId]; } }
		public Cyrevio.GameLogic.Model.CyrevioPlayerState CyrevioPlayerState { get { return CyrevioGameState.Player[PlayerId]; } }
		public Rivals.GameLogic.Model.RivalsPlayerState RivalsPlayerState { get { return RivalsGameState.PlayerState[PlayerId]; } }

		/// <summary>Holds the event for the waiter until it calls Release.</summary>
		public void Wait(object waiter) {
			waiting.Add(waiter);
		}

		public void Release(object waiter) {
			waiting.Remove(waiter);
		}

		public bool IsWaiting() {
			return waiting.Count > 0;
		}

		/// <summary>
		/// The flag is never reset to false. Once an event is dispatched and IsWaiting is false,
		/// the next event can go.
		/// </summary>
		public void MarkAsDispatched() {
			dispatched = true;
		}

		public bool IsDispatched() {
			return dispatched;
		}
	}
}
