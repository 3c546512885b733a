/*
 * Manages the frames for all players in the match and exposes the single active instance through a
 * static property. When the game starts, it clears the frames and creates one for each player
 * state. It also answers queries from other components by player index, such as resource slot
 * bounds, distribution targets and highlights. The particle animations use this instance to find
 * where cards should start or land for non-local players.
 */
using Common.Unity.UI.PlayerView;
using UnityEngine;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Common.GameLogic.Controllers;
using Common.GameLogic.Unity;
using Common.Net;
using System.Collections.Generic;
using Common.Unity.Utilities;

namespace Cyrevio.Unity.UI.PlayerView {
    public class CyrevioPlayerFrameControlComponent : PlayerFrameControlComponentBase<PlayerView> {
        // For third party access
        public static CyrevioPlayerFrameControlComponent Instance { get; private set; }

        /// <summary>
        /// Sets Instance before base initialisation, so other components can reach it from their
        /// Start methods; a later instance would replace it.
        /// </summary>
        protected override void Awake() {
            Instance = this;
            base.Awake();
        }

        /// <summary>
        /// Resets first, then subscribes to the game start and to both next-player actions.
        /// </summary>
        private void Start() {
            Reset();

            UnityPlayerController.Instance.WhenGameStarted(gameObject, OnStartDelegate);
            UnityPlayerController.Instance.WhenActionPlayed(CyrevioGameActionId.Base_NextPlayer.AsCyrevioId(), this, OnNextRound);
            UnityPlayerController.Instance.WhenActionPlayed(CyrevioGameActionId.Base_StartPhase_NextPlayer.AsCyrevioId(), this, OnNextRound);

        }

        
        /// <summary>
        /// Clears existing frames before creating one for each player state, so a repeated start
        /// does not leave old frames.
        /// </summary>
        protected override void OnStartDelegate(DelayedControllerEvent delayedEvent) {
            Reset();
            foreach( CommonPlayerState playerState in delayedEvent.GameState.CommonPlayerStates ) {
                CreatePlayerFrame( delayedEvent, playerState );
            }

           base.OnStartDelegate( delayedEvent );
        }

        /// <summary>
        /// Returns one list of slot bounds per player, keyed like the player view dictionary,
        /// expressed in targetParent's local space.
        /// </summary>
        public Dictionary<int,List<RectTransformTools.Boundary>> GetResourceSlotBoundariesLocalSpace(Camera camera, Transform targetParent, float zDistance = 1f){
            
            Dictionary<int,List<RectTransformTools.Boundary>> boundaries = new Dictionary<int, List<RectTransformTools.Boundary>>();
            foreach( var pair in this.playerViewsDict) {
                boundaries.Add( pair.Key, pair.Value.GetSlotBoundariesLocalSpace(camera, targetParent, zDistance) );
            }
            return boundaries;
        }

        public Dictionary<int,List<RectTransformTools.Boundary>> GetResourceSlotBoundaries(Camera camera, float zDistance = 1f){
            
            Dictionary<int,List<RectTransformTools.Boundary>> boundaries = new Dictionary<int, List<RectTransformTools.Boundary>>();
            foreach( var pair in this.playerViewsDict) {
                boundaries.Add( pair.Key, pair.Value.GetSlotBoundaries(camera, zDistance) );
            }
            return boundaries;
        }

        /// <summary>
        /// Does nothing for an index with no frame.
        /// </summary>
        public void HighlightResourceAndCardsDistribution(int playerIdx) {
            if (playerViewsDict.ContainsKey(playerIdx)) {
                playerViewsDict[playerIdx].ShowDistributeColorHighlight();
            }
        }

        /// <summary>
        /// Returns null for an index with no frame, and the particle code passes that value
        /// straight into its position and target calls.
        /// </summary>
        public RectTransform GetDistributeTarget(int playerIdx) {
            if (playerViewsDict.ContainsKey(playerIdx)) {
                return playerViewsDict[playerIdx].GetDistributeTarget();
            }
            return null;
            
        }


    }
}
