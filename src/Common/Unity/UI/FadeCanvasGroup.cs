/*
 * Fades this object's CanvasGroup alpha toward a target with a coroutine, and ties the
 * GameObject's active state to that alpha: the object is deactivated once both the current and
 * target alpha are at zero. A fresh instance starts with a targetAlpha of zero, so Awake leaves it
 * hidden and inactive unless fadeInOnStart shows it. OnEnable restarts an interrupted fade.
 */
using System;
using System.Collections;

using UnityEngine;

using UnityGameBase.Core.Extensions;

namespace Common.Unity.UI
{
	public class FadeCanvasGroup : MonoBehaviour
	{
		[SerializeField]
		private float fadedOutValue;

		[SerializeField]
		private float fadeTime = 0.5f;
		[SerializeField]
		private bool fadeInOnStart;
		
		public float FadeTime
		{
			get { return fadeTime; }
			set { fadeTime = value; }
		}
		public bool IsShowing { get; private set; }

		private Action onFadeFinished;
		private CanvasGroup canvasGroup;
		private float targetAlpha;

		private void Awake()
		{
			SetCanvasGroup();

			if (fadeInOnStart)
			{
				ShowCanvas(true);
			}
		}

		private void SetCanvasGroup()
		{
			if (canvasGroup == null)
			{
				canvasGroup = this.AddComponentIfNotExists<CanvasGroup>();
				canvasGroup.alpha = targetAlpha;
				SetCgInteractableIfNeeded();
			}
		}

		private void OnEnable()
		{
			if (!Mathf.Approximately(targetAlpha, canvasGroup.alpha))
			{
				StopAllCoroutines();
				StartCoroutine(FadeTo());
			}
		}

		public void ShowCanvasInstantly(bool show)
		{
			StopAllCoroutines();
			SetCanvasGroup();

			canvasGroup.alpha = show ? 1f : fadedOutValue;
			SetCgInteractableIfNeeded();
		}

		public void ShowCanvas(bool show, Action onDone = null)
		{
			SetCanvasGroup();

			gameObject.SetActive(true);
			// Still being inactive after SetActive means a parent is off, so no coroutine can run.
			// Hiding is therefore applied instantly, while showing only records the target and
			// callback for OnEnable to fade toward later.
			if (!gameObject.activeInHierarchy)
			{
				if(show)
				{
					SetShowAndOnDone(show, onDone);
				}
				else
				{
					targetAlpha = fadedOutValue;
					canvasGroup.alpha = fadedOutValue;
					SetCgInteractableIfNeeded();
					IsShowing = false;

					if (onDone != null)
					{
						onDone();
					}
					return;
				}
			}
			else
			{
				SetShowAndOnDone(show, onDone);

				StopAllCoroutines();
				if (gameObject.activeInHierarchy)
				{
					StartCoroutine(FadeTo());
				}
			}

			IsShowing = show;
		}

		private void SetShowAndOnDone(bool show, Action onDone)
		{
			onFadeFinished = onDone;
			targetAlpha = show ? 1f : fadedOutValue;
			SetCgInteractableIfNeeded();
		}

		private IEnumerator FadeTo()
		{
			var speed = fadeTime > 0 ? (1f / fadeTime) : 1f;
			while (!Mathf.Approximately(canvasGroup.alpha, targetAlpha))
			{
				const float tresh = 0.05f;
				// The delta is capped at 0.05 seconds so a long frame cannot make the fade jump.
				// With a fadeTime of 0.5 the speed is 2, so one step is at most 0.1 alpha.
				var delta = Mathf.Clamp(Time.deltaTime, 0, tresh);

				canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, targetAlpha, speed * delta);
				yield return new WaitForEndOfFrame();
			}

			canvasGroup.alpha = targetAlpha;

			SetCgInteractableIfNeeded();

			if (onFadeFinished != null)
			{
				onFadeFinished();
				onFadeFinished = null;
			}
		}

		private void SetCgInteractableIfNeeded()
		{
			canvasGroup.interactable = canvasGroup.alpha > Mathf.Epsilon;

			// With a fadedOutValue above zero, the object stays active when faded out.
			var wantToBeActive = canvasGroup.alpha > Mathf.Epsilon || targetAlpha > Mathf.Epsilon;
			gameObject.SetActive(wantToBeActive);
		}
	}
}
