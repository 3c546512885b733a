/*
 * On desktop, keeps moving wanderTx toward random targets. Each step tweens its local rotation
 * toward a random point on a sphere ahead and its local position to a random point on a circle,
 * both over wanderUpdateTime, and the step's completion handler starts the next step. On other
 * devices the component disables itself. Setting Settings cancels the running step and starts a
 * new one at once, and disabling destroys the running step.
 */
using System;

using UnityEngine;

namespace Common.Unity.Utilities
{
  public class WanderingViewComponent : MonoBehaviour
  {
    [Serializable]
    public class WanderSettings
    {
      public float sphereRadius;
      public float sphereDistance;
      public float moveRadius;
    }

    [SerializeField]
    float wanderUpdateTime = 0.5f;

    [SerializeField]
    Transform wanderTx;

    [SerializeField]
    GoEaseType movementEasing;

    WanderSettings targetSettings = new WanderSettings();
    public WanderSettings Settings
    {
      get { return targetSettings; }
      set
      {
        targetSettings = value;
        CalcNextTarget();
      }
    }

    Vector3 currentPosOnSphere;
    GoTweenFlow currentTween;

    void OnEnable()
    {
      var is_desktop = GameRoot.IsDesktop();

      if (is_desktop)
      {
        CalcNextTarget();
      }
      else
      {
        this.enabled = false;
      }
    }

    void OnDisable()
    {
      DestroyTween();
    }

    void CalcNextTarget()
    {
      DestroyTween();
      // The check comes after the destroy, so a disabled component cancels its tween without
      // starting a new one.
      if (!enabled)
      {
        return;
      }
      // The sphere sits sphereDistance units along local forward, and the rotation turns forward
      // toward a random point on its surface. Example: radius 1 at distance 10 tilts the view by
      // at most about 5.7 degrees.
      currentPosOnSphere = UnityEngine.Random.onUnitSphere * targetSettings.sphereRadius;

      var localCenter = Vector3.forward * targetSettings.sphereDistance;
      var rotation = Quaternion.FromToRotation(Vector3.forward, (currentPosOnSphere + localCenter).normalized);

      var rotConfig = new GoTweenConfig()
        .localRotation(rotation)
        .setEaseType(movementEasing);

      var rotTween = new GoTween(wanderTx, wanderUpdateTime, rotConfig);


      // Normalizing puts the offset on the circle's edge, exactly moveRadius from the origin in
      // the local XY plane; the Vector2 sets localPosition's z to 0.
      var offset = UnityEngine.Random.insideUnitCircle.normalized * targetSettings.moveRadius;

      var positionConfig = new GoTweenConfig()
        .localPosition(offset)
        .setEaseType(movementEasing);

      var positionTween = new GoTween(wanderTx, wanderUpdateTime, positionConfig);


      currentTween = new GoTweenFlow();

      // Both tweens are inserted at time 0, so rotation and movement run in parallel.
      currentTween.insert(0, rotTween);
      currentTween.insert(0, positionTween);
      currentTween.autoRemoveOnComplete = true;

      // Starting the next step from the completion handler keeps the loop going until the tween is
      // destroyed or the component is disabled.
      currentTween.setOnCompleteHandler((AbstractGoTween tween) =>
        {
          CalcNextTarget();
        });
      currentTween.play();
    }

    void DestroyTween()
    {
      if (currentTween != null)
      {
        currentTween.destroy();
      }
    }
  }
}
