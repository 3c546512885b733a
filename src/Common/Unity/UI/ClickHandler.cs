/*
 * Turns pointer events on this UI object into plain C# events. A full right click raises
 * OnRightButtonClick, while left presses and releases raise OnLeftButtonStart and OnLeftButtonEnd
 * separately, so callers can measure holds. Other buttons are ignored.
 */
using System;

using UnityEngine;
using UnityEngine.EventSystems;

namespace Common.Unity.UI
{
	public class ClickHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
	{
		public event Action OnRightButtonClick;
		public event Action OnLeftButtonStart;
		public event Action OnLeftButtonEnd;
		
		public void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Right)
			{
				if (OnRightButtonClick != null) OnRightButtonClick();
			}
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left)
			{
				if (OnLeftButtonStart != null) OnLeftButtonStart();
			}
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left)
			{
				if (OnLeftButtonEnd != null) OnLeftButtonEnd();
			}
		}
	}
}
