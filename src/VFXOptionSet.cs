/*
 * Defines the highlight and shader kinds and an asset type that holds one VFX quality preset:
 * flags for image effects and extra lights, a shader LOD limit, and the objects for each highlight
 * and shader kind. The lookups return the field for the enum value, or null for any value without
 * a case.
 */
using UnityEngine;

public enum VFXHighlightType
{
  RivalsCard,
  RivalsStack,
}

public enum VFXShaderType
{
  RivalsCard,
}

/// <summary>
/// Instances are created from Unity's Assets create menu under Common/Options/VFXOptions.
/// </summary>
[CreateAssetMenu(menuName="Common/Options/VFXOptions")]
public class VFXOptionSet : ScriptableObject
{
  public bool enableImageEffects;
  public bool enableAdditionalLights;
  public int maximumLOD;

  [SerializeField]
  [Header("Highlights")]
  private GameObject rivalsCardHighlight;
  [SerializeField]
  private GameObject rivalsStackHighlight;

  [SerializeField]
  [Header("Shader")]
  private Shader rivalsCardShader;

  public GameObject GetHighlightByType(VFXHighlightType type)
  {
    switch(type)
    {
      case VFXHighlightType.RivalsCard:
        return rivalsCardHighlight;
      case VFXHighlightType.RivalsStack:
        return rivalsStackHighlight;
      default:
        return null;
    }
  }

  public Shader GetShaderByType(VFXShaderType type)
  {
    switch(type)
    {
      case VFXShaderType.RivalsCard:
        return rivalsCardShader;
      default: return null;
    }
  }
}
