/*
 * Points a UI arrow at a screen position, or keeps it on a world point by projecting that point
 * through the main camera again on every frame. Show2D and Show3D both go through Show, which
 * fetches the arrow from the tutorial controller, clamps it onto the screen and then turns it so
 * its local downward axis faces the screen centre. Update re-runs Show3D only while the arrow is
 * enabled in World mode.
 */
using Common.Unity.Utilities;
using UnityEngine;

namespace Common.IngameMenu.ViewControllers {
	public class TutorialArrow : MonoBehaviourSingleton<TutorialArrow> {
		enum PositionType {
			Screen,
			World
		}
		public bool IsEnabled { get; private set; }

		[SerializeField]
		private IngameTutorialController ingameTutorialController;

		[SerializeField]
		private RectTransform arrowImage;
		private PositionType positionType;
		private Vector3 worldPosition;

		public Vector2 pos = Vector2.zero;
		public Vector3 pos3D = Vector3.zero;


		public void Show2D(Vector2 screenPos) {
			Show(screenPos, PositionType.Screen);
		}

		public void Show3D(Vector3 worldPos) {
			worldPosition = worldPos;
			// WorldToScreenPoint returns a Vector3; its depth is dropped when it is passed as a
			// Vector2.
			Show(Camera.main.WorldToScreenPoint(worldPos), PositionType.World);
		}
		
		private void Show(Vector2 screenPos,PositionType posType) {
			// This replaces the serialized arrowImage with the controller's reference on every
			// show, so Hide before any show acts on the serialized one.
			SetArrowPrefab();
			arrowImage.gameObject.SetActive(true);
			SetPosition2D(screenPos);
			// The rotation reads arrowImage.position, so it must run after SetPosition2D has moved
			// the arrow.
			SetRotation();
			positionType = posType;
			IsEnabled = true;
		}

		public void Hide() {
			arrowImage.gameObject.SetActive(false);
			IsEnabled = false;
		}

		void SetRotation() {
			Vector2 middleOfScreen = new Vector2(Screen.width / 2, Screen.height / 2);
			Vector2 currentPos = new Vector2(arrowImage.position.x, arrowImage.position.y);
			float angle = GetAngle(-Vector2.up, (middleOfScreen - currentPos).normalized);
			arrowImage.rotation = Quaternion.Euler(0, 0, angle);
		}

		void SetPosition2D(Vector2 pos) {
			// Off-screen points are pinned to the edge, e.g. (-50, 300) on a 1920x1080 screen
			// becomes (0, 300).
			pos.x = Mathf.Clamp(pos.x, 0, Screen.width);
			pos.y = Mathf.Clamp(pos.y, 0, Screen.height);
			arrowImage.position = pos;
		}

		float GetAngle(Vector2 v1, Vector2 v2) {
			// The sign of the 2D cross product makes the unsigned Vector2.Angle signed: v1 (0,-1)
			// and v2 (1,0) give 1, so the result is +90.
			float sign = Mathf.Sign(v1.x * v2.y - v1.y * v2.x);
			return Vector2.Angle(v1, v2) * sign;
		}

		private void SetArrowPrefab() {
			arrowImage = ingameTutorialController.IngameTutorialReferences.tutorialArrow;
		}

		private void Start() {
			IsEnabled = false;
		}

		void Update() {
			if (!IsEnabled || positionType == PositionType.Screen) {
				return;
			}

			Show3D(worldPosition);
		}
	}
}
