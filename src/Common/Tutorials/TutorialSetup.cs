/*
 * A generic asset pairing a stage of type T with its pages, delay and screen position.
 * GetTutorialInstance builds a fresh instance whose Id is stage.ToString(). The instance's viewed
 * callback is relayed as OnTutorialViewed, together with the stage and the never-show-again flag.
 */
using System;
using UnityEngine;

namespace Common.Tutorials {
	[System.Serializable]
	public class TutorialSetup<T> : ScriptableObject {
		public T stage;
		public TutorialPage[] pages;
		public float delayBeforeShow;

		public TutorialPosition pos = TutorialPosition.BOTTOM;

		public TutorialInstance GetTutorialInstance() {
			TutorialInstance instance = new TutorialInstance(stage.ToString(), pages, pos, delayBeforeShow);
			instance.OnTutorialViewed += HandleTutorialViewed;
			return instance;
		}
		
		public event Action<T, bool> OnTutorialViewed;
		private void HandleTutorialViewed(bool neverViewAgain) {
			// With no listeners, the callback is dropped.
			if (OnTutorialViewed != null) {
				OnTutorialViewed(stage, neverViewAgain);
			}
		}
	}
}
