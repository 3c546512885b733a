/*
 * Turns each listed light on or off to match enableAdditionalLights of the current VFX option set,
 * on Start and on every VFX update.
 */
using System.Collections.Generic;
using UnityEngine;

using Common.Unity.Utilities;

public class LightHandler : VFXHandlerBase
{
  [SerializeField]
  private List<Light> additionalLights = new List<Light>();

  protected override void UpdateVFX()
  {
    foreach(var light in additionalLights)
    {
      light.enabled = MonoBehaviourSingleton<VFXOptionManager>.Instance.currentSet.enableAdditionalLights;
    }
  }
}
