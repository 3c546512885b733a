/*
 * Shows where the local player may build by placing pooled candidate objects on a player's
 * principality grid. Each Create*Candidates call first returns every active candidate to its pool,
 * then reads the positions from the action's build candidates and places one object per position.
 * A candidate is OnTop when the local player's principality already holds a card at that position
 * and Base otherwise, and each type has its own prefab and queue. Active candidates are also
 * cleared when the game starts and when a drag-to-play ends.
 */
using System;
using System.Collections.Generic;
using Rivals.GameLogic.Controllers;
using Rivals.Unity.Components;
using Rivals.GameLogic.Model;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using UnityEngine;
using UnityGameBase;
using Rivals.GameLogic.Utilities;

namespace Rivals.Unity
{
    public class RivalsCandidateControllerComponent : GameComponent<GameRoot>
    {
        #region Members

        /// <summary>
        /// Set in Awake; the last instance to wake replaces any earlier one.
        /// </summary>
        public static RivalsCandidateControllerComponent Instance { get; private set; }

        public GameObject cardCandidatePrefab;
        public GameObject cardCandidateOnTopPrefab;

        /// <summary>
        /// Objects currently shown; DeactivateActiveCandidates empties this list back into the
        /// pools.
        /// </summary>
        private List<GameObject> activeCandidates = new List<GameObject>();

        /// <summary>
        /// Filled in Awake from the two inspector prefabs, so Pop can instantiate only after Awake
        /// has run.
        /// </summary>
        private Dictionary<RivalsCandidateTypes, GameObject> prefabByType = new Dictionary<RivalsCandidateTypes, GameObject>();
        /// <summary>
        /// Both queues are created up front, so Push and Pop can index either type without a
        /// missing key.
        /// </summary>
        private Dictionary<RivalsCandidateTypes, Queue<GameObject>> poolByType = new Dictionary<RivalsCandidateTypes, Queue<GameObject>>()
        {
            {RivalsCandidateTypes.BaseCandidate, new Queue<GameObject>() },
            {RivalsCandidateTypes.OnTopCandidate, new Queue<GameObject>() }
        };

        #endregion

        #region Unity Events

        void Awake()
        {
            Instance = this;
            this.prefabByType.Add(RivalsCandidateTypes.BaseCandidate, cardCandidatePrefab);
            this.prefabByType.Add(RivalsCandidateTypes.OnTopCandidate, cardCandidateOnTopPrefab);
        }

        void Start()
        {
            // Candidates left over from an earlier game are cleared when a new game starts.
            UnityPlayerController.Instance.WhenGameStarted(this, OnStartGame);
            RivalsCardFanComponent.Instance.dragAndPlay.OnDragPlayableEnd += Reset;
        }

