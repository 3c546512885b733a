/*
 * Turns a queue of delayed controller events into callbacks for scene objects. Each Update asks
 * the DelayedPlayerController for its next event while the controller is not waiting, marks that
 * event dispatched, and routes it by its CallType to registries of delegates. Every registry is
 * keyed by subscriber object, and some are also keyed by action id. Objects subscribe through the
 * When... methods and leave through RemoveSubscriptions. Callbacks about availability and
 * playability are filtered by the set assigned to AvailableGameActionsIds.
 * CreateAndSetDelayedPlayerController must run before events flow, and Awake publishes the
 * component as Instance and clears the registries named in RemoveAllSubscriptions.
 */
using System.Collections.Generic;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using UnityEngine;

namespace Common.GameLogic.Unity
{
    /// <summary>
    /// Acts as a per-scene hub. Game code feeds it through PlayerController, and view objects
    /// listen through the When... methods with themselves as the key, so they can later be removed
    /// by that same key.
    /// </summary>
    public class UnityPlayerController : UnityGameBase.GameComponent<GameRoot>
    {
        /// <summary>
        /// Action ids whose availability-style callbacks are delivered: available, list available,
        /// not available, available and playable, and not playable. It starts empty, so those
        /// callbacks stay silent until a set is assigned through AvailableGameActionsIds. Start,
        /// finish, played, context-switch and any-action callbacks ignore it.
        /// </summary>
        private HashSet<CommonActionId> enabledGameActionsIds = new HashSet<CommonActionId>();
        /// <summary>
        /// True from the moment a queued event is dispatched until the controller is next seen not
        /// waiting or a synthetic playable-actions event is sent. As a result, at most one
        /// synthetic event follows each dispatched event.
        /// </summary>
        private bool userWaitForActionFinish;

        /// <summary>
        /// Set when a game-finished event is dispatched and cleared again in Awake.
        /// SaveCurrentGameState does nothing while it is true.
        /// </summary>
        private bool gameIsFinished;
        /// <summary>
        /// While true, UpdateDelayedEvents returns at once, so no event is popped, fetched or
        /// dispatched and no synthetic event is sent.
        /// </summary>
        private bool paused = false;

        private float timeLeft = .5f;

        public Communication.PlayerConnectionTransport LocalTransport;

        public event System.Action<int, List<CommonGameActionState>> OnNewActionsAvailable;

        /// <summary>
        /// Each registry maps one subscriber object to one delegate. Dictionary.Add throws
        /// ArgumentException if the same object subscribes twice to the same registry, so remove
        /// the old subscription before subscribing again.
        /// </summary>
        private readonly Dictionary<object, StartDelegate> StartDelegates = new Dictionary<object, StartDelegate>();

        private readonly Dictionary<object, FinishedDelegate> FinishedDelegates = new Dictionary<object, FinishedDelegate>();

        private readonly Dictionary<object, GameActionDelegate> AnyActionPlayedDelegates = new Dictionary<object, GameActionDelegate>();

        private readonly Dictionary<object, GameActionDelegate> AnyActionForPlayerPlayedDelegates = new Dictionary<object, GameActionDelegate>();

        /// <summary>
        /// Per-action-id registry: the outer key is the action id, and the inner dictionary maps
        /// subscriber objects to delegates, so one object may hold one delegate per action id.
        /// Inner dictionaries are created on first subscription and stay in place after their last
        /// subscriber is removed.
        /// </summary>
        private readonly Dictionary<CommonActionId, Dictionary<object, GameActionDelegate>> ActionPlayedDelegates =
            new Dictionary<CommonActionId, Dictionary<object, GameActionDelegate>>();

        private readonly Dictionary<CommonActionId, Dictionary<object, GameActionDelegate>> ActionForPlayerPlayedDelegates =
            new Dictionary<CommonActionId, Dictionary<object, GameActionDelegate>>();

        private readonly Dictionary<CommonActionId, Dictionary<object, GameActionDelegate>> ActionAvailableDelegates =
            new Dictionary<CommonActionId, Dictionary<object, GameActionDelegate>>();

        private readonly Dictionary<CommonActionId, Dictionary<object, ListOfActionsAvailableDelegate>> ListOfActionsAvailableDelegates =
            new Dictionary<CommonActionId, Dictionary<object, ListOfActionsAvailableDelegate>>();

        private readonly Dictionary<CommonActionId, Dictionary<object, GameActionDelegate>> ActionNotAvailableDelegates =
            new Dictionary<CommonActionId, Dictionary<object, GameActionDelegate>>();

        private readonly Dictionary<CommonActionId, Dictionary<object, GameActionDelegate>> ActionAvailableAndPlayableDelegates =
            new Dictionary<CommonActionId, Dictionary<object, GameActionDelegate>>();

        private readonly Dictionary<CommonActionId, Dictionary<object, GameActionDelegate>> ActionNotPlayableDelegates =
            new Dictionary<CommonActionId, Dictionary<object, GameActionDelegate>>();

        private readonly Dictionary<object, ContextSwitchedDelegate> ContextSwitchedDelegates = new Dictionary<object, ContextSwitchedDelegate>();
        private readonly Dictionary<object, GameActionsDelegate> AnyActionForAllPlayersAvailableDelegates = new Dictionary<object, GameActionsDelegate>();

