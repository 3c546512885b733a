/*
 * Moves the object along a WaypointController's points in order, in straight lines from where the
 * previous segment ended, and can turn it to face each segment. Progress on the current segment is
 * a 0 to 1 value advanced every frame. When it reaches 1 the next point is chosen, wrapping when
 * looping and stopping after the last point otherwise, and OnWaypointPassed is raised. Without a
 * controller, Start removes this component and its WaypointWalkerAnimator.
 */
using UnityEngine;

namespace Common.Unity.Waypoints
{
  public class WaypointWalker : MonoBehaviour
  {
    [SerializeField]
    WaypointController waypointController;

    public WaypointController WaypointController
    {
      get { return waypointController; }
    }

    [SerializeField]
    float moveSpeed = 2.5f;

    public float MoveSpeed
    {
      get { return moveSpeed; }
      set { moveSpeed = value; }
    }

    [SerializeField]
    float rotateSpeed = 100f;

    public float RotateSpeed
    {
      get { return rotateSpeed; }
      set { rotateSpeed = value; }
    }

    [SerializeField]
    bool constrainUpVector = false;

    [SerializeField]
    bool automaticallyStart = true;

    [SerializeField]
    bool loop = true;

    [SerializeField]
    bool rotateToPath = true;

    [SerializeField]
    bool constantGlobalSpeed = true;

    private bool isPlaying = false;
    private int currentPoint = 0;

    private Vector3 lastStartPoint;
    private float currentTime = 0.0f;
    /// <summary>
    /// Starts at 1, so the first segment takes 1 / moveSpeed seconds whatever its length.
    /// </summary>
    private float currentDistance = 1.0f;

    public event System.Action OnWaypointPassed;

    void Start()
    {
      if(WaypointController == null)
      {
        var animator = GetComponent<WaypointWalkerAnimator>();
        Destroy(animator);

        Destroy(this);
        return;
      }

      // The first segment runs from the starting position to the first waypoint.
      lastStartPoint = transform.position;
      if (automaticallyStart)
      {
        Play();
      }
    }

    void Update()
    {
      if (!isPlaying)
      {
        return;
      }

      var points = WaypointController.Waypoints;
      if (points == null || points.Count == 0)
      {
        return;
      }
      // Progress per frame is distance moved divided by segment length. Example: moveSpeed 2.5 on
      // a 5-unit segment adds 0.5 per second and reaches 1 after 2 seconds.
      currentTime = Mathf.Clamp01((Time.deltaTime * moveSpeed) / currentDistance + currentTime);

      if (currentTime == 1.0f)
      {
        currentTime = 0;
        // The next segment begins where the object stands now.
        lastStartPoint = transform.position;
        currentPoint++;
        if (loop)
        {
          // With 4 points, index 4 wraps to 0.
          currentPoint = currentPoint % points.Count;
        }
        else if (currentPoint > points.Count - 1)
        {
          isPlaying = false;
          return;
        }

        // Without constantGlobalSpeed, currentDistance stays 1, so every segment takes the same 1
        // / moveSpeed seconds instead of keeping the same speed; moveSpeed 2.5 gives 0.4 seconds
        // each.
        if (constantGlobalSpeed)
        {
          currentDistance = Vector3.Distance(lastStartPoint, WaypointController.GetPoint(currentPoint));
        }

        // Raised after the new segment is set up, and not raised when a non-looping walk ends.
        if (OnWaypointPassed != null)
        {
          OnWaypointPassed();
        }
      }

      Vector3 targetPoint = WaypointController.GetPoint(currentPoint);
      if (rotateToPath)
      {
        if (constrainUpVector)
        {
          // Turns toward the segment direction by at most rotateSpeed degrees per second.
          transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(targetPoint - lastStartPoint, Vector3.up), rotateSpeed * Time.deltaTime);
        }
        else
        {
          transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(targetPoint - lastStartPoint), rotateSpeed * Time.deltaTime);
        }
      }

      transform.position = Vector3.Lerp(lastStartPoint, targetPoint, currentTime);
    }

    public void Play()
    {
      isPlaying = true;
    }

    /// <summary>
    /// Progress is kept, so Play continues the same segment.
    /// </summary>
    public void Stop()
    {
      isPlaying = false;
    }
  }
}
