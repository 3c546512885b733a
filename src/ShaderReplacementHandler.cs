/*
 * Sets the shader on this renderer's shared material to the one the current VFX option set gives
 * for type, which affects every renderer using that material.
 */
using UnityEngine;

using Common.Unity.Utilities;

[RequireComponent(typeof(Renderer))]
public class ShaderReplacementHandler : VFXHandlerBase
{
  [SerializeField]
  private VFXShaderType type;

  protected override void UpdateVFX()
  {
    GetComponent<Renderer>().sharedMaterial.shader = MonoBehaviourSingleton<VFXOptionManager>.Instance.currentSet.GetShaderByType(type);
  }
}
