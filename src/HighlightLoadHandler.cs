/*
 * Instantiates the highlight prefab that the current VFX option set gives for type as a child of
 * this object, once, on Start or on the first read of Highlight, whichever comes first. Later VFX
 * updates return early, so a changed option set does not replace an existing highlight.
 */
using UnityEngine;

using Common.Unity.Utilities;
using Common.Unity.UI;

using Rivals.Unity;

using UnityGameBase.Core.Utils;

public class HighlightLoadHandler  : VFXHandlerBase
{
  [SerializeField]
  private VFXHighlightType type;

  [SerializeField]
  private RivalsHighlightType highlightsColor = RivalsHighlightType.Invalid;

  HighlightColorHelper highlight;
  public HighlightColorHelper Highlight
  {
    get
    {
      if(highlight == null)
        UpdateVFX();

      return highlight;
    }
    private set { highlight = value; }
  }

  protected override void UpdateVFX()
  {
    if(highlight != null)
      return;

    var highlightPrefab = MonoBehaviourSingleton<VFXOptionManager>.Instance.currentSet.GetHighlightByType(type);
    // false keeps the prefab's local transform relative to this parent.
    var highlightObject = Instantiate(highlightPrefab, transform, false);

    highlight = highlightObject.GetComponent<HighlightColorHelper>();

    // The new child takes this object's layer, so it is culled and raycast like its parent.
    transform.SetLayerRecursively(gameObject.layer);

    if (highlightsColor != RivalsHighlightType.Invalid)
    {
      // Invalid means the prefab keeps its own color.
      GetComponentInChildren<HighlightColorHelper>().SetHighlightColor(RivalsColorHelper.Instance.RivalsColorMapping.GetColorFromHighlightType(highlightsColor));
    }

  }
}
