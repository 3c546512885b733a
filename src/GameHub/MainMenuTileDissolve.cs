/*
 * Shows or hides a tile by tweening the dissolveDistance of a linked MainMenuDissolveSource toward
 * maxDissolve (show) or 0 (hide), then sets the tile's active state to match. Awake puts the
 * source at distance 0, which is the hide end, so a tile starts out in its hidden state.
 */
using System;
using UnityEngine;

namespace GameHub
{
    public class MainMenuTileDissolve : MonoBehaviour
    {
        [SerializeField] MainMenuDissolveSource dissolveSource;
        [SerializeField] string tileName;
        [SerializeField] float length = 0.5F;
        [SerializeField] GoEaseType easeType = GoEaseType.SineInOut;
        [SerializeField] float maxDissolve = 20F;

        GoTweenFlow flow;

        public string TileName { get { return tileName; } }

        void Awake()
        {
            dissolveSource.dissolveDistance = 0f;
            dissolveSource.UpdateRenderers();
        }

        public void ShowTile(bool show, Action onDone = null)
        {
            // The object is activated even when hiding so the tween can run on it. The completion
            // handler sets the final active state.
            gameObject.SetActive(true);

            dissolveSource.UpdateRenderers();

            // Destroying a running flow lets a new call take over from the current distance,
            // because start is read after this.
            if (flow != null)
                flow.destroy();

            float start = dissolveSource.dissolveDistance;
            float target = show ? maxDissolve : 0F;

            float relative = target - dissolveSource.dissolveDistance;
            var easeFunc = GoTweenUtils.easeFunctionForType(easeType);

            float elapsedTime = 0F;

            var animConfig = new GoTweenConfig()
                .onUpdate(prop =>
                {
                    // Each frame moves the curve by at most 0.05 s, so a hitch slows the dissolve
                    // instead of skipping it. With length 0.5, a 0.2 s stall still advances it by
                    // only 0.05.
                    var diff = Mathf.Clamp(Time.deltaTime, 0, 0.05F);
                    elapsedTime += diff;
                    var dissolveDistanceDelta = easeFunc(elapsedTime, 0, 1, length);
                    dissolveSource.dissolveDistance = start + relative * dissolveDistanceDelta;
                });

            var dissolveTween = new GoTween(gameObject, length, animConfig);
            flow = new GoTweenFlow();
            flow.insert(0, dissolveTween);
            flow.autoRemoveOnComplete = true;
            flow.setOnCompleteHandler(t =>
            {
                // The capped clock may not have reached length when the tween's own clock ends, so
                // the distance is snapped to the exact target here.
                dissolveSource.dissolveDistance = target;
                gameObject.SetActive(show);
                TrySend(onDone);
            });

            flow.play();
        }

        private void TrySend(Action action)
        {
            if (action != null)
                action();
        }
    }
}
