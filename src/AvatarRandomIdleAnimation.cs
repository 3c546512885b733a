/*
 * Gives an Animator a slightly varied playback speed and a random start point, then at fixed
 * intervals may fire one randomly chosen trigger and pick a new speed.
 */
using System.Collections.Generic;

using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AvatarRandomIdleAnimation : MonoBehaviour
{
  [SerializeField]
  private float checkTime;

  [SerializeField] [Range(0, 100)]
  private int variationChance;

  [SerializeField] List<string> triggerNames = new List<string>();

  private Animator anim;
  private float time;

  [Tooltip("Sets speed of animator to 1 +/- tolerance.")]
  [SerializeField]
  private float speedTolerance = 0.05f;

  void Start()
  {
    anim = GetComponent<Animator>();

    // Speed falls in 1 ± speedTolerance; with the default 0.05 that is 0.95 to 1.05.
    anim.speed = 1f + Random.Range(-speedTolerance, speedTolerance);
    // Starts layer 0 at a random normalized time between 0 and 1.
    anim.Play(0, 0, Random.Range(0f, 1f));
  }

  void Update()
  {
    time += Time.deltaTime;

    if(time >= checkTime)
    {
      // Integer Random.Range excludes 101, so the values 0 to 100 are drawn; with variationChance
      // 30, the 30 values 0 to 29 pass.
      if(Random.Range(0, 101) < variationChance)
      {
        // triggerNames needs at least one entry whenever this branch can run.
        var idx = Random.Range(0, triggerNames.Count);
        var triggerName = triggerNames[idx];

        anim.SetTrigger(triggerName);

        anim.speed = 1f + Random.Range(-speedTolerance, speedTolerance);
      }

      // Reset to zero rather than reduced by checkTime, so any time past checkTime is dropped.
      time = 0;
    }
  }
}
