/*
 * Drives a card's 3D object. It holds the card's state, applies front and back textures, turns the
 * mesh to match the rotation state (animated on the board, or immediately), creates the
 * RivalsCardUI canvas on first need and forwards the state to it. It also toggles the highlight,
 * shadows, dragging and zoom flags. UpdateFromDefinition and UpdateWithoutAnimation are the two
 * ways to push a new state; each stores nextState.Copy() rather than the caller's object. Hiding
 * of highlights is tied to RivalsPrincipalitysComponent's OnHideAllHighlights event, subscribed
 * through SafeRegisterHightlightManagement and removed in OnDestroy.
 */
using Rivals.DragInput;
using Rivals.GameLogic.Model;
using System;
using UnityEngine;
using UnityEngine.Rendering;

namespace Rivals.Unity
{
    public class RivalsGameCardComponent : UnityGameBase.GameComponent<GameRoot>
    {
        #region DATA
        /// <summary>
        /// Read without null checks by IsHandCard, IsOnBoard, the CurrentState getter, the
        /// ThemeDefinition setter and UpdateFromDefinition. It must therefore be set, for example
        /// by UpdateWithoutAnimation, before those are used.
        /// </summary>
        public RivalsGameCardState currentState = null;
        [HideInInspector]
        public bool isCardPlayable = false;

        [SerializeField, Header("Card Display Objects:")]
        private GameObject cardUIPrefab;
        [SerializeField]
        private RectTransform cardUIParent;
        [SerializeField, Header("Card Display Objects:")]
        private Renderer cardMeshRenderer;
        [SerializeField]
        private GameObject cardBackMeshObject;
        [SerializeField]
        private GameObject cardHighlight;

        [SerializeField]
        private DragAndDropHandler dragAndDropHandler;

        /// <summary>
        /// Created on the first state update by CheckAndInstantiateCardUI and reused afterwards.
        /// </summary>
        private RivalsCardUI cardUI;

        /// <summary>
        /// Set by SetupZoomedDummyCard and never cleared in this class.
        /// </summary>
        private bool isZoomedDummyCard = false;
        private bool isZoomingAllowed = true;

        /// <summary>
        /// Seconds per turn step; UpdateFromDefinition passes one or two steps.
        /// </summary>
        private const float cardRotationDuration = 0.25f;
        /// <summary>
        /// Extra delay after the rotation tween before onFinish is invoked.
        /// </summary>
        private const float cardRotationWaitDuration = 0.15f;
        #endregion

        // ----------------------------------------------------------------
        #region INITIALIZING
        public bool IsHandCard
        {
            // A card without a grid position counts as being in the hand.
            get { return currentState.CardData.GridPosition == null; }
        }

        // ----------------------------------------------------------------
        public bool IsOnBoard
        {
            get { return currentState.CardData.GridPosition != null; }
        }


        // ----------------------------------------------------------------
        public RivalsGameCardState CurrentState
        {
            get
            {
                // The getter has a side effect: it replaces currentState with a rebuilt state for
                // the current owner, or for -1 when there is no owner, keeping only the rotation.
                // It then returns a copy.
                RecreateCurrentCardState(currentState.CardData.OwnerPlayerID.GetValueOrDefault(-1));
                return (currentState.Copy());
            }
        }


        // ----------------------------------------------------------------
        public ThemeCardDefinition ThemeDefinition
        {
            get
            {
                // Without a state or theme definition, a new basic-set Settlement definition is
                // returned. Otherwise a copy is returned, so changes made by the caller do not
                // affect the card.
                return currentState == null || currentState.CardData.ThemeCardDefinition == null ? ThemeCardDefinition.CreateCard(RivalsCardIds.Settlement, RivalsThemeSetTypes.BasicBuildSet) : currentState.CardData.ThemeCardDefinition.Copy();
            }

            set
            {
                // Writes into the stored state only; textures and the canvas pick it up on the
                // next update call.
                currentState.CardData.ThemeCardDefinition = value;
            }
        }


        // ----------------------------------------------------------------
        private void OnDestroy()
        {
            // remove event listeners

            if (RivalsPrincipalitysComponent.Instance != null)
            {
                // Removes the subscription made by SafeRegisterHightlightManagement so the event
                // no longer calls into a destroyed card.
                RivalsPrincipalitysComponent.Instance.OnHideAllHighlights -= this.HideHighlight;
            }
        }

