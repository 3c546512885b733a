using System;
using System.Collections;
using Common.Net;
using UnityEngine;
using UnityEngine.UI;

namespace GameHub.Screens
{
    /// <summary>
    /// Fake loader panel.
    /// </summary>
    public class FakeLoaderPanel : MonoBehaviour
    {
        /// <summary>
        /// The fill slider.
        /// </summary>
        [SerializeField] private Slider fillSlider = null;

        /// <summary>
        /// The fill label.
        /// </summary>
        [SerializeField] private GameObject fillLabel = null;

        /// <summary>
        /// Occurs when on loader finished.
        /// </summary>
        public event Action OnLoaderFinished;

        /// <summary>
        /// The details.
        /// </summary>
        private PlayerDetails details;

        /// <summary>
        /// The load time till 80percent.
        /// </summary>
        [SerializeField] private float loadTimeTill80percent = 2.0f;

        /// <summary>
        /// The load time final 20percent.
        /// </summary>
        [SerializeField] private float loadTimeFinal20percent = 0.3f;

        /// <summary>
        /// Gets a value indicating whether this instance is finished.
        /// </summary>
        /// <value><c>true</c> if this instance is finished; otherwise, <c>false</c>.</value>
        public bool IsFinished {
            // AI players count as finished at once. details is only set by StartLoading, so read
            // this only after StartLoading.
            get { return (fillSlider.value >= 1.0f || details.IsAiPlayer()); }
        }

        /// <summary>
        /// Awake this instance.
        /// </summary>
        private void Awake()
        {
            if (fillSlider != null)
            {
                fillSlider.value = 0f;
            }

            // The label only appears once loading has finished.
            fillLabel.SetActive(false);

            Reset();
        }

        /// <summary>
        /// Reset this instance.
        /// </summary>
        private void Reset()
        {
            fillSlider.value = 0f;
        }

        /// <summary>
        /// Starts the loading.
        /// </summary>
        /// <param name="d">D.</param>
        public void StartLoading(PlayerDetails d, float timeToLoad80, float timeToLoadLastBit)
        {
            Reset();
            loadTimeTill80percent = timeToLoad80;
            loadTimeFinal20percent = timeToLoadLastBit;
            details = d;
            // AI players skip the animation. The finished event fires immediately and the bar is
            // shown full.
            bool skipLoading = d.IsAiPlayer();

            this.gameObject.SetActive(true);

            if (!skipLoading)
            {
                // Stopping first means only one Load coroutine ever moves the slider.
                StopAllCoroutines();
                // The first phase stops at 0.8 and raises no finished event. FinishLoadingQuickly
                // runs the rest to 1.
                StartCoroutine(Load(0.8f, loadTimeTill80percent));
            }
            else
            {
                if (OnLoaderFinished != null) OnLoaderFinished();
                fillSlider.gameObject.SetActive(true);
                fillSlider.value = 1f;
                fillLabel.SetActive(true);
            }
        }

        /// <summary>
        /// Finishs the loading quickly.
        /// </summary>
        public void FinishLoadingQuickly()
        {
            StopAllCoroutines();
            StartCoroutine(Load(1.0f, loadTimeFinal20percent));
        }

        private IEnumerator Load(float target, float loadTime)
        {
            // Speed is in slider units per second across the full 0 to 1 range. For example, a
            // loadTime of 2 gives 0.5 per second, so 0 to 0.8 takes 1.6 seconds. A loadTime of
            // zero or less uses 1 per second.
            var speed = loadTime > 0 ? 1 / loadTime : 1;
            while (fillSlider.value < target)
            {
                fillSlider.value = Mathf.MoveTowards(
                    fillSlider.value, target, speed * Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }

            // Only a run that reaches 1 raises the finished event and shows the label.
            if (fillSlider.value >= 1.0f && OnLoaderFinished != null)
            {
                OnLoaderFinished();
                fillLabel.SetActive(true);
            }
        }
    }
}
