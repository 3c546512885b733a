/*
 * Covers the screen with a full-screen texture that fades in and out using IMGUI, and exposes the
 * last started instance as a static Instance. StartFadeInOut runs a coroutine that raises guiAlpha
 * to 1, runs the faded-out callback, lowers guiAlpha back to 0 and then runs the done callback,
 * while OnGUI draws the texture at the current alpha.
 */
using System;
using System.Collections;
using UnityEngine;
using Common.Unity.Utilities;

namespace Common.Unity
{

    public class FadeInOut : MonoBehaviour
    {
        [SerializeField]
        Texture2D fadeTexture = null;
        [SerializeField]
        float fadeDuration = 0.5f;

        public static FadeInOut Instance { get; private set; }

        Action onDoneAction = null;
        Action onFadedOutAction = null;

        void Start()
        {
            Instance = this;
        }

        /// <summary>
        /// A restart replaces both callbacks and continues from the current alpha, so callbacks
        /// from an interrupted run are dropped.
        /// </summary>
        public void StartFadeInOut(Action onFadedOut, Action onDone)
        {
            onDoneAction = onDone;
            onFadedOutAction = onFadedOut;

            StopAllCoroutines();
            StartCoroutine(FadeInOutCoroutine());
        }

        private IEnumerator FadeInOutCoroutine()
        {
            // Alpha moves by 1/fadeDuration per second, so 0.5 gives speed 2 and each leg lasts
            // about half a second; a zero or negative duration falls back to one second.
            float speed = fadeDuration > 0f ? 1f / fadeDuration : 1f;
            while (guiAlpha < 1f)
            {
                guiAlpha = Mathf.MoveTowards(guiAlpha, 1f, speed * Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }
            if (onFadedOutAction != null)
            {
                onFadedOutAction();
                onFadedOutAction = null;
            }
            while (guiAlpha > 0f)
            {
                guiAlpha = Mathf.MoveTowards(guiAlpha, 0f, speed * Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }
            if (onDoneAction != null)
            {
                onDoneAction();
                onDoneAction = null;
            }
        }

        float guiAlpha = 0f;
        void OnGUI()
        {
            if (guiAlpha == 0f)
            {
                return;
            }

            // The lowest possible depth draws this texture above other OnGUI output.
            GUI.depth = int.MinValue;
            GUI.color = new Color(1f, 1f, 1f, guiAlpha);
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), fadeTexture, ScaleMode.StretchToFill);
        }
    }
}
