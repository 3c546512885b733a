using System;
using System.Collections;
using UnityEngine;

namespace Common.Unity.Utilities
{
    /// <summary>
    /// Sits on a UI element: plays a copy of a particle system at a point of the scene and moves it over Duration onto
    /// the element (at the depth it started from), then stops and removes it and tells the caller.
    /// </summary>
    public class MoveParticleSystemToUI : MonoBehaviour
    {
        [SerializeField]
        private float duration = 0.6f;

        [SerializeField]
        private float removeDelay = 1f;

        public void SpawnParticles(ParticleSystem particleSystemPrefab, Vector3 from, Action onFinished)
        {
            ParticleSystem particles = Instantiate(particleSystemPrefab, from, Quaternion.identity);
            // Activated in case the prefab is stored inactive.
            particles.gameObject.SetActive(true);
            particles.Play();
            StartCoroutine(MoveParticles(particles, from, onFinished));
        }

        /// <summary>The point of the scene on which the element is seen, as far from the camera as the given point.</summary>
        public Vector3 GetTargetPosition(Vector3 from)
        {
            Camera sceneCamera = Camera.main;
            Canvas canvas = GetComponentInParent<Canvas>();
            // An overlay canvas has no camera. With null, WorldToScreenPoint takes the element's
            // position as the screen point.
            Camera canvasCamera = canvas != null ? canvas.rootCanvas.worldCamera : null;
            Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(canvasCamera, transform.position);
            // The z of the screen point is the start's distance from the camera, so the target
            // stays at that depth.
            float depth = sceneCamera.WorldToScreenPoint(from).z;
            return sceneCamera.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, depth));
        }

        private IEnumerator MoveParticles(ParticleSystem particles, Vector3 from, Action onFinished)
        {
            float time = 0f;
            // If the particles are destroyed elsewhere, the move ends early and onFinished still
            // runs.
            while (time < duration && particles != null)
            {
                time += Time.deltaTime;
                // The target is recomputed each frame, following a moving camera or element. time
                // / duration may pass 1 on the last frame, and Lerp clamps it.
                particles.transform.position = Vector3.Lerp(from, GetTargetPosition(from), time / duration);
                yield return null;
            }

            if (particles != null)
            {
                particles.Stop();
                // Stop lets the live particles fade out, and the object is removed removeDelay
                // seconds later. onFinished runs on arrival, before the removal.
                Destroy(particles.gameObject, removeDelay);
            }

            if (onFinished != null)
            {
                onFinished();
            }
        }
    }
}
