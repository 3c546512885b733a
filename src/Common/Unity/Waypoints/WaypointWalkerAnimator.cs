/*
 * Drives an Animator from a WaypointWalker. The default animation applies at start, each passed
 * waypoint picks a random stop animation, and after a random time from that animation's range the
 * default comes back. Each animation also sets the walker's move and rotation speeds, so a stop
 * animation with movementSpeed 0 holds the walker in place.
 */
using UnityEngine;

using Common.Unity.Waypoints;

namespace Common.Unity.Waypoints
{
  [RequireComponent(typeof(WaypointWalker))]
  public class WaypointWalkerAnimator : MonoBehaviour
  {
    [System.Serializable]
    public class WaypointAnimation
    {
      public string triggerName = "Walk";

      public float movementSpeed;
      public float rotationSpeed;

      [Tooltip("This value is ignored for the default animation (which should run forever).")]
      public Vector2 timeRandomRange;
    }

    [SerializeField]
    WaypointAnimation defaultAnimation;
    [SerializeField]
    WaypointAnimation[] stopAnimations;

    Animator animator;
    WaypointWalker waypointWalker;

    void Start()
    {
      waypointWalker = GetComponent<WaypointWalker>();
      // Without a controller the walker destroys this component in its own Start, so nothing is
      // set up here.
      if(waypointWalker.WaypointController == null)
        return;

      waypointWalker.OnWaypointPassed += HandleOnWaypointPassed;
      animator = GetComponent<Animator>();

      SetWaypointAnimation(defaultAnimation, true);
    }

    void HandleOnWaypointPassed()
    {
      if(stopAnimations != null
         && stopAnimations.Length > 0)
      {
        // Integer Random.Range excludes Length, so every drawn index is valid.
        var stopAnim = stopAnimations[UnityEngine.Random.Range(0, stopAnimations.Length)];
        SetWaypointAnimation(stopAnim, false);
      }
    }

    void SetWaypointAnimation(WaypointAnimation wpAnimation, bool ignoreRandomTime)
    {
      animator.SetTrigger(wpAnimation.triggerName);
      waypointWalker.MoveSpeed = wpAnimation.movementSpeed;
      waypointWalker.RotateSpeed = wpAnimation.rotationSpeed;

      if(!ignoreRandomTime)
      {
        var wpRange = wpAnimation.timeRandomRange;
        // Float Random.Range includes both ends; x 2 and y 5 give a wait between 2 and 5 seconds.
        var randomTime = UnityEngine.Random.Range(wpRange.x, wpRange.y);

        // Each waypoint starts its own coroutine, and one still running from earlier will also
        // restore the default when it ends.
        StartCoroutine(WaitForDefaultAnimation(randomTime));
      }
    }

    System.Collections.IEnumerator WaitForDefaultAnimation(float time)
    {
      yield return new UnityEngine.WaitForSeconds(time);

      SetWaypointAnimation(defaultAnimation, true);
    }
  }
}
