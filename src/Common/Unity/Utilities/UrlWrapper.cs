/*
 * Opens a URL through Unity's Application.OpenURL.
 */
using UnityEngine;

using Common.Unity.Utilities;

namespace Common.Unity.Utilities
{
  public abstract class UrlWrapper
  {
    public static void Open(string url)
    {
      Application.OpenURL(url);
    }
  }
}
