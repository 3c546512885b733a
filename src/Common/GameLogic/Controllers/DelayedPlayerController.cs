/*
 * Turns each controller callback into a DelayedControllerEvent and queues it in arrival order, so
 * notifications can be handled later instead of at once. Each event records the call type, the
 * controller's GameState, a player id and the call's arguments. A consumer reads the head with
 * NextDelayedEvent, checks IsWaiting and ShouldPopCurrentDelayedEvent, and calls
 * PopCurrentDelayedEvent once the head reports it is dispatched. Only the head is ever inspected,
 * so events behind it stay untouched until it is removed.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;

namespace Common.GameLogic.Controllers {
	public class DelayedPlayerController : PlayerController {

		public DelayedPlayerController() {
			DelayedEvents = new Queue<DelayedControllerEvent>();
		}

		/// <summary>
		/// FIFO store shared by every callback; it is created once in the constructor and the
		/// private setter keeps callers from replacing it, though they can still enqueue and
		/// dequeue.
		/// </summary>
		public Queue<DelayedControllerEvent> DelayedEvents { get; private set; }

		/// <summary>
		/// False on an empty queue; otherwise the answer depends on the head event alone.
		/// </summary>
		public bool IsWaiting() {
			if (DelayedEvents.Count > 0) { return DelayedEvents.Peek().IsWaiting();}
			return false;
		}
		
		/// <summary>
		/// The count check runs first so Peek never throws on an empty queue.
		/// </summary>
		public bool ShouldPopCurrentDelayedEvent() {
			return DelayedEvents.Count > 0 && DelayedEvents.Peek().IsDispatched();
		}

		public void PopCurrentDelayedEvent() {
			if (DelayedEvents.Count > 0) { DelayedEvents.Dequeue();}
		}

		/// <summary>
		/// Returns null rather than throwing when nothing is queued.
		/// </summary>
		public DelayedControllerEvent NextDelayedEvent() {
			if (DelayedEvents.Count > 0) { return DelayedEvents.Peek();}
			return null;
		}

		public override void OnReceiveStart(CommonGameState gameState, int playerId) {
			DelayedEvents.Enqueue(new DelayedControllerEvent(DelayedControllerEvent.CallType.OnReceiveStart, GameState, PlayerId));
		}

		public override void OnReceiveGameFinished() {
			DelayedEvents.Enqueue(new DelayedControllerEvent(DelayedControllerEvent.CallType.OnReceiveGameFinished, GameState, PlayerId));
		}

		public override void OnReceiveSystemActionsPlayed(List<CommonGameActionState> actions) {	
			DelayedEvents.Enqueue(new DelayedControllerEvent(DelayedControllerEvent.CallType.OnReceiveSystemActionsPlayed, GameState, PlayerId, actions));
		}

		public override void OnReceiveAutomaticPlayerActionsPlayed(List<CommonGameActionState> actions){
			DelayedEvents.Enqueue(new DelayedControllerEvent(DelayedControllerEvent.CallType.OnReceiveAutomaticPlayerActionsPlayed, GameState, PlayerId, actions));
		}

		public override void OnReceivePlayerActionPlayed (CommonGameActionState action){
			DelayedEvents.Enqueue(new DelayedControllerEvent(DelayedControllerEvent.CallType.OnReceivePlayerActionPlayed, GameState, PlayerId, action));
		}

		public override void OnReceiveNewAvailableActionsForAllPlayersInternal (Dictionary<int,List<CommonGameActionState>> actionsDict){

			// Adds one event per player key, in the dictionary's enumeration order, each tagged
			// with that key rather than this controller's PlayerId; an empty dictionary adds
			// nothing.
			foreach (var pid in actionsDict.Keys) {
				var actions = actionsDict [pid];
				DelayedEvents.Enqueue(new DelayedControllerEvent(DelayedControllerEvent.CallType.OnReceiveAllPlayersAvailableActions, GameState, pid, actions));
			}
		}

		public override void OnReceiveNewAvailableActions(List<CommonGameActionState> actions){
			DelayedEvents.Enqueue(new DelayedControllerEvent(DelayedControllerEvent.CallType.OnReceiveNewAvailableActions, GameState, PlayerId, actions));
		}


		public override void OnReceiveClearAvailableActions(){
			DelayedEvents.Enqueue(new DelayedControllerEvent(DelayedControllerEvent.CallType.OnReceiveClearAvailableActions, GameState, PlayerId));
		}

		public override void OnReceiveActionContextSwitched (CommonContextId newContextId, CommonContextId previousContextId){
			DelayedEvents.Enqueue(new DelayedControllerEvent(DelayedControllerEvent.CallType.OnReceiveActionContextSwitched, GameState, PlayerId, newContextId, previousContextId));
		}

		/// <summary>
		/// Builds an event with a caller-chosen type but does not enqueue it; the caller decides
		/// what to do with it.
		/// </summary>
		public DelayedControllerEvent CreateCustomActionEvent(List<CommonGameActionState> actions, DelayedControllerEvent.CallType type){
			return new DelayedControllerEvent(type, GameState, PlayerId, actions);
		}
	}
}
