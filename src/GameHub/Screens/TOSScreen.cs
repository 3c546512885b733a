/*
 * Shows a terms-of-service overlay whose confirm button unlocks only once the text has been
 * scrolled through. SetupOverlay stores the title, text and callbacks and must run before Show,
 * which builds the text from cloned copies of a template entry and scrolls back to the start.
 * Update enables the confirm button while the overlay is visible, and confirming hides the screen
 * before the stored confirm callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Screens.Overlay;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
	/// <summary>
	/// Holds the scene objects the screen reaches through its instance.
	/// </summary>
	public class TOSReferences : BaseMainMenuReferences
	{
		public UnityEngine.UI.ScrollRect scrollRect;
		public Button confirmButton;
		public Scrollbar scrollBar;
		public LocalizedTextComponent textEntry;
		public LocalizedTextComponent header;

	}

	public class TOSScreen : BaseMainMenuScreen
	{
		const int MAX_ENTRY_LENGTH = 4096;

		Action confirmAction = null;
		Action cancelAction = null;
		string title = null;
		string content = null;
		TOSReferences refs = null;

		bool visible = false;
		List<LocalizedTextComponent> textParts = new List<LocalizedTextComponent>();

		/// <summary>
		/// A scrollbar size near 1 means the text fits without scrolling, and then 0 is returned so
		/// the confirm button unlocks at once.
		/// </summary>
		float NormalizedScrollPosition
		{
			set { refs.scrollBar.value = value; }
			get
			{
				if (refs.scrollBar.size > 0.999f)
					return 0;
				else
					return refs.scrollBar.value;
			}
		}

		public void SetupOverlay(string title, string content, Action onConfirm, Action onCancel = null)
		{
			this.confirmAction = onConfirm;
			this.cancelAction = onCancel;
			this.title = title;
			this.content = content;
		}

		public override void Show(Action onDone = null)
		{
			base.Show(() =>
			{
				visible = true;
				refs.confirmButton.onClick.AddListener(OkClicked);
				StartCoroutine(ScrollUp());
				NormalizedScrollPosition = 1;
				if(onDone != null)
					onDone();
			});
			// refs is fetched after base.Show is called, and the completion callback uses it, so
			// it is set before that callback runs.
			refs = screenInstance.GetComponentInChildren<TOSReferences>();
			if (refs.header != null)
			{
				refs.header.text = title;
			}
			if (!string.IsNullOrEmpty(content))
			{
				var parts = content.Split('\n');
				refs.textEntry.gameObject.SetActive(false);
				for (var i = 0; i < parts.Length; ++i)
				{
					var part = parts[i];
					// Lines are joined until a chunk reaches 4096 characters, e.g. lines of 3000,
					// 2000 and 500 give chunks of 5001 and 500; a single longer line stays whole.
					while (part.Length < MAX_ENTRY_LENGTH && i + 1 < parts.Length)
					{
						++i;
						part += "\n" + parts[i];
					}
					var go = GameObject.Instantiate(refs.textEntry.gameObject);
					go.transform.SetParent(refs.textEntry.transform.parent, false);
					go.transform.localScale = refs.textEntry.transform.localScale;
					go.SetActive(true);

					var entry = go.GetComponent<LocalizedTextComponent>();
					entry.text = part;
					textParts.Add(entry);
				}
			}
			else
			{
				Debug.logger.LogError("TOSScreen", "No Terms Of Service given to show!");
			}
		}

		/// <summary>
		/// Text chunks are destroyed only after the hide animation, so they stay visible while it
		/// plays.
		/// </summary>
		public override void Hide(Action onDone = null)
		{
			visible = false;
			if (refs != null)
				refs.confirmButton.onClick.RemoveListener(OkClicked);
			base.Hide(() =>
			{
				foreach (var entry in textParts)
					Destroy(entry.gameObject);
				textParts.Clear();
				if(onDone != null)
					onDone();
			});
		}


		void OkClicked()
		{
			Hide(() => {
				if(confirmAction != null)
					confirmAction();
			});
		}

		void CancelClicked()
		{
			Hide(() => {
				if(cancelAction != null)
					cancelAction();
			});
		}

		/// <summary>
		/// visible guards this because refs is null until Show has run; the button is usable only
		/// once the scroll value drops below 0.01.
		/// </summary>
		void Update()
		{
			if (visible)
			{
				refs.confirmButton.interactable = NormalizedScrollPosition < 0.01f;
			}
		}

		/// <summary>
		/// Runs once more at the end of the frame, so the start position is set again after the
		/// newly added text has been laid out.
		/// </summary>
		public IEnumerator ScrollUp()
		{
			yield return new WaitForEndOfFrame();
			NormalizedScrollPosition = 1;
		}
	}
}
