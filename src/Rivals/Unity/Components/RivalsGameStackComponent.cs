using UnityEngine;
using Common.Unity.Animation;
using System.Collections;
using System.Linq;
using UnityGameBase;
using UnityEngine.UI;
using Common.Unity;
using Common.GameLogic.Model;
using Common.GameLogic.Controllers;
using Rivals.GameLogic.Model;
using Common.GameLogic.Unity;
using System;
using System.Collections.Generic;
using Rivals.DragInput;

namespace Rivals.Unity.Components
{
	public class RivalsGameStackComponent : GameComponent<GameRoot>
	{
        [Header("Stack Data:")]
        public StackType stackType;
        public RivalsThemeSetTypes themeSet;

        [Header("Mesh / Texture:")]
        public GameObject toppigModel;
        public GameObject sideModel;
        public Texture2D sideTexture;

		[Header("Components:")]
		[SerializeField] private Text countText;
        public UnityGameBase.Core.XUI.LocalizedTextComponent locaThemeSetText;

        [SerializeField] private RivalsStackAmountDependantHeight stackAmountDependantHeight;
        [SerializeField] private GameObject stackHighlight;
        [SerializeField] private RivalsCardUI openBuildStackCardUI;

        [SerializeField, Header("Fake Card (Draggable):")] private GameObject cardPrefab;
        [SerializeField] private Transform dummyCardParent;
        [SerializeField] private List<CardIDAndResourceCostsDisplayObject> buildStackResourceCostsDisplay = new List<CardIDAndResourceCostsDisplayObject>();

        public static Vector3 dummyCardInStackLocalPosition = new Vector3(0, 0.2f, 0);

        /// <summary>
        /// Stays -1 until SetupDrawStack assigns the index that picks this stack out of
        /// gameState.DrawStacks.
        /// </summary>
        private int drawStackIndex = -1;
        /// <summary>
        /// Together with showHighlightOnRestore, this remembers the last highlight type and whether
        /// the highlight was visible when StoreHighlight ran, so RestoreHighlight can show it
        /// again.
        /// </summary>
        private RivalsHighlightType highlightTypeStore;
        private bool showHighlightOnRestore;
        private MaterialPropertyBlock sideTextureBlock;
        /// <summary>
        /// Cached count behind the label and height; only UpdateStackCardCount and
        /// ChangeCardsCountByAmount change it, and it keeps its last value when the state holds no
        /// matching stack.
        /// </summary>
        private int cardsCount;
        /// <summary>
        /// Set by SetupBuildStack; while it is null, open build stack recounts are skipped.
        /// </summary>
        private RivalsCardIds? buildStackCardID;
        /// <summary>
        /// These fake-card settings are read by the next CreateNewFakeCard, so SetupFakeCardData
        /// must run before it for them to apply.
        /// </summary>
        private bool isDrawStackCard = true;
        private RivalsGameCardState fakeCardState;
        private DragAndDropHandler fakeCardDragHandler;
        private RivalsCardAnimator fakeCardAnimator;
        private bool doesFakeCardShowBackSide = true;

        /// <summary>
        /// Leaving any of these contexts, where cards are drawn, discarded, swapped or built,
        /// triggers a recount from the game state.
        /// </summary>
        public static HashSet<RivalsGameActionContextId> previousContextsThatShouldUpdateStackAmount = new HashSet<RivalsGameActionContextId>()
        {
            RivalsGameActionContextId.Base_StartGame,
            RivalsGameActionContextId.Base_DrawStartCard,
            RivalsGameActionContextId.Theme_DrawStartCardStackSearch,
            RivalsGameActionContextId.Base_DrawEventCard,
            RivalsGameActionContextId.Base_DrawCard,
            RivalsGameActionContextId.Base_DiscardCard,
            RivalsGameActionContextId.Base_SwapHandCardDrop,
            RivalsGameActionContextId.Base_SwapHandCardDraw,
            RivalsGameActionContextId.Base_SwapHandCardStackSearch,
            RivalsGameActionContextId.Base_BuildRegions
        };

