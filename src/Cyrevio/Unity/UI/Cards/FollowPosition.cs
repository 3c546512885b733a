/*
 * Moves the transform to a target position, world or local depending on a serialized flag, using
 * SmoothDamp, and calls a callback on arrival. SetTarget starts the follow coroutine only if none
 * is running. Otherwise it just replaces the target and callback, which the running loop picks up
 * on its next frame. Stop and OnDisable end the movement and set the target to the current
 * position.
 */
using System;
using System.Collections;
using Common.Unity;
using UnityEngine;

namespace Cyrevio.Unity.UI.Cards
{
  public class FollowPosition : MonoBehaviour
  {
    [SerializeField]
    private bool localPosition = false;

    /// <summary>
    /// SmoothDamp time: roughly how long, in seconds, the approach takes.
    /// </summary>
    [SerializeField]
    private float smooth = 0.2f;

    public float Smooth { get { return smooth; } set { smooth = value; } }
    public Vector3 Target { get; private set; }

    private bool isFollowing = false;
    /// <summary>
    /// Kept across frames and calls as SmoothDamp's running velocity, so a retarget keeps its
    /// momentum.
    /// </summary>
    private Vector3 velocity;
    private Action onDoneAction;

    private void OnDisable()
    {
      // Disabling stops coroutines anyway; Stop also resets isFollowing so the next SetTarget
      // starts a new loop.
      Stop();
    }

    public void SetTarget(Vector3 target, Action onDone = null)
    {
      Target = target;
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
      Target = localPosition ? transform.localPosition : transform.position;
    }

    private IEnumerator Follow()
    {
      isFollowing = true;
      // Unity's Vector3 inequality uses a small tolerance, so the loop ends once the position is
      // very close to the target. It is then snapped exactly.
      while ((localPosition ? transform.localPosition : transform.position) != Target)
      {
        Vector3 lastPos = localPosition ? transform.localPosition : transform.position;
        Vector3 pos = Vector3.SmoothDamp(lastPos, Target, ref velocity, smooth);

        SetPosition(pos);

        yield return new WaitForEndOfFrame();
      }

      SetPosition(Target);
      isFollowing = false;

      if (onDoneAction != null)
      {
        onDoneAction();
      }
    }

    private void SetPosition(Vector3 pos)
    {
      if (localPosition)
      {
        transform.localPosition = pos;
      }
      else
      {
        transform.position = pos;
      }
    }
  }
}
