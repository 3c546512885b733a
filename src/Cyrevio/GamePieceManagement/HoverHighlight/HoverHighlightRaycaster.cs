/*
 * Each frame, casts a ray from the mouse into the scene and switches the active hover highlight.
 * The old highlight is hidden and the new one shown only when the choice changes, so Show and Hide
 * run once per transition. While the pointer is over UI, the current highlight is left as it is.
 * On mobile the component destroys itself in Awake.
 */
using UnityEngine;

namespace Cyrevio.GamePieceManagement.HoverHighlight
{
    public class HoverHighlightRaycaster : MonoBehaviour
    {
        [SerializeField]
        private Camera cam;

        private BaseHoverHighlight currentHighlight;

        private void Awake()
        {
            if (GameRoot.IsMobile())
            {
                Destroy(this);
            }
        }

        private void Update()
        {
            BaseHoverHighlight newHighlight = null;
            if (Common.Unity.Utilities.Utilities.IsPointerOverGameObject() == false)
            {
                Ray ray = cam.ScreenPointToRay(Input.mousePosition);
                RaycastHit[] hits = Physics.RaycastAll(ray);
                foreach (var hit in hits)
                {
                    // The loop stops at the first hit whose highlight can show; RaycastAll returns
                    // hits in no set order. If none can show, newHighlight keeps the result from
                    // the last hit, which may be null.
                    newHighlight = hit.collider.GetComponent<BaseHoverHighlight>();

                    if (newHighlight != null)
                    {
                        if (newHighlight.CanShow() == true)
                        {
                            break;
                        }
                    }
                }

                if (newHighlight != currentHighlight)
                {
                    if (currentHighlight != null)
                    {
                        currentHighlight.Hide();
                    }

                    currentHighlight = newHighlight;

                    if (currentHighlight != null)
                    {
                        currentHighlight.Show();
                    }
                }
            }
        }
    }
}
