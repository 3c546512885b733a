/*
 * Drives the in-game tutorial overlay. For each tutorial page it shows a header and text,
 * optionally hands the page to a helper that presents game elements, and offers a hint button that
 * opens a paged list of hint texts. The base class calls SetupReferencedUI to wire the buttons and
 * UpdatePage on page changes. UpdatePage resets the hint position, shows or hides the hint button
 * and sets up the page's elements. Because isShowingGameElements guards both setup and teardown, a
 * page's elements must be hidden before paging, which OnOkClicked and ReturnToPreviousPage do.
 */
using System;
using Common.Screens;
using UnityEngine;
using Common.Tutorials;
using Common.IngameMenu.ViewControllers;
using UnityGameBase.Core.XUI;

namespace Common.IngameMenu.Screens
{
	/// <summary>
	/// The Alternative fields are a second set of hint button, text board, text and pagination,
	/// used when a page's hint asks for the alternative icon position.
	/// </summary>
	public class IngameTutorialReferences : TutorialReferences
	{
		[Header ("Ingame")]
		public GameObject buttonPanel;
		public GameObject textBoard;
		public Transform panelToAddUi;
		public RawImage gameObjectsRawImage;
		public RectTransform panelToMove;
		public GameObject questPanel;
		public UnityGameBase.Core.XUI.LocalizedTextComponent questHeader;
		public UnityGameBase.Core.XUI.LocalizedTextComponent[] questDescriptions;
		public RectTransform normalBackground;
		public RectTransform tutorialArrow;
		public Button[] additionalOkButtons;

		[Header ("TutorialHint")]
		public Button hintButton;
		public GameObject paginationPanel;

		[Header ("Alternative Hint Position")]
		public Button hintButtonAlternative;
		public GameObject textBoardAlternative;
		public UnityGameBase.Core.XUI.LocalizedTextComponent textAlternative;
		public GameObject paginationPanelAlternative;
		public Button nextButtonAlternative;
		public Button previousButtonAlternative;
	}

	public class IngameTutorialScreen : TutorialScreen
	{
		/// <summary>
		/// True while the current page's elements are set up; ShowAnyGameElements and
		/// HideAnyGameElements each act only from the opposite state.
		/// </summary>
		private bool isShowingGameElements;
		private bool isShowingHint;
		/// <summary>
		/// Index into the current page's hint texts, reset to 0 on Show and on every page update.
		/// </summary>
		private int currentHintPosition;
		/// <summary>
		/// Helper taken from the current page and held so it can be hidden when leaving the page.
		/// </summary>
		private ShowTutorialElementBase currentTutorial;

		public Transform UiParentToShowOtherUi { get { return IngameRefs.panelToAddUi; } }
		public RawImage ShowGameObjectsRawImage { get { return IngameRefs.gameObjectsRawImage; } }
		public IngameTutorialReferences IngameRefs { get; private set; }
		public bool IsShowing { get; private set; }

		public override void Show(Action onDone = null)
		{
			base.Show(onDone);

			currentHintPosition = 0;
			IsShowing = true;
			(UnityGameBase.Game.Instance as GameRoot).sceneTransition.SceneHasChanged += OnSceneChanged;
		}

		public override void Hide(Action onDone = null)
		{
			IsShowing = false;

			if (IngameRefs != null) {
				IngameRefs.hintButton.onClick.RemoveAllListeners();
			
				if (IngameRefs.hintButtonAlternative != null) {
					IngameRefs.hintButtonAlternative.onClick.RemoveAllListeners();
				}

				// Clearing setup makes UpdatePage return early until a new setup arrives.
				setup = null;
				HideHintPage();
				HideHintButton();
				HideAnyGameElements();
			}

			base.Hide(onDone);
		}

		private void OnSceneChanged(UnityGameBase.Core.NextScene scene)
		{
			if (IsShowing) {
				Hide(null);
			}
		}

		/// <summary>
		/// Left empty, so this class moves no panel on show or hide.
		/// </summary>
		protected override void GotoPanelPosition()
		{
		}

		protected override void GotoPanelPositionOff()
		{
		}

