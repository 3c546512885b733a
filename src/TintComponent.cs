/*
 * Tints the renderers of avatar item slots with an item color. TintList, set in the Unity
 * inspector, pairs an item category with a renderer and a shader color slot. TintItemByCategory
 * picks every entry of one category, and TintItemSlot sets the color on each renderer's material.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Common.AvatarSetup;

public class TintComponent : MonoBehaviour
{
  private void TintItemSlot(List<ItemTintCategory> itemSlots, Common.AvatarSetup.ItemColor itemColor)
  {
    for (int i = 0; i < itemSlots.Count; i++)
    {
      ItemTintCategory itemTintCategory = itemSlots[i];
      string result = string.Empty;
      // Albedo maps to the _Color property. Tint with Color1, Color2 or Color3 maps to
      // _TintColor1, _TintColor2 or _TintColor3.
      if (itemTintCategory.tintInfo.tintType == TintComponent.TintMaterialType.Albedo)
      {
        result = "_Color";
      }
      else if (itemTintCategory.tintInfo.tintType == TintComponent.TintMaterialType.Tint)
      {
        if (itemTintCategory.tintInfo.tintColor == TintComponent.TintColor.Color1)
        {
          result = "_TintColor1";
        }
        else if (itemTintCategory.tintInfo.tintColor == TintComponent.TintColor.Color2)
        {
          result = "_TintColor2";
        }
        else if (itemTintCategory.tintInfo.tintColor == TintComponent.TintColor.Color3)
        {
          result = "_TintColor3";
        }
      }
      try
      {
        // Reading Renderer.material gives the renderer its own material instance, so only this
        // renderer is recolored. A failure, such as a null itemColor or renderer, is logged, and
        // the loop goes on with the next slot.
        itemTintCategory.tintInfo.renderer.material.SetColor(result, itemColor.GetColor());
      }
      catch (Exception e)
      {
        Debug.LogException(e);
        Debug.LogWarning("Category: " + itemTintCategory.category + " :: Setting color " + result + " went terribly wrong... does item exist? "
                         + (itemColor != null ? itemColor.HexColor : " no"));
      }
    }
  }

  public void TintItemByCategory(Categories category, Common.AvatarSetup.ItemColor itemColor)
  {
    // Several entries may share a category, such as one item with both an albedo renderer and a
    // tint renderer, and all of them are tinted.
    List<ItemTintCategory> list = TintList.FindAll((ItemTintCategory x) => x.category == category);
    TintItemSlot(list, itemColor);
  }

  [SerializeField]
  private List<ItemTintCategory> TintList;

  [SerializeField]
  public enum TintColor
  {
    Color1,
    Color2,
    Color3
  }

  [SerializeField]
  public enum TintMaterialType
  {
    Albedo,
    Tint
  }

  [Serializable]
  public class TintStruct
  {
    public Renderer renderer;
    public TintComponent.TintMaterialType tintType;
    public TintComponent.TintColor tintColor;
  }

  [Serializable]
  public class ItemTintCategory
  {
    public Categories category;
    public TintComponent.TintStruct tintInfo;
  }
}
