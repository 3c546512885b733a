/*
 * Orders friend slots by friendship state in the fixed order unknown, incoming request, friends,
 * outgoing request; slots in the same state sort by name.
 */
using Common.Net.Friends;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace GameHub.Screens
{
	public class FriendsScreenListComparer : IComparer<FriendSlotEntry>
	{
		protected IList<FriendshipState> orderedTypes { get; set; }

		public FriendsScreenListComparer()
		{
			orderedTypes = new List<FriendshipState>
			{
				FriendshipState.UNKNOWN,
				FriendshipState.REQUESTING_FRIENDSHIP_FROM_ME,
				FriendshipState.FRIENDS,
				FriendshipState.I_REQUESTED_FRIENDSHIP_FROM
			};
		}

		public int Compare(FriendSlotEntry first, FriendSlotEntry second)
		{
			// A state missing from the list gets index -1 and so sorts before UNKNOWN.
			int o = orderedTypes.IndexOf(first.DataObject.Friendship);
			int o1 = orderedTypes.IndexOf(second.DataObject.Friendship);

			if (o == o1)
			{
				var s = first.DataObject.Name;
				var s1 = second.DataObject.Name;
				// When the indices are equal, adding the name comparison shifts `o`. For two
				// FRIENDS slots (2) with "Ann" vs "Bob", `o` drops below 2, so the result is
				// negative.
				o += string.Compare(s, s1, System.StringComparison.Ordinal);
			}

			return o.CompareTo(o1);
		}
	}
}