		protected override void SetupReferencedUI()
		{
			// IngameRefs stays null until the base class runs this, and the null checks in Hide
			// and UpdatePage rely on that.
			IngameRefs = screenInstance.gameObject.GetComponentInChildren<IngameTutorialReferences>();

			IngameRefs.hintButton.onClick.AddListener(OnHintButtonClicked);

			if (IngameRefs.hintButtonAlternative != null) {
				IngameRefs.hintButtonAlternative.onClick.AddListener(OnHintButtonClicked);
			}

			IngameRefs.okButton.onClick.AddListener(OnOkClicked);

			if (IngameRefs.additionalOkButtons != null) {
				// Every extra OK button acts like the main one.
				for (int i = 0; i < IngameRefs.additionalOkButtons.Length; i++) {
					var btn = IngameRefs.additionalOkButtons [i];
					btn.onClick.AddListener(OnOkClicked);
				}
			}
		}

		protected override void UpdatePage()
		{
			// Guards against page updates arriving after Hide or before the UI exists.
			if (setup == null || IngameRefs == null || screenInstance == null) {
				return;
			}

			currentHintPosition = 0;
			ShowHint();
			ShowAnyGameElements();
		}


		private void ShowHint()
		{
			// A hint button is offered only when the page has at least one hint text.
			if (setup.Pages[currentPage].Hint != null && setup.Pages[currentPage].Hint.texts.Count > 0) {
				ShowHintButton();
			} else {
				HideHintButton();
			}
		}

		private void HideHintButton()
		{
			IngameRefs.hintButton.gameObject.SetActive(false);

			if (IngameRefs.hintButtonAlternative != null) {
				IngameRefs.hintButtonAlternative.gameObject.SetActive(false);
			}
		}

		private void ShowHintButton()
		{
			// Only one of the two hint buttons is turned on, chosen by the page's hint setting.
			if (setup.Pages[currentPage].Hint.useAlternativeIconPosition) {
				IngameRefs.hintButtonAlternative.gameObject.SetActive(true);
			} else {
				IngameRefs.hintButton.gameObject.SetActive(true);
			}
		}

		private void OnHintButtonClicked()
		{
			// The same button toggles: a second click closes the hint page and brings the quest
			// panel back.
			if (isShowingHint) {
				HideHintPage();
				IngameRefs.questPanel.SetActive(true);
			} else {
				// Listeners go on whichever pair of navigation buttons the hint page will display;
				// HideHintPage removes both pairs, so reopening the hint adds no duplicates.
				if (setup.Pages[currentPage].Hint.useAlternativeIconPosition) {
					IngameRefs.nextButtonAlternative.onClick.AddListener(OnNextHintClicked);
					IngameRefs.previousButtonAlternative.onClick.AddListener(OnPreviousHintClicked);
				} else {
					IngameRefs.nextButton.onClick.AddListener(OnNextHintClicked);
					IngameRefs.previousButton.onClick.AddListener(OnPreviousHintClicked);
				}

				ShowHintPage();
				IngameRefs.questPanel.SetActive(false);
			}
		}

		private void HideHintPage()
		{
			isShowingHint = false;

			// Both the normal and the alternative hint UI are switched off, whichever one was
			// used; the alternative elements may be absent from the prefab.
			IngameRefs.paginationPanel.SetActive(false);
			IngameRefs.textBoard.SetActive(false);
			IngameRefs.nextButton.onClick.RemoveAllListeners();
			IngameRefs.previousButton.onClick.RemoveAllListeners();

			if (IngameRefs.paginationPanelAlternative != null) {
				IngameRefs.paginationPanelAlternative.SetActive(false);
			}

			if (IngameRefs.textBoardAlternative != null) {
				IngameRefs.textBoardAlternative.SetActive(false);
			}

			if (IngameRefs.nextButtonAlternative != null) {
				IngameRefs.nextButtonAlternative.onClick.RemoveAllListeners();
			}

			if (IngameRefs.previousButtonAlternative != null) {
				IngameRefs.previousButtonAlternative.onClick.RemoveAllListeners();
			}
		}

