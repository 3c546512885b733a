/*
 * Opens the ContextMenu screen from the screen manager with the given entries, and hides it again
 * when any entry is clicked. A null or empty list opens nothing.
 */
using System.Collections.Generic;

using Common.Screens;
using Common.Unity.Utilities;


using UnityGameBase.Core.XUI;

namespace Common.Unity.UI
{
	public class ContextMenuController : MonoBehaviourSingleton<ContextMenuController>
	{
		private ContextMenuScreen screen;
		private bool isShowing;

		public void ShowMenu(List<ContextMenuEntryVO> entries)
		{
			if (entries == null) return;

			if(!isShowing && entries.Count > 0)
			{
				screen = ScreenManager.Instance.GetScreen<ContextMenuScreen>("ContextMenu");
				screen.Show(null);
				screen.Setup(entries, OnAnyClick);
			}
		}

		private void OnAnyClick()
		{
			screen.Hide(null);
			isShowing = false;
		}
	}
}
