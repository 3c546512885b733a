/*
 * Provides the reference holder and the shared base class for overlay screens.
 * BaseOverlayReferences holds the UI parts that an overlay prefab fills in and that subclasses
 * look up. BaseOverlayScreen tracks IsScreenActive, which becomes true only when the base show
 * finishes and false as soon as Hide starts. It also lets an overlay close itself after a delay
 * and fire one stored callback once. Its helpers hide or enable text, image and object parts
 * depending on whether a value is given.
 */
namespace GameHub.Screens
{
	using System;
	using System.Collections;
	using UnityEngine;
	using UnityGameBase.Core.XUI;
	using UnityEngine.UI;
	using Common.Unity.UI;
	using Common.Screens.Overlay;
	using Common.Screens;
	using Button = UnityGameBase.Core.XUI.Button;
	using Image = UnityGameBase.Core.XUI.Image;
	using Toggle = UnityGameBase.Core.XUI.Toggle;
	using ScrollRect = UnityEngine.UI.ScrollRect;

	public class BaseOverlayReferences : MonoBehaviour
	{
		public LocalizedTextComponent header;
		public LocalizedTextComponent subHeader;
		public LocalizedTextComponent notification;
		public LocalizedTextComponent duplicateNotification;
		public WrapText notificationWrapText;

		public Button confirmButton;
		public LocalizedTextComponent confirmText;

		public Button cancelButton;
		public LocalizedTextComponent cancelText;

		public Button helpButton;
		public Button specialButton;
		public LocalizedTextComponent specialButtonText;

		public GameObject imagePanel;
		public Image image;
		public Animator tickerAnimator;

		public LocalizedTextComponent uriText;
		public Button uriButton;

		public ScrollRect scrollrect;

		public GameObject toggleContainer;
		public Toggle toggle;
		public LocalizedTextComponent toggleText;

	}

	public abstract class BaseOverlayScreen : BaseScreen, IOverlayScreen
	{
		public bool IsScreenActive { get; private set; }

		private Action onTriggerAfterTime;
		public abstract void SetupOverlay(OverlaySetup setup);

		public override void Show(Action onDone = null)
		{
			// IsScreenActive is set only in the completion callback, so subclasses that check it
			// ignore button presses during the show animation.
			base.Show(delegate
			{
				this.IsScreenActive = true; if (onDone != null) { onDone(); }
			});
		}

		public override void Hide(Action onDone = null)
		{
			this.IsScreenActive = false;
			base.Hide(onDone);
		}

		private IEnumerator WaitForSeconds(float time)
		{
			yield return new WaitForSeconds(time);
			this.HideAndFireOnDoneAction();
		}

		protected bool HideAndFireOnDoneAction()
		{
			if (this.IsScreenActive == false)
			{
				return false;
			}

			// Stops the pending timer so it cannot call this method again. The stored callback is
			// cleared before it runs, so it fires at most once.
			base.StopAllCoroutines();
			this.Hide(delegate
			{
				if (this.onTriggerAfterTime != null)
				{
					var onTrigger = this.onTriggerAfterTime; this.onTriggerAfterTime = null; onTrigger();
				}
			});

			return true;
		}

		public void HideAfterSeconds(float time, Action onDone)
		{
			// A new timer replaces any earlier one: the earlier callback runs immediately and its
			// coroutine is stopped.
			if (this.onTriggerAfterTime != null)
			{
				var onTrigger = this.onTriggerAfterTime; this.onTriggerAfterTime = null; onTrigger();
				base.StopAllCoroutines();
			}

			if (onDone == null)
			{
				throw new NullReferenceException("onTimerReady not set. ");
			}

			this.onTriggerAfterTime = onDone;
			StartCoroutine(this.WaitForSeconds(time));
		}

		protected void SetText(LocalizedTextComponent label, string text)
		{
			if (label != null)
			{
				// Only an exactly empty string hides the label. null is not equal to string.Empty,
				// so null keeps the label enabled and sets null text.
				if (text == string.Empty)
				{
					label.enabled = false;
				}
				else
				{
					label.enabled = true;
					label.text = text;
				}
			}
		}

		protected void SetText(LocalizedTextComponent label, string text, Color color)
		{
			this.SetText(label, text);
			if (label != null)
			{
				label.color = color;
			}
		}

		protected void SetImage(Image source, Sprite newImage)
		{
			if (source != null)
			{
				if (newImage == null)
				{
					source.enabled = false;
				}
				else
				{
					source.enabled = true;
					source.sprite = newImage;
				}
			}
		}

		protected void SetActive(MonoBehaviour mb, bool activate)
		{
			if (mb != null && mb.gameObject != null)
			{
				mb.gameObject.SetActive(activate);
			}
		}

		public virtual bool InvokeConfirmButtonAction()
		{
			// default = close overlay
			return this.HideAndFireOnDoneAction();
		}

		public virtual bool InvokeCancelButtonAction()
		{
			// default = close overlay
			return this.HideAndFireOnDoneAction();
		}

		public virtual void ResetAllButtonCallbacks()
		{
		}

		protected void EnableScrollRectIfNeeded(ScrollRect rect)
		{
			if (rect != null)
			{
				// Scrolling is enabled only when the content is larger than the viewport, judged
				// by the squared lengths of their size deltas. For example, content 300x800
				// (730000) against a viewport 300x500 (340000) enables it. The view is then reset
				// to the top.
				rect.enabled = rect.content.sizeDelta.sqrMagnitude > rect.viewport.sizeDelta.sqrMagnitude;
				rect.verticalNormalizedPosition = 1f;
			}
		}
	}
}
