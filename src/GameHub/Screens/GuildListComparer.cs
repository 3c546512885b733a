/*
 * Orders guild-member slots by ordinal guild name first and player name second.
 */
using System.Collections.Generic;

namespace GameHub.Screens
{
	public class GuildListComparer : IComparer<GuildMemberSlotEntry>
	{
		public int Compare(GuildMemberSlotEntry first, GuildMemberSlotEntry second)
		{
			int retval = 0;

			// Ordinal comparison makes case count: "Zeta" sorts before "alpha". Equal guild names
			// fall through to the name comparison.
			if (first.DataObject.GuildName != second.DataObject.GuildName)
			{
				retval = System.String.Compare(first.DataObject.GuildName, second.DataObject.GuildName, System.StringComparison.Ordinal);
			}

			if (retval == 0)
			{
				var s = first.DataObject.Name;
				var s1 = second.DataObject.Name;
                retval += System.String.Compare(s, s1, System.StringComparison.Ordinal);
			}

			return retval;
		}
	}
}
