/*
 * Shrinks the input field to smallSize after it has been unfocused for waitforFadeOut seconds, and
 * grows it back to its starting size as soon as it gains focus or ForceExpanded is set. Update
 * switches the state and restarts the resize coroutine, which steps sizeDelta toward the target
 * each frame.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

namespace Common.Unity.UI
{
	[RequireComponent(typeof(InputField))]
	public class ExpandableInputField : MonoBehaviour
	{
		[SerializeField]
		private Vector2 smallSize;
		[SerializeField]
		private float timeForResize = 0.2f;
		[SerializeField]
		private float waitforFadeOut = 5;
		public bool ForceExpanded { get; set; }

		private RectTransform rectTx;
		private InputField inputField;

		private Vector2 originalSize, targetSize;

		/// <summary>
		/// Starts true, so the first Update with an unfocused field schedules the shrink.
		/// </summary>
		private bool isExpanded = true;

		private void Awake()
		{
			inputField = GetComponent<InputField>();
			rectTx = GetComponent<RectTransform>();

			originalSize = rectTx.sizeDelta;
			targetSize = originalSize;
		}

		private void Update()
		{
			if (!isExpanded)
			{
				if (inputField.isFocused || ForceExpanded)
				{
					isExpanded = true;
					targetSize = originalSize;
					StopAllCoroutines();

					StartCoroutine(FadeTo(0));
				}
			}
			else
			{
				if (isExpanded && !inputField.isFocused && !ForceExpanded)
				{
					isExpanded = false;
					targetSize = smallSize;
					StopAllCoroutines();

					StartCoroutine(FadeTo(waitforFadeOut));
				}
			}
		}

		private IEnumerator FadeTo(float waitFor)
		{
			yield return new WaitForSeconds(waitFor);
			while (!Mathf.Approximately(rectTx.sizeDelta.sqrMagnitude, targetSize.sqrMagnitude))
			{
				// The step is per frame, not per second. A timeForResize of 0.2 moves 5 units each
				// frame, so shrinking by 300 units takes about 60 frames.
				var speed = timeForResize > 0 ? (1 / timeForResize) : 1;
				rectTx.sizeDelta = Vector2.MoveTowards(rectTx.sizeDelta, targetSize, speed);
				yield return new WaitForEndOfFrame();
			}

			rectTx.sizeDelta = targetSize;
			yield return new WaitForEndOfFrame();
		}
	}
}