        /// <summary>
        /// Entering either of these contexts also triggers a recount.
        /// </summary>
        public static HashSet<RivalsGameActionContextId> nextContextsThatShouldUpdateStackAmount = new HashSet<RivalsGameActionContextId>()
        {
            RivalsGameActionContextId.Base_NextPlayer,
            RivalsGameActionContextId.Base_ActionPhase
        };

        private void Start()
		{
            UnityPlayerController.Instance.WhenContextSwitched(this, OnContextSwitched);
            SetupStackTextures();
            // Runs after SetupStackTextures, so an open build stack only gets its front texture
            // and card UI if SetupFakeCardData ran before Start.
            CreateNewFakeCard();

            RivalsPrincipalitysComponent.Instance.RegisterStack(this);
            RivalsPrincipalitysComponent.Instance.OnHighlightStacksOfType += CheckHightlightForType;
            RivalsPrincipalitysComponent.Instance.OnHideHighlightForStacksOfType += CheckHideHightlightForType;
            RivalsPrincipalitysComponent.Instance.OnHideAllHighlights += HideHighlight;
            RivalsPrincipalitysComponent.Instance.OnDrawStackSetDraggable += OnDrawStackSetDraggable;
		}
		
		private void OnDestroy()
		{
			if (UnityPlayerController.Instance != null)
			{
				UnityPlayerController.Instance.RemoveSubscriptions(this);
			}

            RivalsPrincipalitysComponent.Instance.OnHighlightStacksOfType -= CheckHightlightForType;
            RivalsPrincipalitysComponent.Instance.OnHideHighlightForStacksOfType -= CheckHideHightlightForType;
            RivalsPrincipalitysComponent.Instance.OnHideAllHighlights -= HideHighlight;
            RivalsPrincipalitysComponent.Instance.OnDrawStackSetDraggable -= OnDrawStackSetDraggable;
        }

        /// <summary>
        /// The backside texture is chosen from themeSet only in Start, so a call after Start
        /// changes the label but not the texture.
        /// </summary>
        public void SetupDrawStack(RivalsThemeSetTypes newThemeSet, int newIndex)
        {
            themeSet = newThemeSet;
            drawStackIndex = newIndex;
            if (locaThemeSetText != null)
            {
                locaThemeSetText.Key = GetLocaKeyForThemeSet(themeSet);
            }
        }

        public static string GetLocaKeyForThemeSet(RivalsThemeSetTypes themeSet)
        {
            // The key is the enum member name with the prefix rivals_.
            return "rivals_" + themeSet;
        }

        /// <summary>
        /// Enables only the cost display whose cardID matches this stack's card and disables all
        /// others; the label switches to the card's headline key.
        /// </summary>
        public void SetupBuildStack(RivalsGameCardState card)
        {
            buildStackCardID = card.CardData.ThemeCardDefinition.Id;
            RivalsGameCardDefinition cardDef = card.CardData.GetCardDefinition();

            foreach (CardIDAndResourceCostsDisplayObject resourceCostsDisplay in buildStackResourceCostsDisplay)
            {
                resourceCostsDisplay.costsDisplayObject.SetActive(resourceCostsDisplay.cardID == buildStackCardID);
            }

            if (locaThemeSetText != null)
            {
                locaThemeSetText.Key = cardDef.DescriptionHeadlineLoca;
            }
        }

        /// <summary>
        /// Opening an overlay hides the highlight but remembers it; closing the overlay shows it
        /// again.
        /// </summary>
        private void OnOverlayChanged(bool show)
        {
            if (show)
            {
                StoreHighlight();
            }
            else
            {
                RestoreHighlight();
            }
        }

        public int GetDrawStackIndex()
        {
            return drawStackIndex;
        }