		private void ShowHintPage()
		{
			isShowingHint = true;

			var tutorialPage = setup.Pages[currentPage];

			// Select correct UI elements
			var locText = tutorialPage.Hint.useAlternativeIconPosition ? IngameRefs.textAlternative : IngameRefs.text;
			var textBoard = tutorialPage.Hint.useAlternativeIconPosition ? IngameRefs.textBoardAlternative : IngameRefs.textBoard;
			var prevButton = tutorialPage.Hint.useAlternativeIconPosition ? IngameRefs.previousButtonAlternative : IngameRefs.previousButton;
			var nextButton = tutorialPage.Hint.useAlternativeIconPosition ? IngameRefs.nextButtonAlternative : IngameRefs.nextButton;
			var pagination = tutorialPage.Hint.useAlternativeIconPosition ? IngameRefs.paginationPanelAlternative : IngameRefs.paginationPanel;

			SetText(new UnityGameBase.Core.Globalization.LString(tutorialPage.Hint.texts[currentHintPosition]), locText);
			textBoard.SetActive(true);

			// With three hint texts, position 0 shows only Next, 1 shows both and 2 shows only
			// Previous; with a single text neither shows and the pagination panel is hidden too.
			bool showPrevious = currentHintPosition > 0;
			bool showNext = currentHintPosition < tutorialPage.Hint.texts.Count-1;
			prevButton.gameObject.SetActive(showPrevious);
			nextButton.gameObject.SetActive(showNext);
			pagination.SetActive(showPrevious || showNext);
		}

		protected void OnPreviousHintClicked()
		{
			currentHintPosition--;
			// Clamping keeps the index in range: Previous at 0 stays 0.
			currentHintPosition = Mathf.Clamp(currentHintPosition, 0, setup.Pages[currentPage].Hint.texts.Count - 1);

			ShowHintPage();
		}

		protected void OnNextHintClicked()
		{
			currentHintPosition++;
			// Next at position 2 of three texts becomes 3 and is clamped back to 2.
			currentHintPosition = Mathf.Clamp(currentHintPosition, 0, setup.Pages[currentPage].Hint.texts.Count - 1);

			ShowHintPage();
		}

		public override void OnOkClicked()
		{
			// OK counts only while page elements are set up, so a second click before the next
			// page is ready is ignored.
			if (!isShowingGameElements) {
				return;
			}

			// Elements are torn down before paging so the next UpdatePage can set them up again.
			HideAnyGameElements();

			// On the last page, for example index 2 of three pages, OK completes the tutorial
			// instead of advancing.
			if (currentPage == setup.Pages.Count-1) {

				OnTutorialViewed();

			} else {
				OnNextClicked();
			}
		}

		private void ShowAnyGameElements()
		{
			if (isShowingGameElements) {
				return;
			}

			isShowingGameElements = true;
			var currentTutorialPage = setup.Pages[currentPage];

			// The normal background is shown only for pages without a helper.
			IngameRefs.normalBackground.gameObject.SetActive(currentTutorialPage.ShowTutorialHelper == null);

			// The helper is initialized with the references and shown only when no earlier helper
			// is still held. Otherwise the move panel is stretched over its whole parent with zero
			// offset.
			if (currentTutorialPage.ShowTutorialHelper != null && currentTutorial == null) {
				currentTutorial = currentTutorialPage.ShowTutorialHelper;
				currentTutorial.Init(IngameRefs);
				currentTutorial.Show();
			} else {
				IngameRefs.panelToMove.anchorMin = Vector2.zero;
				IngameRefs.panelToMove.anchorMax = Vector2.one;
				IngameRefs.panelToMove.anchoredPosition = Vector2.zero;
			}

			if (IngameRefs.buttonPanel != null) {
				// The button panel and OK buttons are usable only on READ pages.
				IngameRefs.buttonPanel.SetActive(currentTutorialPage.Action == TutorialAction.READ);
			}

			IngameRefs.okButton.interactable = currentTutorialPage.Action == TutorialAction.READ;

			if (IngameRefs.additionalOkButtons != null) {
				for (int i = 0; i < IngameRefs.additionalOkButtons.Length; i++) {
					IngameRefs.additionalOkButtons[i].interactable = currentTutorialPage.Action == TutorialAction.READ;
				}
			}

			int amountHints = currentTutorialPage.Hint != null ? currentTutorialPage.Hint.texts.Count : 0;
			SetText(currentTutorialPage.Header, IngameRefs.header);
			SetText(currentTutorialPage.Text, IngameRefs.text);
			// Previous and Next are visible only for more than one hint text: two texts show both,
			// while one text or no hint shows neither.
			IngameRefs.previousButton.gameObject.SetActive(amountHints > 1);
			IngameRefs.nextButton.gameObject.SetActive(amountHints > 1);
		}

		private void HideAnyGameElements()
		{
			if (!isShowingGameElements) {
				return;
			}
			isShowingGameElements = false;

			if (currentTutorial != null) {
				currentTutorial.Hide();
				currentTutorial = null;
			}
		}

		public void ReturnToPreviousPage()
		{
			// Elements are hidden first so the previous page can set them up again.
			HideAnyGameElements();
			OnPreviousClicked();
		}
	}
}
