/*
 * Fades every child FadeCanvasGroup in or out one after another, so a panel appears or disappears
 * in a staggered wave. Show and Hide activate this object, restart the coroutine and pass onDone
 * to it. When the object stays inactive in the hierarchy, onDone runs at once instead. The two
 * length getters let callers time other animations to the same total duration.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Common.Unity.UI
{
	public class DelayedFadeCanvasGroups : MonoBehaviour
	{
		[SerializeField]
		private float canvasGroupFadeInTime = 0.1f;
		[SerializeField]
		private float canvasGroupFadeInDelay = 0.01f;
		[SerializeField]
		private float canvasGroupFadeOutTime = 0.05f;
		[SerializeField]
		private float canvasGroupFadeOutDelay = 0.01f;

		public void Show(Action onDone = null)
		{
			CheckEnableGO();
			if (gameObject.activeInHierarchy)
			{
				StopAllCoroutines();
				StartCoroutine(WaitForEachCanvasGroup(true, canvasGroupFadeInTime, canvasGroupFadeInDelay, onDone));
			}
			else
			{
				TrySend(onDone);
			}
		}

		public void Hide(Action onDone = null)
		{
			CheckEnableGO();
			StopAllCoroutines();

			if (gameObject.activeInHierarchy)
			{
				StartCoroutine(WaitForEachCanvasGroup(false, canvasGroupFadeOutTime, canvasGroupFadeOutDelay, onDone));
			}
			else
			{
				TrySend(onDone);
			}
		}

		public float GetAnimationOutLength()
		{
			var arr = GetComponentsInChildren<FadeCanvasGroup>();
			// Example: four groups with a delay of 0.01 and a time of 0.05 give 0.09 seconds. This
			// counts only active children, while the coroutine also includes inactive ones.
			return canvasGroupFadeOutDelay * arr.Length + canvasGroupFadeOutTime;
		}

		public float GetAnimationInLength()
		{
			var arr = GetComponentsInChildren<FadeCanvasGroup>();
			return canvasGroupFadeInDelay * arr.Length + canvasGroupFadeInTime;
		}

		private void CheckEnableGO()
		{
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
		}

		private IEnumerator WaitForEachCanvasGroup(bool show, float alphaTime, float alphaDelay, Action onDone)
		{
			yield return new WaitForEndOfFrame();
			var canvasGroups = new List<FadeCanvasGroup>(GetComponentsInChildren<FadeCanvasGroup>(true));
			// Orders groups top to bottom, and right to left where heights are equal. Hiding uses
			// the reverse order.
			canvasGroups.Sort((a, b) =>
			{
				var compare = b.transform.position.y.CompareTo(a.transform.position.y);
				if (compare == 0)
					compare = b.transform.position.x.CompareTo(a.transform.position.x);

				compare *= show ? 1 : -1;//reverse list for fade out
				return compare;
			});

			var cachedWaitForSeconds = new WaitForSeconds(alphaDelay);
			var idx = 0;
			while (idx < canvasGroups.Count)
			{
				// Each group waits alphaDelay before starting, so the starts are spaced by that
				// delay.
				yield return cachedWaitForSeconds;
				var cg = canvasGroups[idx];
				cg.FadeTime = alphaTime;
				if (cg != null) cg.ShowCanvas(show);

				idx++;
			}

			//wait for fade to be ready
			yield return new WaitForSeconds(alphaTime);

			TrySend(onDone);
		}


		private void TrySend(Action action)
		{
			if (action != null)
			{
				action.Invoke();
			}
		}
	}
}
