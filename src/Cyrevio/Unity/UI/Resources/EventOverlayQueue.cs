/*
 * Spaces popups out in time so they do not all appear at once. QueueText instantiates a copy of a
 * hidden template, places it under the given parent, sets it up and appends it to a list. A single
 * coroutine fires the list in first-in first-out order, waiting pauseBetweenTexts plus a random
 * jitter after each overlay. isRunning ensures only one such coroutine drains the list at a time.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Unity;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using System.Collections;
using System;

namespace Cyrevio.Unity.UI.Resources {
	public class EventOverlayQueue : MonoBehaviour {
		[SerializeField] private EventOverlay overlayPrefab;
        private bool isRunning;
		private List<EventOverlay> animationQueue = new List<EventOverlay> ();

		[SerializeField] private float pauseBetweenTexts = 0.1f;
		[SerializeField] private float plusMinusRandom = 0.05f;

		void Awake () {
			// The template stays inactive so only its copies are visible; each copy is switched
			// back on in QueueText.
			overlayPrefab.gameObject.SetActive (false);
		}

        public void QueueText (Transform parentTx, string text, Color color, Sprite sprite=null, System.Action onStartAction=null) {
			EventOverlay ui = GameObject.Instantiate<EventOverlay>(overlayPrefab);
			ui.gameObject.SetActive (true);
			ui.transform.SetParent (parentTx);
			ui.transform.localPosition = Vector3.zero;
			ui.transform.localScale = Vector3.one;
			ui.Setup (text, color, sprite, onStartAction);
			animationQueue.Add (ui);
			// Overlays added while the coroutine runs are picked up by its Count check, so no
			// second coroutine is needed.
			if (!isRunning) {				
				StartCoroutine (ShowTexts ());
			}
        }
					
		IEnumerator ShowTexts(){
			isRunning = true;
			while (animationQueue.Count > 0) {
				// The index is always 0, so overlays fire in the order they were queued.
				int randomIdx = 0;
				EventOverlay ui = animationQueue [randomIdx];
				ui.FireAnimation ();
				animationQueue.RemoveAt (randomIdx);
				// With the defaults, the wait is 0.1 s plus a value between -0.05 and 0.05, so
				// between 0.05 and 0.15 s.
				float randomDelay = UnityEngine.Random.Range (-plusMinusRandom, plusMinusRandom);
				yield return new WaitForSeconds (pauseBetweenTexts + randomDelay);
			}
			isRunning = false;
		}
    }
}
