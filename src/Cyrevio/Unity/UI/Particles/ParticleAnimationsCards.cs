/*
 * Animates card actions with a particle that flies between a player frame and a central UI point.
 * Start subscribes handlers for played, bought, distributed and discarded cards. Each handler that
 * animates stores the delayed event, calls Wait on it, queues one task and calls UpdateParticles
 * at once. UpdateParticles drains the queue, spawns the particles and releases the event. Cards
 * played or bought by the local player produce no animation and no Wait.
 */
using UnityEngine;
using Cards = Cyrevio.Unity.UI.Cards;
using Common.Net;
using Common.GameLogic.Controllers;
using Cyrevio.GameLogic.Model;
using Cyrevio.Unity.UI.Cards;
using System.Collections.Generic;
using Cyrevio.Unity.UI.PlayerView;
using Common.GameLogic.Unity;
using Common.GameLogic.Model;
using Common.Unity.Utilities;

namespace Cyrevio.Unity.UI.Particles
{
    public class ParticleAnimationsCards : ParticleAnimationsBase
    {
        [SerializeField]
        private RectTransform uiCenter;

        /// <summary>
        /// Holds the event from the latest handler, and UpdateParticles releases it. A handler must
        /// therefore set it before calling Animate.
        /// </summary>
        private DelayedControllerEvent delayedEvent = null;

        private class AnimationTaskCards : AnimationTaskBase
        {
            /// <summary>
            /// -1 means the particle flies to uiCenter instead of a player frame.
            /// </summary>
            public int toPlayerId = -1;
        }

        /// <summary>
        /// Filled by CreateTask and emptied in the same call by UpdateParticles, so it holds at
        /// most one task between frames.
        /// </summary>
        private Queue<AnimationTaskCards> tasks = new Queue<AnimationTaskCards>();

        /// <summary>
        /// Horizontal plane at height zero, used to turn a UI rect centre into a world position.
        /// </summary>
        private Plane plane;

        void Start()
        {
            plane = new Plane(Vector3.up, 0f);

            // Played cards fly from the player to the centre, distributed cards fly from the
            // centre to the player, and discards fly from the player to the centre.
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_PlayDevelopmentCard), this, OnCardsPlayed);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard), this, OnCardsPlayed);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuyDevelopmentCard), this, OnCardsBought);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_DistributeProgressCards), this, OnCardsDistributed);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_Treasure_GetACard), this, OnCardsDistributed);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BarbariansChooseProgressCard), this, OnCardsDistributed);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_DiscardProgressCards), this, OnCardsDiscard);
        }

        private void UpdateParticles()
        {
            var pieces = Cyrevio.GamePieceManagement.GamePieceManager.Instance.GetGamePieces(GameLogic.Model.GamePieceType.Tile, GameLogic.Model.GamePieceType.ValueChip);

            while (tasks.Count > 0)
            {
                AnimationTaskCards task = tasks.Dequeue();
                // One colour per task, shared by all of its particles.
                Color col = refs.GetCardColor();

                for (int i = 0; i < task.amount; i++)
                {
                    Cards.FollowUiOrGameObject ps = Instantiate(particleTemplate);
                    // Parented to the camera while keeping the world position (true), so the
                    // particle moves with the view.
                    ps.transform.SetParent(Camera.main.transform, true);

                    float dist;

                    // Distributions pass playerIdx -1, which makes the particle start at uiCenter.
                    RectTransform fromTx = GetTargetRectTx(task.playerIdx);

                    ps.transform.position = Common.Unity.Utilities.Utilities.GetWorldPosFromUiRectCenter(
                        fromTx,
                        plane,
                        out dist);

                    var col1 = ps.GetComponent<Rivals.Unity.ResourceParticleColorHelper>();

                    col1.SetColor(col);

                    RectTransform toRectTx = uiCenter;

                    if (task.toPlayerId > -1)
                    {
                        toRectTx = GetTargetRectTx(task.toPlayerId);
                    }

                    ps.SetTarget(toRectTx, p =>
                    {
                        // The highlight goes to the receiver if there is one, else the source.
                        // Example: a distribution to player 2 highlights 2; a discard by player 3
                        // with toPlayerId -1 highlights 3.
                        int highlightIdx = task.toPlayerId > -1 ? task.toPlayerId : task.playerIdx;
                        if (highlightIdx == CommonNetworking.Instance.LocalPlayer.Details.Index)
                        {
                            // The local player's frame is highlighted through refs; other players
                            // go through the player frame component.
                            refs.LocalPlayerResourceHighlight.Highlight();
                        }
                        else
                        {
                            CyrevioPlayerFrameControlComponent.Instance.HighlightResourceAndCardsDistribution(highlightIdx);
                        }

                        Destroy(p.gameObject);
                    });
                }
            }

            // Released as soon as the particles are spawned, without waiting for them to arrive.
            delayedEvent.Release(this);
        }

        /// <summary>
        /// Index -1 maps to uiCenter; any other index maps to that player's distribution target.
        /// </summary>
        private RectTransform GetTargetRectTx(int playerIndex)
        {
            if (playerIndex > -1)
            {
                return CyrevioPlayerFrameControlComponent.Instance.GetDistributeTarget(playerIndex);
            }
            else
            {
                return uiCenter;
            }
        }



        void OnCardsDiscard(CommonGameActionState state, DelayedControllerEvent delayed)
        {
            delayedEvent = delayed;
            delayedEvent.Wait(this);
            Animate(delayed.PlayerId);
        }

        /// <summary>
        /// Source -1 makes the particle fly from the centre to the receiving player.
        /// </summary>
        void OnCardsDistributed(CommonGameActionState state, DelayedControllerEvent delayed)
        {
            delayedEvent = delayed;
            delayedEvent.Wait(this);
            Animate(-1, delayed.PlayerId);
        }

        void OnCardsPlayed(CommonGameActionState state, DelayedControllerEvent delayed)
        {
            int localPlayerId = CommonNetworking.Instance.LocalPlayer.Details.Index;
            int stateIdValue = state.PlayerId.Value;
            // The check compares the action's player with the local player, but the animation uses
            // delayed.PlayerId.
            if (stateIdValue != localPlayerId)
            {
                delayedEvent = delayed;
                delayedEvent.Wait(this);
                Animate(delayed.PlayerId);
            }
        }

        void OnCardsBought(CommonGameActionState state, DelayedControllerEvent delayed)
        {
            int localPlayerId = CommonNetworking.Instance.LocalPlayer.Details.Index;
            int stateIdValue = state.PlayerId.Value;
            if (stateIdValue != localPlayerId)
            {
                delayedEvent = delayed;
                delayedEvent.Wait(this);
                Animate(delayed.PlayerId);
            }
        }

        void Animate(int playerId, int toPlayerId = -1)
        {
            CreateTask(playerId, toPlayerId);
            UpdateParticles();
        }

        private void CreateTask(int playerIdx, int toPlayerIdx = -1)
        {
            AnimationTaskCards task = new AnimationTaskCards();
            task.playerIdx = playerIdx;
            task.toPlayerId = toPlayerIdx;
            // Always one particle per card action; GetAmount is not applied here.
            task.amount = 1;

            tasks.Enqueue(task);
        }
    }
}
