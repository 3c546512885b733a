/*
 * Bobs its object along local y by sampling curve over a looping period of time seconds, scaled by
 * amplitude and negated. Local x and z are reset to zero on every frame.
 */
using UnityEngine;

namespace Common.IngameMenu.ViewControllers {
	public class TutorialArrowAnimator : MonoBehaviour {
		[SerializeField] private float time = 1;
		[SerializeField] private float amplitude = 10;
		[SerializeField] private AnimationCurve curve;
		float timer;

		void Update() {
			Vector3 pos = Vector3.zero;

			timer += Time.deltaTime;

			float currentTimerState = timer / time;
			// On overshoot the timer restarts, but this frame still samples the curve end, e.g.
			// time 1 and timer 1.02 sample 1.
			if (currentTimerState > 1) {
				timer = 0;
				currentTimerState = 1;
			}

			pos.y = -(curve.Evaluate(currentTimerState) * amplitude);

			transform.localPosition = pos;
		}
	}
}
