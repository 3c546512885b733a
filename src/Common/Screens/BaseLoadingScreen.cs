/*
 * Base for loading screens; ScreenIsFinished reports true unless a subclass overrides it.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.Screens
{
  public class BaseLoadingScreen : BaseScreen
  {
    public virtual bool ScreenIsFinished
    {
      get { return true; }
    }
  }
}
