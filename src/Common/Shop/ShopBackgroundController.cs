/*
 * Renders a background camera into a screen-sized render texture and fades it in and out through
 * an animator. Show activates the object and fires the FadeIn trigger, while Hide fires FadeOut.
 * Update polls the base layer each frame and runs the stored callback once, when the animator
 * reaches the Visible or Invisible state. After the hide callback it also deactivates the object.
 * Setup must run before Show, since it assigns the camera's target texture, and Awake calls it.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Common.Shop
{
    public class ShopBackgroundController : MonoBehaviour
    {
        public RenderTexture renderTexture;

        [SerializeField] private Animator animator;
        [FormerlySerializedAs("camera")][SerializeField] private Camera cam;

        [SerializeField] private int baseScreenWidth = 1920;
        [SerializeField] private float orthoSizeScaler = 250.0f;

        private Action showAction;
        private Action hideAction;

        private void Awake()
        {
            Setup();
        }

        public void Setup()
        {
            if (renderTexture != null)
            {
                renderTexture.Release();
            }
            // The texture matches the current screen size, and a repeated Setup call, such as
            // after a resolution change, releases the old texture first.
            renderTexture = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
            cam.targetTexture = renderTexture;
            renderTexture.Create();

            ScaleBackground();
        }

        public void Show(Action onDone = null)
        {
            showAction = onDone;
            gameObject.SetActive(true);
            ScaleBackground();
            animator.SetTrigger("FadeIn");
        }

        public void Hide(Action onDone = null)
        {
            hideAction = onDone;
            animator.SetTrigger("FadeOut");
        }

        private void Update()
        {
            AnimatorStateInfo currentStateInfo = animator.GetCurrentAnimatorStateInfo(0);

            if (currentStateInfo.IsName("Visible") && showAction != null)
            {
                showAction();
                showAction = null;
            }
            else if (currentStateInfo.IsName("Invisible") && hideAction != null)
            {
                hideAction();
                hideAction = null;
                gameObject.SetActive(false);
            }
        }

        private void ScaleBackground()
        {
            // At 1920x1080 the ratio is 0.5625 and bgWidth is 1080, so the orthographic size is
            // 1080/250 = 4.32.
            float ratio = (float)Screen.height / (float)Screen.width;
            float bgWidth = baseScreenWidth * ratio;
            float orthographicSize = bgWidth / orthoSizeScaler;
            cam.orthographicSize = orthographicSize;
        }
    }
}
