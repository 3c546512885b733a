/*
 * Gives feedback for taps on the board. A first-finger tap that is not over UI is raycast from the
 * camera: an object with a WobbleGameObject wobbles and gets particles at the hit point, otherwise
 * the point where the ray meets the board's horizontal plane gets them. Particles come from a pool
 * built in Start, and each spawn plays a click sound.
 */
using EZObjectPools;
using Common.Unity;
using Common.Unity.Audio;
using Common.Unity.Utilities;
using UnityEngine;

namespace Cyrevio.Unity {
	public class BoardClickParticles : MonoBehaviour{

		[SerializeField]
		private ParticleSystem particlesPrefab;
		[SerializeField]
		private EZObjectPool particlesPool;
		[SerializeField]
		private GameObject board;
		[SerializeField]
		private Camera cam;
		[SerializeField]
		private int numPooledParticles = 10;
		private Plane clickPlane;

		private void Start () {
			// If prefab or board is unset, nothing subscribes, so OnTouchEnd never runs.
			if (particlesPrefab != null && board != null) {
				particlesPool = EZObjectPool.CreateObjectPool(particlesPrefab.gameObject, "BoardClickParticles", numPooledParticles, false, true, false);
				
				UnityGameBase.UGB.Input.TouchEnd += OnTouchEnd;

				clickPlane = new Plane(Vector3.up, board.transform.position);
			}
		}

		private void OnDestroy() {
			UnityGameBase.UGB.Input.TouchEnd -= OnTouchEnd;
		}
		
		private void OnTouchEnd(UnityGameBase.TouchInformation touchInfo) {
			if(!Utilities.IsPointerOverGameObject()) {
				if(touchInfo.fingerId == 0 && touchInfo.IsTap) {
					Vector2 touchPos = touchInfo.endPosition;

					Ray ray = cam.ScreenPointToRay(touchPos);

					float distance = 0;
					RaycastHit hit;
					bool hitObj = false;

					if(Physics.Raycast(ray, out hit)) {
						WobbleGameObject wobbleObj = hit.collider.GetComponentInChildren<WobbleGameObject>();
						if(wobbleObj != null) {
							wobbleObj.Wobble();
							Vector3 hitPoint = hit.point;
							InstantiateParticleSystem(hitPoint);
							hitObj = true;
						}
					}

					// Fallback plane faces up through the board position; Raycast is false when
					// the ray is parallel or points away, and then nothing spawns.
					if(!hitObj && clickPlane.Raycast(ray, out distance)) {
						Vector3 hitPoint = ray.GetPoint(distance);
						InstantiateParticleSystem(hitPoint);
					}		
				}
			}
		}

		private void InstantiateParticleSystem(Vector3 hit) {
			// The prefab's local position serves as an offset from the hit point.
			Vector3 inst = hit + particlesPrefab.transform.localPosition;
			// The result is ignored, so the click sound plays whether or not a pooled object was
			// obtained.
			particlesPool.TryGetNextObject(inst, Quaternion.identity);
			AudioResources.Play(FX.ClickEmpty);
		}
	}
}
