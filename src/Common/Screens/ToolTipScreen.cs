/*
 * A tooltip screen finds its parts through a ToolTipReferences component when shown. Setup then
 * places the panel and colours the headline and arrow. The back button is forwarded as
 * OnBackClicked while the screen is shown. Setup before the first Show only stores the headline
 * and colour, because the references are looked up in Show.
 */
using System;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.Screens
{
	public class ToolTipReferences : MonoBehaviour
	{
		public RectTransform panel;
		public LocalizedTextComponent headline;
		public LocalizedTextComponent text;
		public Image arrow;
		public Button backButton;
	}

	/// <summary>A tooltip: a text with an optional colored headline and arrow, standing where the pointer is.</summary>
	public class ToolTipScreen : BaseScreen
	{
		public string tooltipHeadline = string.Empty;
		public Color tooltipColor = Color.white;

		private ToolTipReferences refs;

		public event Action OnBackClicked;

		public override void Show(Action onDone = null)
		{
			base.Show(onDone);
			// Passing true includes inactive children, so the references are found even when their
			// objects are switched off.
			refs = screenInstance.GetComponentInChildren<ToolTipReferences>(true);
			// The listener added here is removed again in Hide, so each Show is paired with the
			// Hide that undoes it.
			if (refs != null && refs.backButton != null)
				refs.backButton.onClick.AddListener(OnBackButtonClicked);
		}

		public override void Hide(Action onDone = null)
		{
			if (refs != null && refs.backButton != null)
				refs.backButton.onClick.RemoveListener(OnBackButtonClicked);
			base.Hide(onDone);
		}

		public void Setup(Vector3 position, string tooltip, string headline, Color color)
		{
			tooltipHeadline = headline;
			tooltipColor = color;
			// Before the first Show there are no references yet, so only the stored fields change.
			if (refs == null)
				return;

			if (refs.panel != null)
				refs.panel.position = position;
			if (refs.text != null)
				refs.text.text = tooltip;
			if (refs.headline != null)
			{
				// A null or empty headline hides the headline object; its text and colour are
				// still set.
				refs.headline.gameObject.SetActive(!string.IsNullOrEmpty(headline));
				refs.headline.text = headline;
				refs.headline.color = color;
			}
			if (refs.arrow != null)
				refs.arrow.color = color;
		}

		/// <summary>
		/// With no subscribers the click does nothing.
		/// </summary>
		private void OnBackButtonClicked()
		{
			if (OnBackClicked != null)
				OnBackClicked();
		}
	}
}
