/*
 * Animates resource cards that are handed out from a tile. The component is a desktop-only
 * singleton: Awake destroys it on mobile, and Start records each slot's world position, scale and
 * rotation. CreateResourceCards starts a coroutine that walks base resource types, then commodity
 * types, in enum order. For each player it spawns one card per unit at a cycling slot, pops the
 * card up in place, then flies it to the local player's card fan or to another player's target,
 * and destroys it on arrival. onFinished runs once per card, not once per batch.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.Unity;
using Cyrevio.Unity.UI;

using Common.GameLogic.Controllers;
using Common.Unity.Settings;
using Common.Unity.Animation;

namespace Cyrevio.Unity.Components
{
    using UnityEngine;

    using UnityGameBase;

    public class CyrevioGameCardSpawnComponent : GameComponent<GameRoot>
    {
        public GameObject GameCardPrefab;
        public List<GameObject> Slots = new List<GameObject>();

        /// <summary>
        /// Parallel lists that share one index per slot. Only slots that have a RectTransform are
        /// recorded, so Count can be lower than Slots.Count.
        /// </summary>
        private List<Vector3> slotPositions = new List<Vector3>();
        private List<Vector3> slotScales = new List<Vector3>();
        private List<Quaternion> slotRotations = new List<Quaternion>();



        public static CyrevioGameCardSpawnComponent Instance { get; private set; }

        /// <summary>
        /// On mobile the object is destroyed before Instance is assigned, so Instance does not
        /// point to it.
        /// </summary>
        private void Awake()
        {
            if (GameRoot.IsMobile())
            {
                Destroy(this.gameObject);
                return;
            }

            Instance = this;
        }

        /// <summary>
        /// Slot poses are captured once here, so later moves of the slot objects are not reflected.
        /// ClearChilds then removes any children under this transform.
        /// </summary>
        void Start()
        {
            foreach (var gameObject in Slots)
            {
                var rectTransform = gameObject.GetComponent<RectTransform>();
                if (rectTransform != null)
                {
                    slotPositions.Add(rectTransform.position);
                    slotScales.Add(rectTransform.localScale);
                    slotRotations.Add(rectTransform.rotation);
                }
            }

            ClearChilds();
        }

        public delegate void OnAnimationFinishedDelegate();

        /// <summary>
        /// The coroutine runs on this MonoBehaviour, so destroying or disabling its object stops
        /// the remaining cards.
        /// </summary>
        public void CreateResourceCards(CyrevioTileGameComponent tile, HexGridPosition position, Dictionary<int, CardBundleModel> resources, OnAnimationFinishedDelegate onFinished, int localPlayerId, DelayedControllerEvent delayedCall)
        {
            StartCoroutine(CreateResourceCardsAnimator(tile, position, resources, onFinished, localPlayerId, delayedCall));
        }

        public IEnumerator CreateResourceCardsAnimator(CyrevioTileGameComponent tile, HexGridPosition position, Dictionary<int, CardBundleModel> resources, OnAnimationFinishedDelegate onFinished, int localPlayerId, DelayedControllerEvent delayedCall)
        {
  
            ClearChilds();

            int slotIdx = 0;

            // One wait object is reused between cards. For example, AnimationSpeed 2 gives 0.05 s
            // per card.
            var waitForSeconds = new WaitForSeconds(0.1f / CyrevioUniverseSettings.AnimationSpeed);

            // Resource type is the outer loop and player the inner one. If players 1 and 2 each
            // get two of the first type, the order is p1, p1, p2, p2, then the next type. slotIdx
            // keeps counting through the commodity loop.
            foreach (BaseResourceType resourceType in Enum.GetValues(typeof(BaseResourceType)))
            {
                foreach (var res in resources)
                {
                    int amount = res.Value.GetAmount(resourceType);
                    for (int i = 0;i < amount;i++)
                    {
                        // The wait comes before each card, so the first card is delayed too.
                        yield return waitForSeconds;

                        // The spawner moves to the tile's world position before each base card.
                        // The commodity loop does not repeat this and uses whatever position was
                        // set last.
                        this.transform.position = HexGridWorldSpace.GetWorldPosition(position.AsFacePos);
                        var playerId = res.Key;
                        var cardObj = CreateNewResourceCard(slotIdx, resourceType);

                        CreateCardAnimations(onFinished, localPlayerId, playerId, GameCard.Create(resourceType, 1), cardObj);

                        ++slotIdx;
                    }
                }

            }

            foreach (CakResourceType resourceType in Enum.GetValues(typeof(CakResourceType)))
            {
                foreach (var res in resources)
                {
                    int amount = res.Value.GetAmount(resourceType);
                    for (int i = 0; i < amount; i++)
                    {
                        yield return waitForSeconds;

                        var playerId = res.Key;
                        var cardObj = CreateNewResourceCard(slotIdx, resourceType);
                        CreateCardAnimations(onFinished, localPlayerId, playerId, GameCard.Create(resourceType, 1), cardObj);

                        ++slotIdx;
                    }
                }
            }

        }

        /// <summary>
        /// Two stages. First the card grows from zero to 0.1 scale in place over 0.1/AnimationSpeed
        /// seconds. Then it is reparented and flies to its target over 1/AnimationSpeed seconds.
        /// </summary>
        private void CreateCardAnimations(OnAnimationFinishedDelegate onFinished, int localPlayerId, int playerId, GameCard card, GameObject cardObj)
        {
            cardObj.transform.localScale = Vector3.zero;

            var cardAnimator = cardObj.GetComponentInChildren<CyrevioGameCardAnimator>();

            cardAnimator.AnimateTo(
                cardObj.transform.localPosition,
                new Vector3(0.1f, 0.1f, 0.1f),
                cardObj.transform.localRotation,
                0.1f / CyrevioUniverseSettings.AnimationSpeed,
                (obj) =>
                {
                    // Defaults used if a target lookup leaves the ref values unchanged.
                    var localTargetPos = Vector3.one;
                    var localTargetRot = Quaternion.identity;
                    var localTargetScale = Vector3.one;
                    bool removeInstant = false;
                    // SetParent with worldPositionStays false keeps local values, which would move
                    // the card in world space. Storing and restoring the world pose makes the
                    // flight start from where the card is.
                    Vector3 originalPosition = cardObj.transform.position;
                    Quaternion originalRotation = cardObj.transform.rotation;

                    if (playerId == localPlayerId)
                    {
                        CyrevioGameCardAnimationLayerComponent.Instance.ResourceCardFanInstance.GetTargetTransform(playerId, ref localTargetPos, ref localTargetRot, ref localTargetScale, card);
                        cardObj.transform.SetParent(ResourceCardsTargetGroup.Instance.transform, false);

                        // Both branches set this, so the card is destroyed as soon as it arrives.
                        removeInstant = true;
                    }
                    else
                    {
                        // Other players' cards fly to a per-player target in the group, looked up
                        // with index 0.
                        ResourceCardsTargetGroup.Instance.GetTargetTransformLocal(playerId, ref localTargetPos, ref localTargetRot, ref localTargetScale, 0);
                        cardObj.transform.SetParent(ResourceCardsTargetGroup.Instance.transform, false);

                        removeInstant = true;
                    }

                    cardObj.transform.position = originalPosition;
                    cardObj.transform.rotation = originalRotation;


                    cardAnimator.AnimateTo(
                        localTargetPos,
                        localTargetScale,
                        localTargetRot,
                        1.0f / CyrevioUniverseSettings.AnimationSpeed,
                        (obj1) => 
                    {
                        // Invoked once per card, so a caller gets one call for each unit in the
                        // batch.
                        if (onFinished != null)
                        {
                            onFinished();
                        }

                        if (removeInstant)
                        {
                            Destroy(cardObj);
                        }
                        else
                        {
                            cardAnimator.FadeOut(5.0f / CyrevioUniverseSettings.AnimationSpeed, (fadeObj) =>
                            {

                                Destroy(cardObj);                            
                            });
                        }


                        // The card is added to the local fan only after the flying object arrives,
                        // so the fan's card appears as the animated one is removed.
                        if (playerId == localPlayerId)
                        {
                            CyrevioGameCardAnimationLayerComponent.Instance.ResourceCardFanInstance.AddCards(card);
                        }

                    });
                });
        }


        private GameObject CreateNewResourceCard(int slotIdx, CakResourceType resourceType)
        {
            var targetParent = CreateCardAtIndex(slotIdx);

            var cardComp = targetParent.GetComponentInChildren<CyrevioGameCardComponent>();
            if (cardComp != null)
            {
                cardComp.GameCard.Type = GameCardType.CakResource;
                cardComp.GameCard.CakRes = resourceType;
                cardComp.GameCard.Amount = 1;
                cardComp.UpdateCard();
            }

            return targetParent;
        }

        private GameObject CreateNewResourceCard(int slotIdx, BaseResourceType resourceType)
        {
            var targetParent = CreateCardAtIndex(slotIdx);

            var cardComp = targetParent.GetComponentInChildren<CyrevioGameCardComponent>();
            if (cardComp != null)
            {
                cardComp.GameCard.Type = GameCardType.BaseResource;
                cardComp.GameCard.BaseRes = resourceType;
                cardComp.GameCard.Amount = 1;
                cardComp.UpdateCard();
            }

            return targetParent;
        }

        /// <summary>
        /// slotIdx wraps modulo the recorded slot count, e.g. with 3 slots, index 4 uses slot 1.
        /// With no recorded slots the int modulo throws DivideByZeroException.
        /// </summary>
        private GameObject CreateCardAtIndex(int slotIdx)
        {
            var instance = Instantiate(GameCardPrefab);

            slotIdx = slotIdx % this.slotPositions.Count;
            instance.transform.position = this.slotPositions[slotIdx];
            // Spawned at a tenth of the slot's scale.
            instance.transform.localScale = this.slotScales[slotIdx] * 0.1f;
            instance.transform.rotation = this.slotRotations[slotIdx];

            // With false, the world position set above becomes a local offset from this spawner,
            // which sits at the tile's position.
            instance.transform.SetParent(this.transform, false);

            // Projecting to the screen and back with z set to 1 places the card one unit in front
            // of the main camera, at the same screen point.
            var pos = Camera.main.WorldToScreenPoint(instance.transform.position);
            pos.z = 1.0f;

            instance.transform.position = Camera.main.ScreenToWorldPoint(pos);


            var originalPosition = instance.transform.position;
            var originalRotation = instance.transform.rotation;

            // Reparented under the target group, and the world pose is restored so the card does
            // not jump.
            instance.transform.SetParent(ResourceCardsTargetGroup.Instance.transform, false);
            instance.transform.position = originalPosition;
            instance.transform.rotation = originalRotation;

            return instance;
        }

        /// <summary>
        /// Destroy is deferred until the end of the frame, so destroying children while iterating
        /// this transform does not skip any of them.
        /// </summary>
        private void ClearChilds()
        {
            foreach (Transform child in this.transform)
            {
                Destroy(child.gameObject);
            }
        }
    }
}
