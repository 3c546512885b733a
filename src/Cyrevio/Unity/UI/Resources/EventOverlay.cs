/*
 * Holds one floating text popup. Setup fills in the text, color, optional image and a start
 * callback. FireAnimation then sets the animator's "show" flag, runs the callback and destroys the
 * whole GameObject after delayedDestroy seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

namespace Cyrevio.Unity.UI.Resources {
    public class EventOverlay : MonoBehaviour {
		[SerializeField] private Animator animator;
		[SerializeField] private UnityEngine.UI.Text textComp;
		[SerializeField][Tooltip("Optional.")] private UnityEngine.UI.Image imageComp;

		[SerializeField] private float delayedDestroy = 2f;

		private Action onStartAction;

		public void Setup(string text, Color color, Sprite sprite = null, Action onStart = null){
			textComp.text = text;
			textComp.color = color;
			// imageComp may be unassigned. When it is assigned, it is hidden whenever no sprite is
			// given.
			if (imageComp)
			{
				imageComp.sprite = sprite;
				imageComp.gameObject.SetActive(sprite != null);
			}
			onStartAction = onStart;
		}

		public void FireAnimation(){
			animator.SetBool("show",true);
			// The destroy timer starts only when the overlay fires, so an overlay that is never
			// fired stays in the scene.
			StartCoroutine(DestroyDelayed());
			if (onStartAction != null) {
				onStartAction();
			}
		}

		private IEnumerator DestroyDelayed(){
			yield return new WaitForSeconds (delayedDestroy);
			Destroy (this.gameObject);
		}

    }
}