        #endregion

        // ----------------------------------------------------------------
        #region Card UI
        public RivalsCardUI GetCardUI()
        {
            return (this.cardUI);
        }

        // ----------------------------------------------------------------
        public void SetZoomingAllowed(bool isAllowed)
        {
            this.isZoomingAllowed = isAllowed;
        }

        // ----------------------------------------------------------------
        public bool IsZoomingAllowed()
        {
            return (this.isZoomingAllowed);
        }

        // ----------------------------------------------------------------
        public void SetMeshCastShadows(bool castShadows)
        {
            if (this.cardMeshRenderer == null)
            {
                return;
            }

            if (castShadows)
            {
                this.cardMeshRenderer.shadowCastingMode = ShadowCastingMode.On;
            }
            else
            {
                this.cardMeshRenderer.shadowCastingMode = ShadowCastingMode.Off;
            }
        }

        // ----------------------------------------------------------------
        public void SetCardDraggable(bool isDraggable)
        {
            if (this.dragAndDropHandler == null)
            {
                return;
            }

            this.dragAndDropHandler.isDraggable = isDraggable;
        }

        // ----------------------------------------------------------------
        public void SafeRegisterHightlightManagement()
        {
            // Removing before adding leaves exactly one subscription however often this is called,
            // since removing a handler that is not subscribed does nothing.
            RivalsPrincipalitysComponent.Instance.OnHideAllHighlights -= this.HideHighlight;
            RivalsPrincipalitysComponent.Instance.OnHideAllHighlights += this.HideHighlight;
        }


        // ----------------------------------------------------------------
        private void CheckAndInstantiateCardUI()
        {
            if (this.cardUI != null)
            {
                // Already existing, nothing to do..
                return;
            }

            // Returns null if the prefab lacks RivalsCardUI, and the update methods check for this
            // before using it.
            this.cardUI = RivalsCardUI.CreateCardUIAndAddToParent(this.cardUIPrefab, this.cardUIParent);
        }

        #endregion

        // ----------------------------------------------------------------
        #region CARD CONFIGURATION

        public void UpdateFromDefinition(RivalsGameCardState nextState, Action<AbstractGoTween> onFinish = null, bool forceCanvasUpdate = false, bool displayedPlayedInfoBox = false)
        {
            // The absolute difference of the old and new rotation values gives the tween length. A
            // difference of 2 is a half turn and gets two steps, for example First to Third. Every
            // other difference, including 0, 1 and 3, gets one step.
            int state_y = Mathf.Abs((int)(nextState.RotationState - currentState.RotationState));

            if (state_y != 2)
            {
                // If the card has the "same" rotation..
                state_y = 1;
            }

            // The state is stored before texturing and rotating because both read currentState.
            this.currentState = nextState.Copy();
            this.SetTexture();
            // For hand cards RotateToState returns at once, so onFinish is not called for them.
            RotateToState(onFinish, state_y);

            this.CheckAndInstantiateCardUI();
            if (this.cardUI != null)
            {
                this.cardUI.SetupCardCanvas(this.currentState, forceCanvasUpdate, displayedPlayedInfoBox);
            }
        }


        // ----------------------------------------------------------------
        public void UpdateWithoutAnimation(RivalsGameCardState nextState, bool forceCanvasUpdate = false, bool updateRotation = true)
        {
            this.currentState = nextState.Copy();
            this.SetTexture();

            if (updateRotation)
            {
                this.SetRotationWithoutAnimation();
            }

            this.CheckAndInstantiateCardUI();
            if (this.cardUI != null)
            {
                // The played info box is never requested here, so the regular box and the costs
                // are shown when the category allows them.
                this.cardUI.SetupCardCanvas(this.currentState, forceCanvasUpdate, false);
            }
        }


        // ----------------------------------------------------------------
        private void SetRotationWithoutAnimation()
        {
            // Sets the final orientation directly, with no tween and no callback.
            Vector3 direction = RotationStateToDirection(currentState.RotationState);
            Quaternion rot = Quaternion.LookRotation(direction, Vector3.up);
            this.transform.rotation = rot;
        }


