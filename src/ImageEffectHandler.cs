/*
 * Turns each listed effect behaviour on or off to match enableImageEffects of the current VFX
 * option set, on Start and on every VFX update. Without a VFXOptionManager it logs an error and
 * changes nothing.
 */
using System.Collections.Generic;
using UnityEngine;

using Common.Unity.Utilities;

public class ImageEffectHandler : VFXHandlerBase
{
  [SerializeField]
  private List<MonoBehaviour> imageEffects = new List<MonoBehaviour>();

  protected override void UpdateVFX()
  {
    if(MonoBehaviourSingleton<VFXOptionManager>.Instance == null)
    {
      Debug.LogError("VFXOptionManager should be attached to Game Root.");
      return;
    }
    foreach(var effect in imageEffects)
    {
      effect.enabled = MonoBehaviourSingleton<VFXOptionManager>.Instance.currentSet.enableImageEffects;
    }
  }
}
