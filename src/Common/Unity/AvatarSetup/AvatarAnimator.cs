/*
 * Drives an avatar's animation state from game events: it looks toward the active player on turn
 * changes, thinks or answers during trades, and wins or loses at the end of the game. Start hooks
 * into AvatarDisplay to track the current body Animator and registers handlers with
 * UnityPlayerController. These handlers are tagged with this component so that OnDestroy can
 * remove them together. Each handler checks that an Animator is ready, then picks a state by
 * comparing playerDetails.Index with player ids from the delayed game state. It passes that state
 * to SetState, which stores it and schedules SetStateInstantly after a random delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Cyrevio.GameLogic.Model;

using Common.Net;
using Common.Unity;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.GameLogic.Controllers;

using UnityGameBase;

namespace Common.Unity.AvatarSetup
{
    public class AvatarAnimator : GameComponent<GameRoot>
    {
        [SerializeField]
        public enum AnimationsState
        {
            None,
            Win,
            Lose,
            LookTowardsLeft,
            LookTowardsRight,
            Think,
            No,
            Yes
        }

        public enum AvatarPose
        {
            StandStillAndBreathe,
            PoseForDressingRoom
        }

        [SerializeField]
        private AvatarDisplay avatarDisplay;

        private Animator animator;

        private AnimationsState beforeTradeState;
        private AnimationsState currentState;

        private PlayerDetails playerDetails;

        void Start()
        {
            avatarDisplay.MainBodyAnimatorNeedsUpdateEvent += OnMainBodyCreated;
            avatarDisplay.ModelFullyLoadedEvent += OnModelFullyLoaded;

            // The body may already exist before this subscription, so the current Animator is read
            // directly once; any later body arrives through the event.
            OnMainBodyCreated(avatarDisplay.MainBodyAnimator);

            if (UnityPlayerController.Instance != null)
            {
                // End of turn and the start-phase road builds all count as a change of active
                // player, so they all go to OnNextPlayer.
                UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_EndTurn), this, OnNextPlayer);
                UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartPhase_BuildRoad), this, OnNextPlayer);
                UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_StartPhase_BuildRoad), this, OnNextPlayer);
                UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_StartPhase_BuildRoadShip), this, OnNextPlayer);


                UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_Init), this, OnTradeInitialized);
                UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_HandleOffer), this, OnHandleOffer);
                UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_CancelTrade), this, OnTradeFinished);
                UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_FinishTrade), this, OnTradeFinished);

                UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_WinGame), this, OnWinGame);

            }

            SetStateInstantly();
        }

        public void SetPlayerDetails(PlayerDetails details)
        {
            playerDetails = details;

            SetStateInstantly();
        }

        void OnModelFullyLoaded()
        {
            SetStateInstantly();
        }

        void OnMainBodyCreated(Animator a)
        {
            animator = a;
        }

        void OnDestroy()
        {
            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        /// <summary>
        /// Restarts the delayed switch with currentState, which also draws a fresh random delay.
        /// </summary>
        public void SetPose(AvatarPose pose)
        {
            SetState(currentState);
        }

        private void SetState(AnimationsState state)
        {
            currentState = state;

            // Staggers the switch by a random delay between 0 and 2 seconds.
            float randomTime = UnityEngine.Random.Range(0f, 2f);

            // Cancels any switch that is still waiting, so only the most recent state gets
            // applied.
            StopAllCoroutines();
            StartCoroutine(WaitForStateSwitch(randomTime));
        }

        private IEnumerator WaitForStateSwitch(float animationOffset = 0)
        {
            yield return new WaitForSeconds(animationOffset);

            SetStateInstantly();
        }

        private void SetStateInstantly()
        {
            if (NoAnimatorAvailable())
            {
                return;
            }
        }

        /// <summary>
        /// Returns true when no body Animator has arrived yet or Unity has not finished
        /// initializing it; every handler returns early in that case and keeps the previous state.
        /// </summary>
        private bool NoAnimatorAvailable()
        {
            return animator == null || animator.isInitialized == false;
        }

        private void OnWinGame(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if (NoAnimatorAvailable())
            {
                return;
            }

            // Reads playerDetails.Index without a null check, so SetPlayerDetails must have been
            // called first. Any avatar whose index is not in Winners plays Lose.
            if (action.CyrevioGameActionState.AsWinLosePlayers.Winners.Contains(playerDetails.Index))
            {
                SetState(AnimationsState.Win);
            }
            else
            {
                SetState(AnimationsState.Lose);
            }
        }

        private void OnTradeInitialized(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            if (NoAnimatorAvailable())
            {
                return;
            }

            int activePlayer = delayedEvent.CyrevioGameState.Match.GetActivePlayerId(delayedEvent.CyrevioGameState);
            // Only the active player's avatar thinks while the trade is set up. Every other
            // avatar, including one with no details yet, goes neutral.
            if (playerDetails != null && playerDetails.Index == activePlayer)
            {
                SetState(AnimationsState.Think);
            }
            else
            {
                SetState(AnimationsState.None);
            }
        }

        private void OnHandleOffer(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            if (NoAnimatorAvailable())
            {
                return;
            }

            // The active player is treated as the one who offered the trade, and the local player
            // as the one answering it.
            int initializer = delayedEvent.CyrevioGameState.Match.GetActivePlayerId(delayedEvent.CyrevioGameState);
            int responder = CommonNetworking.Instance.LocalPlayer.Details.Index;

            // The responder check comes first, so if the local player is also the active player,
            // this avatar thinks instead of answering Yes or No.
            if (playerDetails.Index == responder)
            {
                SetState(AnimationsState.Think);
            }
            else if (playerDetails.Index == initializer)
            {
                // The offering avatar nods or shakes depending on AcceptedOffer, and avatars of
                // all other players go neutral.
                if (state.CyrevioGameActionState.AsTradeOffer.AcceptedOffer)
                {
                    SetState(AnimationsState.Yes);
                }
                else
                {
                    SetState(AnimationsState.No);
                }
            }
            else
            {
                SetState(AnimationsState.None);
            }
        }

        private void OnTradeFinished(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            if (NoAnimatorAvailable())
            {
                return;
            }

            SetState(AnimationsState.None);
        }


        private void OnNextPlayer(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            if (NoAnimatorAvailable())
            {
                return;
            }

            int activePlayer = delayedEvent.CyrevioGameState.Match.GetActivePlayerId(delayedEvent.CyrevioGameState);
            // While the start phase is still running, the start-phase turn order decides who is
            // active instead of the regular turn order.
            if (!Cyrevio.GameLogic.Rules.BaseStartPhaseRule.IsStartphaseFinished(delayedEvent.CyrevioGameState))
            {
                activePlayer = delayedEvent.CyrevioGameState.Match.GetActiveStartPhasePlayerId(delayedEvent.CyrevioGameState);
            }

            // Avatars look toward the active seat by index. For example, avatar 2 with active
            // player 0 looks left, avatar 0 with active player 2 looks right, and the active
            // avatar itself thinks.
            if (playerDetails.Index > activePlayer)
            {
                SetState(AnimationsState.LookTowardsLeft);
            }
            else if (playerDetails.Index < activePlayer)
            {
                SetState(AnimationsState.LookTowardsRight);
            }
            else
            {
                SetState(AnimationsState.Think);
            }
        }
    }
}