        // ----------------------------------------------------------------
        private void SetTexture()
        {
            // Card Front..
            RivalsCardTextures.Instance.SetCardTextureToGameObject(this.cardMeshRenderer as MeshRenderer, this.currentState.CardData.ThemeCardDefinition.Id);

            // Card Back..
            RivalsCardTextures.Instance.SetBacksideTextureToGameObject(this.cardBackMeshObject, this.currentState.CardData.ThemeCardDefinition.ThemeSet.ToString());
        }


        // ----------------------------------------------------------------
        private void RotateToState(Action<AbstractGoTween> onFinish = null, int turnSteps = 1)
        {
            // Rotation does not work with hand cards, maybe cause of the higher z-index..

            if (IsHandCard)
            {
                // Hand cards are not turned at all; their rotation state only affects board cards.
                return;
            }

            // Unity's equality reports a destroyed component as null, so no tweens start on a
            // destroyed card.
            if (this == null)
            {
                return;
            }

            Vector3 direction = RotationStateToDirection(currentState.RotationState);
            Quaternion rot = Quaternion.LookRotation(direction, Vector3.up);

            // The target is an absolute local rotation, so a repeated call ends at the same
            // orientation.
            var rotationProperty = new RotationQuaternionTweenProperty(rot, isRelative: false, isLocal: true);

            var tweenConfig = new GoTweenConfig();
            tweenConfig.addTweenProperty(rotationProperty);

            // For example, one step lasts 0.25 s and two steps 0.5 s. The 0.1 s floor only matters
            // when turnSteps is zero or less.
            float duration = cardRotationDuration * turnSteps;
            if (duration < 0.1f)
            {
                duration = 0.1f;
            }

            // Create a tween
            var tween = new GoTween(this.transform, duration, tweenConfig, null);
            // This tween animates nothing and only carries onFinish, which fires 0.15 s after the
            // rotation ends, for example at 0.4 s for one step.
            var waitTween = new GoTween(this.transform, duration + cardRotationWaitDuration, new GoTweenConfig(), onFinish);

            // Add the tween to the GoKit instance
            Go.addTween(tween);
            Go.addTween(waitTween);

            // Kick off the tween
            tween.play();
            waitTween.play();
        }


        // ----------------------------------------------------------------
        private static Vector3 RotationStateToDirection(RotationStates state)
        {
            // Each rotation state maps to one of the four horizontal directions; the default case
            // covers Fourth and any other value.
            switch (state)
            {
                case RotationStates.First:
                    return Vector3.forward;

                case RotationStates.Second:
                    return Vector3.left;

                case RotationStates.Third:
                    return Vector3.back;

                default:
                    return Vector3.right;
            }
        }


        // ----------------------------------------------------------------
        public void RecreateCurrentCardState(int playerID)
        {
            if (this.currentState == null)
            {
                // Card was not yet initialized..
                return;
            }

            // Only the theme definition, grid position and rotation carry over to the new state.
            // Any other data in the old state is discarded and rebuilt for the given player.
            RivalsGameCardState newState = RivalsGameCardState.CreateCard(currentState.CardData.ThemeCardDefinition, playerID, currentState.CardData.GridPosition, false);
            newState.RotationState = this.currentState.RotationState;
            this.currentState = newState;
        }

        #endregion

        // ----------------------------------------------------------------
        #region HIGHLIGHTING

        public void ShowHighlight(RivalsHighlightType colorType)
        {
            // The highlight object must carry a HighlightLoadHandler, and its color is looked up
            // from the highlight type.
            cardHighlight.GetComponent<HighlightLoadHandler>().Highlight.SetHighlightColor(RivalsColorHelper.Instance.RivalsColorMapping.GetColorFromHighlightType(colorType));
            cardHighlight.SetActive(true);
        }

        // ----------------------------------------------------------------
        public void HideHighlight()
        {
            // Also called through the OnHideAllHighlights event once registered.
            cardHighlight.SetActive(false);
        }

        // ----------------------------------------------------------------
        public bool IsHighlightActive()
        {
            return (cardHighlight.activeSelf);
        }

        #endregion

        // ----------------------------------------------------------------
        #region HAND CARD ZOOM
        public bool IsZoomedDummyCard()
        {
            return this.isZoomedDummyCard;
        }

        // ----------------------------------------------------------------
        public void SetupZoomedDummyCard()
        {
            // Marks this instance as the zoomed copy of a hand card; the flag stays set for the
            // object's lifetime.
            this.isZoomedDummyCard = true;
        }

        #endregion
    }
}
