/*
 * Chooses the active VFXOptionSet from options, raises OnUpdateVFX for all handlers, then applies
 * the set's shader LOD limit and the main camera's depth texture mode.
 */
using System.Collections.Generic;
using UnityEngine;

using Common.Unity.Utilities;

public class VFXOptionManager : MonoBehaviourSingleton<VFXOptionManager>
{
  [SerializeField]
  private List<VFXOptionSet> options = new List<VFXOptionSet>();

  public VFXOptionSet currentSet;

  public static event System.Action OnUpdateVFX;

  void Start()
  {
    UpdateVFX();
  }

  public void UpdateVFX()
  {
    // The boolean option maps to index 1 when on and 0 when off; with a single set, index 1 falls
    // back to 0. options needs at least one entry.
    int vfxOption = GetComponent<CyrevioUniverseGameOptions>().ActiveVFXOption ? 1 : 0;
    if (vfxOption >= options.Count)
    {
      vfxOption = 0;
    }
    currentSet = options[vfxOption];

    if(OnUpdateVFX != null)
      OnUpdateVFX();

    Shader.globalMaximumLOD = currentSet.maximumLOD;
    // A depth texture is requested only when image effects are on.
    Camera.main.depthTextureMode = currentSet.enableImageEffects ? DepthTextureMode.Depth : DepthTextureMode.None;
  }
}
