/*
 * Moves a RectTransform's anchored position to a target with an eased tween over a fixed duration.
 * Each Move replaces any running tween, and on completion it snaps to the exact target and runs
 * the callback. Stop halts the movement where it is and records that position as the target.
 */
using System;
using UnityEngine;

namespace Common.Unity.UI
{
  public class MoveTo : MonoBehaviour
  {
    [SerializeField]
    private float duration = 0.5f;

    [SerializeField]
    private GoEaseType ease = GoEaseType.BackInOut;

    private GoTweenFlow flow;
    private RectTransform rectTx;

    public Vector2 TargetPosition { get; private set; }

    private void Awake()
    {
      rectTx = GetComponent<RectTransform>();

      // Only an unset, zero target is initialised from the current local position.
      if (TargetPosition == Vector2.zero)
      {
        TargetPosition = rectTx.localPosition;
      }
    }

    private void OnDestroy()
    {
      if (flow != null)
      {
        flow.destroy();
      }
    }

    public void Stop()
    {
      DestroyTween();

      TargetPosition = rectTx.anchoredPosition;
    }

    public void Move(Vector2 target, Action onDone = null)
    {
      TargetPosition = target;

      // The previous flow is destroyed before the new one starts, so two tweens never drive the
      // position at once.
      DestroyTween();

      var config = new GoTweenConfig();
      config.easeType = ease;
      config.anchoredPosition(TargetPosition);
      var tween = new GoTween(transform, duration, config);

      flow = new GoTweenFlow();
      flow.insert(0f, tween);
      flow.autoRemoveOnComplete = true;

      flow.setOnCompleteHandler((t) =>
      {
        // Snaps to the exact target after the easing finishes. The flow reference is then cleared
        // so OnDestroy does not destroy a finished flow.
        rectTx.anchoredPosition = target;

        if (onDone != null)
        {
          onDone();
        }

        flow = null;
      });

      flow.play();
    }

    private void DestroyTween()
    {
      if (flow != null)
      {
        flow.destroy();
      }
    }
  }
}
