/*
 * Starts Animator layer 0 at a random normalized time, so copies run out of step.
 */
using UnityEngine;

public class MainMenuRandomAnimationOffset : MonoBehaviour {
	void Start() {
		GetComponent<Animator>().Play(0,0, Random.Range(0F,1F));
	}
}
