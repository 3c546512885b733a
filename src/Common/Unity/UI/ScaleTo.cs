/*
 * Tweens its transform to a uniform scale with GoKit and remembers the last requested value in
 * TargetScale. Scale skips requests equal to the current target and replaces any running flow.
 * ResetToZero and ScaleInstantly set the scale without animation.
 */
using UnityEngine;

namespace Common.Unity.UI {
    public class ScaleTo : MonoBehaviour {
        [SerializeField]
        private float duration = 0.3f;
        [SerializeField]
        private GoEaseType ease = GoEaseType.BackInOut;

        GoTweenFlow flow;
        public float TargetScale { get; private set;}

        private void Awake() {
            // TargetScale starts at 0, so Awake treats the object as already shown at scale 1
            // unless ResetToZero is called.
            if (Mathf.Approximately(TargetScale, 0f)) {
                TargetScale = 1;
            }
        }

        void OnDestroy(){
            if (flow != null) flow.destroy();
        }

        public void ResetToZero() {
            transform.localScale = Vector3.zero;
            TargetScale = 0f;
        }

        public void Scale(float scale) {
            // The approximate comparison means repeated calls with the same value do not restart
            // the tween.
            if (Mathf.Approximately(scale, TargetScale)) return;
            TargetScale = scale;
            if (flow != null) flow.destroy();
            GoTweenConfig config = new GoTweenConfig();
            config.scale(TargetScale);
            config.easeType = ease;
            GoTween tween = new GoTween(transform, duration, config);
            flow = new GoTweenFlow();
            flow.insert(0, tween);
            flow.autoRemoveOnComplete = true; 
            flow.setOnCompleteHandler(t => {
                // Completion sets all three axes, whereas ScaleInstantly leaves z at 1.
                transform.localScale = new Vector3(TargetScale, TargetScale, TargetScale);
                flow = null;
            });
            flow.play();
        }

        public void ScaleInstantly(float scale) {
            TargetScale = scale;
            var newScale = new Vector3(TargetScale, TargetScale, 1);
            transform.localScale = newScale;
        }
    }

}
