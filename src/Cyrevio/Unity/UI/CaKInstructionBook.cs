/*
 * Makes an in-scene instruction book clickable. A tap whose mouse ray hits this book toggles a
 * fading canvas and fires the animator's clicked trigger, unless a window overlay is open or the
 * pointer is over UI. Each frame the ray is also checked for hovering, and a coroutine tints the
 * first material toward the hover or normal color. The touch handler is subscribed in Start and
 * removed in OnDestroy.
 */
namespace Cyrevio.Unity.UI
{
    using System.Collections;
    using System.Collections.Generic;
    using Common.Screens;
    using Common.Screens.Overlay;
    using Common.Unity.UI;
    using Common.Unity.Utilities;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.Serialization;
    using UnityGameBase;
    using UnityGameBase.Core.Input;
    using UnityGameBase.Core.Utils;

    public class CaKInstructionBook : MonoBehaviour
    {
        [SerializeField]
        private Animator bookAnimator;
        [SerializeField]
        private FadeCanvasGroup fadeCanvas;
        [SerializeField]
        [FormerlySerializedAs("renderer")]
        private Renderer bookRenderer;
        [SerializeField]
        private Color normalColor = Color.white;
        [SerializeField]
        private Color hoverColor = Color.white;
        [SerializeField]
        private float colorShiftTime = 0.3f;

        /// <summary>
        /// Tracks whether the canvas is currently shown; each accepted tap flips it.
        /// </summary>
        private bool bookEnabled;
        /// <summary>
        /// Lets the colour coroutine restart only when the hover state changes, not on every frame.
        /// </summary>
        private bool isHovering;
        private Color targetColor;
        private Material myMaterial;

        private void Start()
        {
            UGB.Input.TouchEnd += this.HandleTouchEnd;
            // Reading Renderer.materials creates per-renderer material instances, which is why
            // OnDestroy destroys myMaterial.
            myMaterial = bookRenderer.materials[0];
        }

        private void HandleTouchEnd(TouchInformation touchInfo)
        {
            // While a window overlay is shown, taps on the book are ignored entirely.
            if (OverlayGenerator.Instance.IsShowingOverlay(OverlayLayer.WINDOW))
            {
                return;
            }

            if (touchInfo.IsTap)
            {
                // With no EventSystem in the scene, the UI check is skipped and the ray test alone
                // decides.
                if (!EventSystem.current || !Utilities.IsPointerOverGameObject())
                {
                    GameObject theObject = UGBHelpers.GetMouseRayObject();
                    // The hit may be this object or an ancestor of it, since the search covers
                    // children of the hit object.
                    if (theObject != null && theObject.GetComponentInChildren<CaKInstructionBook>() == this)
                    {
                        bookEnabled = !bookEnabled;
                        fadeCanvas.ShowCanvas(bookEnabled, null);
                        bookAnimator.SetTrigger("clicked");
                    }
                }
            }
        }

        private void OnDestroy()
        {
            UGB.Input.TouchEnd -= this.HandleTouchEnd;
            Destroy(myMaterial);
        }

        private void Update()
        {
            GameObject theObject = UGBHelpers.GetMouseRayObject();

            if (theObject != null && (!EventSystem.current || !Utilities.IsPointerOverGameObject()))
            {
                if (theObject.GetComponentInChildren<CaKInstructionBook>() == this)
                {
                    if (!isHovering)
                    {
                        isHovering = true;
                        targetColor = hoverColor;
                        // Stops any shift still running so two coroutines never write the colour
                        // at the same time.
                        StopAllCoroutines();
                        StartCoroutine(ShiftColor());
                    }
                }
                else
                {
                    DisableHovering();
                }
            }
            else
            {
                DisableHovering();
            }
        }

        private void DisableHovering()
        {
            if (isHovering)
            {
                isHovering = false;
                targetColor = normalColor;
                StopAllCoroutines();
                StartCoroutine(ShiftColor());
            }
        }

        private IEnumerator ShiftColor()
        {
            float lerp = 0;
            while (lerp <= 1)
            {
                // The start colour is read from myMaterial on each step rather than captured once
                // before the loop.
                bookRenderer.materials[0].color = Color.Lerp(myMaterial.color, targetColor, lerp);
                yield return new WaitForEndOfFrame();
                // With colorShiftTime 0.3 at 60 fps, lerp grows by about 0.056 per frame, so the
                // shift takes about 18 frames.
                lerp += Time.deltaTime / colorShiftTime;
            }
            // The loop exits once lerp passes 1 without drawing that last step, so the exact
            // target is set here.
            bookRenderer.materials[0].color = targetColor;
        }
    }
}
