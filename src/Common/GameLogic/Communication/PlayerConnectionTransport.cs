/*
 * Defines both halves of a connection between game logic and a player. Abstract Send methods are
 * implemented by each transport, and public Receive methods raise the matching OnReceive events
 * for whoever subscribed. The transports shown end a Send by calling the corresponding Receive,
 * either straight away or when data arrives from the network. Each Receive method checks for
 * subscribers first, so raising an event nobody listens to does nothing. BytesSend and
 * BytesReceived are public counters that subclasses can pass by reference.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;

namespace Common.GameLogic.Communication
{
    /// <summary>
    /// Abstract class for transport
    /// </summary>    
    public abstract class PlayerConnectionTransport
    {
        /// <summary>
        /// A public field rather than a property, so it can be passed by ref to CopyMeasured as the
        /// local transport does.
        /// </summary>
        public int BytesSend;
        public int BytesReceived;

        #region TransportEvents
        // Send
        public abstract void SendStart(CommonGameState gameState, int playerId);
        public abstract void SendGameFinished();
        public abstract void SendSystemActionsPlayed(CommonGameState gameState, List<CommonGameActionState> actions);
        public abstract void SendAutomaticPlayerActionsPlayed(CommonGameState gameState, List<CommonGameActionState> actions);
        public abstract void SendPlayerActionPlayed(CommonGameState gameState, CommonGameActionState action);
        /// <summary>
        /// On the receiving side this pairs with ReceivePlayAction, which the GameSparks transports
        /// also wire to the network listener.
        /// </summary>
        public abstract void SendPlayAction(CommonGameState gameState, CommonGameActionState action);
        public abstract void SendNewAvailableActions(List<CommonGameActionState> actions);
        public abstract void SendClearAvailableActions();
        public abstract void SendActionContextSwitched(CommonContextId newContextId, CommonContextId previousContextId);

        // Receive
        public delegate void ReceiveStartDelegate(CommonGameState gameState, int playerId);
        public event ReceiveStartDelegate OnReceiveStart;

        public delegate void ReceiveGameFinishedDelegate();
        public event ReceiveGameFinishedDelegate OnReceiveGameFinished;

        public delegate void ReceiveSystemActionsPlayedDelegate(List<CommonGameActionState> actions);
        public event ReceiveSystemActionsPlayedDelegate OnReceiveSystemActionsPlayed;

        public delegate void ReceiveAutomaticPlayerActionsPlayedDelegate(List<CommonGameActionState> actions);
        public event ReceiveAutomaticPlayerActionsPlayedDelegate OnReceiveAutomaticPlayerActionsPlayed;

        public delegate void ReceivePlayerActionPlayedDelegate(CommonGameActionState action);
        public event ReceivePlayerActionPlayedDelegate OnReceivePlayerActionPlayed;

        public delegate void ReceiveNewAvailableActionsForAllPlayersDelegate(Dictionary<int, List<CommonGameActionState>> actions);
        /// <summary>
        /// No abstract Send method feeds this event; SendNewAvailableActionsForAllPlayers below
        /// raises it directly.
        /// </summary>
        public event ReceiveNewAvailableActionsForAllPlayersDelegate OnReceiveNewAvailableActionsForAllPlayers;

        public delegate void ReceivePlayActionDelegate(CommonGameActionState action);
        public event ReceivePlayActionDelegate OnReceivePlayAction;

        public delegate void ReceiveNewAvailableActionsDelegate(List<CommonGameActionState> actions);
        public event ReceiveNewAvailableActionsDelegate OnReceiveNewAvailableActions;

        public delegate void ReceiveClearAvailableActionsDelegate();
        public event ReceiveClearAvailableActionsDelegate OnReceiveClearAvailableActions;

        public delegate void ReceiveActionContextSwitchedDelegate(CommonContextId newContextId, CommonContextId previousContextId);
        public event ReceiveActionContextSwitchedDelegate OnReceiveActionContextSwitched;

        /// <summary>
        /// Handlers run synchronously in subscription order; if one throws, later ones are skipped
        /// and the exception reaches the caller of Send.
        /// </summary>
        public void ReceiveStart(CommonGameState gameState, int playerId)
        {
            // The check is needed because invoking an event with no subscribers would throw a
            // NullReferenceException.
            if (OnReceiveStart != null) 
            {
                OnReceiveStart(gameState, playerId);
            }
        }

        public void ReceiveGameFinished()
        {
            if (OnReceiveGameFinished != null)
            {
                OnReceiveGameFinished();
            }
        }

        /// <summary>
        /// The same list instance goes to every handler, so one that changes it alters what later
        /// handlers see.
        /// </summary>
        public void ReceiveSystemActionsPlayed(List<CommonGameActionState> actions)
        {
            if (OnReceiveSystemActionsPlayed != null)
            {
                OnReceiveSystemActionsPlayed(actions);
            }
        }

        public void ReceiveAutomaticPlayerActionsPlayed(List<CommonGameActionState> actions)
        {
            if (OnReceiveAutomaticPlayerActionsPlayed != null)
            {
                OnReceiveAutomaticPlayerActionsPlayed(actions);
            }
        }      

        public void ReceivePlayerActionPlayed(CommonGameActionState action)
        {
            if (OnReceivePlayerActionPlayed != null)
            {
                OnReceivePlayerActionPlayed(action);
            }
        }

        /// <summary>
        /// Despite its Send name, this raises OnReceiveNewAvailableActionsForAllPlayers on this
        /// same object. No subclass can override it, so every transport delivers the int-keyed
        /// dictionary locally, with no copying or byte counting.
        /// </summary>
        public void SendNewAvailableActionsForAllPlayers(Dictionary<int,List<CommonGameActionState>> allPlayerActions)
        {
            if (OnReceiveNewAvailableActionsForAllPlayers != null)
            {
                OnReceiveNewAvailableActionsForAllPlayers(allPlayerActions);
            }
        }

        /// <summary>
        /// The GameSparks transports subscribe this method to the listener's ActionPlayedEvent, so
        /// network actions enter here too.
        /// </summary>
        public void ReceivePlayAction(CommonGameActionState action)
        {
            if (OnReceivePlayAction != null)
            {
                OnReceivePlayAction(action);
            }
        }

        public void ReceiveNewAvailableActions(List<CommonGameActionState> actions)
        {
            if (OnReceiveNewAvailableActions != null)
            {
                OnReceiveNewAvailableActions(actions);
            }
        }

        public void ReceiveClearAvailableActions()
        {
            if (OnReceiveClearAvailableActions != null)
            {
                OnReceiveClearAvailableActions();
            }
        }

        /// <summary>
        /// Argument order is new context first, then previous, matching SendActionContextSwitched.
        /// </summary>
        public void ReceiveActionContextSwitched(CommonContextId newContextId, CommonContextId previousContextId)
        {
            if (OnReceiveActionContextSwitched != null)
            {
                OnReceiveActionContextSwitched(newContextId, previousContextId);
            }
        }
        # endregion
    }
}
