/*
 * Shows and hides per-player bubble prompts in response to the player controller's
 * action-available, action-played and context-switch events. Event handlers and the public methods
 * mostly queue elements into bubblesToShow and bubblesToHide. LateUpdate then settles both queues
 * once per frame: a queued show cancels a queued hide of the same bubble type for the same player,
 * hides are applied before shows, and both queues are cleared. Elements are pooled per player slot
 * in BubblePlayerRefs, split into optional and mandatory lists. An inactive element is reused;
 * otherwise the first element of the list is cloned. A next-phase prompt fills in for the local
 * player when nothing else of theirs is visible during their action phase.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Rivals.GameLogic.Model;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rivals.Unity.UI.BubbleSystem
{
    public class BubbleController : MonoBehaviour
    {
        public static string bubbleSystemPath = "rivals/bubblesystem/";

        /// <summary>
        /// Assigned in Awake, so it is null until an instance has awoken and then refers to the
        /// most recently awoken one.
        /// </summary>
        public static BubbleController Instance { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        [SerializeField]
        public BubbleMapping mapping;

        [SerializeField]
        public BubbleMappingSimple mappingSimple;

        /// <summary>
        /// Two preset slots that player ids index directly. SetBubbleRefs replaces a slot but never
        /// adds one, so any id other than 0 or 1 throws when used as an index.
        /// </summary>
        private List<BubblePlayerRefs> playerRefs = new List<BubblePlayerRefs>
        {
            new BubblePlayerRefs(),
            new BubblePlayerRefs()
        };

        private List<int> localPlayerId = new List<int>();

        /// <summary>
        /// Reused buffer that GetBubbleForContextSimple clears and refills on each context switch.
        /// </summary>
        private List<int> tempPlayerIDs = new List<int>();
        /// <summary>
        /// Elements to activate at the end of this frame. A show entry also protects an element
        /// from a hide queued in the same frame.
        /// </summary>
        private List<BubbleElement> bubblesToShow = new List<BubbleElement>();
        /// <summary>
        /// Elements to deactivate at the end of this frame unless a matching show is also queued.
        /// </summary>
        private List<BubbleElement> bubblesToHide = new List<BubbleElement>();

        /// <summary>
        /// Holds the local player's first mandatory element while it displays the next-phase
        /// prompt. It is deactivated directly rather than through the hide queue.
        /// </summary>
        private BubbleElement nextPhaseBubble;

        /// <summary>
        /// Stored only when switching into a Rivals context. Until then ShouldShowNextPhaseBubble
        /// returns false.
        /// </summary>
        [NonSerialized]
        private CommonGameState lastCommonGameState;

        /// <summary>
        /// Needs CommonNetworking and UnityPlayerController instances to exist already, because it
        /// reads the local player index and registers the three event handlers.
        /// </summary>
        private void Start()
        {
            localPlayerId.Add(CommonNetworking.Instance.LocalPlayer.Details.Index);
            UnityPlayerController.Instance.WhenAnyActionAvailable(this, OnAnyActionAvailable);
            UnityPlayerController.Instance.WhenAnyActionPlayed(this, OnAnyActionPlayed);
            UnityPlayerController.Instance.WhenContextSwitched(this, OnContextSwitched);
        }

        private void LateUpdate()
        {
            LateUpdateCheckBubbleDisplay();
        }

        /// <summary>
        /// Overwrites the whole slot, so the new refs must already hold their element pools.
        /// slotIdx must be 0 or 1.
        /// </summary>
        public void SetBubbleRefs(BubblePlayerRefs bubbleRefs, int slotIdx)
        {
            playerRefs[slotIdx] = bubbleRefs;
        }

        /// <summary>
        /// Finds the element that carries this bubble for the player, or claims and queues a fresh
        /// one. It then swaps its tooltip key, passing the player's name as the only parameter.
        /// Unlike ShowBubbleInternal, a failing name lookup here is not caught.
        /// </summary>
        public void UpdateBubbleTooltip(CommonGameState commonGameState, BubbleMappingEntry bubble, string newKey, int playerId)
        {
            BubbleElement bubbleElement = GetBubbleElement(bubble, playerId);
            string commID = commonGameState.CommonPlayerStates[playerId].CommunicationId;
            string[] parameters = { PlayerCollection.Instance.GetNameById(commID) };
            bubbleElement.SetTooltip(newKey, parameters);
        }

        public void ShowBubble(CommonGameState commonGameState, BubbleMappingEntry bubble, List<int> playerIds, bool hideOthers = false)
        {
            // Every element is queued for hiding first. A bubble that is already up and is shown
            // again cancels its own hide in LateUpdate, so it stays visible without replaying the
            // tween.
            if (hideOthers)
            {
                HideAllBubbles();
            }

            ShowBubbleInternal(commonGameState, bubble, playerIds);
        }

        #region Events
        /// <summary>
        /// Each available action with a Rivals id that has a mapped bubble queues that bubble for
        /// the local player only. Several available actions can therefore queue several bubbles in
        /// one frame.
        /// </summary>
        private void OnAnyActionAvailable(List<CommonGameActionState> states, DelayedControllerEvent delayedEvent)
        {
            foreach (var state in states)
            {
                // omit for none rivals actions
                if (!state.CommonActionId.RivalsActionId.HasValue)
                {
                    continue;
                }

                BubbleMappingEntry bubble = mapping.GetBubbleForAction(state.CommonActionId.RivalsActionId.Value);
                if (bubble != null)
                {
                    // Deactivates the next-phase prompt at once so a real action bubble can take
                    // its place.
                    HideNextPhaseBubble();
                    ShowBubbleInternal(delayedEvent.GameState, bubble, new List<int>() { CommonNetworking.Instance.LocalPlayer.Details.Index });
                }
            }
        }

        /// <summary>
        /// Queues every bubble of the acting player for hiding, whether active or not. Actions
        /// without a player id change nothing, and bubbles queued to show for that player in the
        /// same frame survive.
        /// </summary>
        private void OnAnyActionPlayed(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            if (!state.PlayerId.HasValue)
            {
                return;
            }

            foreach (var element in playerRefs[state.PlayerId.Value].optionalElementList)
            {
                bubblesToHide.Add(element);
            }

            foreach (var element in playerRefs[state.PlayerId.Value].mandatoryElementList)
            {
                bubblesToHide.Add(element);
            }
        }

        /// <summary>
        /// Hides everything on any switch. Only Rivals contexts refresh lastCommonGameState and may
        /// show new bubbles, so a switch to another context leaves the stored state as it was.
        /// </summary>
        private void OnContextSwitched(CommonContextId newContextId, CommonContextId previousContextId, DelayedControllerEvent delayedEvent)
        {
            HideAllBubbles();

            // omit for none rivals contexts
            if (!newContextId.RivalsContextId.HasValue)
            {
                return;
            }

            this.lastCommonGameState = delayedEvent.GameState;
            ShowContextRelatedBubble(newContextId, delayedEvent);
        }

        /// <summary>
        /// The simple mapping takes precedence. When it yields a bubble, the full mapping and
        /// BubbleRule are not consulted, even if the simple entry selected no players.
        /// </summary>
        private void ShowContextRelatedBubble(CommonContextId newContextId, DelayedControllerEvent delayedEvent)
        {

            BubbleMappingEntry bubbleSimple = mappingSimple.GetBubbleForContextSimple(delayedEvent, newContextId.RivalsContextId.Value, ref tempPlayerIDs);
            if (bubbleSimple != null)
            {
                ShowBubbleInternal(delayedEvent.GameState, bubbleSimple, tempPlayerIDs);
                return;
            }

            BubbleMappingEntry bubble = mapping.GetBubbleForContext(newContextId.RivalsContextId.Value);
            if (bubble != null)
            {
                // BubbleRule decides which players see the context bubble. An empty result shows
                // nothing.
                List<int> idArray = GetPlayerSlotsForContext(newContextId.RivalsContextId.Value, delayedEvent);
                if(idArray.Count > 0)
                {
                    ShowBubbleInternal(delayedEvent.GameState, bubble, idArray);
                }
            }
        }

        private List<int> GetPlayerSlotsForContext(RivalsGameActionContextId contextId, DelayedControllerEvent delayedEvent)
        {
            List<int> playerSlots = new List<int>();
            playerSlots = BubbleRule.GetValidPlayersByContext(contextId, delayedEvent);

            return playerSlots;
        }

        #endregion

        /// <summary>
        /// For each id, an element that already carries this bubble is re-queued rather than
        /// duplicated. Otherwise a free element is claimed and filled at once, although it only
        /// becomes active in LateUpdate. The player's name is the tooltip's only parameter.
        /// </summary>
        private void ShowBubbleInternal(CommonGameState commonGameState, BubbleMappingEntry bubble, List<int> playerIds)
        {
            foreach (int id in playerIds)
            {
                // do not allow to spam same bubble twice
                if (TypeAlreadyShown(bubble, id))
                {
                    continue;
                }

                BubbleElement element = GetElementToShow(id, bubble.isOptional);
                bubblesToShow.Add(element);

                string commID = commonGameState.CommonPlayerStates[id].CommunicationId;
                string[] parameters = { GetPlayerName(commID) };
                element.Set(bubble, id, parameters);
            }
        }

        /// <summary>
        /// A failing lookup is logged and replaced by "UnknownPlayer", so showing a bubble does not
        /// abort on a missing player.
        /// </summary>
        private string GetPlayerName(string communicationID)
        {
            string playerName;
            try
            {
                playerName = PlayerCollection.Instance.GetNameById(communicationID);
            }
            catch(Exception e)
            {
                Debug.LogException(e);
                playerName = "UnknownPlayer";
            }
            return playerName;
        }

        /// <summary>
        /// Queues every element of both slots, including inactive ones. LateUpdate skips elements
        /// that are already inactive.
        /// </summary>
        private void HideAllBubbles()
        {
            foreach (var playerRefSet in playerRefs)
            {
                foreach (var element in playerRefSet.optionalElementList)
                {
                    bubblesToHide.Add(element);
                }

                foreach (var element in playerRefSet.mandatoryElementList)
                {
                    bubblesToHide.Add(element);
                }
            }
        }

        private void HideNextPhaseBubble()
        {
            if (nextPhaseBubble != null)
            {
                nextPhaseBubble.gameObject.SetActive(false);
                nextPhaseBubble = null;
            }
        }

        /// <summary>
        /// Returns the first inactive element not already queued this frame. The Contains check
        /// stops two bubbles in one frame from claiming the same element before either is
        /// activated. If the pool is exhausted, element 0 is cloned under the matching parent and
        /// appended. For example, with two active optional elements, a third one is created. The
        /// pool must hold at least one element to serve as the template.
        /// </summary>
        private BubbleElement GetElementToShow(int playerId, bool isOptional)
        {
            if (isOptional)
            {
                for (int i = 0; i < playerRefs[playerId].optionalElementList.Count; i++)
                {
                    if (!playerRefs[playerId].optionalElementList[i].gameObject.activeSelf && !bubblesToShow.Contains(playerRefs[playerId].optionalElementList[i]))
                    {
                        return playerRefs[playerId].optionalElementList[i];
                    }
                }

                BubbleElement bubbleElement = Instantiate(playerRefs[playerId].optionalElementList[0], playerRefs[playerId].optionalElementParent.transform);
                playerRefs[playerId].optionalElementList.Add(bubbleElement);
                bubblesToShow.Add(bubbleElement);
                return bubbleElement;
            }
            else
            {
                for (int i = 0; i < playerRefs[playerId].mandatoryElementList.Count; i++)
                {
                    if (!playerRefs[playerId].mandatoryElementList[i].gameObject.activeSelf && !bubblesToShow.Contains(playerRefs[playerId].mandatoryElementList[i]))
                    {
                        return playerRefs[playerId].mandatoryElementList[i];
                    }
                }

                BubbleElement bubbleElement = Instantiate(playerRefs[playerId].mandatoryElementList[0], playerRefs[playerId].mandatoryElementParent.transform);
                playerRefs[playerId].mandatoryElementList.Add(bubbleElement);
                bubblesToShow.Add(bubbleElement);
                return bubbleElement;
            }
        }

        /// <summary>
        /// Matching uses Equals on the assigned entry. Because Set never clears an element, an
        /// inactive element still holding this entry also counts. It is queued and reactivated
        /// instead of a new element being claimed.
        /// </summary>
        private bool TypeAlreadyShown(BubbleMappingEntry bubble, int playerId)
        {
            if (bubble.isOptional)
            {
                foreach (var element in playerRefs[playerId].optionalElementList)
                {
                    if (element.GetBubble() != null && element.GetBubble().Equals(bubble))
                    {
                        bubblesToShow.Add(element);
                        return true;
                    }
                }
            }
            else
            {
                foreach (var element in playerRefs[playerId].mandatoryElementList)
                {
                    if (element.GetBubble() != null && element.GetBubble().Equals(bubble))
                    {
                        bubblesToShow.Add(element);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same search as TypeAlreadyShown, but the match is not queued. Only a newly claimed
        /// element is set, without name parameters, and queued.
        /// </summary>
        private BubbleElement GetBubbleElement(BubbleMappingEntry bubble, int playerID)
        {
            if (bubble.isOptional)
            {
                foreach (var element in playerRefs[playerID].optionalElementList)
                {
                    if (element.GetBubble() != null && element.GetBubble().Equals(bubble))
                    {
                        return element;
                    }
                }
            }
            else
            {
                foreach (var element in playerRefs[playerID].mandatoryElementList)
                {
                    if (element.GetBubble() != null && element.GetBubble().Equals(bubble))
                    {
                        return element;
                    }
                }
            }
            BubbleElement bubbleElement = GetElementToShow(playerID, bubble.isOptional);
            bubbleElement.Set(bubble, playerID);
            bubblesToShow.Add(bubbleElement);
            return bubbleElement;
        }

        /// <summary>
        /// Bubbles are displayed at the end of a frame -> AFTER this check has been done
        /// </summary>
        private void LateUpdateCheckBubbleDisplay()
        {
            // Frames with nothing queued return here, so the next-phase check only runs in frames
            // with queued changes.
            if (bubblesToShow.Count <= 0 && bubblesToHide.Count <= 0)
            {
                return;
            }

            // Removes from the hide queue every element whose player and bubble type match a
            // queued show. For example, HideAllBubbles followed by re-showing player 0's current
            // bubble leaves that bubble up.
            for (int i = bubblesToShow.Count - 1; i >= 0; i--)
            {
                BubbleElement showElement = bubblesToShow[i];
                for (int j = bubblesToHide.Count - 1; j >= 0; j--)
                {
                    BubbleElement hideElement = bubblesToHide[j];
                    if (showElement.EqualsTypeAndPlayer(hideElement))
                    {
                        // cancel hiding process of this specific bubble
                        bubblesToHide.RemoveAt(j);
                    }
                }
            }

            // Only active elements are switched off, so queuing inactive elements does no harm.
            for (int i = 0; i < bubblesToHide.Count; i++)
            {
                BubbleElement element = bubblesToHide[i];
                if (!element.gameObject.activeSelf)
                {
                    continue;
                }

                element.gameObject.SetActive(false);
            }

            // Checked after hides are applied, so bubbles hidden this frame no longer count as
            // displayed. Example: it is the local player's action phase, their last bubble was
            // just hidden, and nothing is queued to show, so the prompt appears.
            if (ShouldShowNextPhaseBubble() && bubblesToShow.Count == 0)
            {
                int localPlayerId = CommonNetworking.Instance.LocalPlayer.Details.Index;
                // No local bubble is active at this point, so element 0 of the mandatory pool is
                // free to reuse.
                nextPhaseBubble = playerRefs[localPlayerId].mandatoryElementList[0];
                string[] parameters = { GetPlayerName(lastCommonGameState.CommonPlayerStates[localPlayerId].CommunicationId) };
                nextPhaseBubble.Set(mapping.nextPhaseBubble, localPlayerId, parameters);
                bubblesToShow.Add(nextPhaseBubble);
            }

            // Elements that are already active are skipped, so only newly shown bubbles play the
            // drop-in tween.
            for (int i = 0; i < bubblesToShow.Count; i++)
            {
                BubbleElement element = bubblesToShow[i];
                if (element.gameObject.activeSelf)
                {
                    continue;
                }

                element.gameObject.SetActive(true);
                element.TweenIn();
            }

            // Runs after activation so the outlines reflect this frame's final state.
            CheckMandatoryOutlineDisplay();

            bubblesToHide.Clear();
            bubblesToShow.Clear();
        }

        /// <summary>
        /// True only when a game state is stored, the match's active player is the local player,
        /// the stored context is Base_ActionPhase, and the local player has no active bubble.
        /// </summary>
        private bool ShouldShowNextPhaseBubble()
        {

            if (lastCommonGameState == null)
            {
                return false;
            }
            bool isLocalPlayersTurn = lastCommonGameState.RivalsGameState.MatchState.GetActivePlayerId(lastCommonGameState.RivalsGameState).Equals(CommonNetworking.Instance.LocalPlayer.Details.Index);
            bool isActionPhase = lastCommonGameState.ContextState.CurrentContextId.RivalsContextId.Value.Equals(RivalsGameActionContextId.Base_ActionPhase);  
            bool isAnyBubbleForLocalPlayerDisplayed = AnyBubbleForLocalPlayerDisplayed();

            return isLocalPlayersTurn && isActionPhase && !isAnyBubbleForLocalPlayerDisplayed;
        }

        /// <summary>
        /// Looks at both pools of the local player's slot and counts only active elements.
        /// </summary>
        private bool AnyBubbleForLocalPlayerDisplayed()
        {
            foreach (BubbleElement element in playerRefs[CommonNetworking.Instance.LocalPlayer.Details.Index].mandatoryElementList)
            {
                if (element.gameObject.activeSelf)
                {
                    return true;
                }
            }

            foreach (BubbleElement element in playerRefs[CommonNetworking.Instance.LocalPlayer.Details.Index].optionalElementList)
            {
                if (element.gameObject.activeSelf)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each slot's outline is shown exactly while at least one of its mandatory elements is
        /// active, and hidden otherwise.
        /// </summary>
        private void CheckMandatoryOutlineDisplay()
        {

            for (int playerIndex = 0; playerIndex < playerRefs.Count; playerIndex++)
            {
                var playerRefSet = playerRefs[playerIndex];
                bool anyMandatoryBubbleIsActive = false;
                for (int i = 0; i < playerRefSet.mandatoryElementList.Count; i++)
                {
                    BubbleElement element = playerRefSet.mandatoryElementList[i];
                    if (element.gameObject.activeSelf)
                    {
                        anyMandatoryBubbleIsActive = true;
                        break;
                    }
                }

                playerRefSet.mandatoryOutline.SetActive(anyMandatoryBubbleIsActive);
            }
        }
    }
}
