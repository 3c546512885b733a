/*
 * Wraps a list of XUI images in a serializable class, so Unity can serialize it as a field or as
 * an element of another list.
 */
using System;
using System.Collections.Generic;
using UnityGameBase.Core.XUI;

namespace Common.Unity.UI
{
  [Serializable]
  public class ListOfImage
  {
    public List<Image> list = new List<Image>();
  }
}