        private readonly Dictionary<object, GameActionsDelegate> AnyActionAvailableDelegates = new Dictionary<object, GameActionsDelegate>();


        public delegate void StartDelegate(DelayedControllerEvent delayedEvent);

        public delegate void FinishedDelegate(DelayedControllerEvent delayedEvent);

        /// <summary>
        /// Played and availability callbacks receive one action state plus the event it came from.
        /// For not-available and not-playable callbacks, the state is one made by
        /// CommonGameActionState.CreateEmpty with only its action id assigned.
        /// </summary>
        public delegate void GameActionDelegate(CommonGameActionState state, DelayedControllerEvent delayedEvent);

        public delegate void GameActionsDelegate(List<CommonGameActionState> states, DelayedControllerEvent delayedEvent);
        public delegate void ListOfActionsAvailableDelegate(List<CommonGameActionState> actions, DelayedControllerEvent delayedEvent);

        public delegate void ContextSwitchedDelegate(CommonContextId newContextId, CommonContextId previousContextId, DelayedControllerEvent delayedEvent);

        /// <summary>
        /// Set by Awake and cleared by OnDestroy. With several instances, the one that woke last is
        /// published, and destroying any instance clears it.
        /// </summary>
        public static UnityPlayerController Instance { get; protected set; }

        /// <summary>
        /// Source of delayed events and target of PlayAction. It is null until
        /// CreateAndSetDelayedPlayerController runs, and UpdateDelayedEvents and PlayAction do
        /// nothing while it is null.
        /// </summary>
        public DelayedPlayerController PlayerController { get; private set; }


        /// <summary>
        /// Write-only setter that replaces the filter set itself rather than merging into it. The
        /// new set takes effect from the next dispatch.
        /// </summary>
        public HashSet<CommonActionId> AvailableGameActionsIds { set { enabledGameActionsIds = value; } }

        /// <summary>
        /// Creates a new DelayedPlayerController, stores it and returns it. A second call replaces
        /// the first, so events still queued in the earlier controller are no longer read by this
        /// component.
        /// </summary>
        public PlayerController CreateAndSetDelayedPlayerController()
        {
            PlayerController = new DelayedPlayerController();
            return PlayerController;
        }

