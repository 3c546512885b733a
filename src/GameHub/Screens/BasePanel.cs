/*
 * The common base for menu panels. It wires the serialized cancel buttons and the back-button
 * handler to OnCancelled. Show and Hide drive the optional animation controller. The object is
 * deactivated only once hiding completes, and onDone runs after that. IsShowing keeps the
 * back-button listener registered exactly once per show.
 */
using Common.Net;
using Common.Unity.Utilities;
using GameHub.Misc.ScreenAnimation;
using System;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
	public class BasePanel : MonoBehaviour
	{
		[SerializeField]
		private Button[] cancelButtons;

		[SerializeField]
		private ScreenElementsAnimationController animationController;

		[Tooltip("If toggled off, this panel will not hide automatically on cancel click.")]
		[SerializeField]
		private bool autoHideOnCancel = true;

		[SerializeField]
		private RectTransform[] screenBounds;

		protected PlayerDetails playerDetails;

		public bool IsShowing { get; private set; }

		public event Action OnCancelledEvent;

		/// <summary>
		/// Without assigned screenBounds, the panel's own rect is used as the bounds passed to the
		/// back-button handler.
		/// </summary>
		protected virtual void Awake()
		{
			Button[] array = cancelButtons;
			foreach (Button button in array)
			{
				button.onClick.AddListener(OnCancelled);
			}
			if (screenBounds == null || screenBounds.Length == 0)
			{
				screenBounds = new RectTransform[1];
				screenBounds[0] = base.gameObject.GetComponent<RectTransform>();
			}
		}

		public virtual void Show(Action onDone = null)
		{
			// A repeated Show while already visible skips activation and listener registration,
			// but still refreshes playerDetails.
			if (!IsShowing)
			{
				IsShowing = true;
				base.gameObject.SetActive(true);
				if (animationController != null)
				{
					animationController.Show(onDone, false);
				}
				else if (onDone != null)
				{
					onDone();
				}
				MonoBehaviourSingleton<BackButtonHandler>.Instance.AddListener(OnCancelled, true, screenBounds);
			}
			playerDetails = CommonNetworking.Instance.LocalPlayer.Details;
		}

		public virtual void Hide(Action onDone = null, bool instantly = false)
		{
			// The animated path runs only for a visible panel. The instant path deactivates the
			// object even if it was never shown, and removes the listener only if it was showing.
			if (!instantly && IsShowing)
			{
				IsShowing = false;
				if (animationController != null)
				{
					animationController.Hide(delegate
					{
						OnHideDone(onDone);
					});
				}
				else
				{
					OnHideDone(onDone);
				}
				MonoBehaviourSingleton<BackButtonHandler>.Instance.RemoveListener(OnCancelled);
			}
			else
			{
				if (IsShowing)
				{
					MonoBehaviourSingleton<BackButtonHandler>.Instance.RemoveListener(OnCancelled);
				}
				IsShowing = false;
				OnHideDone(onDone);
			}
		}

		private void OnHideDone(Action onDone)
		{
			base.gameObject.SetActive(false);
			if (onDone != null)
			{
				onDone();
			}
		}

		protected virtual void OnCancelled()
		{
			// When the back button is disabled, cancel does nothing at all. With autoHideOnCancel
			// off, the panel stays open but OnCancelledEvent still fires.
			if (BackButtonHandler.IsBackButtonEnabled)
			{
				if (autoHideOnCancel)
				{
					Hide();
				}
				if (this.OnCancelledEvent != null)
				{
					this.OnCancelledEvent();
				}
			}
		}
	}
}
