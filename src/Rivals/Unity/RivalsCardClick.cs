/*
 * Central point for card tap input. Tap handlers are hooked to the UGB input TapEvent. The pointer
 * is raycast against the card, candidate and draw-stack layers. The buttons shown for the last
 * clicked card are managed here too. Active card skills are stored per card data with a callback.
 * CardHasBeenClicked records the clicked card and whether it has a skill, then
 * ChangeClickedCardMenuDisplay shows or hides the active-skill and remove-from-board buttons.
 * Those buttons call back into handlers that act on the recorded card.
 */
using System;
using System.Collections.Generic;
using Common.Unity.Utilities;
using UnityEngine;
using Rivals.GameLogic.Model;
using Rivals.Unity.Components;
using Rivals.GameLogic.Controller;
using Common.Unity;
using UnityGameBase.Core.Input.TouchDetection;
using UnityGameBase;

namespace Rivals.Unity {
	
	public class RivalsCardClick : MonoBehaviour {

        public static RivalsCardClick Instance { get; private set; }

        /// <summary>
        /// Holds only handlers registered outside the action phase. IsCardClickRegistered reports
        /// whether any are present.
        /// </summary>
        HashSet<TouchEventDelegate> registeredClicks = new HashSet<TouchEventDelegate>();
		bool disableZoomForResources = false;

		Dictionary<RivalsCardData, Action<RivalsGameCardState>> activeCardSkills = new Dictionary<RivalsCardData, Action<RivalsGameCardState>>();
		RivalsCardData lastClickedCardWithActiveSkillData;
		RivalsGameCardState lastClickedCardWithActiveSkillCard;

		RivalsGameCardState lastClickedCard;

		void Awake() {
			Instance = this;
		}
		
		void Start() {
			ChangeClickedCardMenuDisplay(false);
		}

        public bool IsCardClickRegistered()
        {
            return registeredClicks.Count > 0;
        }

        /// <summary>
        /// Action-phase handlers are hooked to TapEvent but not added to registeredClicks, so the
        /// Contains check only stops repeats of handlers registered outside the action phase.
        /// </summary>
        public void RegisterCardClick(TouchEventDelegate handleTouchUGB, bool isInActionPhase = false) {
			if(registeredClicks.Contains(handleTouchUGB)) {
				return;
			}
            if (!isInActionPhase) {
                registeredClicks.Add(handleTouchUGB);
            }
			UGB.Input.TapEvent += handleTouchUGB;

        }

        public void DeregisterCardClick(TouchEventDelegate handleTouchUGB, bool isInActionPhase = false) {
			if(!isInActionPhase) {
                registeredClicks.Remove(handleTouchUGB);
            }
            UGB.Input.TapEvent -= handleTouchUGB;
        }

		/// <summary>
		/// Returns null when the pointer is over UI, a candidate, or the card fan. ignoreGameObject
		/// is left out of the card-layer raycast.
		/// </summary>
		public RivalsGameCardComponent GetTouchedCard(GameObject ignoreGameObject = null) {
            if (Utilities.IsPointerOverGameObject()) {
				return null;
            }

            GameObject overlapping = CameraController.Instance.RaycastObjectFromMousePosition(CameraController.UserLayers.Candidates);

            if (overlapping != null) {
                // candidate card needs to be handled first, draw stack hidden behind it
                return null;
            }

            GameObject uiCardAction = CameraController.Instance.RaycastObjectFromMousePosition(CameraController.UserLayers.RivalsCardFan);

            if (uiCardAction != null) {
                // if UI card field is open, only allow hovering/clicking on cards in it
                return null;
            }

            GameObject gameObject = CameraController.Instance.RaycastObjectFromMousePosition(CameraController.UserLayers.Cards, ignoreGameObject);
			if (gameObject == null) {
				return null;
			}

			RivalsGameCardComponent cardComponent = gameObject.GetComponent<RivalsGameCardComponent>();
			return cardComponent;
		}

        public RivalsCandidateComponent GetTouchedCandidate() {
            if (Utilities.IsPointerOverGameObject()) {
                return null;
            }

            GameObject gameObject = CameraController.Instance.RaycastObjectFromMousePosition(CameraController.UserLayers.Candidates);
            if (gameObject == null) {
                return null;
            }

            RivalsCandidateComponent candidateComponent = gameObject.GetComponent<RivalsCandidateComponent>();
            return candidateComponent;
        }

        /// <summary>
        /// ignoreUI lets the raycast run even over UI elements. Passing false for
        /// targetDrawStacksOnly accepts any stack type.
        /// </summary>
        public RivalsGameStackComponent GetTouchedDrawStack(bool ignoreUI = false, bool targetDrawStacksOnly = true) {
            if (Utilities.IsPointerOverGameObject() && !ignoreUI) {
                return null;
            }

            GameObject gameObject = CameraController.Instance.RaycastObjectFromMousePosition(CameraController.UserLayers.DrawStack);
            if (gameObject == null) {
                return null;
            }

            RivalsGameStackComponent stackComponent = gameObject.GetComponent<RivalsGameStackComponent>();
            if(stackComponent == null || (targetDrawStacksOnly && stackComponent.stackType != StackType.DrawStack)) {
            	return null;
            }
            return stackComponent;
        }
			
