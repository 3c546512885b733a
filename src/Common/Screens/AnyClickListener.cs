/*
 * Turns any pointer click on this object into a parameterless OnClick event for subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Common.Screens
{
  public class AnyClickListener : MonoBehaviour, IPointerClickHandler
  {
    public event Action OnClick;

    public void OnPointerClick(PointerEventData eventData)
    {
      if (OnClick != null)
      {
        OnClick();
      }
    }
  }
}
