/*
 * Stores waypoints in this object's local space and converts them to and from world space, so
 * moving, rotating or scaling the object carries the whole path with it. Both accessors need an
 * index inside Waypoints.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Common.Unity.Waypoints
{
  public class WaypointController : MonoBehaviour
  {
    [SerializeField]
    bool previewWaypoints = true;

    public List<Vector3> Waypoints = new List<Vector3>();

    public int EditingIndex { get; set; }

    public Vector3 GetPoint(int index)
    {
      return transform.localToWorldMatrix.MultiplyPoint(Waypoints[index]);
    }

    public void SetPoint(int index, Vector3 worldPosition)
    {
      var worldToLocal = transform.worldToLocalMatrix;
      Waypoints[index] = worldToLocal.MultiplyPoint(worldPosition);
    }
  }
}
