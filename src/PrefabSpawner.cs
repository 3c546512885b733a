/*
 * Spawns a random prefab as a child at a random point inside a sphere of spawnRadius, scaled per
 * axis by spawnRadiusScale, and repeats forever at a fixed interval.
 */
using System.Collections;
using UnityEngine;

public class PrefabSpawner : MonoBehaviour {

	[SerializeField]
	private GameObject[] prefabs;

	[SerializeField]
	private float frequency;

	[SerializeField, Range(0, 1)]
	private float randomisation;

	[SerializeField]
	private float spawnRadius;

	[SerializeField]
	private Vector3 spawnRadiusScale = Vector3.one;

	// Use this for initialization
	void Start() {
		StartCoroutine(Spawn());
	}

	private IEnumerator Spawn() {
		// The interval is drawn once and reused for every spawn: frequency 2 with randomisation
		// 0.5 gives a value between 1 and 3 seconds.
		float time = frequency + Random.Range(-frequency, frequency) * randomisation;
		WaitForSeconds cachedWaitForSeconds = new WaitForSeconds(time);
		while (true) {
			yield return cachedWaitForSeconds;
			GameObject prefab = prefabs[Random.Range(0, prefabs.Length)];
			GameObject go = Instantiate(prefab);

			go.transform.parent = transform;
			go.transform.position = Vector3.Scale(spawnRadiusScale, Random.insideUnitSphere * spawnRadius) + transform.position;
		}
	}

	private void OnDrawGizmos() {
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(transform.position, spawnRadius);
	}
}