        /// <summary>
        /// Called by Unity when the component loads. It publishes this instance, clears the
        /// registries listed in RemoveAllSubscriptions, and resets the finished flag so that saving
        /// works again.
        /// </summary>
        public void Awake()
        {
            Instance = this;
            RemoveAllSubscriptions();
            gameIsFinished = false;
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        /// <summary>
        /// Called by Unity each frame. Each call handles at most one queued event, or one synthetic
        /// playable-actions event, through UpdateDelayedEvents.
        /// </summary>
        public void Update()
        {
            timeLeft -= Time.deltaTime;
            UpdateDelayedEvents();
            timeLeft = .5f;
        }

        /// <summary>
        /// Drives the queue without waiting for frames: it keeps calling Update while
        /// NextDelayedEvent still returns an event. The loop therefore ends only once Update has
        /// popped everything the controller would hand out.
        /// </summary>
        public void TestingUpdate()
        {
            while (PlayerController.NextDelayedEvent() != null)
            {
                Update();
            }
        }

        /// <summary>
        /// Pause and ContinueAfterPause only toggle the flag read by UpdateDelayedEvents. While it
        /// is set, events are neither dispatched nor popped.
        /// </summary>
        public void Pause()
        {
            paused = true;
        }
        public void ContinueAfterPause()
        {
            paused = false;
        }

        /// <summary>
        /// Reads PlayerController without a null check, so call it only after
        /// CreateAndSetDelayedPlayerController.
        /// </summary>
        public bool IsWaiting()
        {
            return PlayerController.IsWaiting();
        }

        /// <summary>
        /// Two-state step. When the controller is not waiting, it pops the finished event if the
        /// controller asks for that, then fetches and dispatches the next one. When the controller
        /// is waiting and the last step dispatched an event, it sends one synthetic
        /// playable-actions event instead. Any other waiting frame does nothing.
        /// </summary>
        private void UpdateDelayedEvents()
        {
            if (paused)
                return;
            if (PlayerController == null)
                return;
            if (!PlayerController.IsWaiting())
            {
                // Cleared first so that, when the queue turns out to be empty, a later waiting
                // period does not trigger a synthetic event.
                userWaitForActionFinish = false;
                // Popping comes before fetching, so the next event is requested only after the
                // current one has been removed when ShouldPopCurrentDelayedEvent allows it.
                if (PlayerController.ShouldPopCurrentDelayedEvent())
                    PlayerController.PopCurrentDelayedEvent();
                var newEvent = PlayerController.NextDelayedEvent();
                if (newEvent != null)
                {
                    DispatchDelayedEvent(newEvent);
                    // Set after the callbacks have run, so if the controller is waiting on the
                    // next frame, that frame sends the playable-actions event.
                    userWaitForActionFinish = true;
                }
            }
            else if (userWaitForActionFinish)
            {
                // Reached only on a waiting frame directly after a dispatch.
                // GeneratePlayableActions clears the flag, so the next waiting frame does nothing.
                var actionEvent = GeneratePlayableActions();
                DispatchDelayedEvent(actionEvent);
            }
        }

        /// <summary>
        /// Builds an OnReceivePlayableActions event with an empty action list. When dispatched,
        /// that list matches no id, so available-and-playable subscribers get nothing, while each
        /// not-playable subscriber whose id is enabled gets an empty state. Example: not-playable
        /// subscriptions for A and B with enabled set {A} give one call for A and none for B.
        /// </summary>
        private DelayedControllerEvent GeneratePlayableActions()
        {
            userWaitForActionFinish = false;
            var actionsList = new List<CommonGameActionState>();

            return PlayerController.CreateCustomActionEvent(actionsList, DelayedControllerEvent.CallType.OnReceivePlayableActions);
        }

        private void DispatchDelayedEvent(DelayedControllerEvent delayedEvent)
        {
            // Marked before any callback runs, so a callback that inspects the event already sees
            // it as dispatched.
            delayedEvent.MarkAsDispatched();
            // Dispatchers run in the listed order per type, so callbacks for earlier registries
            // see nothing done by later ones. An event whose type has no case here is still marked
            // dispatched but reaches no subscriber.
            switch (delayedEvent.Type)
            {
                case DelayedControllerEvent.CallType.OnReceiveStart:
                    DispatchStartDelegates(delayedEvent);
                    break;
                case DelayedControllerEvent.CallType.OnReceiveGameFinished:
                    DispatchFinishedDelegates(delayedEvent);
                    break;
                // The three played types run the same four dispatchers in the same order: any
                // action, any action for the event's player, per id, and per id for the event's
                // player.
                case DelayedControllerEvent.CallType.OnReceiveSystemActionsPlayed:
                    DispatchAnyActionPlayedDelegates(delayedEvent);
                    DispatchAnyActionForPlayerPlayedDelegates(delayedEvent);
                    DispatchActionPlayedDelegates(delayedEvent);
                    DispatchActionForPlayerPlayedDelegates(delayedEvent);
                    break;
                case DelayedControllerEvent.CallType.OnReceiveAutomaticPlayerActionsPlayed:
                    DispatchAnyActionPlayedDelegates(delayedEvent);
                    DispatchAnyActionForPlayerPlayedDelegates(delayedEvent);
                    DispatchActionPlayedDelegates(delayedEvent);
                    DispatchActionForPlayerPlayedDelegates(delayedEvent);
                    break;
                case DelayedControllerEvent.CallType.OnReceivePlayerActionPlayed:
                    DispatchAnyActionPlayedDelegates(delayedEvent);
                    DispatchAnyActionForPlayerPlayedDelegates(delayedEvent);
                    DispatchActionPlayedDelegates(delayedEvent);
                    DispatchActionForPlayerPlayedDelegates(delayedEvent);
                    break;
                // Order for new available actions: per-id available, grouped lists, ids missing
                // from the list reported as not available, the whole list, per-id available and
                // playable, then ids missing from the list reported as not playable.
                case DelayedControllerEvent.CallType.OnReceiveNewAvailableActions:
                    DispatchActionAvailableDelegates(delayedEvent);
                    DispatchListOfActionsAvailableDelegates(delayedEvent);
                    DispatchAnyActionNotAvailableDelegates(delayedEvent);
                    DispatchAnyActionAvailableDelegates(delayedEvent);
                    DispatchActionAvailableAndPlayableDelegates(delayedEvent);
                    DispatchAnyActionNotPlayableDelegates(delayedEvent);
                    break;
                // After the context-switch callbacks, subscribed ids missing from the event's
                // Actions get not-available and not-playable calls. If Actions is null, every
                // subscribed id that is in the enabled set gets these calls.
                case DelayedControllerEvent.CallType.OnReceiveActionContextSwitched:
                    DispatchContextSwitchedDelegates(delayedEvent);
                    DispatchAnyActionNotAvailableDelegates(delayedEvent);
                    DispatchAnyActionNotPlayableDelegates(delayedEvent);
                    break;
                // Used both for real playable-actions events and for the synthetic one built by
                // GeneratePlayableActions.
                case DelayedControllerEvent.CallType.OnReceivePlayableActions:
                    DispatchActionAvailableAndPlayableDelegates(delayedEvent);
                    DispatchAnyActionNotPlayableDelegates(delayedEvent);
                    break;
                case DelayedControllerEvent.CallType.OnReceiveAllPlayersAvailableActions:
                    DispatchActionsForAllPlayersAvailable(delayedEvent);
                    break;
            }
        }

        /// <summary>
        /// Does nothing when Actions is null. Otherwise each all-players subscriber receives the
        /// full list once, with no enabled-id filtering.
        /// </summary>
        private void DispatchActionsForAllPlayersAvailable(DelayedControllerEvent delayedEvent)
        {
            if (delayedEvent.Actions != null)
            {
                foreach (var kvp in AnyActionForAllPlayersAvailableDelegates)
                {
                    kvp.Value(delayedEvent.Actions, delayedEvent);
                }
            }
        }

        /// <summary>
        /// Silently ignored until a controller has been created.
        /// </summary>
        public void PlayAction(CommonGameActionState action)
        {
            if (PlayerController != null)
                PlayerController.PlayAction(action);
        }

        /// <summary>
        /// Removes the object from each of the fourteen registries, including every action id in
        /// the nested ones. Objects that never subscribed are passed over without error. Call this
        /// before the subscriber is destroyed, since the registries keep its delegates.
        /// </summary>
        public void RemoveSubscriptions(object gameObject)
        {
            RemoveSubscriptionStart(gameObject);
            RemoveSubscriptionFinished(gameObject);
            RemoveSubscriptionAnyActionPlayed(gameObject);
            RemoveSubscriptionAnyActionForPlayerPlayed(gameObject);
            RemoveSubscriptionActionPlayed(gameObject);
            RemoveSubscriptionActionForPlayerPlayed(gameObject);
            RemoveSubscriptionActionAvailable(gameObject);
            RemoveSubscriptionAnyActionsAvailable(gameObject);
            RemoveSubscriptionAnyActionNotAvailable(gameObject);
            RemoveSubscriptionActionAvailableAndPlayable(gameObject);
            RemoveSubscriptionAnyActionNotPlayable(gameObject);
            RemoveSubscriptionContextSwitched(gameObject);
            RemoveSubscriptionAnyActionAvailable(gameObject);
            RemoveSubscriptionAnyActionForAllPlayersAvailable(gameObject);
        }

        /// <summary>
        /// Clears whole outer dictionaries, so the per-id inner dictionaries in the nested
        /// registries are dropped as well.
        /// </summary>
        private void RemoveAllSubscriptions()
        {
            StartDelegates.Clear();
            FinishedDelegates.Clear();
            AnyActionPlayedDelegates.Clear();
            AnyActionForPlayerPlayedDelegates.Clear();
            ActionPlayedDelegates.Clear();
            ActionForPlayerPlayedDelegates.Clear();
            ActionAvailableDelegates.Clear();
            ListOfActionsAvailableDelegates.Clear();
            ActionNotAvailableDelegates.Clear();
            ActionAvailableAndPlayableDelegates.Clear();
            ActionNotPlayableDelegates.Clear();
            ContextSwitchedDelegates.Clear();
        }

        #region GameStart

        /// <summary>
        /// Invokes when game is started.
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="del"></param>
        public void WhenGameStarted(object gameObject, StartDelegate del)
        {
            StartDelegates.Add(gameObject, del);
        }

        /// <summary>
        /// Callbacks run in dictionary enumeration order. Subscribing to or removing from this
        /// registry inside a callback throws InvalidOperationException, because Dictionary forbids
        /// changes during foreach; the same holds for every dispatcher below.
        /// </summary>
        private void DispatchStartDelegates(DelayedControllerEvent delayedEvent)
        {
            foreach (var kvp in StartDelegates)
            {
                kvp.Value(delayedEvent);
            }
        }

        private void RemoveSubscriptionStart(object gameObject)
        {
            if (StartDelegates.ContainsKey(gameObject))
                StartDelegates.Remove(gameObject);
        }
        #endregion

        #region GameFinished

        /// <summary>
        /// Invokes when game is finished.
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="del"></param>
        public void WhenGameFinished(object gameObject, FinishedDelegate del)
        {
            FinishedDelegates.Add(gameObject, del);
        }

        private void DispatchFinishedDelegates(DelayedControllerEvent delayedEvent)
        {
            // Set before the callbacks run, so a finished callback that calls SaveCurrentGameState
            // saves nothing.
            gameIsFinished = true;
            foreach (var kvp in FinishedDelegates)
            {
                kvp.Value(delayedEvent);
            }
        }

        private void RemoveSubscriptionFinished(object gameObject)
        {
            if (FinishedDelegates.ContainsKey(gameObject))
                FinishedDelegates.Remove(gameObject);
        }

        #endregion

        #region AnyActionPlayed

        /// <summary>
        /// Invokes when any action is played.
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="del"></param>
        public void WhenAnyActionPlayed(object gameObject, GameActionDelegate del)
        {
            AnyActionPlayedDelegates.Add(gameObject, del);
        }

        /// <summary>
        /// Handles both event shapes. If both a single Action and an Actions list are set, the
        /// single action is reported first and then each list entry, with every subscriber called
        /// once per action. Example: Action X with Actions [Y, Z] gives three calls per subscriber.
        /// </summary>
        private void DispatchAnyActionPlayedDelegates(DelayedControllerEvent delayedEvent)
        {
            if (delayedEvent.Action != null)
            {
                DispatchAnyActionPlayedDelegate(delayedEvent.Action, delayedEvent);
            }
            if (delayedEvent.Actions != null)
            {
                foreach (var action in delayedEvent.Actions)
                {
                    DispatchAnyActionPlayedDelegate(action, delayedEvent);
                }
            }
        }

        private void DispatchAnyActionPlayedDelegate(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            foreach (var kvp in AnyActionPlayedDelegates)
            {
                kvp.Value(action, delayedEvent);
            }
        }

        private void RemoveSubscriptionAnyActionPlayed(object gameObject)
        {
            if (AnyActionPlayedDelegates.ContainsKey(gameObject))
                AnyActionPlayedDelegates.Remove(gameObject);
        }
        #endregion

        #region AnyActionForLocalPlayerPlayed

        /// <summary>
        /// Invokes when any action is played for local player.
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="del"></param>
        public void WhenAnyActionForLocalPlayerPlayed(object gameObject, GameActionDelegate del)
        {
            AnyActionForPlayerPlayedDelegates.Add(gameObject, del);
        }

        private void DispatchAnyActionForPlayerPlayedDelegates(DelayedControllerEvent delayedEvent)
        {
            if (delayedEvent.Action != null)
            {
                DispatchAnyActionForPlayerPlayedDelegate(delayedEvent.Action, delayedEvent);
            }
            if (delayedEvent.Actions != null)
            {
                foreach (var action in delayedEvent.Actions)
                {
                    DispatchAnyActionForPlayerPlayedDelegate(action, delayedEvent);
                }
            }
        }

        private void DispatchAnyActionForPlayerPlayedDelegate(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Only actions whose PlayerId equals the event's PlayerId reach these subscribers. An
            // action with a null PlayerId never matches, even when the event's PlayerId is null
            // too.
            if (action.PlayerId == delayedEvent.PlayerId && action.PlayerId != null)
            {
                foreach (var kvp in AnyActionForPlayerPlayedDelegates)
                {
                    kvp.Value(action, delayedEvent);
                }
            }
        }

        private void RemoveSubscriptionAnyActionForPlayerPlayed(object gameObject)
        {
            if (AnyActionForPlayerPlayedDelegates.ContainsKey(gameObject))
                AnyActionForPlayerPlayedDelegates.Remove(gameObject);
        }
        #endregion

        #region ActionPlayed

        /// <summary>
        /// Invokes when action with id actionId is played.
        /// </summary>
        /// <param name="actionId"></param>
        /// <param name="gameObject"></param>
        /// <param name="del"></param>
        public void WhenActionPlayed(CommonActionId actionId, object gameObject, GameActionDelegate del)
        {
            // Creates the inner dictionary the first time this action id is subscribed.
            if (!ActionPlayedDelegates.ContainsKey(actionId))
            {
                ActionPlayedDelegates.Add(actionId, new Dictionary<object, GameActionDelegate>());
            }

            ActionPlayedDelegates[actionId].Add(gameObject, del);
        }

        private void DispatchActionPlayedDelegates(DelayedControllerEvent delayedEvent)
        {
            if (delayedEvent.Action != null)
            {
                DispatchActionPlayedDelegate(delayedEvent.Action, delayedEvent);
            }
            if (delayedEvent.Actions != null)
            {
                foreach (var action in delayedEvent.Actions)
                {
                    DispatchActionPlayedDelegate(action, delayedEvent);
                }
            }
        }

        private void DispatchActionPlayedDelegate(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Subscribers are found by the action's CommonActionId, so actions whose id has no
            // subscribers are skipped. Played callbacks are not filtered by the enabled-id set.
            if (ActionPlayedDelegates.ContainsKey(action.CommonActionId))
            {
                foreach (var kvp in ActionPlayedDelegates[action.CommonActionId])
                {
                    kvp.Value(action, delayedEvent);
                }
            }
        }

        private void RemoveSubscriptionActionPlayed(object gameObject)
        {
            // Scans every action id, because one object may be subscribed under several of them.
            foreach (var kvp in ActionPlayedDelegates)
            {
                if (kvp.Value.ContainsKey(gameObject))
                    kvp.Value.Remove(gameObject);
            }
        }
        #endregion

        #region ActionForLocalPlayerPlayed

        /// <summary>
        /// Invokes when action with id actionId is played for local player.
        /// </summary>
        /// <param name="actionId"></param>
        /// <param name="gameObject"></param>
        /// <param name="del"></param>
        public void WhenActionForLocalPlayerPlayed(CommonActionId actionId, object gameObject, GameActionDelegate del)
        {
            if (!ActionForPlayerPlayedDelegates.ContainsKey(actionId))
            {
                ActionForPlayerPlayedDelegates.Add(actionId, new Dictionary<object, GameActionDelegate>());
            }

            ActionForPlayerPlayedDelegates[actionId].Add(gameObject, del);
        }

        private void DispatchActionForPlayerPlayedDelegates(DelayedControllerEvent delayedEvent)
        {
            if (delayedEvent.Action != null)
            {
                DispatchActionForPlayerPlayedDelegate(delayedEvent.Action, delayedEvent);
            }
            if (delayedEvent.Actions != null)
            {
                foreach (var action in delayedEvent.Actions)
                {
                    DispatchActionForPlayerPlayedDelegate(action, delayedEvent);
                }
            }
        }

        private void DispatchActionForPlayerPlayedDelegate(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Combines the same-player test with the id lookup. A matching id from another player,
            // or with a null PlayerId, produces no call.
            if (action.PlayerId == delayedEvent.PlayerId &&
                action.PlayerId != null &&
                ActionForPlayerPlayedDelegates.ContainsKey(action.CommonActionId))
            {
                foreach (var kvp in ActionForPlayerPlayedDelegates[action.CommonActionId])
                {
                    kvp.Value(action, delayedEvent);
                }
            }
        }


        private void RemoveSubscriptionActionForPlayerPlayed(object gameObject)
        {
            foreach (var kvp in ActionForPlayerPlayedDelegates)
            {
                if (kvp.Value.ContainsKey(gameObject))
                    kvp.Value.Remove(gameObject);
            }
        }
        #endregion

        #region ActionAvailable

        /// <summary>
        /// Invokes when action with id actionId is available. This invokes when we receive GameActionAvailableState with specified actionId.
        /// </summary>
        /// <param name="actionId"></param>
        /// <param name="gameObject"></param>
        /// <param name="del"></param>
        public void WhenActionIsAvailable(CommonActionId actionId, object gameObject, GameActionDelegate del)
        {
            if (!ActionAvailableDelegates.ContainsKey(actionId))
            {
                ActionAvailableDelegates.Add(actionId, new Dictionary<object, GameActionDelegate>());
            }

            ActionAvailableDelegates[actionId].Add(gameObject, del);
        }

        private void DispatchActionAvailableDelegates(DelayedControllerEvent delayedEvent)
        {
            if (delayedEvent.Actions != null)
            {
                foreach (var action in delayedEvent.Actions)
                {
                    DispatchActionAvailableDelegate(action, delayedEvent);
                }
            }
        }

        private void DispatchActionAvailableDelegate(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Ids outside the enabled set are dropped before subscribers are looked up.
            if (!enabledGameActionsIds.Contains(action.CommonActionId))
                return;

            if (ActionAvailableDelegates.ContainsKey(action.CommonActionId))
            {
                foreach (var kvp in ActionAvailableDelegates[action.CommonActionId])
                {
                    kvp.Value(action, delayedEvent);
                }
            }
        }

        private void RemoveSubscriptionActionAvailable(object gameObject)
        {
            foreach (var kvp in ActionAvailableDelegates)
            {
                if (kvp.Value.ContainsKey(gameObject))
                    kvp.Value.Remove(gameObject);
            }
        }
        #endregion

        #region ListOfActionsAvailable

        /// <summary>
        /// Invokes when action with id actionId is available. This invokes when we receive AnyGameActionAvailableState with specified actionId. It takes all the receiving actions.
        /// </summary>
        /// <param name="actionId"></param>
        /// <param name="gameObject"></param>
        /// <param name="del"></param>
        public void WhenListOfActionsIsAvailable(CommonActionId actionId, object gameObject, ListOfActionsAvailableDelegate del)
        {
            if (!ListOfActionsAvailableDelegates.ContainsKey(actionId))
            {
                ListOfActionsAvailableDelegates.Add(actionId, new Dictionary<object, ListOfActionsAvailableDelegate>());
            }

            ListOfActionsAvailableDelegates[actionId].Add(gameObject, del);
        }

        private void DispatchListOfActionsAvailableDelegates(DelayedControllerEvent delayedEvent)
        {
            // Groups the actions by CommonActionId, keeping their original order within each
            // group, then dispatches once per group. Example: [A1, B1, A2] becomes A: [A1, A2] and
            // B: [B1], so A's subscribers get one call with two items.
            if (delayedEvent.Actions != null)
            {
                var groupedActions = new Dictionary<CommonActionId, List<CommonGameActionState>>();
                foreach (var action in delayedEvent.Actions)
                {
                    if (!groupedActions.ContainsKey(action.CommonActionId))
                    {
                        groupedActions.Add(action.CommonActionId, new List<CommonGameActionState>());
                    }

                    groupedActions[action.CommonActionId].Add(action);
                }

                DispatchListOfActionsAvailableDelegate(groupedActions, delayedEvent);
            }
        }

        private void DispatchListOfActionsAvailableDelegate(Dictionary<CommonActionId, List<CommonGameActionState>> groupedActions, DelayedControllerEvent delayedEvent)
        {
            foreach (var kvpActionsType in groupedActions)
            {
                // Filtering happens per group, so a disabled id drops its whole list.
                if (!enabledGameActionsIds.Contains(kvpActionsType.Key))
                    continue;
                if (ListOfActionsAvailableDelegates.ContainsKey(kvpActionsType.Key))
                {
                    foreach (var kvp in ListOfActionsAvailableDelegates[kvpActionsType.Key])
                    {
                        kvp.Value(kvpActionsType.Value, delayedEvent);
                    }
                }
            }
        }

        private void RemoveSubscriptionAnyActionsAvailable(object gameObject)
        {
            foreach (var kvp in ListOfActionsAvailableDelegates)
            {
                if (kvp.Value.ContainsKey(gameObject))
                    kvp.Value.Remove(gameObject);
            }
        }
        #endregion

        #region ActionNotAvailable

        /// <summary>
        /// Invokes when action with id actionId is not available.
        /// </summary>
        /// <param name="actionId"></param>
        /// <param name="gameObject"></param>
        /// <param name="del"></param>
        public void WhenActionIsNotAvailable(CommonActionId actionId, object gameObject, GameActionDelegate del)
        {
            if (!ActionNotAvailableDelegates.ContainsKey(actionId))
            {
                ActionNotAvailableDelegates.Add(actionId, new Dictionary<object, GameActionDelegate>());
            }

            ActionNotAvailableDelegates[actionId].Add(gameObject, del);
        }

        /// <summary>
        /// Reports subscribed ids that are absent from the event. For each id key, it scans the
        /// event's Actions with Equals and builds an empty state when none matches. Example:
        /// subscriptions for A and B, actions [A, A, C] and enabled set {A, B} give one call for B,
        /// and none for A or C.
        /// </summary>
        private void DispatchAnyActionNotAvailableDelegates(DelayedControllerEvent delayedEvent)
        {
            if (delayedEvent.Actions != null)
            {
                foreach (var kvp in ActionNotAvailableDelegates)
                {
                    var wasActionFound = false;
                    foreach (var action in delayedEvent.Actions)
                    {
                        if (action.CommonActionId.Equals(kvp.Key))
                        {
                            wasActionFound = true;
                            break;
                        }
                    }

                    if (wasActionFound == false)
                    {
                        // A separate empty state is built for each missing id. The lookup in the
                        // per-id dispatcher finds subscribers only if the copied id compares and
                        // hashes equal to the key it was copied from.
                        var emptyAction = CommonGameActionState.CreateEmpty();
                        emptyAction.CommonActionId = kvp.Key.Copy();
                        DispatchAnyActionNotAvailableDelegate(emptyAction, delayedEvent);
                    }
                }
            }
            else
            {
                // With no Actions list, every subscribed id counts as missing.
                foreach (var kvp in ActionNotAvailableDelegates)
                {
                    var emptyAction = CommonGameActionState.CreateEmpty();
                    emptyAction.CommonActionId = kvp.Key.Copy();
                    DispatchAnyActionNotAvailableDelegate(emptyAction, delayedEvent);
                }
            }
        }

        private void DispatchAnyActionNotAvailableDelegate(CommonGameActionState actionState, DelayedControllerEvent delayedEvent)
        {
            var actionId = actionState.CommonActionId;
            // Applies the enabled-id filter after the missing ids have been found, so a disabled
            // id is never reported even when it is absent.
            if (!enabledGameActionsIds.Contains(actionId))
                return;

            if (ActionNotAvailableDelegates.ContainsKey(actionId))
            {
                foreach (var kvp in ActionNotAvailableDelegates[actionId])
                {
                    kvp.Value(actionState, delayedEvent);
                }
            }
        }

        private void RemoveSubscriptionAnyActionNotAvailable(object gameObject)
        {
            foreach (var kvp in ActionNotAvailableDelegates)
            {
                if (kvp.Value.ContainsKey(gameObject))
                    kvp.Value.Remove(gameObject);
            }
        }
        #endregion

        #region ActionAvailableAndPlayable

        /// <summary>
        /// Invokes when action with id actionId is available and playable.
        /// </summary>
        /// <param name="actionId"></param>
        /// <param name="gameObject"></param>
        /// <param name="del"></param>
        public void WhenActionIsAvailableAndPlayable(CommonActionId actionId, object gameObject, GameActionDelegate del)
        {
            if (!ActionAvailableAndPlayableDelegates.ContainsKey(actionId))
            {
                ActionAvailableAndPlayableDelegates.Add(actionId, new Dictionary<object, GameActionDelegate>());
            }

            ActionAvailableAndPlayableDelegates[actionId].Add(gameObject, del);
        }

        private void DispatchActionAvailableAndPlayableDelegates(DelayedControllerEvent delayedEvent)
        {
            if (delayedEvent.Actions != null)
            {
                foreach (var action in delayedEvent.Actions)
                {
                    DispatchActionAvailableAndPlayableDelegate(action, delayedEvent);
                }
            }
        }

        private void DispatchActionAvailableAndPlayableDelegate(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Same per-action filter and lookup as the available case. Each matching action is
            // passed to its own subscribers separately.
            if (!enabledGameActionsIds.Contains(action.CommonActionId))
                return;

            if (ActionAvailableAndPlayableDelegates.ContainsKey(action.CommonActionId))
            {
                foreach (var kvp in ActionAvailableAndPlayableDelegates[action.CommonActionId])
                {
                    kvp.Value(action, delayedEvent);
                }
            }
        }
        /// <summary>
        /// Scans every action id, because one object may be subscribed under several of them.
        /// </summary>
        private void RemoveSubscriptionActionAvailableAndPlayable(object gameObject)
        {
            foreach (var kvp in ActionAvailableAndPlayableDelegates)
            {
                if (kvp.Value.ContainsKey(gameObject))
                    kvp.Value.Remove(gameObject);
            }

        }
        #endregion

        #region ActionNotPlayable

        /// <summary>
        /// Invokes when action with id actionId is available and not playable.
        /// </summary>
        /// <param name="actionId"></param>
        /// <param name="gameObject"></param>
        /// <param name="del"></param>
        public void WhenActionIsNotPlayable(CommonActionId actionId, object gameObject, GameActionDelegate del)
        {
            if (!ActionNotPlayableDelegates.ContainsKey(actionId))
            {
                ActionNotPlayableDelegates.Add(actionId, new Dictionary<object, GameActionDelegate>());
            }

            ActionNotPlayableDelegates[actionId].Add(gameObject, del);
        }

        private void DispatchAnyActionNotPlayableDelegates(DelayedControllerEvent delayedEvent)
        {
            // Same shape as the not-available dispatch, applied to the not-playable registry.
            // Because of it, the synthetic empty playable-actions event reports every enabled,
            // subscribed id as not playable.
            if (delayedEvent.Actions != null)
            {
                foreach (var kvp in ActionNotPlayableDelegates)
                {
                    var wasActionFound = false;
                    foreach (var action in delayedEvent.Actions)
                    {
                        if (action.CommonActionId.Equals(kvp.Key))
                        {
                            wasActionFound = true;
                            break;
                        }
                    }

                    if (wasActionFound == false)
                    {
                        var emptyAction = CommonGameActionState.CreateEmpty();
                        emptyAction.CommonActionId = kvp.Key.Copy();
                        DispatchAnyActionNotPlayableDelegate(emptyAction, delayedEvent);
                    }
                }
            }
            else
            {
                foreach (var kvp in ActionNotPlayableDelegates)
                {
                    var emptyAction = CommonGameActionState.CreateEmpty();
                    emptyAction.CommonActionId = kvp.Key.Copy();
                    DispatchAnyActionNotPlayableDelegate(emptyAction, delayedEvent);
                }
            }
        }

        private void DispatchAnyActionNotPlayableDelegate(CommonGameActionState actionState, DelayedControllerEvent delayedEvent)
        {
            var actionId = actionState.CommonActionId;
            // Applies the enabled-id filter after the missing ids have been found, so disabled ids
            // stay silent.
            if (!enabledGameActionsIds.Contains(actionId))
                return;

            if (ActionNotPlayableDelegates.ContainsKey(actionId))
            {
                foreach (var kvp in ActionNotPlayableDelegates[actionId])
                {
                    kvp.Value(actionState, delayedEvent);
                }
            }
        }
        private void RemoveSubscriptionAnyActionNotPlayable(object gameObject)
        {
            foreach (var kvp in ActionNotPlayableDelegates)
            {
                if (kvp.Value.ContainsKey(gameObject))
                    kvp.Value.Remove(gameObject);
            }
        }
        #endregion

        #region ContextSwitched
        /// <summary>
        /// Invokes when context switch is started.
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="del"></param>
        public void WhenContextSwitched(object gameObject, ContextSwitchedDelegate del)
        {
            ContextSwitchedDelegates.Add(gameObject, del);
        }

        private void DispatchContextSwitchedDelegates(DelayedControllerEvent delayedEvent)
        {
            foreach (var kvp in ContextSwitchedDelegates)
            {
                // Passes the new and previous context ids taken from the event. Every subscriber
                // is called, with no enabled-id filtering.
                kvp.Value(delayedEvent.NewContextId, delayedEvent.PreviousContextId, delayedEvent);
            }
        }
        private void RemoveSubscriptionContextSwitched(object gameObject)
        {
            if (ContextSwitchedDelegates.ContainsKey(gameObject))
                ContextSwitchedDelegates.Remove(gameObject);
        }
        #endregion

        #region AnyActionForAllPlayersAvailable
        /// <summary>
        /// Invokes with any received action for all players. (bot or other humans)
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="del"></param>
        public void WhenAnyActionsForAllPlayersAvailable(object gameObject, GameActionsDelegate del)
        {
            // Read by DispatchActionsForAllPlayersAvailable when an all-players event is
            // dispatched.
            AnyActionForAllPlayersAvailableDelegates.Add(gameObject, del);
        }

        /// <summary>
        /// Not usable
        /// </summary>
        /// <param name="delayedEvent"></param>
        private void DispatchAnyActionsAvailableForAllPlayersDelegates(DelayedControllerEvent delayedEvent)
        {
            if (delayedEvent.Actions != null)
            {
                foreach (var kvp in AnyActionForAllPlayersAvailableDelegates.Values)
                {
                    if(kvp != null)
                        kvp(delayedEvent.Actions, delayedEvent);
                }
            }
        }

        private void RemoveSubscriptionAnyActionForAllPlayersAvailable(object gameObject)
        {
            if (AnyActionForAllPlayersAvailableDelegates.ContainsKey(gameObject))
                AnyActionForAllPlayersAvailableDelegates.Remove(gameObject);
        }
        #endregion

        #region AnyActionAvailable

        /// <summary>
        /// Invokes with any received action.
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="del"></param>
        public void WhenAnyActionAvailable(object gameObject, GameActionsDelegate del)
        {
            AnyActionAvailableDelegates.Add(gameObject, del);
        }

        /// <summary>
        /// Wraps a single Action in a new one-item list so subscribers always receive a list. If
        /// both Action and Actions are set, each subscriber is called twice. No enabled-id
        /// filtering applies here.
        /// </summary>
        private void DispatchAnyActionAvailableDelegates(DelayedControllerEvent delayedEvent)
        {
            if (delayedEvent.Action != null)
            {
                var actions = new List<CommonGameActionState>();
                actions.Add(delayedEvent.Action);
                DispatchAnyActionAvailableDelegate(actions, delayedEvent);
            }
            if (delayedEvent.Actions != null)
            {
                DispatchAnyActionAvailableDelegate(delayedEvent.Actions, delayedEvent);
            }
        }

        private void DispatchAnyActionAvailableDelegate(List<CommonGameActionState> action, DelayedControllerEvent delayedEvent)
        {
            foreach (var kvp in AnyActionAvailableDelegates)
            {
                kvp.Value(action, delayedEvent);
            }
        }

        private void RemoveSubscriptionAnyActionAvailable(object gameObject)
        {
            if (AnyActionAvailableDelegates.ContainsKey(gameObject))
                AnyActionAvailableDelegates.Remove(gameObject);
        }
        #endregion

        #region SaveAndLoadGame

        /// <summary>
        /// Saves current game state to PlayerPrefs. Should be saved only when a user clicked continue.
        /// </summary>
        public void SaveCurrentGameState()
        {
            // A game whose finished event has already been dispatched is not saved.
            if (this.gameIsFinished)
                return;
            //save game state
            var gameState = PlayerController.GameState;
            CommonGameStateSerializer.SaveLocalGame(gameState.GameType, gameState, null);
        }
        #endregion

    }
}
