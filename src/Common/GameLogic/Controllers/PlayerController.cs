using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Common.GameLogic.Communication;
using Common.GameLogic.Model;
using UnityEngine;

namespace Common.GameLogic.Controllers
{
    /// <summary>
    /// Base for all player-side controllers. Each transport callback enters through an *Internal
    /// method that first updates the local GameState, AvailableActions or context and only then
    /// calls the abstract handler, so overrides always see the updated state.
    /// </summary>
    public abstract class PlayerController
    {
        public event OnLogDelegate OnLog;
        public delegate void OnLogDelegate(string message);

        /// <summary>
        /// Static, so one dictionary is shared by every controller. In this class it is only read
        /// and cleared, by SendOnNewActionsAvailableEvents.
        /// </summary>
        private static Dictionary<int, List<CommonGameActionState>> newActionsAvailableDict = new Dictionary<int, List<CommonGameActionState>>();

        /// <summary>
        /// Protocol to communicate between GameLogic instance
        /// Send requests and handle responses to the GameLogic
        /// </summary>
        private PlayerConnectionTransport Transport { get; set; }

        /// <summary>
        /// Possible actions for this player.
        /// Initially this list is empty and filled when OnReceiveNewAvailableActions is fired.
        /// </summary>
        public List<CommonGameActionState> AvailableActions { get; private set; }
        public CommonGameState GameState { get; private set; }

        /// <summary>
        /// Zero-based player id for which this player controller belongs to
        /// </summary>
        public int PlayerId { get; private set; }

        /// <summary>
        /// Convenient property to access the player state for this player controller
        /// </summary>
        public CommonPlayerState PlayerState { get; private set; }

        /// <summary>
        /// Returns the current context in which the controller is.
        /// Depending in the context setup the player controller can change between system and player context.
        /// </summary>
        public CommonContextId CurrentContext { get; private set; }
        public CommonContextId PreviousContext { get; private set; }

        public CyrevioPlayerDataCache DataCache { get; private set; }

        protected PlayerController()
        {
            AvailableActions = new List<CommonGameActionState>();
        }

        private class CommonActionIdCompare : IComparer<CommonGameActionState>
        {
            public int Compare(CommonGameActionState x, CommonGameActionState y)
            {
                return CommonActionId.Compare( x.CommonActionId, y.CommonActionId );
            }
        }

        /// <summary>
        /// Returns a sorted copy of actions, but actionMap is filled in the input order and leaves
        /// out Base_Cheat. The returned list still contains the cheat action.
        /// </summary>
        public static List<CommonGameActionState> GenerateActionMap(List<CommonGameActionState> actions, out ActionMultiMap actionMap)
        {
            // Sorting a copy leaves the caller's list in its received order.
            List<CommonGameActionState> newActions = new List<CommonGameActionState>(actions);
            newActions.Sort(new CommonActionIdCompare());

            //newActionHandling
            actionMap = new ActionMultiMap();
            foreach (var commonGameActionState in actions)
            {
                switch(commonGameActionState.CyrevioGameActionState.Id)
                {
                    case CyrevioGameActionId.Base_Cheat:
                        //ignore the cheat action
                        break;
                    default:
                    {
                        actionMap.Add(commonGameActionState.CyrevioGameActionState.Id, commonGameActionState);
                        break;
                    }

                }
            }

            return newActions;
        }


        /// <summary>
        /// Tells the game logic to play an Action
        /// </summary>
        public void PlayAction(CommonGameActionState action)
        {
            // The delegate runs at once inside SendToGameLogic, so it sends the GameState as it is
            // at call time.
            SendToGameLogic(delegate (PlayerConnectionTransport p) { p.SendPlayAction(GameState, action); });
        }

        public delegate void SendToGameLogicDelegate(PlayerConnectionTransport transport);

        public void SendToGameLogic(SendToGameLogicDelegate del)
        {
            // Transport stays null until RegisterPlayerConnection has been called.
            del(Transport);
        }

        /// <summary>
        /// Send by the game logic when the game starts.
        /// </summary>
        protected void OnReceiveStartInternal(CommonGameState gameState, int playerId)
        {
            Log(string.Format("Player Controller [{0}]: {1}", playerId, "OnReceiveStart"));
            // Must come before OnReceiveStart so overrides already see GameState, PlayerId and
            // PlayerState.
            SetInitials(gameState, playerId);

            OnReceiveStart(gameState, playerId);
        }

        protected void SetInitials(CommonGameState gameState, int playerId)
        {
            
            GameState = gameState;
            PlayerId = playerId;
            // PlayerState is looked up once here. It throws if playerId is not a valid index into
            // CommonPlayerStates.
            PlayerState = GameState.CommonPlayerStates[PlayerId];

            //The PlayerController is on common level and does not know the game type
            if (GameState.GameType == GameType.Cyrevio)
            {
                // Starts with an empty action map, which the first OnReceiveNewAvailableActions
                // replaces. For other game types DataCache is not created here.
                this.DataCache = new CyrevioPlayerDataCache(this.PlayerId, GameState.CyrevioGameState, new ActionMultiMap());
            }
        }

