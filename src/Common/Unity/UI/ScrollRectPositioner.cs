using UnityEngine;
using UnityEngine.UI;

namespace Common.Unity.UI {
	[RequireComponent (typeof(ScrollRect))]
	public class ScrollRectPositioner : MonoBehaviour {

		ScrollRect rect;

		/// <summary>
		/// Start runs before the first Update, so rect is assigned before Update reads it.
		/// </summary>
		void Start () {
			rect = GetComponent<ScrollRect> ();
		}

		void Update () {

            // This fixes the issue that when bouncing drags are too fast it will
            // "Overshoot" the content in the drag direction.
            // The workaround is to clamp the 0-1 value of the scroll.
			rect.horizontalNormalizedPosition = Mathf.Clamp01 (rect.horizontalNormalizedPosition);
			rect.verticalNormalizedPosition = Mathf.Clamp01 (rect.verticalNormalizedPosition);
		}
	}
}