		public void SetDisableZoomForResources(bool isDisabled) {
			disableZoomForResources = isDisabled;
		}

		/// <summary>
		/// Zoom is blocked only for resource cards, and only while SetDisableZoomForResources has
		/// set the flag.
		/// </summary>
		public bool IsDisabledZoomForCard(RivalsGameCardState card) {
			if(disableZoomForResources && card.CardData.IsResource()) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Keyed by card data, so registering the same card again replaces its callback.
		/// </summary>
		public void RegisterActiveCardSkillClick(Action<RivalsGameCardState> callback, RivalsGameCardState card) {
			if(activeCardSkills.ContainsKey(card.CardData)) {
				activeCardSkills[card.CardData] = callback;
			}
			else {
				activeCardSkills.Add(card.CardData, callback);
			}
		}

		public void DeregisterActiveCardSkillClick(RivalsGameCardState card) {
			if(activeCardSkills.ContainsKey(card.CardData)) {
				activeCardSkills.Remove(card.CardData);
			}
			// Once no skills remain, the skill button is hidden.
			if(activeCardSkills.Count <= 0) {
				RivalsActiveSkillButton.Instance.HideButton();
			}
		}
		
		public void CardHasBeenClicked(RivalsGameCardState card, bool isZoomed) {
			RivalsCardData clickedCardData = null;
			// Cards without a grid position get null data, so they never match an active skill.
			if (card != null && card.CardData.GridPosition != null) {
				clickedCardData = card.CardData;
			}
			// A zoomed click clears the recorded card and hides both buttons.
			if(isZoomed) {
				lastClickedCard = null;
				ChangeClickedCardMenuDisplay(false);
			}
			else {
                // have to check for active skill here manually instead of in ChangeClickedCardMenuDisplay because the generic cardstate may have changed between 
                // the raw click and the render, with the new card still having an ability. Ex: 2nd ability trigger leaves 1st card on board and you click it again very quickly
				if(clickedCardData != null && activeCardSkills.ContainsKey(clickedCardData)) {
					lastClickedCardWithActiveSkillData = clickedCardData;
					lastClickedCardWithActiveSkillCard = card;
				}
				else {
					lastClickedCardWithActiveSkillData = null;
					lastClickedCardWithActiveSkillCard = null;
				}

				lastClickedCard = card;
				ChangeClickedCardMenuDisplay(true);
			}
		}

		private void ResetLastClickedActiveSkillCard() {
			RivalsActiveSkillButton.Instance.HideButton();
			lastClickedCardWithActiveSkillData = null;
			lastClickedCardWithActiveSkillCard = null;
		}

		private void ChangeClickedCardMenuDisplay(bool doDisplay) {

			bool displayActiveSkillOfLastClickedCard = doDisplay;
			bool displayDiscardButtonOfLastClickedCard = doDisplay;

			// The skill button is shown only if the recorded card still has a registered skill
			// when this runs.
			if(lastClickedCardWithActiveSkillCard == null || !activeCardSkills.ContainsKey(lastClickedCardWithActiveSkillData)) {
				displayActiveSkillOfLastClickedCard = false;
			}
			
			// The discard button also needs RivalsHandleDiscardBoardCard to exist and to approve
			// the recorded card.
			if(RivalsHandleDiscardBoardCard.Instance == null || !RivalsHandleDiscardBoardCard.Instance.ShouldBoomButtonBeDisplayed(lastClickedCard)) {
				displayDiscardButtonOfLastClickedCard = false;
			}

			if(displayActiveSkillOfLastClickedCard) {
                RivalsActiveSkillButton.Instance.ActivateButton(OnActiveSkillButtonClicked);
            }
            else {
				RivalsActiveSkillButton.Instance.HideButton();
            }

            if(displayDiscardButtonOfLastClickedCard) {
				RivalsRemoveCardFromBoardButton.Instance.ActivateButton(OnBoomButtonClicked);
			}
			else {
				RivalsRemoveCardFromBoardButton.Instance.HideButton();
			}
		}

		private void OnActiveSkillButtonClicked() {
			if(lastClickedCardWithActiveSkillCard == null || !activeCardSkills.ContainsKey(lastClickedCardWithActiveSkillData)) {
				return;
			}
			// After the callback runs, the skill record is cleared and the button hidden, so a
			// second press does nothing until the next click.
			activeCardSkills[lastClickedCardWithActiveSkillData](lastClickedCardWithActiveSkillCard);
			ResetLastClickedActiveSkillCard();
		}

		private void OnBoomButtonClicked() {
			if(lastClickedCard == null) {
				return;
			}
			RivalsHandleDiscardBoardCard.Instance.OnBoomButtonClicked(lastClickedCard);
			// Clearing the card makes a repeated press return early.
			lastClickedCard = null;
		}
    }
}