        /// <summary>
        /// Fired by the GameLogic once the game is finished.
        /// </summary>
        private void OnReceiveGameFinishedInternal()
        {
            Log(string.Format("Player Controller [{0}]", "OnReceiveGameFinished"));

            OnReceiveGameFinished();
        }

        /// <summary>
        /// An system action happend triggered by the GameLogic.
        /// The GameLogic handles multiple system actions at once.
        /// All System Actions need to be applied to the local GameState
        /// check base.Apply(actions) for implementation.
        /// 
        /// Context changes will be send afterwards.
        /// </summary>
        private void OnReceiveSystemActionsPlayedInternal(List<CommonGameActionState> actions)
        {
            Log(string.Format("Player Controller [{0}]: {1} actions:{2}", PlayerId, "OnReceiveSystemActionsPlayed", actions.Count));

            // Actions are applied in list order, all before the handler runs, so the handler sees
            // the state after the whole batch.
            foreach (CommonGameActionState action in actions)
            {
                GameState.Apply(action);
            }

            OnReceiveSystemActionsPlayed(actions);
        }

        /// <summary>
        /// An automatic player action happend triggered by the GameLogic.
        /// All Automatic Player Actions need to be applied to the local GameState
        /// check base.Apply(actions) for implementation.
        /// 
        /// Context changes will be send afterwards.
        /// </summary>
        private void OnReceiveAutomaticPlayerActionsPlayedInternal(List<CommonGameActionState> actions)
        {
            Log(string.Format("Player Controller [{0}]: {1} actions:{2}", PlayerId, "OnReceiveAutomaticPlayerActionsPlayed", actions.Count));

            foreach (CommonGameActionState action in actions)
            {
                GameState.Apply( action );
            }

            OnReceiveAutomaticPlayerActionsPlayed(actions);
        }

        /// <summary>
        /// A player action was possible from a previous change.
        /// </summary>
        private void OnReceivePlayerActionPlayedInternal(CommonGameActionState action)
        {
            Log(string.Format("Player Controller [{0}]: {1} action:{2}", PlayerId, "OnReceivePlayerActionPlayed", action));

            GameState.Apply(action);

            OnReceivePlayerActionPlayed(action);
        }

        /// <summary>
        /// Ignores the all-players broadcast by default. Subclasses override it to show other
        /// players' options.
        /// </summary>
        public virtual void OnReceiveNewAvailableActionsForAllPlayersInternal(Dictionary<int, List<CommonGameActionState>> actions)
        {
            return;
        }

        /// <summary>
        /// Setup new possible actions for the player controller to use.
        /// Warning: CyrevioGameState Context is different then the GameState Context !!!
        /// </summary>
        private void OnReceiveNewAvailableActionsInternal(List<CommonGameActionState> actions)
        {
            Log(string.Format("Player Controller [{0}]: {1} actions:{2}", PlayerId, "OnReceiveNewAvailableActions", actions.Count));

            if (GameState.GameType == GameType.Cyrevio)
            {
                ActionMultiMap actionMap;
                // Only actionMap is used here and the sorted list is discarded, so
                // AvailableActions keeps the received order.
                GenerateActionMap(actions, out actionMap);


                if (this.DataCache == null)
                {
                    this.DataCache = new CyrevioPlayerDataCache(this.PlayerId, GameState.CyrevioGameState, actionMap);

                }
                else
                {
                    // Passes the existing MemoryState back in so that the update keeps it.
                    this.DataCache.UpdateCache(GameState.CyrevioGameState, actionMap, this.DataCache.MemoryState);


                }
            }

            // Stores the received list itself, not a copy, so the Clear calls in this class empty
            // that same list object.
            this.AvailableActions = actions;

            OnReceiveNewAvailableActions(actions);
        }

        public static void SendOnNewActionsAvailableEvents( System.Action<int, List<CommonGameActionState>> sendActions)
        {
            if (sendActions != null)
            {
                foreach (var keyVal in PlayerController.newActionsAvailableDict)
                {
                    sendActions(keyVal.Key, keyVal.Value);
                }
            }

            // Cleared even when sendActions is null, so pending entries are then dropped unsent.
            PlayerController.newActionsAvailableDict.Clear();

            Debug.LogWarning("REMOVE ACTIONS");
        }

        /// <summary>
        /// Clear up possible actions from a previous change 
        /// </summary>
        private void OnReceiveClearAvailableActionsInternal()
        {
            Log(string.Format("Player Controller [{0}]: {1}", PlayerId, "OnReceiveClearAvailableActions"));

            AvailableActions.Clear();
            OnReceiveClearAvailableActions();
        }