        private void SetupStackTextures()
        {
            if (openBuildStackCardUI != null)
            {
                openBuildStackCardUI.gameObject.SetActive(false);
            }
            // Draw stacks take a backside texture named by theme set, open build stacks take the
            // front of the fake card, and other stacks take a backside named by stack type.
            if (stackType == StackType.DrawStack)
            {
                RivalsCardTextures.Instance.SetBacksideTextureToGameObject(toppigModel, themeSet.ToString());
            }
            else if (stackType == StackType.OpenBuildStack)
            {
                if(fakeCardState != null)
                {
                    RivalsCardTextures.Instance.SetCardTextureToGameObject(toppigModel.GetComponent<MeshRenderer>(), fakeCardState.CardData.ThemeCardDefinition.Id);
                    openBuildStackCardUI.gameObject.SetActive(true);
                    openBuildStackCardUI.SetupCardCanvas(fakeCardState, true);
                }
            }
            else
            {
                RivalsCardTextures.Instance.SetBacksideTextureToGameObject(toppigModel, stackType.ToString());
            }
            // A property block sets the side texture per renderer, so the shared material and
            // other stacks that use it keep their own texture; reading the block first keeps any
            // per-renderer values already set.
            sideTextureBlock = new MaterialPropertyBlock();
            sideModel.GetComponent<Renderer>().GetPropertyBlock(sideTextureBlock);
            sideTextureBlock.SetTexture("_MainTex", sideTexture);
            sideModel.GetComponent<Renderer>().SetPropertyBlock(sideTextureBlock);
        }

        private void OnContextSwitched(CommonContextId newContextId, CommonContextId previousContextId, DelayedControllerEvent delayedEvent)
        {
            // && binds tighter than ||, so a recount happens when either the previous context is
            // in the first set or the new context is in the second set.
            if (previousContextId.RivalsContextId.HasValue && previousContextsThatShouldUpdateStackAmount.Contains(previousContextId.RivalsContextId.Value) ||
                newContextId.RivalsContextId.HasValue && nextContextsThatShouldUpdateStackAmount.Contains(newContextId.RivalsContextId.Value))
            {
                UpdateStackCardCount(delayedEvent.RivalsGameState);
            }
        }

        private void UpdateStackCardCount(RivalsGameState gameState)
        {
            if (stackType == StackType.DrawStack)
            {
                if (drawStackIndex < gameState.DrawStacks.Count)
                {
                    cardsCount = gameState.DrawStacks[drawStackIndex].Cards.Count;
                }
            }
            else if (stackType == StackType.EventStack)
            {
                cardsCount = gameState.EventStack.Cards.Count;
            }
            else if (stackType == StackType.DiscardStack)
            {
                cardsCount = gameState.DiscardStack.Cards.Count;
            }
            else if (stackType == StackType.OpenBuildStack)
            {
                // Open build stacks are looked up by their card id; other types that are not draw,
                // event or discard stacks fall through to BuildStacks, keyed by stackType.
                if (buildStackCardID != null && gameState.OpenBuildStacks.ContainsKey(buildStackCardID.Value))
                {
                    cardsCount = gameState.OpenBuildStacks[buildStackCardID.Value].Cards.Count;
                }
            }
			else if(gameState.BuildStacks.ContainsKey(stackType))
            {
                cardsCount = gameState.BuildStacks[stackType].Cards.Count;
            }
            // Runs even when no branch matched, so the view shows the unchanged count.
            UpdateStackViewToCardsCount();
		}

        private void UpdateStackViewToCardsCount()
        {
            if (countText != null)
            {
                countText.text = cardsCount.ToString();
            }
            if (stackAmountDependantHeight != null)
            {
                stackAmountDependantHeight.AdjustHeightToAmount(cardsCount);
            }
        }

        public int GetCardsCount()
        {
            return cardsCount;
        }

