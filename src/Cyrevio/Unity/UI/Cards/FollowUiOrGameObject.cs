/*
 * Moves the transform toward one of three targets, a fixed world point, the centre of a
 * RectTransform projected into the world, or another GameObject. The target is checked again each
 * frame, so targets that move are tracked. A newer SetTarget while following swaps the target and
 * callback for the running coroutine instead of starting another. The step speed scales with the
 * camera-to-target distance, and on arrival the position snaps to the target and the callback
 * receives this component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Unity.Utilities;
using UnityEngine;

namespace Cyrevio.Unity.UI.Cards
{
  public class FollowUiOrGameObject : MonoBehaviour
  {
    [SerializeField]
    private float speed = 3f;

    private bool isFollowing = false;
    private Vector3 velocity;
    private Action<FollowUiOrGameObject> onDoneAction;
    /// <summary>
    /// A horizontal plane through the origin; UI rect centres are projected onto it by the shared
    /// utility.
    /// </summary>
    private Plane plane;

    private RectTransform targetRectTx;
    private GameObject targetGo;

    private Vector3 targetPos;

    private void Awake()
    {
      plane = new Plane(new Vector3(0f, 1f, 0f), 0f);
    }

    private void OnDisable()
    {
      Stop();
    }

    public void SetTarget(Vector3 pos, Action<FollowUiOrGameObject> onDone = null)
    {
      targetGo = null;
      targetRectTx = null;
      targetPos = pos;
      onDoneAction = onDone;

      if (!isFollowing)
      {
        StartCoroutine(Follow());
      }
    }

    /// <summary>
    /// targetPos is left unchanged; it is used again only after a later positional SetTarget or
    /// once both object targets are cleared.
    /// </summary>
    public void SetTarget(RectTransform t, Action<FollowUiOrGameObject> onDone = null)
    {
      targetGo = null;
      targetRectTx = t;
      onDoneAction = onDone;

      if (!isFollowing)
      {
        StartCoroutine(Follow());
      }
    }

    public void SetTarget(GameObject moveTo, Action<FollowUiOrGameObject> onDone = null)
    {
      targetGo = moveTo;
      targetRectTx = null;
      onDoneAction = onDone;

      if (!isFollowing)
      {
        StartCoroutine(Follow());
      }
    }

    public void Stop()
    {
      StopAllCoroutines();
      isFollowing = false;

      targetGo = null;
      targetRectTx = null;
    }

    private IEnumerator Follow()
    {
      isFollowing = true;

      float dist = 0f;
      // Computed before the loop so that its first condition check has a target to compare
      // against.
      var worldPos = GetWorldPos(out dist);

      while (transform.position != worldPos)
      {
        var lastPos = transform.position;
        worldPos = GetWorldPos(out dist);

        // Speed grows with the camera distance, clamped to between a tenth and twice the base
        // speed. With speed 3: a distance of 50 gives 1.5, 5 gives 0.15 raised to 0.3, and 500
        // gives 15 capped at 6 units per second.
        var currentSpeed = Mathf.Clamp((dist / 100f) * speed, speed / 10f, speed * 2f);

        transform.position = Vector3.MoveTowards(transform.position, worldPos, currentSpeed * Time.deltaTime);

        yield return new WaitForEndOfFrame();
      }

      transform.position = GetWorldPos(out dist);
      isFollowing = false;

      if (onDoneAction != null)
      {
        onDoneAction(this);
      }
    }

    /// <summary>
    /// Priority is RectTransform, then GameObject, then the fixed position. dist is the distance
    /// from the main camera to the target.
    /// </summary>
    private Vector3 GetWorldPos(out float dist)
    {
      Vector3 worldPos = targetPos;

      if (targetRectTx != null)
      {
        worldPos = GetUiPos(out dist);
      }
      else if (targetGo != null)
      {
        worldPos = targetGo.transform.position;

        dist = (Camera.main.transform.position - worldPos).magnitude;
      }
      else
      {
        dist = (Camera.main.transform.position - targetPos).magnitude;
      }

      return worldPos;
    }

    private Vector3 GetUiPos(out float dist)
    {
      // dist here comes from the utility rather than being measured from the camera in this class.
      return Common.Unity.Utilities.Utilities.GetWorldPosFromUiRectCenter(targetRectTx, plane, out dist);
    }
  }
}
