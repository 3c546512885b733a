/*
 * Options panel for the almanac state. It forwards show, hide, category, clear and jump-to-entry
 * calls to a serialized AlmanacPanel.
 */
using System.Collections.Generic;
using Common.Net;
using Common.Screens;
using Common.PlayerAccount.Almanac;

using UnityEngine;

namespace Common.IngameMenu.IngameOptions
{
	public class AlmanacIngamePanel : BaseIngameOptionsPanel
	{
		[SerializeField]
		private AlmanacPanel panel;

		public override OptionsState ScreenState { 
			get { 
				return OptionsState.ALMANAC;
			}
		}
		
		public override void Show()
		{
			// The base call activates the game object before the inner panel is shown. Hide does
			// the reverse: it hides the inner panel before deactivating.
			base.Show ();
			this.panel.Show ();
		}
		
		public override void Hide()
		{
			this.panel.Hide ();
			base.Hide ();
		}
		
		public void SetCategories(List<Category> categories)
		{
			this.panel.SetCategories (categories);
		}
		
		public void ClearList()
		{
			this.panel.ClearLists ();
		}
		
		public void GotoEntry(string entryId)
		{
			this.panel.GotoEntry (entryId);
		}
	}
}
