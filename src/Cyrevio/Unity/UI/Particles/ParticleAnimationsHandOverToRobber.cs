/*
 * Animates the resources a player hands over to the robber when either robber hand-over action is
 * played. The handler holds the controller's delayed event, reads the chosen resources from the
 * action state, and queues one task per resource type for the acting player. UpdateParticles then
 * spawns a particle per card that flies from the player's UI to the robber piece's world position.
 * After spawning, it releases the event.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Controllers.AI;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.GameLogic.Controllers;
using Common.Unity.Utilities; 
using Common.Net;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.Unity.UI.Cards;
using Cyrevio.GamePieceManagement;
using Cyrevio.Unity.Components;
using UnityEngine;
using System;

namespace Cyrevio.Unity.UI.Particles {

    public class ParticleAnimationsHandOverToRobber : ParticleAnimationsBase {
        /// <summary>
        /// Needs no fields beyond the inherited resource, amount and giving player.
        /// </summary>
        protected class AnimationTaskHandOverToRobber : AnimationTaskBase {
            
        }
        private DelayedControllerEvent delayedEvent;

        private Queue<AnimationTaskHandOverToRobber> tasks = new Queue<AnimationTaskHandOverToRobber>();

        private Plane plane;
        private void Awake() {
            // Setup Plane
            plane = new Plane ( new Vector3 ( 0, 1, 0 ), 0.0f );
        }
        /// <summary>
        /// Both the base and the expansion robber actions use the same handler.
        /// </summary>
        private void Start() {
            //needed to display the resources the robber is handling away
            UnityPlayerController.Instance.WhenActionPlayed(CyrevioGameActionId.Cak_Robber_HandOverResourcesToRobber.AsCyrevioId(), this, OnHandOverResourcesToRobber);
            UnityPlayerController.Instance.WhenActionPlayed(CyrevioGameActionId.Base_Robber_HandOverResourcesToRobber.AsCyrevioId(), this, OnHandOverResourcesToRobber);
        }

        /// <summary>
        /// Looks up the robber before it checks the queue, so a robber piece must exist even when
        /// every amount is zero.
        /// </summary>
        private void UpdateParticles() {


            var robberPieces = GamePieceManager.Instance.GetGamePieces(
                            GamePieceType.Robber);
            // Only the first robber piece returned is used as the target.
            var robber = robberPieces[0];
            var robberHighlight = robber.GetComponent<GamePieceAnimationController>();

            while (tasks.Count > 0) {
                AnimationTaskHandOverToRobber task = tasks.Dequeue();
                ParticleAnimationsRefs.ResourceSettings settings = refs.GetParticleSettings(task.resource);
                // Cards are shown in colour only to the player who gives them; every other client
                // sees the hidden colour.
                bool hidden = !(CommonNetworking.Instance.LocalPlayer.Details.Index == task.playerIdx);
                Color color = hidden ? refs.HiddenColor : settings.color;

                for (int i = 0; i < task.amount; ++i) {
                    //create object
                    FollowUiOrGameObject particle = UnityEngine.Object.Instantiate(particleTemplate);
                    particle.transform.SetParent(Camera.main.transform, true);

                    //set color
                    Rivals.Unity.ResourceParticleColorHelper particleColor = particle.GetComponent<Rivals.Unity.ResourceParticleColorHelper>();
                    particleColor.SetColor(color);

                    RectTransform source;
                    // Hidden particles start at the giver's player frame and visible ones start at
                    // the local resource widget, so the start point follows the colour choice.
                    if (hidden) {
                        PlayerView.CyrevioPlayerFrameControlComponent.Instance.HighlightResourceAndCardsDistribution( task.playerIdx );// visual cue
                        source = PlayerView.CyrevioPlayerFrameControlComponent.Instance.GetDistributeTarget( task.playerIdx ); // distribution target is the resource widget
                    } else{
                        refs.LocalPlayerResourceHighlight.Highlight(); 
                        source = settings.rectTx;    
                    }

                    float depth;
                    particle.transform.position = Common.Unity.Utilities.Utilities.GetWorldPosFromUiRectCenter( source, plane, out depth );

                    // set target
                    particle.SetTarget(robber.transform.position, (p) => {
                        // Pulses the robber's highlight each time a particle lands; the target
                        // position was captured when the particle was spawned.
                        robberHighlight.AnimateHighlight();
                        UnityEngine.Object.Destroy(p.gameObject); // destroy when done flying into the frame
                    });

                }
            }

            // Released right after spawning, without waiting for particles to arrive.
            delayedEvent.Release( this );
        }


        /// <summary>
        /// No extra release is needed here because TransferResources always ends in
        /// UpdateParticles.
        /// </summary>
        private void OnHandOverResourcesToRobber(CommonGameActionState state, DelayedControllerEvent delayed) {

            delayedEvent = delayed;
            delayedEvent.Wait( this );

            CardBundleModel resources = state.CyrevioGameActionState.AsRobbedResources.ChosenResources;
            
            TransferResources(resources, state.PlayerId.Value );
        }
        private void TransferResources(CardBundleModel resources, int playerIdFrom ) {
            foreach( BaseResourceType resourceType in System.Enum.GetValues(typeof(BaseResourceType)) ) {
                int amount = resources.GetAmount( resourceType );
                // The amount goes through GetAmount here and again inside CreateTask.
                amount = GetAmount( amount );

                ResourceIndex resource = ResourceEngine.BaseResourceTypeToResourceIndex( resourceType );
                CreateTask(resource, playerIdFrom, amount );
            }

             foreach( CakResourceType cakResourceType in System.Enum.GetValues(typeof(CakResourceType)) ) {
                int amount = resources.GetAmount( cakResourceType );
                amount = GetAmount( amount );

                GameCard gameCard = GameCard.Create( cakResourceType, 1);
                ResourceIndex resource = ResourceEngine.CaKResourceTypeToResourceIndex( cakResourceType );
                CreateTask(resource, playerIdFrom, amount);
            }

            // Runs even if every amount is zero, so the release at its end always follows the Wait
            // in the handler.
            UpdateParticles();
        }

        /// <summary>
        /// Enqueues a task for the given resource and player, for the next UpdateParticles pass.
        /// </summary>
        private void CreateTask(ResourceIndex resource, int playerIdFrom, int amount){
            
            AnimationTaskHandOverToRobber task = new AnimationTaskHandOverToRobber();
            task.resource = resource;
            task.amount = GetAmount( amount );
            task.playerIdx = playerIdFrom;
            tasks.Enqueue( task );
        }
    }

}
