/*
 * Shows queued tutorials one at a time on the "Tutorial" screen. Enqueuing subscribes to the
 * instance's viewed callback and tries to show it. The first show opens the screen and disables
 * camera control. Each viewed callback clears the running flag and moves to the next instance on
 * the same screen. Once the queue is empty, the screen is hidden and camera control is restored.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Screens;
using UnityEngine;
using UnityGameBase;
using UnityGameBase.Core.XUI;

namespace Common.Tutorials {

	public class TutorialQueue : GameComponent<GameRoot> {

		public static TutorialQueue Instance { get; private set; }

		private Queue<TutorialInstance> tutorialsQueue = new Queue<TutorialInstance>();

		private TutorialInstance currentTutorial;

		private TutorialScreen currentScreen;

		/// <summary>
		/// This is true from a dequeue until that tutorial's viewed callback, and it blocks further
		/// dequeuing.
		/// </summary>
		private bool isTutorialRunning;
		

		private void Start() {
			Instance = this;
		}
		
		public void EnqueueTutorialInstance(TutorialInstance setup) {
			tutorialsQueue.Enqueue(setup);
			setup.OnTutorialViewed += OnOkClicked;
			ShowNextTutorial();
		}

		private void ShowNextTutorial() {
			if (tutorialsQueue.Count == 0) {
				if(currentScreen != null) {
					// After EnqueueTutorialInstance the queue is never empty here, so this branch
					// is reached from OnOkClicked after the last tutorial, or from the hide
					// callback itself.
					currentScreen.Hide(() => {
						EnableCameraController(true);
						// currentScreen is cleared before the retry, so the next tutorial reopens
						// the screen and disables the camera again.
						currentScreen = null;
						isTutorialRunning = false;
						ShowNextTutorial();
					});
				}
				return;
			}

			if (isTutorialRunning) {
				return;
			}

			if (currentScreen == null) {
				EnableCameraController(false);
				currentScreen = ScreenManager.Instance.GetScreen<TutorialScreen>("Tutorial");
				currentScreen.Show(null);
			}

			isTutorialRunning = true;
			currentTutorial = tutorialsQueue.Dequeue();
			currentScreen.Setup(currentTutorial);
		}

		private static void EnableCameraController(bool enableCamera) {
			// Camera control is toggled only when a CameraController instance exists.
			if(Common.Unity.CameraController.Instance != null) {
				Common.Unity.CameraController.Instance.EnableUserControlling = enableCamera;
			}				
		}

		private void OnOkClicked(bool neverShowAgain) {
			isTutorialRunning = false;
			ShowNextTutorial();
		}
	}
}