        /// <summary>
        /// Local adjustment between state reads; for example, a count of 12 with amount -1 shows 11
        /// until the next recount overwrites it.
        /// </summary>
        public void ChangeCardsCountByAmount(int amount)
        {
            cardsCount += amount;
            UpdateStackViewToCardsCount();
        }

        #region Highlight
        private void StoreHighlight()
        {
            if (stackHighlight == null)
            {
                return;
            }

            // Only the visibility is captured here; the type was already stored by ShowHighlight.
            showHighlightOnRestore = stackHighlight.activeSelf;
            HideHighlight();
        }

        private void RestoreHighlight()
        {
            // ShowHighlight clears the flag, so a second restore without a new StoreHighlight does
            // nothing.
            if (showHighlightOnRestore)
            {
                ShowHighlight(highlightTypeStore);
            }
        }

        /// <summary>
        /// A stack responds only if its type matches, and its theme set matches or
        /// highlightThemeSet is null (meaning every theme set); with abortIfEmptyStack, empty
        /// stacks are skipped.
        /// </summary>
        private void CheckHightlightForType(StackType highlightStackType, RivalsThemeSetTypes? highlightThemeSet, bool abortIfEmptyStack, RivalsHighlightType type)
        {
            if (stackType != highlightStackType)
            {
                return;
            }
            if (highlightThemeSet != null && highlightThemeSet.Value != themeSet)
            {
                return;
            }
            if (abortIfEmptyStack && GetCardsCount() == 0)
            {
                return;
            }
            ShowHighlight(type);
        }

        private void CheckHideHightlightForType(StackType highlightStackType, RivalsThemeSetTypes? highlightThemeSet)
        {
            if (stackType != highlightStackType)
            {
                return;
            }
            if (highlightThemeSet != null && highlightThemeSet.Value != themeSet)
            {
                return;
            }
            HideHighlight();
        }

        public void ShowHighlight(RivalsHighlightType type)
        {
            if (stackHighlight == null)
            {
                return;
            }

            // A new explicit highlight replaces any pending restore.
            showHighlightOnRestore = false;
            highlightTypeStore = type;
            // The highlight object must carry a HighlightLoadHandler; the color comes from the
            // highlight type through the color mapping.
            stackHighlight.GetComponent<HighlightLoadHandler>().Highlight.SetHighlightColor(RivalsColorHelper.Instance.RivalsColorMapping.GetColorFromHighlightType(type));
            stackHighlight.SetActive(true);
        }

        public void HideHighlight()
        {
            if (stackHighlight == null)
            {
                return;
            }

            stackHighlight.SetActive(false);
            SetDrawStackDraggable(false);
        }
        #endregion

        #region FakeCard
        /// <summary>
        /// Only non-empty draw stacks with a matching theme set, or any theme set when none is
        /// given, react; an empty stack ignores requests to enable and to disable dragging alike.
        /// </summary>
        private void OnDrawStackSetDraggable(RivalsThemeSetTypes? draggableThemeSet, bool isDraggable)
        {
            if (stackType != StackType.DrawStack)
            {
                return;
            }
            if (draggableThemeSet != null && draggableThemeSet.Value != themeSet)
            {
                return;
            }
            if (GetCardsCount() == 0)
            {
                return;
            }
            SetDrawStackDraggable(isDraggable);
        }

        public void SetDrawStackDraggable(bool dragabble)
        {
            // Does nothing until CreateNewFakeCard has set up a handler.
            if (fakeCardDragHandler == null)
            {
                return;
            }

            fakeCardDragHandler.isDraggable = dragabble;
        }

        public void SetupFakeCardData(RivalsGameCardState cardState, bool isDrawStack, bool showBackSide)
        {
            fakeCardState = cardState;
            isDrawStackCard = isDrawStack;
            doesFakeCardShowBackSide = showBackSide;
        }

