/*
 * Shows a preview of the card tied to the current game context, using one card instance created at
 * startup and stripped of its animator, drag handler and grid alignment. On each context switch
 * the context is looked up in a map built from the serialized data. An unmapped context dissolves
 * the card and deactivates the display, a context mapped to the same card as before changes
 * nothing, and any other context rebuilds the card and fades it in. While these animations run,
 * the switch is held with delayed.Wait and freed with delayed.Release, and lastContextID set to
 * Base_Start marks that no card is shown.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.GameLogic.Model;
using UnityEngine;

using Random = UnityEngine.Random;

namespace Rivals.Unity
{
    public class RivalsActiveCardDisplay : MonoBehaviour
    {
        /// <summary>
        /// Seconds the previous card stays visible before it starts dissolving.
        /// </summary>
        private const float pauseBeforeDissolve = 1.0f;

		[SerializeField] private RivalsActiveCardDisplayData rivalsActiveCardDisplayData;
		[SerializeField] private GameObject rivalsCardPrefab;
		[SerializeField] private Transform rivalsCardParent;

		public static RivalsActiveCardDisplay Instance { get; private set; }

		private RivalsGameCardComponent cardCompo = null;

        private RivalsGameActionContextId lastContextID;

        private RivalsGameCardState dummyState;
        private Transform dummyCardTransform;

        private Quaternion dummyCardRotation;

        private GoTweenConfig dummyTweenConfig;

        private Dictionary<RivalsGameActionContextId, RivalsCardIds> contextToCardMap = new Dictionary<RivalsGameActionContextId, RivalsCardIds>();

        private RivalsHighlightType highlightType = RivalsHighlightType.Brigitta;

        private void Awake()
        {
            Instance = this;

            SetupContextToCardMap();
            InstantiateAndSetupDummyCard();

            dummyCardTransform = cardCompo.transform;
            dummyCardRotation = dummyCardTransform.localRotation;

            dummyTweenConfig = new GoTweenConfig();
        }

        private void Start()
        {
            UnityPlayerController.Instance.WhenContextSwitched(this, ContextSwitched);
        }

        private void OnDestroy()
        {
            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this.gameObject);
            }
        }

        private void SetupContextToCardMap()
        {
            contextToCardMap.Clear();

            foreach (ActiveCardMultipleContextMapping mapping in rivalsActiveCardDisplayData.cardContextMapping)
            {
                foreach (var ctxId in mapping.displayContextIDs)
                {
                    // A context listed under more than one card keeps the first card in data
                    // order.
                    if (contextToCardMap.ContainsKey(ctxId) == true)
                    {
                        continue;
                    }

                    contextToCardMap.Add(ctxId, mapping.cardID);
                }
            }
        }

        private void InstantiateAndSetupDummyCard()
        {
            GameObject cardGO = Instantiate(rivalsCardPrefab);

            // Reparent
            Transform cardTransform = cardGO.transform;

            // The local position, scale and rotation are reset right after reparenting, so the
            // card sits exactly at the parent's origin.
            cardTransform.SetParent(rivalsCardParent, true);
            cardTransform.localPosition = Vector3.zero;
            cardTransform.localScale = Vector3.one;
            cardTransform.localEulerAngles = Vector3.zero;

            // Acquire card component
            cardCompo = cardGO.GetComponent<RivalsGameCardComponent>();

            // We don't need the animator here
            var animToBeRemoved = cardGO.GetComponent<RivalsCardAnimator>();
            Destroy(animToBeRemoved);

            // Remove drag and drop behaviour
            var dragAndDropHandler = cardGO.GetComponent<DragInput.DragAndDropHandler>();
            Destroy(dragAndDropHandler);

            // Remove grid align compo
            var gridAlignCompo = cardGO.GetComponent<Components.QuadGridAlignedGameComponent>();
            Destroy(gridAlignCompo);

            // Move highlight object closer to camera to circumvent pixel perfect problem
            if (GameRoot.IsMobile())
            {
                var highlightHandler = cardGO.GetComponentInChildren<HighlightLoadHandler>(true);

                var highlightTransform = highlightHandler.transform;
                Vector3 highlightPosition = highlightTransform.localPosition;
                highlightPosition.z = -1.0f;
                highlightTransform.localPosition = highlightPosition;
            }
        }

        private void ContextSwitched(CommonContextId newContextId, CommonContextId previousContextId, DelayedControllerEvent delayed)
        {
            // .Value throws if the new context has no Rivals context id.
            RivalsGameActionContextId currentContext = newContextId.RivalsContextId.Value;

            // Hide card
            if (contextToCardMap.ContainsKey(currentContext) == false)
            {
                // The switch is held until the dissolve finishes and the display is deactivated;
                // if no card was shown, DissolveLastActiveCard calls back at once.
                delayed.Wait(this);

                DissolveLastActiveCard(() =>
                {
                    this.gameObject.SetActive(false);
                    delayed.Release(this);
                });

                // Base_Start records that no card is shown, so the next mapped context always
                // rebuilds and a second unmapped context skips the dissolve.
                lastContextID = RivalsGameActionContextId.Base_Start;
                return;
            }

            // No need to re-setup card as its the same
            if (lastContextID != RivalsGameActionContextId.Base_Start && contextToCardMap[currentContext] == contextToCardMap[lastContextID])
            {
                // Example: two consecutive contexts mapped to the same card keep the current card
                // and highlight with no animation; only lastContextID moves on.
                lastContextID = currentContext;
                return;
            }

            // Setup card
            delayed.Wait(this);

            // The highlight is shown only after the reverse dissolve has ended and the switch is
            // released.
            this.SetupActiveCardDisplay(contextToCardMap[currentContext], () =>
            {
                delayed.Release(this);
                cardCompo.ShowHighlight(highlightType);
            });

            lastContextID = currentContext;
        }

        private void SetupActiveCardDisplay(RivalsCardIds cardID, Action onDissolveFinish = null)
        {
            // Ensure object is active so that our cardCompo script can be called
            this.gameObject.SetActive(true);
            cardCompo.HideHighlight();

            // Setup dummy definition state object
            ThemeCardDefinition cardDefinition = ThemeCardDefinition.CreateCard(cardID, RivalsThemeSetTypes.BasicSet);
            // Built from the basic-set definition of the card id and kept in dummyState, so the
            // tooltip later shows the same state.
            dummyState = RivalsGameCardState.CreateCard(cardDefinition, 0, null, true);

            // Set values on card prefab
            UpdateCardCompo();

            // Play animation
            cardCompo.gameObject.SetActive(false);

            // The card object stays hidden while the reverse dissolve plays on its transform and
            // is reactivated only when it finishes.
            AnimationManager.Instance.PlayCardReverseDissolve(cardCompo.transform, () =>
            {
                cardCompo.gameObject.SetActive(true);

                if (onDissolveFinish != null)
                {
                    onDissolveFinish();
                }
            });
        }

        private void DissolveLastActiveCard(Action onDissolveFinish = null)
        {
            // No card is shown, so the callback runs at once with no pause or animation.
            if (lastContextID == RivalsGameActionContextId.Base_Start)
            {
                if (onDissolveFinish != null)
                {
                    onDissolveFinish();
                }

                return;
            }

            // Waits pauseBeforeDissolve (1 s), then hides the highlight and card object and plays
            // the dissolve, whose completion runs the callback.
            AnimationManager.Instance.WaitForSecondsAndCallAction(pauseBeforeDissolve, () =>
            {
                cardCompo.HideHighlight();
                cardCompo.gameObject.SetActive(false);
                AnimationManager.Instance.PlayCardDissolve(cardCompo.transform, true, onDissolveFinish);
            });
        }

        private void UpdateCardCompo()
        {
            cardCompo.UpdateWithoutAnimation(dummyState, true, false);
            // Resets the card to the rotation captured in Awake each time it is refreshed.
            dummyCardTransform.localRotation = dummyCardRotation;
        }

        public void ButtonClicked()
        {
            // Ignored unless the last context maps to a card.
            if (contextToCardMap.ContainsKey(lastContextID) == false)
            {
                return;
            }

            // A true result from ShouldHideCardToolTip ends the click without opening a tooltip.
            if (RivalsHandleCardToolTip.Instance.ShouldHideCardToolTip() == true)
            {
                return;
            }

            UpdateCardCompo();

            RivalsHandleCardToolTip.Instance.ShowCardToolTip(dummyState, dummyCardTransform.position, dummyCardTransform.lossyScale);
        }
    }
}
