/*
 * Animates a resource distribution with particles from each producing tile to its receivers.
 * OnResourceDistribution holds the delayed event and passes the tile-to-player-to-bundle map to
 * Animate. Animate queues one task per tile, resource type and player with a positive amount, and
 * UpdateParticles highlights each task's tile and value chip. UpdateParticles also starts one
 * delayed coroutine per particle and releases the event before any particle appears. Each
 * coroutine spawns a particle above the tile and flies it to the local resource slot or to another
 * player's frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cyrevio.GameLogic.Controllers.AI;
using GameLogic = Cyrevio.GameLogic;
using Common.GameLogic.Unity;
using Common.GameLogic;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Controllers;
using Common.Net;
using Cyrevio.Unity.UI.Cards;
using Cyrevio.Unity.UI.PlayerView;
using Cyrevio.Unity.Components;

namespace Cyrevio.Unity.UI.Particles
{
    public class ParticleAnimationsDistribute : ParticleAnimationsBase
    {
        /// <summary>
        /// Holds the latest handler's event, which UpdateParticles releases.
        /// </summary>
        private DelayedControllerEvent delayedEvent = null;

        /// <summary>
        /// Offset added to the tile's world position so particles start above the tile rather than
        /// inside it.
        /// </summary>
        [SerializeField]
        private Vector3 spawnDistanceToTilePos = new Vector3(0f, 0.3f, 0f);

        [SerializeField]
        private float particleDelay = 0.5f;

        /// <summary>
        /// Created once in Start from particleDelay and shared by every coroutine, so later changes
        /// to particleDelay have no effect.
        /// </summary>
        private WaitForSeconds waitForSeconds;

        private class AnimationTaskDistribute : AnimationTaskBase
        {
            public HexGridPosition hexPosition;
        }

        private Queue<AnimationTaskDistribute> tasks = new Queue<AnimationTaskDistribute>();

        void Start()
        {
            waitForSeconds = new WaitForSeconds(particleDelay);

            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_DistributeResources), this, OnResourceDistribution);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartPhase_DistributeResources), this, OnResourceDistribution);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_DistributeResources), this, OnResourceDistribution);
        }

        private void UpdateParticles()
        {
            // Tile and value chip pieces, filtered per task by face position.
            var pieces = Cyrevio.GamePieceManagement.GamePieceManager.Instance.GetGamePieces(GameLogic.Model.GamePieceType.Tile, GameLogic.Model.GamePieceType.ValueChip);

            while (tasks.Count > 0)
            {
                AnimationTaskDistribute task = tasks.Dequeue();
                ParticleAnimationsRefs.ResourceSettings psSettings = refs.GetParticleSettings(task.resource);

                // Tile and value chip are matched by face position, so both are highlighted
                // together.
                List<GamePieceComponent> tilesAndValues = pieces.FindAll(p => p.BoardPosition.HexPosition.AsFacePos.Equals(task.hexPosition.AsFacePos));

                foreach (var piece in tilesAndValues)
                {
                    GamePieceAnimationController anim = piece.GetComponent<GamePieceAnimationController>();
                    // Each task highlights its pieces again. Example: a tile giving two resource
                    // types to two players makes four tasks and four highlights on the same
                    // pieces.
                    anim.AnimateHighlight();
                }

                for (int i = 0; i < task.amount; i++)
                {
                    // All coroutines of one task wait the same delay from the same frame, so its
                    // particles spawn together at the same point.
                    StartCoroutine(WaitForParticleEffectPlay(task, psSettings, tilesAndValues));
                }
            }

            // Released before any coroutine has spawned its particle.
            delayedEvent.Release(this);
        }

        private IEnumerator WaitForParticleEffectPlay(AnimationTaskDistribute task, ParticleAnimationsRefs.ResourceSettings psSettings, List<GamePieceComponent> tilesAndValues)
        {
            yield return waitForSeconds;

            FollowUiOrGameObject ps = Instantiate(particleTemplate);
            ps.transform.SetParent(Camera.main.transform, true);

            ps.transform.position = task.from + spawnDistanceToTilePos;

            var col1 = ps.GetComponent<Rivals.Unity.ResourceParticleColorHelper>();
            col1.SetColor(psSettings.color);

            RectTransform move;

            // The local player's particle targets the HUD slot of that resource; other players'
            // particles target their frame.
            if (task.playerIdx == CommonNetworking.Instance.LocalPlayer.Details.Index)
            {
                move = psSettings.rectTx;
            }
            else
            {
                move = CyrevioPlayerFrameControlComponent.Instance.GetDistributeTarget(task.playerIdx);
            }

            ps.SetTarget(move, p =>
            {
                if (task.playerIdx == CommonNetworking.Instance.LocalPlayer.Details.Index)
                {
                    refs.LocalPlayerResourceHighlight.Highlight();
                }
                else
                {
                    CyrevioPlayerFrameControlComponent.Instance.HighlightResourceAndCardsDistribution(task.playerIdx);
                }

                Destroy(p.gameObject);
            });
        }

        void OnResourceDistribution(CommonGameActionState state, DelayedControllerEvent delayed)
        {
            delayedEvent = delayed;
            delayedEvent.Wait(this);
            Animate(state.CyrevioGameActionState.AsResourceDistribution.ResourcesPerPlayerPerTile, gameObject, delayed.PlayerId);
        }

        //ResourcesPerPlayerPerTile = TileHexPosition -> NetworkPlayerId -> CardBundleModel
        //                          = 0,0,0 -> Self -> cardBundle (Clay, 1)
        private void Animate(Dictionary<HexGridPosition, Dictionary<int, CardBundleModel>> resourcesPerPlayerPerTile, GameObject gameObject, int playerId)
        {
            // Order is each tile, then every base resource and then every Cak resource, each
            // across all receiving players. Example: tile 0,0,0 giving player 1 two Clay makes one
            // task with amount 1, or 2 when the cap is off.
            foreach (var kvp in resourcesPerPlayerPerTile)
            {
                foreach (BaseResourceType baseRes in System.Enum.GetValues(typeof(BaseResourceType)))
                {
                    foreach (var kvp2 in kvp.Value)
                    {
                        int baseRessAmount = kvp2.Value.GetAmount(baseRes);
                        if (baseRessAmount > 0)
                        {
                            GameLogic.Model.Advanced.ResourceIndex rt = ResourceEngine.BaseResourceTypeToResourceIndex(baseRes);
                            CreateTask(kvp, rt, baseRessAmount, kvp2.Key);
                        }
                    }
                }

                foreach (CakResourceType mmmResource in System.Enum.GetValues(typeof(CakResourceType)))
                {
                    foreach (var kvp3 in kvp.Value)
                    {
                        int baseRessAmount = kvp3.Value.GetAmount(mmmResource);
                        if (baseRessAmount > 0)
                        {
                            GameLogic.Model.Advanced.ResourceIndex rt = ResourceEngine.CaKResourceTypeToResourceIndex(mmmResource);
                            CreateTask(kvp, rt, baseRessAmount, kvp3.Key);
                        }
                    }
                }
            }

            UpdateParticles();
        }

        private void CreateTask(KeyValuePair<HexGridPosition, Dictionary<int, CardBundleModel>> resourcesPerTile, GameLogic.Model.Advanced.ResourceIndex resourceType, int amount, int playerIdx)
        {
            AnimationTaskDistribute task = new AnimationTaskDistribute();
            // The tile's face position is converted to the world point where its particles start.
            task.from = HexGridWorldSpace.GetWorldPosition(resourcesPerTile.Key.AsFacePos);
            task.resource = resourceType;
            // Capped here by GetAmount, so each task spawns at most one particle while
            // onlyOneParticlePerItem is set.
            task.amount = GetAmount(amount);
            task.playerIdx = playerIdx;
            task.hexPosition = resourcesPerTile.Key;

            tasks.Enqueue(task);
        }
    }
}