        public void CreateNewFakeCard()
        {
            if(cardPrefab == null)
            {
                return;
            }

            // The card is created under this stack and then moved to dummyCardParent with
            // worldPositionStays false, so its local offset is applied in the parent's space.
            GameObject cardObj = Instantiate(cardPrefab, transform) as GameObject;
            cardObj.transform.SetParent(dummyCardParent, false);
            cardObj.transform.localPosition = dummyCardInStackLocalPosition;

            fakeCardAnimator = cardObj.GetComponent<RivalsCardAnimator>();
            // When the fake card shows its back side, the animator starts hidden.
            fakeCardAnimator.startHidden = doesFakeCardShowBackSide;
            if(isDrawStackCard)
            {
                fakeCardAnimator.SetupDrawStackCard();
            }

            QuadGridAlignedGameComponent quadGridGameComponent = cardObj.GetComponent<QuadGridAlignedGameComponent>();
            // Removes grid alignment so the card stays on the stack; RestoreFakeCard adds it back.
            // Unity's Destroy takes effect at the end of the frame.
            Destroy(quadGridGameComponent);

            RivalsGameCardComponent cardComponent = cardObj.GetComponent<RivalsGameCardComponent>();
            // Zooming stays enabled only on open build stack cards.
            if(stackType != StackType.OpenBuildStack)
            {
                cardComponent.SetZoomingAllowed(false);
            }
            if (fakeCardState != null)
            {
                cardComponent.UpdateWithoutAnimation(fakeCardState, true);
            }

            // The previous card's handler is deregistered before it is replaced, so only the
            // current card takes part in drag handling.
            RivalsHandleDrawDropSwapCards.Instance.DeregisterDragHandler(fakeCardDragHandler, this);
            fakeCardDragHandler = cardObj.GetComponent<DragAndDropHandler>();
            // The card stays undraggable until an OnDrawStackSetDraggable event enables it.
            fakeCardDragHandler.isDraggable = false;
            if (stackType == StackType.DrawStack)
            {
                RivalsHandleDrawDropSwapCards.Instance.RegisterDragHandler(fakeCardDragHandler, this);
            }
            else
            {
                RivalsBuildMenu.Instance.RegisterDragHandler(fakeCardDragHandler, this);
            }
        }

        public DragAndDropHandler GetCardDragAndDropHandler()
        {
            return fakeCardDragHandler;
        }

        public void SetFakeCardAnimatorActive(bool active)
        {
            if(fakeCardAnimator == null)
            {
                return;
            }
            fakeCardAnimator.ChangeActive(active);
        }

        public static void RestoreFakeCard(GameObject cardObj)
        {
            QuadGridAlignedGameComponent quadGridGameComponent = cardObj.GetComponent<QuadGridAlignedGameComponent>();
            if (quadGridGameComponent == null)
            {
                cardObj.AddComponent<QuadGridAlignedGameComponent>();
            }
        }

        /// <summary>
        /// Needs a CyrevioGameCardAnimator on the card. The card moves to the stack's world
        /// position over 0.7 seconds and ends at 95% of the stack's lossy scale; for example, a
        /// scale of (2,2,2) gives (1.9,1.9,1.9).
        /// </summary>
        public static void AnimateDropCardObjectToStack(GameObject cardObject, Transform stackTransform, System.Action<AbstractGoTween> onFinish = null)
        {
            CyrevioGameCardAnimator cardAnimator = cardObject.GetComponent<CyrevioGameCardAnimator>();
            Vector3 cardSize =  stackTransform.lossyScale * .95f;
            cardAnimator.AnimateTo(stackTransform.position, cardSize, .7f, false, onFinish);
        }
        #endregion
    }

    /// <summary>
    /// Pairs a card id with the cost object that SetupBuildStack shows when the stack is set up for
    /// that id; it is serializable so the list can be edited in the inspector.
    /// </summary>
    [Serializable]
    public class CardIDAndResourceCostsDisplayObject
    {
        public RivalsCardIds cardID = RivalsCardIds.Road;
        public GameObject costsDisplayObject;
    }
}
