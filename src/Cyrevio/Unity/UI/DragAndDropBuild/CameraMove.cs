using Common.Unity;
using UnityEngine;

namespace Cyrevio.Unity.UI.DragAndDropBuild
{
    public class CameraMove : MonoBehaviour
    {
        //Screen height with button enabled - Screen height of the gamePieces
        float distanceY;

        [SerializeField]
        float moveSpeed = 1;
        [SerializeField]
        float marginScreenFactor = .02f;
        //Enables the movement of the camera whne mouse is moving the piece
        public void EnableMovement(bool move, float yDistance = 0)
        {
            // User camera control is off while dragging and turned back on when movement stops.
            CameraController.Instance.EnableUserControlling = !move;

            // distanceY lowers the effective top edge, so upward scrolling starts before the
            // cursor reaches the screen top.
            distanceY = yDistance;

            //Stop every coroutine to be safe
            StopAllCoroutines();

            if (!move)
                return;

            StartCoroutine(MoveCameraOnMargins());
        }

        //Moves the camera after a margin with mouse position
        System.Collections.IEnumerator MoveCameraOnMargins()
        {
            while (true)
            {
                // Runs until StopAllCoroutines in EnableMovement ends it.
                yield return new WaitForEndOfFrame();

                float x = 0, y = 0;

                // The margin scales with screen width and is used for the vertical edges too; e.g.
                // 1920 px * 0.02 = 38.4 px.
                float margin = Screen.width * marginScreenFactor;

                if (Input.mousePosition.x < margin)
                {
                    x = -1;
                }
                else if (Input.mousePosition.x > Screen.width - margin)
                {
                    x = 1;
                }
                if (Input.mousePosition.y < margin)
                {
                    y = -1;
                }
                else if (Input.mousePosition.y + distanceY > Screen.height - margin)
                {
                    y = 1;
                }

                // Moves on the X/Z plane; deltaTime makes moveSpeed a per-second rate.
                CameraController.Instance.targetPosition += new Vector3(x, 0, y) * moveSpeed * Time.deltaTime;
            }
        }
    }
}
