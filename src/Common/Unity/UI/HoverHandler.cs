/*
 * Forwards pointer enter and exit events from the UI event system to two argument-free C# events;
 * with no subscribers nothing happens.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Common.Unity.UI
{
  public class HoverHandler : MonoBehaviour, IPointerEnterHandler,
      IPointerExitHandler, IEventSystemHandler
  {
    public event Action PointerEnter;
    public event Action PointerExit;

    public void OnPointerEnter(PointerEventData eventData)
    {
      if (PointerEnter != null)
      {
        PointerEnter();
      }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
      if (PointerExit != null)
      {
        PointerExit();
      }
    }
  }
}
