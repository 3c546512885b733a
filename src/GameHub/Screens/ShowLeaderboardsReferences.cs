/*
 * Inspector-assigned widgets of the leaderboard screen: the filter header and expandable panel,
 * one toggle per expansion, the guild and friends-only toggles, the rows panel and the player
 * search field.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using Common.Net;

namespace GameHub.Screens
{
	public class ShowLeaderboardsReferences : BaseMainMenuReferences
	{
		public LocalizedTextComponent filterHeader;
		public Common.Unity.UI.ExpandablePanel expandableFilterPanel;
		public Toggle cyrevioBaseGameToggle;
		public Toggle seafarerToggle;
		public Toggle cakToggle;
		public Toggle rivalsBaseGameToggle;
		public Toggle guildsToggle;
		public Toggle friendsOnlyToggle;
		public LeaderboardsPanel leaderboardsPanel;
		public InputField searchPlayerInput;

		/// <summary>
		/// Maps an expansion to its toggle; any other value returns null, so callers that use the
		/// result must pass one of the four mapped values.
		/// </summary>
		public Toggle GetToggleForExpansion(ExpansionsEnum expansion)
		{
			switch (expansion)
			{
				case ExpansionsEnum.CyrevioBaseGame:
					return cyrevioBaseGameToggle;
				case ExpansionsEnum.CyrevioCitiesAndKnights:
					return cakToggle;
				case ExpansionsEnum.CyrevioSeafarer:
					return seafarerToggle;
				case ExpansionsEnum.RivalsBaseGame:
					return rivalsBaseGameToggle;
				default:
					return null;
			}
		}
	}
}