        /// <summary>
        /// The context has changed no matter which player.
        /// Controllers need to listen now to System or PlayerActions
        /// </summary>
        private void OnReceiveActionContextSwitchedInternal( CommonContextId newContextId, CommonContextId previousContextId )
        {

            Log( string.Format("Player Controller [{0}]: {1} newContextId:{2} previousContextId:{3}", PlayerId, "OnReceiveActionContextSwitched", newContextId, previousContextId ));

            // Replaces the whole local context state, so anything held in the previous one, such
            // as hints, is discarded.
            GameState.ContextState = GameActionContextState.CreateEmpty();
            GameState.ContextState.CurrentContextId = newContextId;
            GameState.ContextState.PreviousContextId = previousContextId;

            CurrentContext = newContextId;
            PreviousContext = previousContextId;
            // Every context switch empties AvailableActions before the handler runs. New actions
            // arrive in a later callback.
            AvailableActions.Clear();

            OnReceiveActionContextSwitched( CurrentContext, PreviousContext );
        }


        /// <summary>
        /// Register a player connection that this player controller 
        /// can use to communicate in between the game logic instance.
        /// </summary>
        public void RegisterPlayerConnection(PlayerConnection protocol)
        {
            // Each call adds another subscription, so registering the same transport twice makes
            // every handler fire twice. Pair each call with UnregisterPlayerConnection.
            Transport = protocol.Transport;
            Transport.OnReceiveStart += OnReceiveStartInternal;
            Transport.OnReceiveGameFinished += OnReceiveGameFinishedInternal;
            Transport.OnReceiveSystemActionsPlayed += OnReceiveSystemActionsPlayedInternal;
            Transport.OnReceiveAutomaticPlayerActionsPlayed += OnReceiveAutomaticPlayerActionsPlayedInternal;
            Transport.OnReceivePlayerActionPlayed += OnReceivePlayerActionPlayedInternal;
            Transport.OnReceiveNewAvailableActions += OnReceiveNewAvailableActionsInternal;
            Transport.OnReceiveClearAvailableActions += OnReceiveClearAvailableActionsInternal;
            Transport.OnReceiveActionContextSwitched += OnReceiveActionContextSwitchedInternal;
            Transport.OnReceiveNewAvailableActionsForAllPlayers += OnReceiveNewAvailableActionsForAllPlayersInternal;
        }

        /// <summary>
        /// Unhook the connection for this player controller.
        /// </summary>
        public void UnregisterPlayerConnection(PlayerConnection protocol)
        {
            // Unhooks from protocol.Transport only. The Transport property keeps its value, so
            // SendToGameLogic still goes through it.
            if (protocol.Transport != null) {
                var transport = protocol.Transport;
                transport.OnReceiveStart -= OnReceiveStartInternal;
                transport.OnReceiveGameFinished -= OnReceiveGameFinishedInternal;
                transport.OnReceiveSystemActionsPlayed -= OnReceiveSystemActionsPlayedInternal;
                transport.OnReceiveAutomaticPlayerActionsPlayed -= OnReceiveAutomaticPlayerActionsPlayedInternal;
                transport.OnReceivePlayerActionPlayed -= OnReceivePlayerActionPlayedInternal;
                transport.OnReceiveNewAvailableActions -= OnReceiveNewAvailableActionsInternal;
                transport.OnReceiveClearAvailableActions -= OnReceiveClearAvailableActionsInternal;
                transport.OnReceiveActionContextSwitched -= OnReceiveActionContextSwitchedInternal;
                transport.OnReceiveNewAvailableActionsForAllPlayers -= OnReceiveNewAvailableActionsForAllPlayersInternal;
            }
        }

        /// <summary>
        /// Log when OnLog delegate is set and EnableLogging is enabled.
        /// </summary>
        protected void Log(string message)
        {
            if (EnableLogging && OnLog != null)
            {
                OnLog(message);
            }
        }

        public bool EnableLogging = true;

        public abstract void OnReceiveStart(CommonGameState gameState, int playerId);

        public abstract void OnReceiveGameFinished();

        public abstract void OnReceiveSystemActionsPlayed(List<CommonGameActionState> actions);

        public abstract void OnReceiveAutomaticPlayerActionsPlayed(List<CommonGameActionState> actions);

        public abstract void OnReceivePlayerActionPlayed(CommonGameActionState action);

        /// <summary>
        /// new available actions for this player controller with
        /// the possibility to run actions
        /// </summary>
        public abstract void OnReceiveNewAvailableActions(List<CommonGameActionState> actions);

        /// <summary>
        /// Clear the current possible actions
        /// </summary>
        public abstract void OnReceiveClearAvailableActions();

        /// <summary>
        /// A new context type has switched. 
        /// Make sure to listen now for either system or player actions
        /// </summary>
        public abstract void OnReceiveActionContextSwitched(CommonContextId newContextId, CommonContextId previousContextId);
    }
}
