/*
 * Raises the static ResolutionChangedEvent whenever the screen size differs from the last seen
 * size, checked every frame. The stored size starts at zero, so the first check in Start fires it
 * unless the screen size is zero.
 */
using System;
using UnityEngine;

public class ResolutionChangedDetector : MonoBehaviour {

	private int currentWidth, currentHeigth;

	public static event Action ResolutionChangedEvent;

	// Use this for initialization
	void Start() {
		DetectResolutionChanges();
	}

	// Update is called once per frame
	void Update() {
		DetectResolutionChanges();
	}

	private void DetectResolutionChanges() {
		if (currentHeigth != Screen.height || currentWidth != Screen.width) {
			currentWidth = Screen.width;
			currentHeigth = Screen.height;
			if (ResolutionChangedEvent != null) {
				ResolutionChangedEvent();
			}
		}
	}

}
