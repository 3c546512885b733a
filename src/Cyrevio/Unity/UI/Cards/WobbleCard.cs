/*
 * Tilts a dragged card in the direction it is moving. SetCurrentDelta turns a movement delta,
 * clamped to maxSwipe, into a target rotation. LateUpdate eases the rotation toward that target
 * with SmoothDamp, and drops the target back to zero in any frame where no delta arrived.
 */
using UnityEngine;

namespace Cyrevio.Unity.UI.Cards
{
	public class WobbleCard : MonoBehaviour
	{
		[SerializeField] private float maxSwipe = 150;
		[SerializeField] private Vector3 maxRotation = new Vector3(80, 80, 5);
		[SerializeField] private float smoothTime = 0.3f;
		
		private RectTransform rectTx;
        private Vector3 currentRotation = Vector3.zero;
		private Vector3 target;
		private Vector3 velocity;
		private bool wasUpdated;

	    private void Start()
	    {
	        rectTx = transform as RectTransform;
			currentRotation = rectTx.rotation.eulerAngles;
		}

	    public void SetCurrentDelta(Vector2 delta)
	    {
			wasUpdated = true;
			// Example: a delta of (300, 0) with maxSwipe 150 becomes (150, 0). relDelta is then
			// (1, 0), giving a target of (0, -80, -5).
			if (delta.sqrMagnitude>maxSwipe*maxSwipe)
			{
				delta.Normalize();
				delta *= maxSwipe;
			}

			Vector2 relDelta = delta / maxSwipe;

		    // Vertical motion tilts the card around x. Horizontal motion turns it around y and z.
		    target = new Vector3(relDelta.y * maxRotation.y, -relDelta.x * maxRotation.x, -relDelta.x*maxRotation.z);
		}

		private void LateUpdate()
		{
			// wasUpdated is reset after every LateUpdate, so the card eases back upright unless a
			// new delta arrives each frame.
			if (!wasUpdated)
			{
			    target = Vector3.zero;
			}
		    currentRotation = Vector3.SmoothDamp(currentRotation, target, ref velocity, smoothTime);
		    rectTx.rotation = Quaternion.Euler(currentRotation);
		    wasUpdated = false;
		}
	}
}
