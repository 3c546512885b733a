/*
 * Routes one back action to the most recently added listener, using the listener list as a stack
 * so only the topmost entry responds. Update fires it on the Escape key, on a left swipe, or on a
 * short click that starts and ends outside the top listener's screen bounds. Swipes arrive from
 * the input system's swipe event, which is subscribed only in the editor or on mobile platforms.
 * HandleSwipe only sets triggeredBySwipe, and the next Update consumes it.
 */
using System;
using System.Collections.Generic;
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase;
using UnityGameBase.Core.XUI;

public class BackButtonHandler : MonoBehaviourSingleton<BackButtonHandler>
{
	private class BackButtonListener
	{
		public Action onBackEvent;
		public RectTransform[] screenBounds;
		public bool swipeEnabled;
	}

	/// <summary>
	/// The last entry is the active one. AddListener appends, and RemoveListener can remove an
	/// entry from any position.
	/// </summary>
	private List<BackButtonListener> listeners = new List<BackButtonListener>();
	private BackButtonListener currentStartedClick;
	private bool triggeredBySwipe;
	private Vector3 lastPos;

	/// <summary>
	/// Example: a screen width of 1080 with factor 0.1 gives a 108 pixel minimum swipe distance.
	/// </summary>
	[Range(0.01f, 0.5f)]
	[Tooltip("Screen.width * factor == min swipe delta.")]
	[SerializeField]
	private float minDeltaSwipeFactor = 0.1f;
	[Tooltip("Max pixels movement for button action to count as click.")]
	[SerializeField]
	private float maxClickPixelDistance = 5f;

	/// <summary>
	/// While set, a pending swipe does not fire. The next left mouse release clears it together
	/// with the pending swipe.
	/// </summary>
	public static bool Blocked { get; set; }
	public static bool IsBackButtonEnabled { get; set; }

	protected override void Awake()
	{
		base.Awake();

		IsBackButtonEnabled = true;

		if (Application.isEditor || Application.isMobilePlatform)
		{
			UGB.Input.SwipeEvent += HandleSwipe;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (Application.isEditor || Application.isMobilePlatform)
		{
			UGB.Input.SwipeEvent -= HandleSwipe;
		}
	}

	public void AddListener(Action onBack, bool swipeEnabled = true, params RectTransform[] screenBounds)
	{
		// Delegates that compare equal are registered once. A repeat call keeps the first entry's
		// swipe flag and bounds.
		var listener = listeners.Find(l => l.onBackEvent == onBack);
		if (listener == null)
		{
			var newListener = new BackButtonListener();
			newListener.onBackEvent = onBack;
			newListener.screenBounds = screenBounds;
			newListener.swipeEnabled = swipeEnabled;

			listeners.Add(newListener);
		}
	}

	public void RemoveListener(Action onBackEvent)
	{
		listeners.RemoveAll(l => l.onBackEvent == onBackEvent);
	}

	private void Update()
	{
		var listener = GetLastListener();
		if (listener != null && IsBackButtonEnabled)
		{
			// A swipe flagged while no listener is registered stays pending until one is. The flag
			// is only cleared here or on a blocked release.
			if (Input.GetKeyDown(KeyCode.Escape) || (triggeredBySwipe && !Blocked))
			{
				OnBackEvent();
				triggeredBySwipe = false;
			}
			else if (Input.GetMouseButtonDown(0))
			{
				// Small hack so backbutton doesn't get triggered if it isn't the listener started at to begin with

				if (IsPointerWithinScreenBounds())
				{
					currentStartedClick = listener;
					lastPos = Input.mousePosition;
				}
			}
			else if (Input.GetMouseButtonUp(0))
			{
				if (Blocked)
				{
					triggeredBySwipe = false;
					Blocked = false;
				}

				var dist = (lastPos - Input.mousePosition).magnitude;
				// Fires only when the press began on this same top listener, the pointer moved
				// less than maxClickPixelDistance, and the release is also outside the bounds.
				if (dist < maxClickPixelDistance && listener == currentStartedClick && IsPointerWithinScreenBounds())
				{
					OnBackEvent();
				}

				currentStartedClick = null;
			}
		}
	}

	private void HandleSwipe(TouchInformation touchInfo)
	{
		// Don't trigger swipe-back when UI components are being manipulated with a swipe movement:
		if (Slider.IsTouchedByUser || InputField.IsTouchedByUser)
		{
			return;
		}

		var dir = touchInfo.GetSwipeDirection();
		var finished = touchInfo.IsDead;

		// Clamped to at least one pixel, so a tiny screen or factor still requires some movement.
		var minDelta = (int)Mathf.Max(minDeltaSwipeFactor * Screen.width, 1f);

		if (IsBackButtonEnabled && IsSwipeEnabled() &&
			dir == TouchInformation.ESwipeDirection.Left && finished && Mathf.Abs(touchInfo.distanceX) > minDelta)
		{
			triggeredBySwipe = true;
		}
	}

	private bool IsSwipeEnabled()
	{
		var listener = GetLastListener();

		return listener != null ? listener.swipeEnabled : true;
	}

	private BackButtonListener GetLastListener()
	{
		var last = listeners.Count - 1;
		if (last > -1) return listeners[last];

		return null;
	}

	private void OnBackEvent()
	{
		var last = listeners.Count - 1;
		if (last > -1) listeners[last].onBackEvent();
	}

	private bool IsPointerWithinScreenBounds()
	{
		var listener = GetLastListener();
		// Returns true only when the pointer is outside every active bounds rect and not over a UI
		// object. A listener without bounds never counts as outside.
		if (listener != null && listener.screenBounds != null && listener.screenBounds.Length > 0)
		{
			var mousePos = Input.mousePosition;
			foreach (var bounds in listener.screenBounds)
			{
				if (bounds.gameObject.activeInHierarchy &&
				    RectTransformUtility.RectangleContainsScreenPoint(bounds, mousePos))
				{
					return false;
				}
			}

			return !Utilities.IsPointerOverGameObject();
		}

		return false;
	}
}
