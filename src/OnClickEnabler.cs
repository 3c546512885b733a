/*
 * Toggles target's active state when the mouse button is released while the nearest raycast hit
 * under the pointer is source.
 */
using UnityEngine;

public class OnClickEnabler : MonoBehaviour
{
  [SerializeField]
  private Collider source;
  [SerializeField]
  private GameObject target;

  void Update()
	{
    if (Input.GetMouseButtonUp(0))
    {
      // Checked on release rather than press, so the press may begin elsewhere.
      Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
      RaycastHit hit;

      if (Physics.Raycast(ray, out hit))
      {
        if (hit.collider == source)
        {
          target.SetActive(!target.activeSelf);
        }
      }
    }
  }
}
