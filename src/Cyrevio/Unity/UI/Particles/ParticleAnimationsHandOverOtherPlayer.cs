/*
 * Animates resource cards moving from one or more players to a receiving player when one of three
 * hand-over actions is played. On such an action, the handler holds the controller's delayed event
 * and converts each giver's card bundle into one queued task per resource type. It then drains the
 * queue, spawning a coloured particle per card that flies from the giver's UI to the receiver's
 * UI. The delayed event and the task queue are fields shared by these steps, and the handler
 * releases the event so the game can continue.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Controllers.AI;
using Cyrevio.Unity.UI.PlayerView;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.GameLogic.Controllers;
using Common.Unity.Utilities;
using Common.Net;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.Unity.UI.Cards;
using UnityEngine;
using System;

namespace Cyrevio.Unity.UI.Particles {

    public class ParticleAnimationsHandOverOtherPlayer : ParticleAnimationsBase {
        /// <summary>
        /// One queued animation for a single resource type; the inherited resource, amount and
        /// playerIdx fields give the type, card count and giving player.
        /// </summary>
        protected class AnimationTaskHandOver : AnimationTaskBase {
            /// <summary>
            /// Index of the receiving player, compared with the local player's index to choose the
            /// local resource widget or another player's frame.
            /// </summary>
            public int toPlayerIdx;
            /// <summary>
            /// When true, particles use the shared hidden colour instead of the resource colour;
            /// the monopoly-style handler always passes false.
            /// </summary>
            public bool hidden;

        }
        /// <summary>
        /// The event received by the last handler call; UpdateParticles and the handler release it
        /// after calling Wait on it.
        /// </summary>
        private DelayedControllerEvent delayedEvent;

        /// <summary>
        /// Filled by CreateTask and emptied completely by UpdateParticles, so no task stays queued
        /// between actions.
        /// </summary>
        private Queue<AnimationTaskHandOver> tasks = new Queue<AnimationTaskHandOver>();

        private Plane plane;
        /// <summary>
        /// The world plane y = 0 (upward normal, zero distance), onto which UI rect centres are
        /// projected to get particle start positions.
        /// </summary>
        private void Awake() {
            // Setup Plane
            plane = new Plane ( new Vector3 ( 0, 1, 0 ), 0.0f );
        }
        private void Start() {
            // subscribe to handing cards over to different player and update UI
            UnityPlayerController.Instance.WhenActionPlayed(CyrevioGameActionId.Base_DevCard_Monopoly_HandOverResourcesToPlayer.AsCyrevioId(), this, OnHandoverResourcesToPlayer);            
            UnityPlayerController.Instance.WhenActionPlayed(CyrevioGameActionId.Cak_PlayProgressCard_DistributeMonopoly.AsCyrevioId(), this, OnHandoverResourcesToPlayer);
            UnityPlayerController.Instance.WhenActionPlayed(CyrevioGameActionId.Cak_Bishop_RobPlayers.AsCyrevioId(), this, OnHandoverResourcesToPlayer);
        }

        /// <summary>
        /// Spawns task.amount particles for every queued task; for example, a task with amount 3
        /// creates three particles on the same path.
        /// </summary>
        private void UpdateParticles() {
            while (tasks.Count > 0) {
                AnimationTaskHandOver task = tasks.Dequeue();
                // List.Find returns null when no entry matches, so every resource index from both
                // enums needs an entry in ParticleAnimationsRefs or the colour read throws.
                ParticleAnimationsRefs.ResourceSettings settings = refs.GetParticleSettings(task.resource);
                Color color = task.hidden ? refs.HiddenColor : settings.color;

                for (int i = 0; i < task.amount; ++i) {
                    //create object
                    FollowUiOrGameObject particle = UnityEngine.Object.Instantiate(particleTemplate);
                    // Passing true keeps the world position while the particle is parented to the
                    // main camera.
                    particle.transform.SetParent(Camera.main.transform, true);

                    //set color
                    Rivals.Unity.ResourceParticleColorHelper particleColor = particle.GetComponent<Rivals.Unity.ResourceParticleColorHelper>();
                    particleColor.SetColor(color);

                    RectTransform source;
                    // A particle from the local player starts at its own resource widget; any
                    // other giver starts at that player's frame.
                    if ( task.playerIdx == CommonNetworking.Instance.LocalPlayer.Details.Index) {
                        // start at the ui resource
                        refs.LocalPlayerResourceHighlight.Highlight(); // visual cue for local player
                        source = settings.rectTx;
                    } else{
                        // Returns null when the index has no player frame.
                        source = PlayerView.CyrevioPlayerFrameControlComponent.Instance.GetDistributeTarget( task.playerIdx );
                        PlayerView.CyrevioPlayerFrameControlComponent.Instance.HighlightResourceAndCardsDistribution( task.playerIdx );// visual cue
                    }

                    float depth;
                    // The depth output is not used; only the projected position is kept.
                    particle.transform.position = Common.Unity.Utilities.Utilities.GetWorldPosFromUiRectCenter( source, plane, out depth );
                   
                    UnityEngine.RectTransform target;
                    if ( task.toPlayerIdx == CommonNetworking.Instance.LocalPlayer.Details.Index) {
                        // target is local players ui
                        target = settings.rectTx; 
                    }else{
                        target = PlayerView.CyrevioPlayerFrameControlComponent.Instance.GetDistributeTarget( task.toPlayerIdx );
                    }

                    // set target
                    particle.SetTarget(target, (p) => {
                        // Runs when a particle arrives: it highlights the receiver in the same way
                        // as the source and then destroys the particle.
                        if ( task.toPlayerIdx == CommonNetworking.Instance.LocalPlayer.Details.Index) {
                            refs.LocalPlayerResourceHighlight.Highlight(); // visual cue for local player
                        } else{
                            PlayerView.CyrevioPlayerFrameControlComponent.Instance.HighlightResourceAndCardsDistribution( task.toPlayerIdx );// visual cue
                        }                        
                        UnityEngine.Object.Destroy(p.gameObject); // destroy when done flying into the frame
                    });

                }
               
            }

            // The release comes as soon as all particles are spawned, not from the arrival
            // callbacks.
            delayedEvent.Release( this );
        }

        /// <summary>
        /// Gives each player found in the action state's resource dictionary a transfer to the
        /// acting player, state.PlayerId.
        /// </summary>
        private void OnHandoverResourcesToPlayer(CommonGameActionState state, DelayedControllerEvent delayed) {
            delayedEvent = delayed;
            delayedEvent.Wait( this );
            // Each TransferResources call runs UpdateParticles, so the queue is drained once per
            // giving player.
            foreach( int playerId in state.CyrevioGameActionState.AsResourcesFromPlayers.Resources.Keys ) {
                CardBundleModel resources = state.CyrevioGameActionState.AsResourcesFromPlayers.Resources[playerId];
                TransferResources(resources, playerId, state.PlayerId.Value , delayedEvent.PlayerId, false, null, delayedEvent );
            }

            // Handles the case where no transfer reached UpdateParticles, such as an empty
            // dictionary or every giver equal to the receiver, so the wait set above is still
            // released.
            if (tasks.Count == 0) {
                delayedEvent.Release( this );
            }
        }

        /// <summary>
        /// Queues one task per value of both resource enums, including zero amounts, then animates
        /// the queue at once.
        /// </summary>
        private void TransferResources(CardBundleModel resources, int playerIdFrom, int playerIdTo, int localPlayerId, bool hidden, Action onFinished, DelayedControllerEvent delayedCall) {
            // A player handing cards to itself produces no tasks and no UpdateParticles call.
            if (playerIdFrom == playerIdTo) { // early meaningless move
                return;
            }

            foreach( BaseResourceType resourceType in System.Enum.GetValues(typeof(BaseResourceType)) ) {
                int amount = resources.GetAmount( resourceType );
                ResourceIndex resource = ResourceEngine.BaseResourceTypeToResourceIndex( resourceType );
                CreateTask(resource, playerIdFrom, playerIdTo, localPlayerId, hidden, amount );
            }

            foreach( CakResourceType cakResourceType in System.Enum.GetValues(typeof(CakResourceType)) ) {
                int amount = resources.GetAmount( cakResourceType );
                GameCard gameCard = GameCard.Create( cakResourceType, 1);
                ResourceIndex resource = ResourceEngine.CaKResourceTypeToResourceIndex( cakResourceType );
                CreateTask(resource, playerIdFrom, playerIdTo, localPlayerId, hidden, amount);
            }           

            UpdateParticles();
        }

        /// <summary>
        /// Builds the task from a raw card count and enqueues it for the next UpdateParticles pass.
        /// </summary>
        private void CreateTask(ResourceIndex resource, int playerIdFrom, int playerIdTo, int localPlayerId, bool hidden, int amount){
            
            AnimationTaskHandOver task = new AnimationTaskHandOver();
            task.resource = resource;
            // The displayed count comes from the base class's GetAmount, not directly from the
            // bundle.
            task.amount = GetAmount( amount );
            task.playerIdx = playerIdFrom;
            task.toPlayerIdx = playerIdTo;
            task.hidden = hidden;
            tasks.Enqueue( task );
        }
    }

}
