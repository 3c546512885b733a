/*
 * Pages through a tutorial on a UI panel whose widgets are gathered in TutorialReferences. Show
 * finds those references under the screen instance and wires the three buttons to their handlers,
 * and Hide unwires them again. Setup then stores the TutorialInstance, starts at the first page,
 * switches the panel on and draws the page. Setup must come after Show, because before Show the
 * references are still null and nothing is drawn. Next and Previous move the page index within its
 * bounds and redraw, and OK reports the never-show-again choice to the instance and switches the
 * panel off.
 */
using System;
using Common.Tutorials;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.Screens
{
	public class TutorialReferences : MonoBehaviour
	{
		public LocalizedTextComponent header;
		public LocalizedTextComponent subHeader;
		public LocalizedTextComponent text;
		public Image image;
		public Button okButton;
		public Button nextButton;
		public Button previousButton;
		public Toggle neverShowAgainToggle;
	}

	/// <summary>
	/// Shows the pages of a TutorialInstance one at a time, with next and previous buttons; OK on the last page tells
	/// the instance that the tutorial was viewed (and whether it should never show again).
	/// </summary>
	public class TutorialScreen : BaseScreen
	{
		protected TutorialReferences refs;
		protected TutorialInstance setup;
		protected int currentPage;

		public override void Show(Action onDone = null)
		{
			base.Show(onDone);
			// The true argument includes inactive children, so the references are found even while
			// the panel object is switched off.
			refs = screenInstance.GetComponentInChildren<TutorialReferences>(true);
			if (refs != null)
				SetupReferencedUI();
		}

		public override void Hide(Action onDone = null)
		{
			if (refs != null)
			{
				// Without removing these, the next Show would add each handler a second time and
				// one click would run it twice.
				refs.okButton.onClick.RemoveAllListeners();
				refs.nextButton.onClick.RemoveAllListeners();
				refs.previousButton.onClick.RemoveAllListeners();
			}
			base.Hide(onDone);
		}

		public void Setup(TutorialInstance instance)
		{
			setup = instance;
			currentPage = 0;
			GotoPanelPosition();
			UpdatePage();
		}

		protected virtual void SetupReferencedUI()
		{
			refs.okButton.onClick.AddListener(OnOkClicked);
			refs.nextButton.onClick.AddListener(OnNextClicked);
			refs.previousButton.onClick.AddListener(OnPreviousClicked);
		}

		protected virtual void GotoPanelPosition()
		{
			if (refs != null)
				refs.gameObject.SetActive(true);
		}

		protected virtual void GotoPanelPositionOff()
		{
			if (refs != null)
				refs.gameObject.SetActive(false);
		}

		protected virtual void UpdatePage()
		{
			if (setup == null || refs == null)
				return;

			// Pages must hold at least one page, because an empty list makes this index throw.
			var page = setup.Pages[currentPage];
			// For example, with three pages, index 2 is the last page, so Previous and OK are
			// shown and Next is hidden.
			bool isLastPage = currentPage == setup.Pages.Count - 1;

			SetText(page.Header, refs.header);
			SetText(page.SubHeader, refs.subHeader);
			SetText(page.Text, refs.text);
			if (refs.image != null)
			{
				refs.image.sprite = page.Sprite;
				refs.image.gameObject.SetActive(page.Sprite != null);
			}

			refs.previousButton.gameObject.SetActive(currentPage > 0);
			refs.nextButton.gameObject.SetActive(!isLastPage);
			refs.okButton.gameObject.SetActive(isLastPage);
		}

		public virtual void OnOkClicked()
		{
			OnTutorialViewed();
		}

		protected void OnNextClicked()
		{
			// This guard and the one in OnPreviousClicked keep currentPage between 0 and
			// Pages.Count - 1.
			if (setup == null || currentPage >= setup.Pages.Count - 1)
				return;

			currentPage++;
			UpdatePage();
		}

		protected void OnPreviousClicked()
		{
			if (setup == null || currentPage <= 0)
				return;

			currentPage--;
			UpdatePage();
		}

		/// <summary>Takes the panel away and tells the tutorial's listeners that it was viewed.</summary>
		protected void OnTutorialViewed()
		{
			var viewed = setup;
			// The toggle is read before the panel is switched off. A missing toggle or missing
			// references count as false.
			bool neverShowAgain = refs != null && refs.neverShowAgainToggle != null && refs.neverShowAgainToggle.isOn;

			GotoPanelPositionOff();

			if (viewed != null && viewed.OnTutorialViewed != null)
				viewed.OnTutorialViewed(neverShowAgain);
		}

		/// <summary>Shows the text on the label, or hides the label when there is none.</summary>
		protected void SetText(string text, LocalizedTextComponent label)
		{
			if (label == null)
				return;

			// A null or empty text hides the label, and null is written as an empty string.
			label.gameObject.SetActive(!string.IsNullOrEmpty(text));
			label.text = text ?? string.Empty;
		}
	}
}
