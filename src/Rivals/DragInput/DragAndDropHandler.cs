using UnityEngine;
using UnityEngine.EventSystems;

namespace Rivals.DragInput
{
    /// <summary>
    /// DragAndDropHandler main script.
    /// Attach to an object to make it movable by dragging,
    /// it will implement drag and drop using UnityEngine PointerEventData.
    /// </summary>
    public class DragAndDropHandler : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
    {
		/// <summary>
		/// World units per second for the height animation. At 60 frames per second this moves
		/// about 0.67 units per frame.
		/// </summary>
		private const float targetStepSpeed = 40.0f;

		/// <summary>
		/// Height added when a drag starts, so the object lifts slightly above where it rested.
		/// </summary>
		public const float offsetLocalY = 0.01f;

		[SerializeField]
		private bool isUI;

		private Transform draggedTransform;

		private bool isBeingDragged;
		public bool isDraggable = true;

		private float targetY;
        private Vector2 lastPointerPosition = new Vector2();

		public delegate void DragEvent(DragAndDropHandler dragHandler);
		public static event DragEvent OnStartDragging;
		public static event DragEvent OnStopDragging;

		public delegate void DragPointerEvent(DragAndDropHandler dragHandler, Transform draggedTransform, PointerEventData eventData);
		public event DragPointerEvent OnDragUpdate;

		private void LateUpdate()
		{
			UpdateAnimateTargetY(Time.deltaTime);
		}

		/// <summary>
		/// To see if the object is being dragged or not.
		/// </summary>
		/// <returns>True if being dragged false otherwise.</returns>
		public bool IsObjectBeingDragged()
        {
			if(isDraggable == false)
			{
				return false;
			}

            return isBeingDragged;
        }

		public void SetNewTargetY(float newY)
		{
			targetY = newY;
		}

		private Vector3 GetDragPositionFromPointerPosition(Vector2 pointerPosition)
		{
			if(draggedTransform == null)
			{
				return new Vector3();
			}

			// Depth for ScreenToWorldPoint is the vertical gap between camera and object. The
			// point stays at the object's height only when the camera looks straight down.
			float z = Mathf.Abs(Camera.main.transform.position.y - draggedTransform.position.y);

			return Camera.main.ScreenToWorldPoint(new Vector3(pointerPosition.x, pointerPosition.y, z));
		}

		private void UpdateAnimateTargetY(float deltaTime)
		{
			if(draggedTransform == null)
			{
				return;
			}

			// Approximately stops the animation once the height is reached. X and Z are recomputed
			// from the last pointer position, so the object keeps following the pointer while its
			// height changes between drag events.
			if(!Mathf.Approximately(draggedTransform.position.y, targetY))
			{
				Vector3 newPosition = draggedTransform.position;
				newPosition.y = Mathf.MoveTowards(newPosition.y, targetY, targetStepSpeed * deltaTime);

				var newPosFromTouch = GetDragPositionFromPointerPosition(lastPointerPosition);
				newPosition.x = newPosFromTouch.x;
				newPosition.z = newPosFromTouch.z;

				draggedTransform.position = newPosition;
			}
		}

        /// <summary>
        /// This function is called when you start dragging the selected object.
        /// </summary>
        /// <param name="eventData">The data from your Unity event system.</param>
        public void OnBeginDrag(PointerEventData eventData)
        {
			if (isDraggable == false)
			{
				return;
			}

			// Do not handle drag and drop while overlay is displayed
			if (isUI == false && Rivals.Unity.RivalsOverlayController.Instance != null)
			{
				if (Rivals.Unity.RivalsOverlayController.Instance.IsOverlayActive == true)
				{
					return;
				}
			}

			draggedTransform = gameObject.transform;
			// Stays false until the first OnDrag, so a press without movement is not reported as
			// dragging.
			isBeingDragged = false;

			Vector3 newPosition = GetDragPositionFromPointerPosition(eventData.position);
			newPosition.y = draggedTransform.position.y + offsetLocalY;
			// The lifted height becomes the target so LateUpdate does not animate it back down.
			targetY = newPosition.y;

            draggedTransform.position = newPosition;
            lastPointerPosition = eventData.position;

			// Camera control is turned off during the drag and restored in OnEndDrag.
			Common.Unity.CameraController.Instance.EnableUserControlling = false;

			if (OnStartDragging != null)
			{
				OnStartDragging.Invoke(this);
			}
		}

        /// <summary>
        /// This function is called every time the user is dragging the
        ///  selected object around.
        /// </summary>
        /// <param name="eventData">The data from your Unity event system.</param>
        public void OnDrag(PointerEventData eventData)
        {
			if (isDraggable == false)
			{
				return;
			}

			if (draggedTransform != null)
			{
				lastPointerPosition = eventData.position;

				Vector3 newPosition = GetDragPositionFromPointerPosition(eventData.position);
				// Keeps the current height, which only changes through the targetY animation.
				newPosition.y = draggedTransform.position.y;

				draggedTransform.position = newPosition;

				isBeingDragged = true;
				if (OnDragUpdate != null)
				{
					OnDragUpdate.Invoke(this, draggedTransform, eventData);
				}
			}
        }

		/// <summary>
		/// This function is called when the user stops dragging the object.
		/// </summary>
		/// <param name="eventData">The data from your Unity event system.</param>
		public void OnEndDrag(PointerEventData eventData)
		{
			// Still runs for a non-draggable object while a drag is in progress, so camera control
			// is restored and listeners are told the drag stopped.
			if (isDraggable == false && draggedTransform == null)
			{
				return;
			}

			draggedTransform = null;
			isBeingDragged = false;

			Common.Unity.CameraController.Instance.EnableUserControlling = true;

			if (OnStopDragging != null)
			{
				OnStopDragging.Invoke(this);
			}
		}
	}
}