        void OnDestroy()
        {
            // Guarded because the player controller may already be gone during teardown.
            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this.gameObject);
            }
        }

        private void OnStartGame(DelayedControllerEvent delayedEvent)
        {
            this.Reset();
        }

        public void CreateCardCandidates(RivalsCardData card, CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            this.Reset();
            foreach (var position in action.RivalsGameActionState.AsBuildCandidates.CardCandidatesMap[card])
            {
                this.CreateCandidate(position, action, delayedEvent);
            }
        }

        public void CreateRoadCandidates(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            this.Reset();
            foreach (CardGridPosition position in action.RivalsGameActionState.AsBuildCandidates.RoadCandidates)
            {
                this.CreateCandidate(position, action, delayedEvent);
            }
        }

        public void CreateSettlementCandidates(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            this.Reset();
            foreach (CardGridPosition position in action.RivalsGameActionState.AsBuildCandidates.SettlementCandidates)
            {
                this.CreateCandidate(position, action, delayedEvent);
            }
        }

        public void CreateCityCandidates(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            this.Reset();
            foreach (CardGridPosition position in action.RivalsGameActionState.AsBuildCandidates.CityCandidates)
            {
                this.CreateCandidate(position, action, delayedEvent);
            }
        }


        public void CreateOpenBuildStackCandidates(ThemeCardDefinition themeDef, CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            this.Reset();
            foreach (var position in action.RivalsGameActionState.AsBuildCandidates.OpenBuildStackCandidatesMap[themeDef])
            {
                this.CreateCandidate(position, action, delayedEvent);
            }
        }
        private void CreateCandidate(CardGridPosition candidatePosition, CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            var localPlayerId = CommonNetworking.Instance.LocalPlayer.Details.Index;
            var localPlayerPrincipality = delayedEvent.RivalsGameState.GetPrincipalityStateForPlayer(localPlayerId);
            var positionContainesCard = RivalsPrincipalityManager.cards.GetCardAtPosition(localPlayerPrincipality, candidatePosition);
            // A card already at this position in the local player's principality selects the OnTop
            // prefab and pool; an empty position selects the Base ones.
            RivalsCandidateTypes candidateType = positionContainesCard == null ? RivalsCandidateTypes.BaseCandidate : RivalsCandidateTypes.OnTopCandidate;

            GameObject candidateObject = this.PopCandidateObjectToPool(candidateType);
            // The parent must be set before snapping, because SnapWorldSpacePosition returns early
            // without a parent and offsets from the parent's position.
            candidateObject.transform.SetParent(RivalsPrincipalitysComponent.Instance
                .GetPrincipalityForPlayerId(delayedEvent.RivalsGameState, action.PlayerId.Value).transform);
            candidateObject.layer = 8;

            // position the tile
            var spacing = candidateObject.GetComponent<Rivals.Unity.Components.QuadGridAlignedGameComponent>();
            // PositionOnGrid is set before snapping because the snap reads it.
            spacing.PositionOnGrid = candidatePosition;
            spacing.SnapWorldSpacePosition();

            //hide the highlight in the object and add a register in principality
            var candidateComponent = candidateObject.GetComponent<Rivals.Unity.Components.RivalsCandidateComponent>();
            candidateComponent.PositionOnGrid = candidatePosition;
            // The stored type decides which queue PushCandidateObjectToPool returns this object
            // to.
            candidateComponent.SetCandidateType(candidateType);
            candidateComponent.SafeRegisterHightlightManagement();
            candidateComponent.HideHighlights();

            activeCandidates.Add(candidateObject);
        }

        /// <summary>
        /// Deactivates the object and queues it under the type recorded on its
        /// RivalsCandidateComponent, so it is reused only for the same prefab.
        /// </summary>
        public void PushCandidateObjectToPool(GameObject cardObj)
        {
            var cardComp = cardObj.GetComponent<RivalsCandidateComponent>();
            var candType = cardComp.GetCandidateType();
            cardObj.SetActive(false);
            this.poolByType[candType].Enqueue(cardObj);
        }

        /// <summary>
        /// Reuses and reactivates a queued object of the requested type, or instantiates that
        /// type's prefab when the queue is empty. The returned object is not tracked until
        /// CreateCandidate adds it to activeCandidates.
        /// </summary>
        public GameObject PopCandidateObjectToPool(RivalsCandidateTypes candidateType)
        {
            GameObject outGO;
            if (this.poolByType[candidateType].Count > 0)
            {
                outGO = this.poolByType[candidateType].Dequeue();
                outGO.SetActive(true);
            }
            else
            {
                outGO = GameObject.Instantiate(this.prefabByType[candidateType]);
            }

            return outGO;
        }

        #endregion

        #region Component Interface

        private void CancelBuild(CommonGameActionState action)
        {
            this.Reset();
            // Marks the selection as cancelled and passes the action on through PlayAction after
            // the candidates are cleared.
            action.RivalsGameActionState.CandidateSelection.ActionCancelled = true;
            UnityPlayerController.Instance.PlayAction(action);
        }

        /// <summary>
        /// Shared handler for game start, the end of a drag-to-play and every Create*Candidates
        /// call.
        /// </summary>
        private void Reset()
        {

            if (this.activeCandidates == null)
            {
                return;
            }

            this.DeactivateActiveCandidates();
        }
        public void DeactivateActiveCandidates()
        {

            foreach (GameObject candidateObject in this.activeCandidates)
            {
                this.PushCandidateObjectToPool(candidateObject);
            }

            // Cleared only after the loop, since changing a List during foreach throws.
            this.activeCandidates.Clear();
        }

        #endregion


    }
}
