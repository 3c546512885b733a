/*
 * Shows an enlarged copy of a tapped card and puts it away again on the next tap. A single hidden
 * dummy card is built from the prefab in Start. Each tap event from the input system goes through
 * HandleTouchEnd, which either hides the current tool tip or, if the tapped card qualifies, shows
 * one. Showing records the source position and scale in lastPosition and lastScale and animates
 * the dummy to the zoom spot given by the card fan, and hiding animates it back to those stored
 * values. The isAnimating flag drops taps while either animation runs, and cardToolTipScreenShown
 * decides which branch the next tap takes.
 */
using Common.Unity;
using Common.Unity.Animation;
using Common.Unity.Utilities;
using Rivals.GameLogic.Game;
using Rivals.Unity;
using Rivals.Unity.Components;
using UnityEngine;
using UnityGameBase;
using UnityGameBase.Core.Input;
using UnityGameBase.Core.Utils;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleCardToolTip : GameComponent<GameRoot>
    {
        /// <summary> layer index of the card fan </summary>
        private const int CardFanLayer = 11;

        [SerializeField]
        private GameObject cardPrefab;

        /// <summary>
        /// When the settings screen is instatiated, we want the dummy card to be on the Rivals Card Fan layer,
        /// but when the settings screen lives in the gameworld, we want to use the default UI layer.
        /// </summary>
        [SerializeField]
        private bool changeCardLayerToRivalsCardFan;

        /// <summary>
        /// True from the moment ShowCardToolTip starts its animation until HideCardToolTip is
        /// called; it selects between hiding and showing on the next tap.
        /// </summary>
        private bool cardToolTipScreenShown;

        /// <summary>
        /// Set before each animation starts and cleared in that animation's completion callback, so
        /// taps arriving mid-animation are ignored by HandleTouchEnd.
        /// </summary>
        private bool isAnimating;

        private RivalsGameCardComponent dummyCard;

        private CyrevioGameCardAnimator dummyCardAnimator;

        /// <summary>
        /// Source position and scale of the last shown card; HideCardToolTip animates the dummy
        /// back to these values.
        /// </summary>
        private Vector3 lastPosition = Vector3.zero;

        private Vector3 lastScale = Vector3.one;

        /// <summary>
        /// Assigned in Awake, so if several of these components exist, the last one to run Awake is
        /// the instance.
        /// </summary>
        public static RivalsHandleCardToolTip Instance
        {
            get;
            private set;
        }
        
        public delegate void RivalsToolTipDisplayEvent();

        /// <summary> invoked whenever a tool tip is shown </summary>
        public event RivalsToolTipDisplayEvent OnToolTipShow;

        /// <summary> invoked whenever a tool tip is hidden </summary>
        public event RivalsToolTipDisplayEvent OnToolTipHide;
        
        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // The dummy is created before the tap handler is subscribed, so tap handling starts
            // only once dummyCard and dummyCardAnimator are set.
            InitializeDummyCard();
            
            UGB.Input.TapEvent += HandleTouchEnd;
        }

        private void OnDestroy()
        {
            // The unsubscribe runs only in play mode, so destroying the component outside play
            // mode does not touch UGB.Input.
            if (Application.isPlaying)
            {
                UGB.Input.TapEvent -= HandleTouchEnd;
            }
        }
        
        /// <summary>
        /// The dummy card is the card that appears when you tap a card
        /// </summary>
        private void InitializeDummyCard()
        {
            // Any earlier dummy is destroyed first, so repeated calls leave only one dummy under
            // this object.
            if (this.dummyCard != null)
            {
                Destroy(this.dummyCard.gameObject);
            }

            GameObject go = Instantiate(this.cardPrefab);

            this.dummyCard = go.GetComponent<RivalsGameCardComponent>();
            this.dummyCard.SetupZoomedDummyCard();
            this.dummyCardAnimator = go.GetComponent<CyrevioGameCardAnimator>();

            if (this.changeCardLayerToRivalsCardFan)
            {
                UGBHelpers.SetLayerRecursively(go.transform, CardFanLayer);
            }

            go.transform.SetParent(this.transform);
            go.name = "Tool Tip Dummy Card";

            // remove the GridAlignedComponent so the card does not get the outline
            QuadGridAlignedGameComponent gridAlignedGameComponent = this.dummyCard.GetComponent<QuadGridAlignedGameComponent>();
            if (gridAlignedGameComponent != null)
            {
                Destroy(gridAlignedGameComponent);
            }

            // The dummy starts inactive. Show and hide both activate it, and only the hide
            // animation's completion callback deactivates it again.
            this.dummyCard.gameObject.SetActive(false);
        }

        private void HandleTouchEnd(TouchInformation touchInfo)
        {
            if (isAnimating)
            {
                return;
            }

            // The touched card is queried from RivalsCardClick rather than read from touchInfo;
            // cardState stays null when nothing was touched.
            RivalsGameCardComponent card = RivalsCardClick.Instance.GetTouchedCard(null);
            RivalsGameCardState cardState = card == null ? null : card.currentState;

            // An open tool tip takes priority, so any tap while it is shown closes it, whatever
            // card was hit. Otherwise the tapped card is zoomed only if IsCardToolTipAllowed
            // accepts it. The second argument to CardHasBeenClicked is true when closing and false
            // when opening.
            if (this.ShouldHideCardToolTip())
            {
                RivalsCardClick.Instance.CardHasBeenClicked(cardState, true);
                this.HideCardToolTip();
            }
            else if (this.IsCardToolTipAllowed(card))
            {
                this.ShowCardToolTip(card);
                RivalsCardClick.Instance.CardHasBeenClicked(cardState, false);
            }
        }

        private bool IsCardToolTipAllowed(RivalsGameCardComponent card)
        {
            // Rejected when no card was hit, a click is already registered, the card disallows
            // zooming, or zoom is disabled for its current state.
            if (card == null
                || RivalsCardClick.Instance.IsCardClickRegistered()
                || !card.IsZoomingAllowed()
                || RivalsCardClick.Instance.IsDisabledZoomForCard(card.currentState))
            {
                return false;
            }

            // always allow zooming cards on the board
            if (card.IsOnBoard)
            {
                // Board cards pass; any other card passes only if its theme targets the open build
                // stack.
                return true;
            }

            if (card.ThemeDefinition.TargetStack == StackType.OpenBuildStack)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// if a card tool tip is currently shown
        /// </summary>
        public bool ShouldHideCardToolTip()
        {
            return this.cardToolTipScreenShown;
        }
        
        private void ShowCardToolTip(RivalsGameCardComponent card)
        {
            // Without a dummy there is nothing to animate, so the tap is ignored before any event
            // fires.
            if (dummyCard == null)
            {
                return;
            }
            
            // lossyScale is the card's overall world scale, e.g. local scale 0.5 under a parent
            // scaled 2 gives 1. That value is applied to the dummy as its localScale.
            ShowCardToolTip(card.currentState, card.transform.position, card.transform.lossyScale, card.IsHighlightActive());
        }

        /// <summary>
        /// displays a tool tip at the given position
        /// </summary>
        public void ShowCardToolTip(RivalsGameCardState cardState, Vector3 position, Vector3 scale, bool showHighlight = false, Quaternion? customLocalRotation = null)
        {
            // Listeners are notified before any tool tip state changes.
            if (OnToolTipShow != null)
            {
                OnToolTipShow();
            }
            
            lastPosition = position;
            lastScale = scale;

            // force first side when card is rotated
            if (cardState.RotationState != RotationStates.First && cardState.CardData.GetCardDefinition().Category != RivalsCardCategory.Region)
            {
                // A rotated non-region card is shown on its first side. The rotation is set on the
                // object returned by Copy rather than on the card's own state; region cards keep
                // their rotation.
                cardState = cardState.Copy() as RivalsGameCardState;
                cardState.RotationState = RotationStates.First;
            }

            this.dummyCard.UpdateWithoutAnimation(cardState, true, true);
            Transform dummyCardTransform = this.dummyCard.transform;
            // The dummy is placed over the source before animating, so the zoom starts from where
            // the card sits.
            dummyCardTransform.position = lastPosition;
            dummyCardTransform.localScale = lastScale;

            if (customLocalRotation.HasValue)
            {
                // Without a custom rotation the dummy keeps whatever local rotation it already
                // had.
                dummyCardTransform.localRotation = customLocalRotation.Value;
            }

            Vector3 position3D = RivalsCardFanComponent.Instance.displayAndZoom.GetZoomWorldPosition();
            Vector3 localScale = RivalsCardFanComponent.Instance.displayAndZoom.GetZoomLocalScale();

            RivalsCardFanComponent.Instance.displayAndZoom.UnselectCurrentCard(true, false);

            this.isAnimating = true;
            dummyCard.gameObject.SetActive(true);

            // Camera control stays off while the tool tip is open and is turned back on only in
            // the hide animation's completion callback.
            CameraController.Instance.EnableUserControlling = false;

            float animationDuration = RivalsCardFanComponent.Instance.displayAndZoom.GetZoomAnimationDuration();

            // Target, scale and duration come from the card fan's zoom settings, the same values
            // HideCardToolTip starts from.
            this.dummyCardAnimator.AnimateTo(position3D, localScale, animationDuration, false, tween =>
            {
                this.isAnimating = false;
            });

            // card highlight
            if (showHighlight)
            {
                this.dummyCard.ShowHighlight(RivalsHighlightType.Default);
            }
            else
            {
                this.dummyCard.HideHighlight();
            }

            // From here the next tap that passes the isAnimating check closes the tool tip.
            this.cardToolTipScreenShown = true;
        }
        
        private void HideCardToolTip()
        {
            if (dummyCard == null)
            {
                return;
            }
            
            if (OnToolTipHide != null)
            {
                OnToolTipHide();
            }
            
            // The dummy is snapped to the zoom spot first, then animated back to the position and
            // scale stored by the last show.
            Vector3 position3D = RivalsCardFanComponent.Instance.displayAndZoom.GetZoomWorldPosition();
            Vector3 localScale = RivalsCardFanComponent.Instance.displayAndZoom.GetZoomLocalScale();

            this.dummyCard.transform.position = position3D;
            this.dummyCard.transform.localScale = localScale;

            this.isAnimating = true;
            dummyCard.gameObject.SetActive(true);

            float animationDuration = RivalsCardFanComponent.Instance.displayAndZoom.GetZoomAnimationDuration();

            // When the return animation ends, camera control is restored, taps are accepted again
            // and the dummy is deactivated.
            this.dummyCardAnimator.AnimateTo(lastPosition, lastScale, animationDuration, false, tween =>
            {
                CameraController.Instance.EnableUserControlling = true;
                this.isAnimating = false;
                dummyCard.gameObject.SetActive(false);
            });

            // Cleared immediately rather than in the callback, so the flag is already false while
            // the return animation runs; the isAnimating check keeps taps out in the meantime.
            this.cardToolTipScreenShown = false;
        }
    }
}
