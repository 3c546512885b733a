/*
 * Deforms a skinned mesh while the mouse is held on a given collider. Pressing on the collider
 * plays a random sound and raises blend shape 0 by speed per second up to 100, and releasing the
 * button anywhere lowers it back to 0 at the same rate.
 */
using System.Collections.Generic;

using UnityEngine;

using Common.Unity.Audio;

public class OnClickAnimator : MonoBehaviour
{
  public float speed;

  [SerializeField]
  private Collider source;

  [SerializeField]
  private SkinnedMeshRenderer skinnedMesh;

  private bool moveDown;

  [SerializeField]
  private List<FX> sounds = new List<FX>()
  {
    FX.VikingsMeat1,
    FX.VikingsMeat2
  };

  void Update()
	{
    if (Input.GetMouseButtonDown(0))
    {
      Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
      RaycastHit hit;

      // Only the nearest hit counts, so another collider in front blocks the press.
      if (Physics.Raycast(ray, out hit))
      {
        if (hit.collider == source)
        {
          moveDown = true;
          // Picks one entry of sounds, which must not be empty.
          int rnd = Random.Range(0, sounds.Count);
          AudioResources.Play(sounds[rnd]);
        }
      }
    }
    if (Input.GetMouseButtonUp(0))
    {
      moveDown = false;
    }
    if (moveDown)
    {
      var blend = skinnedMesh.GetBlendShapeWeight(0);
      blend += Time.deltaTime * speed;
      // Example: speed 200 takes the weight from 0 to 100 in half a second.
      blend = Mathf.Min(100, blend);
      skinnedMesh.SetBlendShapeWeight(0, blend);
    }
    else
    {
      var blend = skinnedMesh.GetBlendShapeWeight(0);
      blend -= Time.deltaTime * speed;
      blend = Mathf.Max(0, blend);
      skinnedMesh.SetBlendShapeWeight(0, blend);
    }
  }
}
